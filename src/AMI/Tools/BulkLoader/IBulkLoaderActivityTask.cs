namespace PrireVik.AMI.Tools.BulkLoader
{
    /// <summary>
    /// Provides the interface for tasks executed by a bulk loader activity.
    /// </summary>
    public interface IBulkLoaderActivityTask
    {
        //***********************************************************************
        #region Events


        /// <summary>
        /// Raised when the task makes progress over its expected runtime.
        /// </summary>
        event TaskProgressEventHandler TaskProgress;


        #endregion


        //***********************************************************************
        #region Properties


        /// <summary>
        /// Provides a name for the task.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Provides the expected runtime for the task in milliseconds.
        /// </summary>
        long ExpectedExecutionTime { get; }


        #endregion


        //***********************************************************************
        #region Methods


        /// <summary>
        /// Executes the task.
        /// </summary>
        /// <returns><c>true</c> if the task completed successfully; <c>false</c> if not.</returns>
        bool Execute();


        #endregion

    }


}
