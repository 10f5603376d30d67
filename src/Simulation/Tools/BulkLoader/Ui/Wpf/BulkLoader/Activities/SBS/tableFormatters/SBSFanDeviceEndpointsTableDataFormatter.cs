/*
 * Formats two Endpoints rows per collector: the first with endpoint type 3 and the second with
 * type 2, both tied to the same collector ID. Endpoint IDs and serial numbers come from the base
 * class's SpecificParameters and the collector's index. The IPv6 subnet comes from this class's
 * own parameters, so the object passed in must be
 * SBSFanDeviceEndpointsActivityTableFormatterParameters.
 */
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Helper;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS.tableFormatters
{
    public class SBSFanDeviceEndpointsActivityTableFormatterParameters : FanDevicesNormalizationActivityTableFormatterParameters
    {
        public string LoaderConnectionString { get; set; }
        public string IpAddress { get; set; }
    }

    public class SBSFanDeviceEndpointsTableDataFormatter : BaseTableDataFormatterForFANDevices
    {
        private SBSFanDeviceEndpointsActivityTableFormatterParameters ActivitySpecificParameters { get; set; }
        /// <summary>
        /// One formatted record spans two lines joined by CRLF. {2} appears in both rows, so they
        /// share the collector ID, and the trailing comma leaves DVCPRTCLMAPID empty.
        /// </summary>
        private string format = "{0},{1},{2},{3},3,{4},\r\n{5},{6},{2},{7},2,{8},";
        private int TotalCollectors { get; set; }
        public SBSFanDeviceEndpointsTableDataFormatter(FanDevicesNormalizationActivityTableFormatterParameters parameters)
            : base(parameters)
        {
            ActivitySpecificParameters = parameters as SBSFanDeviceEndpointsActivityTableFormatterParameters;
        }

        protected override int NoOfEndpointPerFileChunk => 500_000;
        /// <summary>
        /// The size counts the whole two-row record and uses fixed constants rather than
        /// SpecifierLength.
        /// </summary>
        protected override int RecordSize => format.Length + 112 - 48 + NewLineSize;
        protected override string TableDataFormat => format;
        protected override string TableName => "Endpoints";

        protected override string GetEndpointRecordForCollector(int collectorID, int collectorIndex)
        {
            // Each collector uses two IDs and two serials. With StartingEndPointID 1000 and
            // collectorIndex 3, the rows get IDs 1006 and 1007, and serials follow the same
            // pattern from StartingSerialNumber.
            int commModEndPointId = SpecificParameters.StartingEndPointID + (2 * collectorIndex);
            int notFoundEndPointId = commModEndPointId + 1;
            int commModEndPointSerialNumber = SpecificParameters.StartingSerialNumber + (2 * collectorIndex);
            int notFoundEndPointSerialNumber = commModEndPointSerialNumber + 1;
      

            // The MAC is lowercase hex, padded to 16 characters: serial 255 gives
            // 00000000000000ff.
            string commModMacAddress = commModEndPointSerialNumber.ToString("x").PadLeft(16, '0');
            string notFoundMacAddress = notFoundEndPointSerialNumber.ToString("x").PadLeft(16, '0');

            // Both addresses share the subnet and collector ID and differ only by serial number.
            string commModEndPointIpAddress = IpAddressHelper.GetIPV6Address(ActivitySpecificParameters.IpAddress, commModEndPointSerialNumber, collectorID);
            string notFoundIpAddress = IpAddressHelper.GetIPV6Address(ActivitySpecificParameters.IpAddress, notFoundEndPointSerialNumber, collectorID);

           
            return string.Format(TableDataFormat, commModEndPointId, commModEndPointSerialNumber, collectorID, commModEndPointIpAddress, commModMacAddress, 
                                                        notFoundEndPointId, notFoundEndPointSerialNumber, notFoundIpAddress, notFoundMacAddress);
        }

       

        protected override string GetTableColumns()
        {
            var tableColumns = "ENDPOINTID,SERIALNUMBER,COLLECTORID,IPADDRESS,ENDPOINTTYPEID,MACADDRESS,DVCPRTCLMAPID";
            return tableColumns;
        }
    }
}
