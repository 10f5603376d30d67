namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M.tableFormatters
{
    using PrireVik.AMI.Tools.BulkLoader.Activities;
    using System;
    using System.Text;

    /// <summary>
    /// Data Formatter for the Collectors Table
    /// </summary>
    public class M2MCollectorsTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// String format that controls the order that columns are view in the Data File. 
        /// </summary>
        /// <value>
        /// String format that represents the data file for the Collectors table.
        /// The format will populate the {0} place holders for different column names in the datafile
        /// Format: COLLECTORID, NAME
        /// </value>
        private string format = "{0},{0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="M2MCollectorsTableDataFormatter"/> class.
        /// </summary>
        /// <param name="parameters">Parameters</param>
        public M2MCollectorsTableDataFormatter(TableFormatterParameters parameters)
            : base(parameters)
        {
            // A parameters object of another type leaves this null, and GenerateLoaderFiles then
            // throws on first use.
            this.ActivitySpecificParameters = parameters as M2MCollectorsTableFormatterParameters;
        }

        /// <summary>
        /// Gets the size of each record.
        /// </summary>
        /// <value>
        /// Size of the record in bytes.
        /// </value>
        protected override int RecordSize
        {
            // The estimate is the format length plus 7+7 characters per ID, minus 6 placeholder
            // characters, plus 2 for the line break. For "{0},{0}" that gives 7+14-6+2 = 17.
            get { return format.Length + SpecifierLength * 2 - 6 + NewLineSize; }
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
            get { return "Collectors"; }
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
        private M2MCollectorsTableFormatterParameters ActivitySpecificParameters { get; set; }

        /// <summary>
        /// Generates the loader files.
        /// </summary>
        public override bool GenerateLoaderFiles()
        {
            int currentCollectorID = this.ActivitySpecificParameters.MinimumCollectorID;
            int maxCollectorID = this.ActivitySpecificParameters.MaximumCollectorID;
            // The file name carries the full collector range, so every buffer is appended to the
            // same file and reported again with the same name.
            string fileName = string.Format("{0}_{1}_{2}.dat", this.TableName, currentCollectorID, maxCollectorID);
            // The capacity is pre-sized from BufferSize and RecordSize to avoid growing the
            // builder while a buffer is filled.
            StringBuilder data = new StringBuilder(this.BufferSize * this.RecordSize);

            // If the maximum is below the minimum, the loop never runs, and neither a file nor an
            // event is produced.
            while (currentCollectorID <= maxCollectorID)
            {
                data.Clear();

                // The last pass writes only what remains. For example, with a buffer of 1000 and
                // 2500 IDs, the passes write 1000, 1000 and 500.
                int recordsToWrite = maxCollectorID - currentCollectorID + 1 > this.BufferSize ? this.BufferSize : maxCollectorID - currentCollectorID + 1;


                for (int i = 0; i < recordsToWrite; i++)
                {
                    data.Append(this.GetEndpointRecord(currentCollectorID + i, currentCollectorID + i));
                    data.AppendLine();
                }

                // Each buffer ends with an extra blank line after its last record.
                data.AppendLine();

                // Write data to the file
                base.WriteToFile(data, fileName);
                this.RaiseProgressUpdateEvent(new AMI.Tools.BulkLoader.Activities.SqlLoaderFileCreationEventArgs()
                {
                    FileGenerated = fileName,
                    FilePath = this.TargetDirectory,
                    TargetTable = this.TableName
                }); 

                // This advances by a full buffer; after the short last pass it moves past the
                // maximum and ends the loop.
                currentCollectorID += this.BufferSize;
            }

            return true;
        }

        /// <summary>
        /// Gets the endpoint record.
        /// </summary>
        /// <param name="collectorID">Collector ID</param>
        /// <param name="serialNumber">Serial Number</param>
        /// <returns>
        /// Endpoint record
        /// </returns>
        protected override string GetEndpointRecord(int collectorID, int serialNumber)
        {
            // The collector ID fills both columns, so NAME equals COLLECTORID.
            return string.Format(this.TableDataFormat, collectorID);
        }

        /// <summary>
        /// Gets the table columns to be added in the data file based on the mapping information between the Excel workbook and the underlying target table.
        /// </summary>
        /// <returns>
        /// Returns a string containing the list of columns to be added in the data file.
        /// </returns>
        protected override string GetTableColumns()
        {
            return "COLLECTORID,NAME";
        }
    }
}
