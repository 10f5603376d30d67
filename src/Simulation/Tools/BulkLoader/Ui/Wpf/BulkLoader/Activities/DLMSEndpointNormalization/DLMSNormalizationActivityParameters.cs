namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.DLMSEndpointNormalization
{
    using PrireVik.AMI.Tools.BulkLoader.Activities;

    /// <summary>
    /// Encapsulates the parameters for normalizing  DLMS meters
    /// </summary>
    public class DLMSNormalizationActivityParameters : BulkLoaderActivityParameters
    {
        /// <summary>
        /// Gets or sets the starting ID of Meter Enedpoint
        /// </summary>
        public int StartingEndPointID { get; set; }

        /// <summary>
        /// Gets or sets the starting ID of Event
        /// </summary>
        public int StartingEventID { get; set; }

        /// <summary>
        /// Gets or sets the number of endpoints to generate
        /// </summary>
        public int EndpointsCount { get; set; }

        /// <summary>
        /// Database connection string
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// DLMS Parser Package id
        /// </summary>
        public int DLMSPackageId { get; set; }

        /// <summary>
        /// Maximum Configuration Id in DLMS
        /// </summary>
        public int DLMSMaxConfigId { get; set; }

        /// <summary>
        /// Meter model id
        /// </summary>
        public int MeterModelId { get; set; }

        /// <summary>
        /// Map Id
        /// </summary>
        public int MapId { get; set; }

        /// <summary>
        /// Gets or sets the starting serial number of the Meter
        /// </summary>
        public int StartingSerialNumber { get; set; }
    }
}
