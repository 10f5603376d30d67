/*
 * Runs the base normalization loader step with the key-cache parameters, passing them to the base
 * constructor and storing them in Parameters.
 */
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.KeyCacheInsertion 
{
    public class KeyCacheNormalizationSqlLoaderTask : NormalizationSqlLoaderTask 
    {
        public KeyCacheNormalizationSqlLoaderTask(KeyCacheNormalizationBulkLoaderActivityParameters parameters)
            : base(parameters )
        {
            Parameters = parameters;

        }
    }
}
