/*
 * Produces the Collectors loader file with one row per collector ID, from MinimumCollectorID to
 * MaximumCollectorID inclusive. The rows are written in BufferSize chunks to a single .dat file,
 * and a progress event is raised after each chunk. Each row holds the collector ID, a name worked
 * out from the collector's position in the range, a fixed status value and a fixed firmware
 * version string.
 */
using System.Text;
using PrireVik.AMI.Tools.BulkLoader.Activities;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS.tableFormatters
{
    public class SBSCollectorsTableFormatterParameters : TableFormatterParameters
    {
        public int MinimumCollectorID { get; set; }
        public int MaximumCollectorID { get; set; }
        public int CollectorTypeID { get; set; }
    }

    public class SBSCollectorsTableDataFormatter : TableDataFormatter
    {
        private SBSCollectorsTableFormatterParameters ActivitySpecificParameters { get; set; }
        /// <summary>
        /// Columns in order: COLLECTORID, NAME, an empty date column, a literal status of 1, a
        /// second empty date column, then FIRMWAREVERSION.
        /// </summary>
        private string format = "{0},{1},,1,,{2}";
        private string firmwareVersion = "2.0.1.52";

        public SBSCollectorsTableDataFormatter(TableFormatterParameters parameters) : base(parameters)
        {
            // This holds null if another parameter type is passed, and GenerateLoaderFiles then
            // fails on its first access.
            ActivitySpecificParameters = parameters as SBSCollectorsTableFormatterParameters;
        }
        protected override int RecordSize => format.Length + SpecifierLength * 2 - 6 + NewLineSize;
        protected override string TableDataFormat => format;
        protected override string TableName => "Collectors";
        protected override int NoOfEndpointPerFileChunk => 1000000;

        public override bool GenerateLoaderFiles()
        {
            int minSerialNumber = ActivitySpecificParameters.MinimumCollectorID;
            int maxSerialNumber = ActivitySpecificParameters.MaximumCollectorID;
            // The file name carries the range, e.g. Collectors_100_199.dat, and every chunk goes
            // to that one name.
            string loaderFile = $"{TableName}_{minSerialNumber}_{maxSerialNumber}.dat";
            var stringBuilder = new StringBuilder(BufferSize * RecordSize);

            // Each pass clears the builder, formats up to BufferSize rows starting at
            // serialNumber, writes them and reports progress. An empty range, with the minimum
            // above the maximum, writes nothing and still returns true.
            for (int serialNumber = minSerialNumber; serialNumber <= maxSerialNumber; serialNumber += BufferSize)
            {
                stringBuilder.Clear();
                int total = maxSerialNumber - serialNumber + 1 > BufferSize ? BufferSize : maxSerialNumber - serialNumber + 1;
                for (int i = 0; i < total; i++)
                {
                    stringBuilder.Append(GetEndpointRecord(serialNumber + i, serialNumber + i));
                    stringBuilder.AppendLine();
                }
                stringBuilder.AppendLine();
                WriteToFile(stringBuilder, loaderFile);

                RaiseProgressUpdateEvent(new SqlLoaderFileCreationEventArgs
                {
                    FileGenerated = loaderFile,
                    FilePath = TargetDirectory,
                    TargetTable = TableName
                });
            }
            return true;
        }

        protected override string GetEndpointRecord(int collectorID, int serialNumber)
        {
            // NAME gets StartingSerialNumber + 2 * (collectorID - MinimumCollectorID) + 1. With a
            // start of 5000 and a minimum of 100, collector 100 is named 5001 and collector 101 is
            // named 5003.
            int endPointSerialNumber = ActivitySpecificParameters.StartingSerialNumber + (2 * (collectorID - ActivitySpecificParameters.MinimumCollectorID)) + 1;
            return string.Format(TableDataFormat, collectorID, endPointSerialNumber, firmwareVersion);
        }
        protected override string GetTableColumns()
        {
            var tableColumns = "COLLECTORID,NAME,LASTMESSAGERECEIVEDDTMUTC,COLLECTORCOMMSSTATUSID,CLTRCOMMSSTATUSIDLASTUPDDTMUTC,FIRMWAREVERSION";            
            return tableColumns;
        }
    }
}
