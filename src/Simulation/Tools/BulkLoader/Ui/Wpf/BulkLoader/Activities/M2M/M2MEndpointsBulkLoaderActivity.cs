/*
 * Builds the M2M meter normalization activity. The constructor moves the output into an M2M
 * subfolder, creating it if needed. It then adds four tasks in this order: data file creation, SQL
 * loading, sequence update and cleanup script generation. Start, end and progress events are each
 * appended as a line to ProgressTracker.txt in that folder. The sequence update and cleanup tasks
 * also have their own progress events wired to the same handler.
 */
using System;
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;
using System.IO;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M
{
    public class M2MEndpointsBulkLoaderActivity : BulkLoaderActivity
    {
        public M2MEndpointsBulkLoaderActivity(M2MEndpointsBulkLoaderActivityParameters parameters)
            : base(parameters)
        {
            // Kept in a private property next to whatever the base stores, so the handlers can
            // read FolderPath.
            Parameters = parameters;
            // This changes the shared parameters object, so every task built afterwards writes
            // under M2M. Building a second activity from the same object would nest the path as
            // M2M\M2M.
            Parameters.FolderPath = Path.Combine(Parameters.FolderPath, "M2M");
            // parameters and Parameters are the same object, so this already points at the M2M
            // subfolder.
            var di = new DirectoryInfo(parameters.FolderPath);
            if (!di.Exists)
                di.Create();

            TaskStart += endpointNormalizationFileCreationTask_TaskStart;
            TaskEnd += endpointNormalizationFileCreationTask_TaskEnd;
            TaskProgress += endpointNormalizationFileCreationTask_TaskProgress;

            M2MEndpointsFileCreationTask endpointNormalizationFileCreationTask = new M2MEndpointsFileCreationTask(parameters);
            // Both the file creation task and the SQL loader task receive a reference back to this
            // activity.
            endpointNormalizationFileCreationTask.Activity = this;

            CleanupScriptsGenerationTask cleanupScriptsGenerationTask = new CleanupScriptsGenerationTask(parameters);
            cleanupScriptsGenerationTask.TaskProgress += endpointNormalizationFileCreationTask_TaskProgress;

            M2MEndpointsSqlLoaderTask endpointNormalizationSqlLoaderTask = new M2MEndpointsSqlLoaderTask(parameters);
            
            endpointNormalizationSqlLoaderTask.Activity = this;

            M2MDatabaseUpdateTaskParameters m2mDatabaseUpdateTaskParameters = new M2MDatabaseUpdateTaskParameters
            {
                CollectorCount = Parameters.MaximumCollectorID - Parameters.MinimumCollectorID + 1,
                MeterCount = Parameters.EndpointsCount
            };
            M2MDatabaseUpdateTask endpointScriptDatabaseUpdateTask = new M2MDatabaseUpdateTask(parameters.ConnectionString, m2mDatabaseUpdateTaskParameters);
            endpointScriptDatabaseUpdateTask.TaskProgress += endpointNormalizationFileCreationTask_TaskProgress;
            
            
            // The order in which tasks are added sets the sequence: load first, then move the
            // sequences on, and generate the delete script last.
            Tasks.Add(endpointNormalizationFileCreationTask);
            Tasks.Add(endpointNormalizationSqlLoaderTask);

            Tasks.Add(endpointScriptDatabaseUpdateTask);
            Tasks.Add(cleanupScriptsGenerationTask);

        }

        public override string Name
        {
            get
            {
                return "M2M: Meter Normalization";
            }
        }
        private M2MEndpointsBulkLoaderActivityParameters Parameters { get; set; }

        #region Events

        /// <summary>
        /// Each call opens the tracker in append mode, writes one line stamped with the local time,
        /// and closes the file again.
        /// </summary>
        void endpointNormalizationFileCreationTask_TaskProgress(TaskProgessEventArgs eventArgs)
        {
            TextWriter writer = new StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
            writer.Write(string.Format("Task - {0} Progress at {1} - '{2}", eventArgs.TaskName, DateTime.Now.ToString(), eventArgs.ProgressMessage));
            writer.WriteLine();
            writer.Close();
        }

        private void endpointNormalizationFileCreationTask_TaskEnd(TaskEndEventArgs eventArgs)
        {
            TextWriter writer = new StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
            writer.Write(string.Format("Task - {0} - Completed at {1}. Time Took - {2} ms", eventArgs.TaskName, DateTime.Now.ToString(), eventArgs.TimeTook));
            writer.WriteLine();
            writer.Close();
        }

        private void endpointNormalizationFileCreationTask_TaskStart(TaskStartEventArgs eventArgs)
        {
            TextWriter writer = new StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
            writer.Write(string.Format("Task - {0} - Started at {1}", eventArgs.TaskName, DateTime.Now.ToString()));
            writer.WriteLine();
            writer.Close();
        }
        #endregion
    }
}
