/*
 * Writes one comma-separated loader file of IP address allocation rows for an inclusive range of
 * collector IDs, one row per collector. The constructor reads the server ID, the subnet and a
 * preformatted timestamp from the activity parameters once. GenerateLoaderFiles then walks the
 * range in BufferSize chunks, builds each row through GetEndpointRecord, hands every chunk to
 * WriteToFile under the same .dat name and raises a progress event after each chunk. The address
 * and class text come from IpAddressHelper, using the subnet and the collector ID.
 */
using System.Text;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Helper;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS.tableFormatters
{
    public class SBSCRIpaddrsAllocTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// The placeholders map by position to the columns in GetTableColumns. {4} gets the class
        /// text from IpAddressHelper and lands in IPADDRESSCLASS, the literal 64 fills
        /// IPADDRESSCLASSSIZE, and the timestamp is written twice, for the create and last-update
        /// columns.
        /// </summary>
        private string format = "{0},{1},{2},{3},{4},64,{5},{6}";
        private SBSCRIpaddrsAllocTableDataFormatterParameters ActivitySpecificParameters { get; set; }
        private int NMSServerId { get; set; }
        private string CRDateTime { get; set; }
        private string Subnet { get; set; }

        public SBSCRIpaddrsAllocTableDataFormatter(TableFormatterParameters parameters) : base(parameters)
        {
            // The cast gives null for any other parameter type, and the next line would then
            // throw, so callers must pass SBSCRIpaddrsAllocTableDataFormatterParameters.
            ActivitySpecificParameters = parameters as SBSCRIpaddrsAllocTableDataFormatterParameters;
            NMSServerId = ActivitySpecificParameters.NMSServerId;
            CRDateTime = ActivitySpecificParameters.ActivityDateTime.ToString(parameters.DateTimeFormat);
            Subnet = ActivitySpecificParameters.Subnet;
        }
        /// <summary>
        /// This per-row estimate sets the StringBuilder's starting capacity in GenerateLoaderFiles;
        /// the builder still grows if rows turn out longer.
        /// </summary>
        protected override int RecordSize => format.Length + SpecifierLength * 2 - 6 + NewLineSize;
        protected override string TableDataFormat => format;
        protected override string TableName => "Collectoripaddressalloc";
        protected override int NoOfEndpointPerFileChunk => 1000000;

        public override bool GenerateLoaderFiles()
        {           
            int minSerialNumber = ActivitySpecificParameters.MinimumCollectorID;
            int maxSerialNumber = ActivitySpecificParameters.MaximumCollectorID;
            string loaderFile = $"{TableName}_{minSerialNumber}_{maxSerialNumber}.dat";
            var stringBuilder = new StringBuilder(BufferSize * RecordSize);

            for (int serialNumber = minSerialNumber; serialNumber <= maxSerialNumber; serialNumber += BufferSize)
            {
                stringBuilder.Clear();
                // The last chunk may be short. With collectors 1 to 2500 and BufferSize 1000,
                // chunks start at 1, 1001 and 2001, and the last one holds 2500 - 2001 + 1 = 500
                // rows. If the minimum is above the maximum, the loop never runs and no file is
                // written.
                int total = maxSerialNumber - serialNumber + 1 > BufferSize ? BufferSize : maxSerialNumber - serialNumber + 1;
                for (int i = 0; i < total; i++)
                {
                    // Both arguments are the collector ID; GetEndpointRecord here reads only the
                    // first.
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
            // Collector serials are two apart and offset by one. With StartingSerialNumber 5000
            // and MinimumCollectorID 100, collector 102 gets 5000 + 2 * 2 + 1 = 5005.
            int endPointSerialNumber = ActivitySpecificParameters.StartingSerialNumber + (2 * (collectorID - ActivitySpecificParameters.MinimumCollectorID)) + 1;
            string ipAddress = IpAddressHelper.GetIPV6Address(this.Subnet, endPointSerialNumber, collectorID);
            string ipAddressClassSize = IpAddressHelper.GetIPV6AddressClass(this.Subnet, collectorID);
            return string.Format(TableDataFormat,collectorID, NMSServerId, endPointSerialNumber, ipAddress, ipAddressClassSize, CRDateTime, CRDateTime);
        }
        protected override string GetTableColumns()
        {
            var tableColumns = "COLLECTORIPADDRESSALLOCID,NMSSERVERID,COLLECTORSERIALNUMBER,IPADDRESS,IPADDRESSCLASS,IPADDRESSCLASSSIZE,CREATEUTCDTM,LASTUPDATEUTCDTM";
            return tableColumns;
        }
    }
}
