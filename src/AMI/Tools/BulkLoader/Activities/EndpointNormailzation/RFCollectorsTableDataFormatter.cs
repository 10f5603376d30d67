using System;
using System.Linq;
using System.Text;
using PrireVik.AMI.Tools.BulkLoader.Activities;


namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    /// <summary>
    /// Inclusive collector ID range for the RFCollectors file; CollectorTypeID is not read by this
    /// formatter.
    /// </summary>
    public  class RFCollectorsTableFormatterParameters: TableFormatterParameters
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
    /// This class will be used to create data file for RFCollector Table.
    /// </summary>
    public class RFCollectorsTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// {0} is written to the collector ID, RF collector identifier and serial number columns;
        /// the literal fields must stay aligned with GetTableColumns.
        /// </summary>
        string format = "{0},,,{0},,,{0},,2,,,,,2,,,,0,,,0,,,,,,,2592000,0,,,,1,,,";

        /// <summary>
        /// Specific parameters for this class
        /// </summary>
        private RFCollectorsTableFormatterParameters ActivitySpecificParameters { get; set; }

        /// <summary>
        /// Gets Row size
        /// Count of (Sum of all fields mentioned in format + tab for each field + enter key) - (number of specifier in format + tab) + Enter-charecter
        /// </summary>
        protected override int RecordSize { get { return format.Length + (SpecifierLength * 3) - 9 + NewLineSize; } }

        /// <summary>
        /// Gets / sets the table column and format.
        /// </summary>
        protected override string TableDataFormat { get { return format; } }

        /// <summary>
        /// Gets the table name
        /// </summary>
        protected override string TableName
        {
            get { return "RFCollectors"; }
        }

        /// <summary>
        /// Gets number of endpoints per file chunk
        /// </summary>
        protected override int NoOfEndpointPerFileChunk { get { return 1000000; } }


        /// <summary>
        /// Unique constructor for this class.
        /// </summary>
        /// <param name="parameters">Parameters required to execute this activity</param>
        public RFCollectorsTableDataFormatter(TableFormatterParameters parameters)
            : base(parameters)
        {
            // Null when another parameter type is passed, which fails later in GenerateLoaderFiles
            // rather than here.
            ActivitySpecificParameters = parameters as RFCollectorsTableFormatterParameters;
        }

        /// <summary>
        /// This overrided methods, iterates between min and max collector ID
        /// to create data file.
        /// </summary>
        /// <returns></returns>
        public override bool GenerateLoaderFiles()
        {

            // Same sizing rule as the Collectors file: records per batch kept under 85,000
            // characters with ten records of headroom.
            BufferSize = 85000 / RecordSize - 10;

            int CollectorStartNumber = ActivitySpecificParameters.MinimumCollectorID;
            int CollectorStopNumber = ActivitySpecificParameters.MaximumCollectorID;

            string DataFileName = string.Format("{0}_{1}_{2}.dat", TableName, CollectorStartNumber, CollectorStopNumber);

            StringBuilder collectorData = new StringBuilder(BufferSize * RecordSize);

            // Inclusive range walked one batch at a time; all batches append to one file named
            // after the range.
            for (int start = CollectorStartNumber; start <= CollectorStopNumber; start = start + BufferSize)
            {
                collectorData.Clear();
                // Final batch shrinks to the remaining count so no ID past the maximum is written.
                int blockSize = ((CollectorStopNumber - start + 1) > BufferSize ? BufferSize : (CollectorStopNumber - start + 1));
                for (int block = 0; block < blockSize; block++)
                {
                    collectorData.Append(GetEndpointRecord(start + block,start + block));
                    collectorData.AppendLine();
                }
                // Extra empty line after each batch, matching the Collectors file.
                collectorData.AppendLine();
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
            // Passes the ID twice although the format only uses {0}.
            return string.Format(TableDataFormat, collectorID, collectorID);
        }

        /// <summary>
        /// Get appropriate table columns
        /// </summary>
        /// <returns></returns>
        protected override string GetTableColumns()
        {
            string tableColumns = "COLLECTORID,GROUPID,PROFILEACTIVATIONDATE,RFCOLLECTORIDENTIFIER,FIRMWAREACTIVATIONDATE,LASTUPDATE,SERIALNUMBER,REGISTRATIONDATE,OWNERID,RFSERIALNUMBER,WANMODEMSERIALNUMBERS,WANMODEMTYPES,HARDWAREVERSION,APPID,TRANCEIVERID,TRANCEIVERFW,STREETMAPID,ENCRYPTIONMODE,COMMKEY1,COMMKEY2,NETWORKNUMBER,RFCOLLECTORCONNECTIONMODEID,PHONENUMBER,PROVIDERTELEPHONE,PROVIDERACCOUNT,PROVIDERPASSWORD,SMSPROVIDERID,MAXTRANSDELAYSECONDS,LASTNETWORKID,FIRMWAREVERSION,LASTGETCOMMANDS,LASTSENDDATA,WANSETFLG,OSFIRMWAREVERSIONNUM,LASTREGISTRATIONCMDSENTDTM   DATE 'MM/DD/YYYY',ISAWAITINGREGVERIFICATION";
            return tableColumns;
        }
    }
}
