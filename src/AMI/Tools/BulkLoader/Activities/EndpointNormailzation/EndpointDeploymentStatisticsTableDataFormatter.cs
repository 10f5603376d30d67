using System;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization;

    /// <summary>
    /// This class will be used to create data file for EDPT table.
    /// </summary>
    public class EndpointDeploymentStatisticsTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// Gets Row size
        /// Count of (Sum of all fields mentioned in format + tab for each field + enter key) - (number of specifier in format + tab) + Enter-charecter
        /// </summary>
        protected override int RecordSize
        {
            get
            {
                // Measures the already-resolved format, so the date length is counted in the row
                // size.
                return format.Length + SpecifierLength - 3 + NewLineSize;
            }
        }

        /// <summary>
        /// Gets number of endpoints per file chunk
        /// </summary>
        protected override int NoOfEndpointPerFileChunk
        {
            // Rows per file chunk; consumed by the base class.
            get
            {
                return 1000000;
            }
        }

        /// <summary>
        /// Gets the table name
        /// </summary>
        protected override string TableName
        {
            get
            {
                return 
                    "EndpointDeploymentStatistics";
            }
        }

        /// <summary>
        /// Gets / sets the table column and format.
        /// </summary>
        protected override string TableDataFormat
        {
            get
            {
                return format;
            }
        }

        /// <summary>
        ///     The format.
        /// </summary>
        private string format = "{0},{1},{1},{1},{1},{1},{1},{1},{1},{1},{1},{1},{1}";

        /// <summary>
        ///     Initializes a new instance of the <see cref="EndpointDeploymentStatisticsTableDataFormatter"/> class.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        public EndpointDeploymentStatisticsTableDataFormatter(TableFormatterParameters parameters)
            : base(parameters)
        {
            // Resolves the date once at construction; {0} stays for the endpoint ID.
            this.format = string.Format(format, "{0}", parameters.ActivityDateTime.ToString(parameters.DateTimeFormat));
        }

        #region Protected Methods

        /// <summary>
        /// Method required to generate record data
        /// </summary>
        protected override string GetEndpointRecord(Int32 endpointID,Int32 serialNumber)
        {
            // Only the endpoint ID varies between rows.
            return string.Format(TableDataFormat, endpointID);
        }

        /// <summary>
        /// Get appropriate table columns
        /// </summary>
        /// <returns></returns>
        protected override string GetTableColumns()
        {
            // Every date column is parsed as MM/DD/YYYY HH24:MI, so DateTimeFormat has to yield
            // text of that shape.
            string tableColumns = "ENDPOINTID,INITIALINSTALLDATE DATE 'MM/DD/YYYY HH24:MI',LASTINSTALLDATE DATE 'MM/DD/YYYY HH24:MI',INITIALDISCOVEREDDATE DATE 'MM/DD/YYYY HH24:MI',LASTDISCOVEREDDATE DATE 'MM/DD/YYYY HH24:MI',INITIALNORMALDATE DATE 'MM/DD/YYYY HH24:MI',LASTNORMALDATE DATE 'MM/DD/YYYY HH24:MI',INITIALRFREGDATE DATE 'MM/DD/YYYY HH24:MI',LASTRFREGDATE DATE 'MM/DD/YYYY HH24:MI',INITIALINITPUSHDATE DATE 'MM/DD/YYYY HH24:MI',LASTINITPUSHDATE DATE 'MM/DD/YYYY HH24:MI',INITIALSETWANRESPONSEDATE DATE 'MM/DD/YYYY HH24:MI',LASTSETWANRESPONSEDATE  DATE 'MM/DD/YYYY HH24:MI'";

            return tableColumns;
        }

        #endregion
    }
}
