/*
 * Prepares and runs the SBS meter normalization as four tasks in a fixed order: data file
 * creation, SQL loading, database update and cleanup script generation. The constructor first
 * moves the output folder into an "SBS" subfolder of the configured one, creating it if needed.
 * Every task then works from that same parameters object. Start, end and progress events are
 * appended as lines to ProgressTracker.txt in that folder. The file creation task is given this
 * activity so it can set FilesToBeLoaded on it.
 */
using System;
using System.Threading.Tasks;

using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS
{
    public class SBSEndpointsBulkLoaderActivity : BulkLoaderActivity
    {
        /// <summary>
        /// Class constructor - Responsible for Initilizing all Tasks for Bulkloader.
        /// </summary>
        /// <param name="parameters">SBSEndpointsBulkLoaderActivityParameters object contains all required parameter</param>
        public SBSEndpointsBulkLoaderActivity(SBSEndpointsBulkLoaderActivityParameters parameters)
            :base(parameters)
        {
            // Intialising Parameters
            this.Parameters = parameters;

            //Setting FolderPath
            this.Parameters.FolderPath = System.IO.Path.Combine(this.Parameters.FolderPath, "SBS");
            // Parameters and parameters are the same object, so FolderPath already ends in "SBS"
            // here (for example "C:\Load" becomes "C:\Load\SBS"), and every task built below
            // writes into that subfolder.
            var dirInfo = new System.IO.DirectoryInfo(parameters.FolderPath);
            if (!dirInfo.Exists)
            {
                // DirectoryInfo.Create also creates any missing parent folders, so the configured
                // root does not have to exist yet.
                dirInfo.Create();
            }

            // Registering Event Handlers
            TaskStart += new TaskStartEventHandler(endpointNormalizationFileCreationTask_TaskStart);
            // These activity-level events all go to the logging handlers below, which append to
            // the progress file.
            TaskEnd += new TaskEndEventHandler(endpointNormalizationFileCreationTask_TaskEnd);
            TaskProgress += new TaskProgressEventHandler(endpointNormalizationFileCreationTask_TaskProgress);

            var fileCreationTask = new SBSEndpointsFileCreationTask(parameters);
            fileCreationTask.Activity = this;

            var sqlLoaderTask = new SBSEndpointsSqlLoaderTask(parameters);
            sqlLoaderTask.Activity = this;
            var cleanupscriptGenerationTask = new CleanupScriptsGenerationTask(parameters);
            // The cleanup and database update tasks get no Activity reference; their progress
            // events are wired straight to the same logging handler.
            cleanupscriptGenerationTask.TaskProgress += endpointNormalizationFileCreationTask_TaskProgress;

            // Both counts are inclusive ranges of IDs, e.g. MinimumCollectorID 10 and
            // MaximumCollectorID 14 give CollectorCount 5.
            var dbUpdateTaskParameters = new SBSDatabaseUpdateTaskParameters()
            {
                CollectorCount = Parameters.MaximumCollectorID - Parameters.MinimumCollectorID + 1,
                MeterCount = Parameters.EndpointsCount,
            };

            var databaseUpdateTask = new SBSDatabaseUpdateTask(parameters.ConnectionString, dbUpdateTaskParameters);
            databaseUpdateTask.TaskProgress += endpointNormalizationFileCreationTask_TaskProgress;

            // adding task in order for getting in activity
            this.Tasks.Add(fileCreationTask);
            // The file creation task is added first because it is the task that fills
            // Activity.FilesToBeLoaded.
            this.Tasks.Add(sqlLoaderTask);
            this.Tasks.Add(databaseUpdateTask);
            this.Tasks.Add(cleanupscriptGenerationTask);
        }
        public override string Name
        {
            get
            {
                return "SBS: Meter Normalization";
            }
        }

        #region Properties

        /// <summary>
        /// Holds the same instance that was passed to the base constructor, including the rewritten
        /// FolderPath.
        /// </summary>
        private SBSEndpointsBulkLoaderActivityParameters Parameters { get; set; }

        #endregion

        #region Normalization Task Events
        private void endpointNormalizationFileCreationTask_TaskProgress(TaskProgessEventArgs eventArgs)
        {
            // Each event opens the file in append mode and closes it again, so the log keeps
            // growing across tasks and across runs.
            System.IO.TextWriter writer = new System.IO.StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
            writer.Write(string.Format("Task - {0} Progress at {1} - '{2}", eventArgs.TaskName, DateTime.Now.ToString(),
                eventArgs.ProgressMessage));
            writer.WriteLine();
            writer.Close();
        }

        private void endpointNormalizationFileCreationTask_TaskEnd(TaskEndEventArgs eventArgs)
        {
            // TimeTook comes from the event arguments and is written as milliseconds.
            System.IO.TextWriter writer = new System.IO.StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
            writer.Write(string.Format("Task - {0} - Completed at {1}. Time Took - {2} ms", eventArgs.TaskName,
                DateTime.Now.ToString(), eventArgs.TimeTook));
            writer.WriteLine();
            writer.Close();
        }

        private void endpointNormalizationFileCreationTask_TaskStart(TaskStartEventArgs eventArgs)
        {
            System.IO.TextWriter writer = new System.IO.StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
            writer.Write(string.Format("Task - {0} - Started at {1}", eventArgs.TaskName, DateTime.Now.ToString()));
            writer.WriteLine();
            writer.Close();
        }
        #endregion
    }
}
