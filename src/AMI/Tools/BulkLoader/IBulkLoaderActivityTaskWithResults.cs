namespace PrireVik.AMI.Tools.BulkLoader
{
    /// <summary>
    /// Provides the interface for tasks executed by a bulk loader activity.
    /// </summary>
    public interface IBulkLoaderActivityTask<TResults> : IBulkLoaderActivityTask
    {
        //***********************************************************************
        #region Properties


        /// <summary>
        /// Provides the results of executing the task.
        /// </summary>
        TResults Results { get; }


        #endregion

    }


}
