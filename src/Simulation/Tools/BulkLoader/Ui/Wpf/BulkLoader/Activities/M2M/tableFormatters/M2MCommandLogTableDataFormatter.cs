namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M.tableFormatters
{
    using PrireVik.AMI.Tools.BulkLoader.Activities;
    using System;

    /// <summary>
    /// Data File Creation for the Command Log Table
    /// </summary>
    public class M2MCommandLogTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// String format that controls the order that columns are view in the Data File. 
        /// </summary>
        /// <value>
        /// String format that represents the data file for the Command Log table.
        /// The format will populate the {0} place holders for different column names in the datafile
        ///Format:  COMMANDID,
        /// </value>
        private string format = "{0},";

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
            get { return format.Length + SpecifierLength * 6 - 18 + NewLineSize; }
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
            get { return "CommandLog"; }
        }

        /// <summary> The current command log ID</summary>
        private int CurrentCommandLogId { get; set;}

        /// <summary>
        /// Initializes a new instance of the <see cref="M2MCommandLogTableDataFormatter"/> class.
        /// </summary>
        /// <param name="parameters">Parameters</param>
        public M2MCommandLogTableDataFormatter(TableFormatterParameters parameters)
            : base(parameters)
        {
            // Parameters must be of the event log type; any other type makes eventLogParameters
            // null and throws on the next line.
            M2MEventLogTableFormatterParameters eventLogParameters = parameters as M2MEventLogTableFormatterParameters;
            // Command log IDs continue from MaxEventID, so each record uses the next three values
            // above it.
            this.CurrentCommandLogId = eventLogParameters.MaxEventID;
            // The date is written into the format once, while the other placeholders are rewritten
            // as themselves. "{0}," has only index 0, so the extra arguments are ignored.
            this.format = string.Format(this.format, "{0}", "{1}", "{2}", eventLogParameters.ActivityDateTime.ToString(parameters.DateTimeFormat), "{4}", "{5}", "{6}");
        }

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
            string strDataFileRecord = string.Format(this.TableDataFormat, this.CurrentCommandLogId + 1, 
                this.CurrentCommandLogId + 2,
                this.CurrentCommandLogId + 3,
                endpointID, 
                endpointID, 
                "C - 0", 
                "10.91.42.194");

            // Each record uses three consecutive IDs. For example, from 100 the first record uses
            // 101 to 103, and the next one starts at 104.
            this.CurrentCommandLogId += 3;

            return strDataFileRecord;
        }

        /// <summary>
        /// Gets the table columns to be added in the data file based on the mapping information between the Excel workbook and the underlying target table.
        /// </summary>
        /// <returns>
        /// Returns a string containing the list of columns to be added in the data file.
        /// </returns>
        protected override string GetTableColumns()
        {
            return "COMMANDLOGID,COMMANDID,MESSAGEID,CORRELATIONDTM,ISSUEDUTC,PACKETCONTENTS,COMMANDSTATUSCODEID,COLLECTORID,PRIORITY,ENDPOINTID,RETRYCOUNT,CALLBACKSERVICE";
        }
    }
}
