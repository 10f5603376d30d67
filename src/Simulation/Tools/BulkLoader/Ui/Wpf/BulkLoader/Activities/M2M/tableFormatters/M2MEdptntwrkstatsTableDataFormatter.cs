namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M.tableFormatters
{
    using PrireVik.AMI.Tools.BulkLoader.Activities;
    using System;

    /// <summary>
    /// Endpoint-Network Stats Table Formatter
    /// </summary>
    public class M2MEdptntwrkstatsTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// String format that controls the order that columns are view in the Data File. 
        /// </summary>
        /// <value>
        /// String format that represents the data file for the Endpoint-Network Stats table.
        /// The format will populate the {0} place holders for different column names in the datafile
        /// Format: EndpointID, 15, ActivityDateTime,
        /// </value>
        private string format = "{0},15,{1},";

        /// <summary>
        /// Initializes a new instance of the <see cref="M2MEdptntwrkstatsTableDataFormatter"/> class.
        /// </summary>
        /// <param name="parameters">Parameters</param>
        public M2MEdptntwrkstatsTableDataFormatter(TableFormatterParameters parameters)
            : base(parameters)
        {
            // A parameters object of another type leaves this null, and the next line then throws.
            this.ActivitySpecificParameters = parameters as M2MEdptntwrkstatsTableDataFormatterParameters;

            // The activity time is fixed into the format now, leaving only {0} for the endpoint ID
            // on each row. The value 15 is a literal column value.
            this.format = string.Format(this.format, "{0}", this.ActivitySpecificParameters.ActivityDateTime.ToString(parameters.DateTimeFormat));
        }

        /// <summary>
        /// Gets the size of each record.
        /// </summary>
        /// <value>
        /// Size of the record in bytes.
        /// </value>
        protected override int RecordSize
        {
            // The estimate is the format length plus 7+7, minus 6, plus 2 for the line break; the
            // length already includes the formatted date.
            get { return format.Length + SpecifierLength * 2 - 6 + NewLineSize;}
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
            get { return "EDPTNTWRKSTATS"; }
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
        /// Gets or sets the activity specific parameters.
        /// </summary>
        /// <value>
        /// The activity specific parameters.
        /// </value>
        private M2MEdptntwrkstatsTableDataFormatterParameters ActivitySpecificParameters { get; set; }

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
            // The serial number is not used by this table.
            return string.Format(this.TableDataFormat, endpointID);
        }

        /// <summary>
        /// Gets the table columns to be added in the data file based on the mapping information between the Excel workbook and the underlying target table.
        /// </summary>
        /// <returns>
        /// Returns a string containing the list of columns to be added in the data file.
        /// </returns>
        protected override string GetTableColumns()
        {
            // The format fills three values per row, so LASTHRTBEATRQSTDTM is left empty by the
            // trailing comma.
            return "ENDPOINTID, LASTRCVDRSSINUM, LASTPKTRCVDDTM, LASTHRTBEATRQSTDTM";
        }
    }
}
