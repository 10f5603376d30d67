namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M.tableFormatters
{
    using PrireVik.AMI.Tools.BulkLoader.Activities;
    using System;

    /// <summary>
    /// Data File Creation for the Event Log Table
    /// </summary>
    public class M2MEventLogTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// String format that controls the order that columns are view in the Data File. 
        /// </summary>
        /// <value>
        /// String format that represents the data file for the Event Log table.
        /// The format will populate the {0} place holders for different column names in the datafile
        ///Format:  EVENTLOGID,LOGTIME,ENDPOINTID,COLLECTORID,EVENTTYPEID,EVENTTEXT,EVENTDATE
        /// </value>
        private string format = "{0},{3},{7},,5,New Collector named {5} will be registered into the system.,{3}\r\n{1},{3},{7},,4,New endpoint with serial number {4} and IP address {6} will be registered into the system.,{3}\r\n{2},{3},{7},,1,Endpoint with serial number {4} will be assigned to collector named {5}.,{3}";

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
            get { return "EventLog"; }
        }

        /// <summary>
        /// Gets or sets the Current Event ID.
        /// </summary>
        /// <value>
        /// The current event ID.
        /// </value>
        private int CurrentEventID { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="M2MEventLogTableDataFormatter"/> class.
        /// </summary>
        /// <param name="parameters">Parameters</param>
        public M2MEventLogTableDataFormatter(TableFormatterParameters parameters)
            : base(parameters)
        {
            M2MEventLogTableFormatterParameters eventLogParameters = parameters as M2MEventLogTableFormatterParameters;
            // Event IDs continue above MaxEventID, three per endpoint, in the same order as the
            // three lines of each record.
            this.CurrentEventID = eventLogParameters.MaxEventID;
            // Index 3 is replaced by the formatted date, and indexes 4 to 7 shift down to 3 to 6.
            // As a result, the per-record arguments are IDs 0 to 2, then serial number, collector
            // name, IP address and endpoint ID.
            this.format = string.Format(this.format, "{0}", "{1}", "{2}", eventLogParameters.ActivityDateTime.ToString(parameters.DateTimeFormat), "{3}", "{4}", "{5}", "{6}");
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
            // One call yields three lines separated by CRLF, one row for each of the three events
            // for this endpoint.
            string strDataFileRecord = string.Format(this.TableDataFormat, this.CurrentEventID + 1, 
                this.CurrentEventID + 2,
                this.CurrentEventID + 3,
                serialNumber, 
                "C - 0", 
                "10.91.42.194",
                endpointID);

            // Each endpoint uses three event IDs. For example, from 100 they are 101 to 103, and
            // the next endpoint starts at 104.
            this.CurrentEventID += 3;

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
            return "EVENTLOGID,LOGTIME,ENDPOINTID,COLLECTORID,EVENTTYPEID,EVENTTEXT,EVENTDATE";
        }
    }
}
