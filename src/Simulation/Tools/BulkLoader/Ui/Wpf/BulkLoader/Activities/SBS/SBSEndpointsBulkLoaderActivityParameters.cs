using System;
using System.Collections.Generic;

using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS
{
    /// <summary>
    /// Inputs for one SBS bulk-load run; collector IDs form the inclusive range MinimumCollectorID
    /// to MaximumCollectorID.
    /// </summary>
    public class SBSEndpointsBulkLoaderActivityParameters : BulkLoaderActivityParameters
    {
        /// <summary>
        /// For SBS Type, to differentiate the endpoints and Fan Device Endpoints an additional
        /// Parameter "StartingTID" is Needed, this will be the CLID for the associated endpoints whose Fan Device Endpoints are defined above.
        /// as key named as "StartingFanDEvID"
        /// </summary>
        public int StartingFanDeviceEndPointID { get; set; }

        /// <summary>
        /// even for SBS the starting endpointid and the seial number is required same as in S4 and S4X
        /// So the keys will be "StartingEndpointID" and "StartingSerialNumber"
        /// </summary>
        public int StartingEndPointID { get; set; }

        /// <summary>
        /// Number of Endpoints to Be Generated 
        /// "Endpoints"
        /// </summary>
        public int EndpointsCount { get; set; }

        /// <summary>
        /// "MINCLID"
        /// </summary>
        public int MinimumCollectorID { get; set; }

        /// <summary>
        /// Maximum Collector ID "MAXCLID"
        /// </summary>
        public int MaximumCollectorID { get; set; }

        /// <summary>
        /// List of InstallationDetails Objects which Contains Name, Longitude and Latitude
        /// </summary>
        public List<InstallationDetails> InstallationDetails { get; set; }

        /// <summary>
        /// To Retrive MAX(LAYERINFOID) FROM SBS.T_SBS_METER_INFO
        /// </summary>
        public int MaxLayerInfoId { get; set; }

        /// <summary>
        /// Connecction String To create bulkLoader Entry on MDSsim_BulkLoader Database and
        /// To Get Endpoint SerialNumber Prefix
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// EpTypeId of the Endpoint
        /// </summary>
        public int EndpointTypeID { get; set; }

        /// <summary>
        /// true if Collectors should be generated else false
        /// </summary>
        public bool GenerateCollectors { get; set; }

        /// <summary>
        /// IPV4 i.e 10.107.240
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// Passed unchanged to the endpoint table formatter.
        /// </summary>
        public int DvcPrtclMapId { get; set; }

        /// <summary>
        /// StartingSerialNumber
        /// </summary>
        public int StartingSerialNumber { get; set; }

        /// <summary>
        /// Server Id
        /// </summary>
        public int NMSServerId { get; set; }

        /// <summary>
        /// When true, collector and fan device files are skipped, and endpoint serial numbers start
        /// at StartingSerialNumber without an offset.
        /// </summary>
        public bool RepeatersFlag { get; set; }
    }
}
