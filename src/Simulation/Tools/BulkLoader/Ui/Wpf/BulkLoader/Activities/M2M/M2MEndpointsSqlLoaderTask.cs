namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M
{
    using PrireVik.AMI.Tools.BulkLoader.Activities;
    /// <summary>
    /// Represents the activity task responsible for loading the files generated to the database.
    /// </summary>
    public class M2MEndpointsSqlLoaderTask : NormalizationSqlLoaderTask
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="M2MEndpointsSqlLoaderTask"/> class.
        /// </summary>
        /// <param name="parameters">Activity parameters specified on the UI</param>
        public M2MEndpointsSqlLoaderTask(M2MEndpointsBulkLoaderActivityParameters parameters)
            : base(parameters)
        {
            // The base constructor receives the same parameters; this assignment keeps them as the
            // M2M parameter type for this task.
            this.Parameters = parameters;
        }
    }
}
