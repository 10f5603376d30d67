using System;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    /// <summary>
    /// this class defines param required to create formater for EndpointMeterConfiguration
    /// </summary>
    public class EndpointMeterConfigurationTableFormatterParameters : TableFormatterParameters
    {
        /// <summary>
        /// Global meter program ID
        /// </summary>
        public int MeterProgramID { get; set; }

        /// <summary>
        /// Global meter program factor
        /// </summary>
        public int MeterProgramFactorID { get; set; }

        /// <summary>
        /// Global meter config ID
        /// </summary>
        public int MeterConfigurationID { get; set; }
    }

    /// <summary>
    /// this class is required to create formatted data file for EndpointMeterConfiguration Table
    /// </summary>
    public class EndpointMeterConfigurationTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// Gets number of endpoints per file chunk
        /// </summary>
        protected override int NoOfEndpointPerFileChunk { get { return 1000000; } }

        /// <summary>
        /// Gtes table size
        /// </summary>
        protected override int RecordSize
        {
            get
            {
                // Sized from the resolved format, so the fixed IDs are already in its length.
                return format.Length + SpecifierLength - 3 + NewLineSize;
            }
        }

        /// <summary>
        /// Gtes table format
        /// </summary>
        protected override string TableDataFormat
        {
            get
            {
                return format;
            }
        }

        /// <summary>
        /// Gets table name
        /// </summary>
        protected override string TableName
        {
            get
            {
                return "EndpointMeterConfiguration";
            }
        }

        /// <summary>
        /// {1} to {3} take the global meter program, factor and configuration IDs; {0} is the
        /// endpoint.
        /// </summary>
        private string format = "{0},{1},{2},{3}";

        /// <summary>
        /// Initializes a new instance of the <see cref="EndpointMeterConfigurationTableDataFormatter"/> class.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        public EndpointMeterConfigurationTableDataFormatter(TableFormatterParameters parameters)
            : base(parameters)
        {
            // Throws NullReferenceException on the next line when the parameters are not
            // EndpointMeterConfigurationTableFormatterParameters.
            var actParam = parameters as EndpointMeterConfigurationTableFormatterParameters;
            // The three IDs are resolved once so each row only adds the endpoint ID.
            this.format = string.Format(this.format, "{0}", actParam.MeterProgramID, actParam.MeterProgramFactorID, actParam.MeterConfigurationID);
        }

        /// <summary>
        /// Get formatted Endpoint Meter Configuration
        /// </summary>
        protected override string GetEndpointRecord(Int32 endpointID,Int32 serialNumber)
        {
            // Every endpoint gets the same meter program, factor and configuration.
            return string.Format(TableDataFormat, endpointID);
        }

        /// <summary>
        /// Get appropriate table columns
        /// </summary>
        protected override string GetTableColumns()
        {
            string tableColumns = "ENDPOINTID,METERPROGRAMID,METERPROGRAMFACTORID,METERCONFIGURATIONID";
            return tableColumns;
        }
    }
}
