/*
 * Carries the inputs shared by the normalization activity and its tasks: id starting points,
 * per-kind collector and endpoint counts, and folder, connection and network settings.
 */
namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion
{
    using PrireVik.AMI.Tools.BulkLoader.Activities;

    public class SpuSimNormalizationBulkLoaderActivityParameters : BulkLoaderActivityParameters
    {
        #region Properties

        /// <summary>
        /// The cleanup task counts this twice, once in the collector range and, doubled, below
        /// StartingEndPointID in the endpoint range.
        /// </summary>
        public int SBSCollectorsCount { get; set; }

        public int M2MCollectorsCount { get; set; }

        public int StartingCollectorID { get; set; }

        public int MinimumCollectorID { get; set; }

        public int MaximumCollectorID { get; set; }

        public int nextSpuSimulatorId { get; set; }

        public int M2MEndpointsCount { get; set; }

        public int HVEndpointsCount { get; set; }

        public int SBSEndpointsCount { get; set; }

        /// <summary>
        /// The cleanup script's file name and both ends of its endpoint range are derived from this
        /// value.
        /// </summary>
        public int StartingEndPointID { get; set; }

        public int MaximumEndPointID { get; set; }

        public int MeterModelID { get; set; }

        public int ConfigurationGroupID { get; set; }

        public int HWModelID { get; set; }

        public string ConnectionString { get; set; }

        public int nextEndPtAllocationId { get; set; }

        public int nextRdgLogStatisticId { get; set; }

        public string M2MComIpAddress { get; set; }

        public int M2MPort { get; set; }

        public string SBSComIpAddress { get; set; }

        public int SBSPort { get; set; }

        public bool RepeatersFlag { get; set; }

        #endregion Properties
    }
}
