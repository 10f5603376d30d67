using System;
using System.Configuration;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    /// <summary>
    /// Parameters for EndpointGroupAssocTableDataFormatter class
    /// </summary>
    public class  EndpointGroupAssocTableFormatterParameters: TableFormatterParameters
    {
        /// <summary>
        /// Configuration group ID.
        /// </summary>
        public Int32 ConfigurationGroupID { get; set; }

        /// <summary>
        /// Model Family group ID.
        /// </summary>
        public Int32 ModelFamilyGroupID { get; set; }

        /// <summary>
        /// Security configuration group ID.
        /// </summary>
        public Int32 SecurityConfigurationGroupID { get; set; }

      
    }
    /// <summary>
    /// This class is used for creating groups and assosiation between endpoint and that group.
    /// </summary>
    public class EndpointGroupAssocTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// Gets / sets the table column and format.
        /// </summary>

        protected override string TableDataFormat
        {
            // The choice is read from config in the constructor, so it is fixed for the life of
            // the instance.
            get 
            {                     
                    if (isSecurityNeeded) return formatWithSecurity; else return formatWithoutSecurity;
                  
            }

        }

        /// <summary>
        /// Gets Row size
        /// </summary>
        protected override int RecordSize
        {
            get 
            {
                // Counts three specifiers in both cases, although the unresolved format with fewer
                // rows is shorter.
                if(isSecurityNeeded) return formatWithSecurity.Length + (SpecifierLength * 3) - 9 + NewLineSize;
                else return formatWithoutSecurity.Length + (SpecifierLength * 3) - 9 + NewLineSize;
            }
        }


        private bool isSecurityNeeded=false;

        /// <summary>
        /// One endpoint yields two rows: model family group in slot 0 and configuration group in
        /// slot 1.
        /// </summary>
        private string formatWithoutSecurity = "{0},{1},{2},0\r\n{0},{3},{2},1";

        /// <summary>
        /// Adds a third row putting the security configuration group in slot 254.
        /// </summary>
        private string formatWithSecurity = "{0},{1},{2},0\r\n{0},{3},{2},1\r\n{0},{4},{2},254";
        

        /// <summary>
        /// Gets the table name
        /// </summary>
        protected override string TableName
        {
            get { return "EndpointGroupAssoc"; }
        }
        /// <summary>
        /// Gets number of endpoints per file chunk
        /// </summary>
        protected override int NoOfEndpointPerFileChunk { get { return 1000000; } }




        /// <summary>
        /// Initializes a new instance of the <see cref="EndpointGroupAssocTableDataFormatter"/> class.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        public EndpointGroupAssocTableDataFormatter(EndpointGroupAssocTableFormatterParameters parameters)
            : base(parameters)
        {
            // The SecurityMode setting must parse as a boolean; a missing setting gives false,
            // other text throws FormatException.
            isSecurityNeeded = System.Convert.ToBoolean(ConfigurationManager.AppSettings["SecurityMode"]);
            // Only the format chosen for use is resolved; the other one keeps its raw
            // placeholders.
            if(isSecurityNeeded)
                this.formatWithSecurity = string.Format(this.formatWithSecurity, "{0}", parameters.ModelFamilyGroupID, parameters.ActivityDateTime.ToString(parameters.DateTimeFormat), parameters.ConfigurationGroupID, parameters.SecurityConfigurationGroupID);
            else
                this.formatWithoutSecurity = string.Format(this.formatWithoutSecurity, "{0}", parameters.ModelFamilyGroupID, parameters.ActivityDateTime.ToString(parameters.DateTimeFormat), parameters.ConfigurationGroupID, parameters.SecurityConfigurationGroupID);


        }

        /// <summary>
        /// Method required to generate record data
        /// </summary>
        protected override string GetEndpointRecord(Int32 endpointID,Int32 serialNumber)
        {
            // Fills {0} in every row of the chosen format, so one call returns two or three lines.
            return string.Format(TableDataFormat, endpointID);
        }

        /// <summary>
        /// Get appropriate table columns
        /// </summary>
        /// <returns></returns>
        protected override string GetTableColumns()
        {
            // CREATION is parsed as MM/DD/YYYY HH24:MI, so DateTimeFormat must produce that shape.
            string tableColumns = "ENDPOINTID,GROUPID,CREATION DATE 'MM/DD/YYYY HH24:MI',SLOTNUMBER";
            return tableColumns;
        }

    }

}
