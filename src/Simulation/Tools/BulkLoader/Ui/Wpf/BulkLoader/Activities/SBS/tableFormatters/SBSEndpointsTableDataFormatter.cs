/*
 * Formats Endpoints loader rows, one per endpoint serial number. Each row assigns the endpoint to
 * a collector ID, an IPv6 address from IpAddressHelper and a MAC string built from the serial. The
 * constructor writes the endpoint type into the format string and counts the collectors in the
 * range, and GetEndpointRecord then fills the six remaining placeholders. The class overrides
 * GetEndpointRecord but keeps the inherited GenerateLoaderFiles.
 */
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Helper;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS.tableFormatters
{
    /// <summary>
    /// MinimumCollectorID and MaximumCollectorID bound the collectors that endpoints are spread
    /// over. RepeatersFlag switches GetEndpointRecord from modulo assignment to a running counter.
    /// </summary>
    public class SBSEndpointsActivityTableFormatterParameters : TableFormatterParameters
    {
        public int MinimumCollectorID { get; set; }
        public int MaximumCollectorID { get; set; }
        public string LoaderConnectionString { get; set; }

        public int EndpointTypeID { get; set; }
        public string IpAddress { get; set; }
        public int DvcPrtclMapId { get; set; }
        public bool RepeatersFlag { get; set; }
    }
    public class SBSEndpointsTableDataFormatter : TableDataFormatter
    {
        private string ipAddress;
        private string macAddress;
        private SBSEndpointsActivityTableFormatterParameters ActivitySpecificParameters { get; set; }
        private string format = "{0},{1},{2},{3},{4},{5},{6}";
        private int TotalCollectors { get; set; }
        private int SpuIdRepeaters { get; set; }
        private int EndpointTypeId { get; set; }

        public SBSEndpointsTableDataFormatter(TableFormatterParameters parameters) : base(parameters)
        {
            ActivitySpecificParameters = parameters as SBSEndpointsActivityTableFormatterParameters;
            EndpointTypeId = ActivitySpecificParameters.EndpointTypeID;
            // This replaces {4} with the endpoint type and renumbers the later placeholders. Type
            // 7, for example, gives "{0},{1},{2},{3},7,{4},{5}", and that type then holds for the
            // life of the formatter.
            format = string.Format(format, "{0}", "{1}", "{2}", "{3}", EndpointTypeId, "{4}", "{5}");
            // The count is inclusive: collectors 100 to 109 give 10. It is 0 when
            // MaximumCollectorID equals MinimumCollectorID - 1.
            TotalCollectors = ActivitySpecificParameters.MaximumCollectorID - ActivitySpecificParameters.MinimumCollectorID + 1;
        }

        protected override int NoOfEndpointPerFileChunk => 1_000_000;
        /// <summary>
        /// The estimate is taken from the rewritten format, so its length depends on how many
        /// digits the endpoint type has.
        /// </summary>
        protected override int RecordSize => format.Length + SpecifierLength * 8 - 21 + NewLineSize;
        protected override string TableDataFormat => format;

        protected override string TableName => "Endpoints";

        protected override string GetEndpointRecord(int endpointID, int serialNumber) // argument: endpoint serial number
        {
            int totalSubnets = TotalCollectors;
            int spuId = 0;
            if (ActivitySpecificParameters.RepeatersFlag)
            {
                // The counter carries over between calls. The first record gets
                // MinimumCollectorID, each later one gets one more, and the value does not wrap at
                // MaximumCollectorID, so the result depends on call order.
                spuId = SpuIdRepeaters + ActivitySpecificParameters.MinimumCollectorID;
                SpuIdRepeaters++;
            }
            else
            {
                if (totalSubnets != 0)
                    spuId = (serialNumber % totalSubnets) + ActivitySpecificParameters.MinimumCollectorID;
            }
            // The MAC is the serial in uppercase hex, padded to 16 characters: 255 becomes
            // 00000000000000FF.
            macAddress = serialNumber.ToString("X").PadLeft(16, '0');
            ipAddress = ActivitySpecificParameters.IpAddress;
            string endPointIpAddress = IpAddressHelper.GetIPV6Address(ipAddress, serialNumber, spuId);

            return string.Format(TableDataFormat, endpointID, serialNumber, spuId, endPointIpAddress, macAddress
                , ActivitySpecificParameters.DvcPrtclMapId);
        }

        protected override string GetTableColumns()
        {
            var tableColumns = "ENDPOINTID,SERIALNUMBER,COLLECTORID,IPADDRESS,ENDPOINTTYPEID,MACADDRESS,DVCPRTCLMAPID";            
            return tableColumns;
        }
    }
}
