using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace PrireVik.AMI.Tools.BulkLoader.Activities
{
    /// <summary>
    /// Base class encapsulating a list of tasks
    /// </summary>
    /// <remarks>
    /// Created initially to contain DLMS Meter Normalization tasks
    /// </remarks>
    public abstract class BulkLoaderActivity : IBulkLoaderActivity
    {
        /// <summary>
        /// Event raised at the Start of the Activity
        /// </summary>
        public event ActivityStartEventHandler ActivityStart;

        /// <summary>
        /// Event raised at the Completion of the Activity
        /// </summary>
        public event ActivityEndEventHandler ActivityEnd;

        /// <summary>
        /// Event raised at the Start of any Task in the Activity
        /// </summary>
        public event TaskStartEventHandler TaskStart;

        /// <summary>
        /// Event raised while executing any Task to report Task Progress
        /// </summary>
        public event TaskProgressEventHandler TaskProgress;

        /// <summary>
        /// Event raised at the Completion of any Task in the Activity
        /// </summary>
        public event TaskEndEventHandler TaskEnd;

        /// <summary>
        /// Gets the name of the bulk loader activity
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets Parameters required to execute this Activity
        /// </summary>
        public BulkLoaderActivityParameters Parameters {get; private set;}

        /// <summary>
        /// Gets the List of Tasks the Activity should execute
        /// </summary>
        protected List<IBulkLoaderActivityTask> Tasks { get; private set; }

        /// <summary>
        /// Files to be loaded to database
        /// </summary> 
        public List<SqlLoaderFileCreationEventArgs> FilesToBeLoaded { get; set; }

        /// <summary>
        /// Initializes a new instance of the activity class 
        /// </summary>
        /// <param name="parameters">Activity Parameters</param>
        protected BulkLoaderActivity(BulkLoaderActivityParameters parameters)
        {
            Parameters = parameters;
            Tasks = new List<IBulkLoaderActivityTask>();
        }

        /// <summary>
        /// Executes the Activity
        /// </summary>
        /// <returns>Returns true, if the Activity is performed with success, false otherwise</returns>
        public virtual bool Perform()
        {
            // Listeners are optional; every event is null-checked before raising.
            if (ActivityStart != null)
            {
                ActivityStart(new ActivityStartEventArgs { ActivityName = Name });
            }

            // Tasks run strictly in the order they were added, and the first failure stops the
            // rest.
            foreach (IBulkLoaderActivityTask task in Tasks)
            {
                Stopwatch performTimer = new Stopwatch();
                if (TaskStart != null)
                    TaskStart(new TaskStartEventArgs { TaskName = task.Name });

                performTimer.Start();
                try
                {
                    // Detached first, so calling Perform twice on the same activity reports each
                    // progress message once.
                    task.TaskProgress -= ReportTaskProgress;
                    task.TaskProgress += ReportTaskProgress;
                    task.Execute();
                }
                catch (Exception e)
                {
                    // The error is appended to the tracker file before rethrowing, so it is
                    // recorded even if the caller only shows the wrapped message.
                    TextWriter tw = new StreamWriter(Parameters.FolderPath + @"\ProgressTracker.txt", true);

                    //write a line of text to the file
                    tw.Write(string.Format("Task- {0} Progress [Error] : {1} - \n'{2}", task.Name, e.Message, e.StackTrace));
                    tw.WriteLine();
                    tw.Close();

                    // The wrapper names both the task and the activity, and the original exception
                    // stays as InnerException.
                    throw new Exception(string.Format("Exception in executing the task '{0}' of the Bulk Loader Activity '{1}'",
                                              task.Name, Name), e);
                }
                // The timer is only stopped and TaskEnd only raised for tasks that did not throw.
                performTimer.Stop();

                if (TaskEnd != null)
                    TaskEnd(new TaskEndEventArgs { TaskName = task.Name, TimeTook = performTimer.ElapsedMilliseconds });
            }

            if (ActivityEnd != null)
            {
                ActivityEnd(new ActivityEndEventArgs { ActivityName = Name });
            }
            // Failure surfaces as an exception, so this method only ever returns true.
            return true;
        }

        /// <summary>
        /// The arguments are copied into a fresh instance before being raised at activity level.
        /// </summary>
        private void ReportTaskProgress(TaskProgessEventArgs eventArgs)
        {
            // Bubble up the event !!
            if (TaskProgress != null)
                TaskProgress(new TaskProgessEventArgs {
                    TaskName = eventArgs.TaskName,
                    ProgressMessage = eventArgs.ProgressMessage
                });
        }

    }
}
