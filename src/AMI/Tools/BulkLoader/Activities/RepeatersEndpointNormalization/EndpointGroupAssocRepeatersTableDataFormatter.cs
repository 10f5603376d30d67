/*
 * Writes the EndpointGroupAssoc rows that put each endpoint into five groups. The parameters class
 * carries the five group IDs. The constructor formats them, together with the activity date, into
 * the template once. GetEndpointRecord then fills only the endpoint ID, and each call yields five
 * rows separated by CRLF.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{

    public class EndpointGroupAssocRepeatersTableFormatterParameters : RepeatersNormalizationActivityTableFormatterParameters
    {
        public int RepeatersModelGroupId { get; set; }
        
        public int RepeatersHardwareGroupId { get; set; }
        
        public int RepeatersConfigurationGroupID { get; set; }
        
        public int RepeatersFirmwarePlatformGroupId { get; set; }
       
        public int SecurityConfigurationGroupID { get; set; }
    }

    public class EndpointGroupAssocRepeatersTableDataFormatter :TableDataFormatter
    {   

        #region Private Members

        /// <summary>
        /// Five rows of ENDPOINTID, GROUPID, CREATION and SLOTNUMBER. After the constructor, slots
        /// 1, 0, 9, 10 and 254 carry, in that order, the configuration, model, firmware platform,
        /// hardware and security configuration group IDs.
        /// </summary>
        string format = "{0},{4},{1},1\r\n{0},{2},{1},0\r\n{0},{5},{1},9\r\n{0},{3},{1},10\r\n{0},{6},{1},254";
        
        #endregion

        #region Protected Properties

        protected override string TableDataFormat
        {
            get
            {
                return format;
            }
        }

        protected override int RecordSize
        {
            get
            {
                return format.Length + SpecifierLength * 3- 9 + NewLineSize;
            }
        }

        protected override string TableName
        {
            get
            {
                return "EndpointGroupAssoc";
            }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get
            {
                return 1000000;
            }
        }


        #endregion

        #region Constructor

        public EndpointGroupAssocRepeatersTableDataFormatter(EndpointGroupAssocRepeatersTableFormatterParameters parameters) :
            base(parameters)
        {
            // The argument order sets the mapping: {2} model, {3} hardware, {4} configuration, {5}
            // firmware platform, {6} security configuration. "{0}" is written back so the endpoint
            // ID can be filled per record.
            format = string.Format(
                format,
                "{0}",
                parameters.ActivityDateTime.ToString(parameters.DateTimeFormat),
                parameters.RepeatersModelGroupId,
                parameters.RepeatersHardwareGroupId,
                parameters.RepeatersConfigurationGroupID,
                parameters.RepeatersFirmwarePlatformGroupId,
                parameters.SecurityConfigurationGroupID);
        }

        #endregion

        #region Protected Methods
        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            // The same endpoint ID fills {0} in all five rows.
            return string.Format(TableDataFormat, endpointID);
           
        }

        protected override string GetTableColumns()
        {
            string columns =
                "ENDPOINTID,GROUPID,CREATION DATE 'MM/DD/YYYY HH24:MI',SLOTNUMBER";

            return columns;
        }

        #endregion 
    }
}
