namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M
{
    using PrireVik.AMI.Tools.BulkLoader.Activities;

    /// <summary>
    /// Parameters used for creating the Endpoints Table Files
    /// </summary>
    public class M2MEndpointsActivityTableFormatterParameters : TableFormatterParameters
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
        /// Gets or sets the loader connection string.
        /// </summary>
        /// <value>
        /// The loader connection string.
        /// </value>
        public string LoaderConnectionString { get; set; }

        /// <summary>Gets or sets the address of the SPU simulation.</summary> 
        public string SPUSimAddress { get; set; }

        /// <summary>Gets or sets the dvc prtcl map identifier.</summary> 
        public int DvcPrtclMapId { get; set; }
    }
}
