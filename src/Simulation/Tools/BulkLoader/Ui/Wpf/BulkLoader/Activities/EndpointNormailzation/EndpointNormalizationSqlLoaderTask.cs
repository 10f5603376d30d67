
/*
 * Endpoint normalization SQL loader task: it passes its endpoint parameter object to the base
 * NormalizationSqlLoaderTask constructor and then also assigns it to the inherited Parameters
 * member.
 */
using PrireVik.AMI.Tools.BulkLoader.Activities;

using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EndpointNormailzation
{
    public class EndpointNormalizationSqlLoaderTask : NormalizationSqlLoaderTask
    {
        public EndpointNormalizationSqlLoaderTask(EndpointNormalizationBulkLoaderActivityParameters parameters) : base(parameters)
        {
            this.Parameters = parameters;
        }
    }
}
