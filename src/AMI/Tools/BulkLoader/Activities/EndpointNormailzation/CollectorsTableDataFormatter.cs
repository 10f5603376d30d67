using System;
using System.Linq;
using System.Text;
using PrireVik.AMI.Tools.BulkLoader.Activities;


namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    /// <summary>
    /// Inclusive collector ID range and the collector type written into each Collectors row.
    /// </summary>
    public  class CollectorsTableFormatterParameters: TableFormatterParameters
    {
        /// <summary>
        /// Min Collector ID for transaction
        /// </summary>
        public int MinimumCollectorID { get; set; }

        /// <summary>
        /// Max Collector ID for transaction
        /// </summary>
        public int MaximumCollectorID { get; set; }

        /// <summary>
        /// Type of Collector.
        /// </summary>
        public int CollectorTypeID { get; set; }
    }
    
    /// <summary>
    /// This class will be used to create data file for CollectorTable.
    /// </summary>
    public class CollectorsTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// {0} fills the ID, organization-free name suffix and notes columns alike; {1} is the
        /// collector type; every other column is a fixed literal.
        /// </summary>
        string format = "{0},1,{0},CellTower-{0},13,0,3363960,127,{1},,,0,1,0,,4,1200,,,,,0,,,,,,,,,1,";

        /// <summary>
        /// Specific parameters for this class
        /// </summary>
        private CollectorsTableFormatterParameters ActivitySpecificParameters { get; set; }

        /// <summary>
        /// Gets Row size
        /// Count of (Sum of all fields mentioned in format + tab for each field + enter key) - (number of specifier in format + tab) + Enter-charecter
        /// </summary>
        protected override int RecordSize { get { return format.Length + (SpecifierLength * 2) - 6 + NewLineSize; } }

        /// <summary>
        /// Gets / sets the table column and format.
        /// </summary>
        protected override string TableDataFormat { get { return format; } }

        /// <summary>
        /// Gets the table name
        /// </summary>
        protected override string TableName
        {
            get { return "Collectors"; }
        }

        /// <summary>
        /// Gets number of endpoints per file chunk
        /// </summary>
        protected override int NoOfEndpointPerFileChunk { get { return 1000000; } }


        /// <summary>
        /// Unique constructor for this class.
        /// </summary>
        /// <param name="parameters">Parameters required to execute this activity</param>
        public CollectorsTableDataFormatter(TableFormatterParameters parameters)
            : base(parameters)
        {
            ActivitySpecificParameters = parameters as CollectorsTableFormatterParameters;
        }

        /// <summary>
        /// This overrided methods, iterates between min and max collector ID
        /// to create data file.
        /// </summary>
        /// <returns></returns>
        public override bool GenerateLoaderFiles()
        {

            // Sizes each batch so one builder stays under 85,000 characters, less ten records of
            // headroom; RecordSize must be positive and below 85000/11 or the batch size drops to
            // zero or below and the loop never advances.
            BufferSize = 85000 / RecordSize - 10;

            int CollectorStartNumber = ActivitySpecificParameters.MinimumCollectorID;
            int CollectorStopNumber = ActivitySpecificParameters.MaximumCollectorID;

            string DataFileName = string.Format("{0}_{1}_{2}.dat", TableName, CollectorStartNumber, CollectorStopNumber);

            // Preallocated once and cleared per batch so the same buffer is reused.
            StringBuilder collectorData = new StringBuilder(BufferSize * RecordSize);

            // Walks the inclusive range in BufferSize steps; when Min exceeds Max no file is
            // written, and a Max near Int32.MaxValue overflows start.
            for (int start = CollectorStartNumber; start <= CollectorStopNumber; start = start + BufferSize)
            {
                collectorData.Clear();
                // The last batch takes only what is left, e.g. range 1..250 with BufferSize 100
                // gives 100, 100, 50.
                int blockSize = ((CollectorStopNumber - start + 1) > BufferSize ? BufferSize : (CollectorStopNumber - start + 1));
                for (int block = 0; block < blockSize; block++)
                {
                    collectorData.Append(GetEndpointRecord(start + block, start + block));
                    collectorData.AppendLine();
                }
                // A blank line follows every batch, so the file carries one empty line between
                // batches and at its end.
                collectorData.AppendLine();
                // Every batch goes to the same file name, so the whole range ends up in one file.
                WriteToFile(collectorData, DataFileName);

                RaiseProgressUpdateEvent(new SqlLoaderFileCreationEventArgs()
                {
                    FileGenerated = DataFileName,
                    FilePath = TargetDirectory,
                    TargetTable = TableName
                });
            }

            return true;

        }

        protected override string GetEndpointRecord(Int32 collectorID, Int32 serialNumber)
        {
            // The collector ID serves as both ID and serial; only the collector type comes from
            // the parameters.
            return string.Format(TableDataFormat, collectorID, ActivitySpecificParameters.CollectorTypeID);
        }

        /// <summary>
        /// Get appropriate table columns
        /// </summary>
        /// <returns></returns>
        protected override string GetTableColumns()
        {
            string tableColumns = "COLLECTORID,ORGANIZATIONID,NAME,NOTES,STATUSCODEID,ARCHIVE,TIMEZONECODE,CONFIRMEDNAME,COLLECTORTYPEID,GPSLOCATIONID,IPADDRESS,PORT,COLLECTORCOMMANDMODELTYPEID,AUTDCOMMANDSPENDING,DIRECTIONS,COMMUNICATIONTYPEID,AUTDTIMEOUTSECONDS,ZIPCODE,SGMNTGROUPID,CLTRAPPEDPTID,CLTRSUBTYPID,ISGAP,ONBATTERYBACKUP,ONBATTERYBACKUPTIMESTAMP,DATEOFMNFCTRRDT,SECIDNTY,WANPHONENUMBER,CRBRANCHCODE,PLANNUMBER,THRDPTYSYSIDNTY,COMMODULEENABLED";
            return tableColumns;
        }
    }
}
