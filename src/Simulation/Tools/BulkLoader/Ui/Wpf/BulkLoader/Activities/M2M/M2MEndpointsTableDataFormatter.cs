namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M
{
    using PrireVik.AMI.Tools.BulkLoader;
    using PrireVik.AMI.Tools.BulkLoader.Activities;
    using System;

    /// <summary>
    /// Endpoints Table Data Formatter
    /// </summary>
    public class M2MEndpointsTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// String format that controls the order that columns are view in the Data File. 
        /// </summary>
        /// <value>
        /// String format that represents the data file for the Endpoints table.
        /// The format will populate the {0} place holders for different column names in the datafile
        /// Format: EndpointID, SerialNumber, IPAddress, 1, COLLECTORID, 1, 09.255-08.59, n/a504-01.06.09, V4321-34-21,,,,,,DVCPRTCLMAPID
        /// </value>
        private string format = "{0},{1},{3},1,{2},1,09.255-08.59,n/a504-01.06.09, V4321-34-21,,,,,,{4}";

        /// <summary>
        /// Initializes a new instance of the <see cref="M2MEndpointsTableDataFormatter"/> class.
        /// </summary>
        /// <param name="parameters">Parameters</param>
        public M2MEndpointsTableDataFormatter(TableFormatterParameters parameters)
            : base(parameters)
        {
            // A parameters object of another type leaves this null, and the next line then throws.
            this.ActivitySpecificParameters = parameters as M2MEndpointsActivityTableFormatterParameters;
            this.SPUSimIpAddress = ActivitySpecificParameters.SPUSimAddress; 
            // The range is inclusive. A maximum below the minimum makes this zero or negative, and
            // a zero count makes the modulo in GetEndpointRecord throw DivideByZeroException.
            this.TotalCollectors = ActivitySpecificParameters.MaximumCollectorID - ActivitySpecificParameters.MinimumCollectorID + 1;
        }

        /// <summary>
        /// Gets the number of endpoint per file chunk.
        /// </summary>
        /// <value>
        /// The number of endpoint per file chunk.
        /// </value>
        protected override int NoOfEndpointPerFileChunk
        {
            get { return 1000000; }
        }

        /// <summary>
        /// Gets the size of each record.
        /// </summary>
        /// <value>
        /// Size of the record in bytes.
        /// </value>
        protected override int RecordSize
        {
            // The estimate is the format length plus 7 characters for each of seven placeholders,
            // minus 24, plus 2 for the line break.
            get { return format.Length + SpecifierLength * 7 - 24 + NewLineSize; }
        }

        /// <summary>
        /// Gets the table data format.
        /// </summary>
        /// <value>
        /// The table data format.
        /// </value>
        protected override string TableDataFormat
        {
            get { return format; }
        }

        /// <summary>
        /// Gets the name of the table for which the table data needs to be generated.
        /// </summary>
        /// <value>
        /// Name of the table.
        /// </value>
        protected override string TableName
        {
            get { return "Endpoints"; }
        }

        /// <summary>
        /// Gets or sets the activity specific parameters.
        /// </summary>
        /// <value>
        /// The activity specific parameters.
        /// </value>
        private M2MEndpointsActivityTableFormatterParameters ActivitySpecificParameters { get; set; }

        /// <summary>
        /// Gets or sets the total collectors.
        /// </summary>
        /// <value>
        /// The total collectors.
        /// </value>
        private int TotalCollectors { get; set; }

        /// <summary>
        /// Gets the endpoint record.
        /// </summary>
        /// <param name="endpointID">The endpoint ID.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>
        /// Endpoint record
        /// </returns>
        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            // Collectors are assigned round-robin by serial number. For example, with collectors
            // 10 to 12 (three in total), serial 7 maps to 7 % 3 + 10 = 11. A negative serial
            // number gives a negative remainder and an ID below the minimum.
            int collectorID = serialNumber % this.TotalCollectors + 
                              this.ActivitySpecificParameters.MinimumCollectorID;
            // Argument order follows format indexes {0} to {4}, so the IP address ({3}) comes
            // before the collector ID ({2}) in the row.
            return string.Format(this.TableDataFormat, endpointID, 
                serialNumber, 
                collectorID, 
                SPUSimIpAddress,
                ActivitySpecificParameters.DvcPrtclMapId);
        }

        /// <summary> SPU Simulation IP Address.</summary>
        private string SPUSimIpAddress { get; set; }

        /// <summary>
        /// Gets the table columns to be added in the data file based on the mapping information between the Excel workbook and the underlying target table.
        /// </summary>
        /// <returns>
        /// Returns a string containing the list of columns to be added in the data file.
        /// </returns>
        protected override string GetTableColumns()
        {
            return "ENDPOINTID, SERIALNUMBER, IPADDRESS, STATUSCODEID, COLLECTORID, ADDRESSTYPEID, FIRMWAREVERSION, ZIGBEEFIRMWAREVERSION, DCWVERSION, INTLMOBILESTATIONID, MODEMSERIALNUMBER, INTGCIRCUITCARDID, MOBILESTATIONISDN, MACADDRESS, DVCPRTCLMAPID";
        }
    }
}
