namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M.tableFormatters
{
    using PrireVik.AMI.Tools.BulkLoader.Activities;

    /// <summary>
    /// Parameters used for creating the Collectors Table Files
    /// </summary>
    public class M2MCollectorsTableFormatterParameters : TableFormatterParameters
    {
        /// <summary>
        /// Minimum Collectors ID needed
        /// </summary>
        public int MinimumCollectorID { get; set; }

        /// <summary>
        /// Maximum Collectors ID needed
        /// </summary>
        public int MaximumCollectorID { get; set; }

        /// <summary>
        /// CollectorType ID
        /// </summary>
        public int CollectorTypeID { get; set; }
    }
}
