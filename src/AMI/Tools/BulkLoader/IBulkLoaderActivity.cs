namespace PrireVik.AMI.Tools.BulkLoader
{
    /// <summary>
    /// Provides the interface for a bulk loader activity.
    /// </summary>
    public interface IBulkLoaderActivity
    {
        //***********************************************************************
        #region Events


        /// <summary>
        /// Raised when the activity begins.
        /// </summary>
        event ActivityStartEventHandler ActivityStart;

        /// <summary>
        /// Raised when the activity ends.
        /// </summary>
        event ActivityEndEventHandler ActivityEnd;

        /// <summary>
        /// Raised when a task within the activity has started.
        /// </summary>
        event TaskStartEventHandler TaskStart;

        /// <summary>
        /// Raised when a task within the activity has made progress over its expected run time.
        /// </summary>
        event TaskProgressEventHandler TaskProgress;

        /// <summary>
        /// Raised when a task within the activity has completed.
        /// </summary>
        event TaskEndEventHandler TaskEnd;


        #endregion


        //***********************************************************************
        #region Properties


        /// <summary>
        /// Provides the name of the activity.
        /// </summary>
        string Name { get; }


        #endregion


        //***********************************************************************
        #region Methods


        /// <summary>
        /// Performs the activity performed by the tool.
        /// </summary>
        /// <returns><c>true</c> if all the tasks performed by the activity completed successfully; <c>false</c> if any task failed.</returns>
        bool Perform();


        #endregion

    }


}
