using System;
using System.Threading.Tasks;

using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS
{
    /// <summary>
    /// Task Object for SQL Loader operation for Normalization to SBS of any Installation Type i.e F2F or FAN
    /// </summary>
    public class SBSEndpointsSqlLoaderTask : NormalizationSqlLoaderTask
    {
        /// <summary>
        /// Keeps a typed reference to the SBS parameters; all loading behaviour comes from
        /// NormalizationSqlLoaderTask.
        /// </summary>
        public SBSEndpointsSqlLoaderTask(SBSEndpointsBulkLoaderActivityParameters parameters)
            : base(parameters)
        {
            this.Parameters = parameters;
        }
    }
}
