using System;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS.tableFormatters
{
    /// <summary>
    /// Generator Parameters Object For F2F.DC_IPADDRS_ALLOC
    /// </summary>
    public class SBSCRIpaddrsAllocTableDataFormatterParameters : PrireVik.AMI.Tools.BulkLoader.Activities.TableFormatterParameters
    {
        /// <summary>
        /// Minumum Collector ID
        /// </summary>
        public int MinimumCollectorID { get; set; }

        /// <summary>
        /// Maximum Collector ID
        /// </summary>
        public int MaximumCollectorID { get; set; }

        /// <summary>
        /// Subnet i.e First Three octets of an IPv4 Address i.e 10.107.220
        /// </summary>
        public string Subnet { get; set; }

        /// <summary>
        /// DB ID of this server. TERMINALVAR, NMSETTINGS
        /// </summary>
        public int NMSServerId { get; set; }
    }
}
