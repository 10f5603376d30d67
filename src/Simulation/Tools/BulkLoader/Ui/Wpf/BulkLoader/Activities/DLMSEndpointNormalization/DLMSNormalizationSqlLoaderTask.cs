/*
 * Uses the shared SQL loader task unchanged, accepting DLMS activity parameters in place of the
 * general ones.
 */
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.DLMSEndpointNormalization
{
    internal class DLMSNormalizationSqlLoaderTask : NormalizationSqlLoaderTask
    {
        public DLMSNormalizationSqlLoaderTask(DLMSNormalizationActivityParameters parameters)
            : base(parameters)
        {
            this.Parameters = parameters;
        }
    }
}
