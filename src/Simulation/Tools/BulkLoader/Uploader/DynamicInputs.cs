using System;

namespace PrireVik.Simulation.Tools.BulkLoader.Uploader
{
    /// <summary>
    /// Per-run inputs for a bulk load.
    /// </summary>
    public class DynamicInputs
    {
        /// <summary>
        /// Number of Meters to add or remove(+/- denotes add or remove).
        /// </summary>
        public int EndpointCount { get; set; }

        /// <summary>
        /// Installation Date of the newly added meters
        /// </summary>
        public DateTime InstallationDate { get; set; }

        /// <summary>
        /// Branch Code of the branch under which meters are to be added.
        /// </summary>
        public string BranchCode { get; set; }

        public EndpointType EndpointType { get; set; }
    }
}
