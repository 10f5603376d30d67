/*
 * Assembles and runs the FAN device bulk load as four tasks added in this order: data file
 * generation, a CleanupScriptsGenerationTask, loading the files with SQLLDR.exe, and a database
 * MERGE that sets a column on collectors from matching endpoints. The generation task passes its
 * list of files to the loader through FilesToBeLoaded on this activity, so the loader has to run
 * after it. Task start, end and progress lines are appended to ProgressTracker.txt in the
 * FanDevices working folder.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormailzation
{
    using System.Collections.Generic;
    using System;
    using System.IO;
    using System.Diagnostics;

    public class FanDeviceNormalizationBulkLoaderActivity : BulkLoaderActivity
    {

        /// <summary>
        /// Null until the generation task's Execute completes. It then holds the generated files in
        /// creation order, and the loader task reads it by index.
        /// </summary>
        public List<SqlLoaderFileCreationEventArgs> FilesToBeLoaded { get; set; }
        public override string Name
        {
            get { return "FAN Device Normalization"; }
        }

        private FanDeviceNormalizationBulkLoaderActivityParameters Parameters { get; set; }


        public FanDeviceNormalizationBulkLoaderActivity(FanDeviceNormalizationBulkLoaderActivityParameters parameters)
            : base(parameters)
        {
            Parameters = parameters;
            // The tasks below share this parameters object and are built after this line, so they
            // all use the FanDevices subfolder. Reusing the same object for another activity would
            // nest a second FanDevices level.
            Parameters.FolderPath = Path.Combine(Parameters.FolderPath, "FanDevices");
            DirectoryInfo dir = new DirectoryInfo(parameters.FolderPath);
            if (!(dir.Exists))
                dir.Create();

            // The same progress handler is attached to the activity and to three of its tasks, so
            // all their messages land in one file.
            this.TaskStart += endpointNormalizationFileCreationTask_TaskStart;
            this.TaskEnd += endpointNormalizationFileCreationTask_TaskEnd;
            this.TaskProgress += endpointNormalizationFileCreationTask_TaskProgress;
            FanDeviceNormalizationFileCreationTask fanNormalizationFileCreationTask = new FanDeviceNormalizationFileCreationTask(parameters);
            fanNormalizationFileCreationTask.Activity = this;
            fanNormalizationFileCreationTask.TaskProgress += endpointNormalizationFileCreationTask_TaskProgress;

            CleanupScriptsGenerationTask fanDeviceCleanupTask = new CleanupScriptsGenerationTask(parameters);
            fanDeviceCleanupTask.TaskProgress += endpointNormalizationFileCreationTask_TaskProgress;

            FanDeviceNormalizationSqlLoaderTask sqlLoaderTask = new FanDeviceNormalizationSqlLoaderTask(parameters);
            sqlLoaderTask.Activity = this;
            sqlLoaderTask.TaskProgress += endpointNormalizationFileCreationTask_TaskProgress;

            PrireVik.AMI.Tools.BulkLoader.FanDevicesNormailzation.DatabaseUpdateTaskParameters dbParmeters =
                new  Tools.BulkLoader.FanDevicesNormailzation.DatabaseUpdateTaskParameters
                {
                    StartingCltrAppEdptId = Parameters.StartingEndPointID,
                    EndingCltrAppEdptId = Parameters.StartingEndPointID + (2 * Parameters.NumberOfCollectors) - 1

                };
            PrireVik.AMI.Tools.BulkLoader.FanDevicesNormailzation.DatabaseUpdateTask collectorsTableUpdateTask = 
                new  Tools.BulkLoader.FanDevicesNormailzation.DatabaseUpdateTask(Parameters.ConnectionString, dbParmeters);

            this.Tasks.Add(fanNormalizationFileCreationTask);
            this.Tasks.Add(fanDeviceCleanupTask);
            this.Tasks.Add(sqlLoaderTask);
            this.Tasks.Add(collectorsTableUpdateTask);
            
        }

        private void endpointNormalizationFileCreationTask_TaskProgress(TaskProgessEventArgs eventArgs)
        {

            // Opens the file in append mode and closes it after each message, so the history
            // persists across tasks and across runs.
            TextWriter tw = new StreamWriter((Parameters.FolderPath) + @"\ProgressTracker.txt", true);
            tw.Write(string.Format("Task - {0} Progress at {1} - '{2}", eventArgs.TaskName, DateTime.Now.ToString(), eventArgs.ProgressMessage));
            tw.WriteLine();
            tw.Close();
        }

        private void endpointNormalizationFileCreationTask_TaskEnd(TaskEndEventArgs eventArgs)
        {
            TextWriter tw = new StreamWriter((Parameters.FolderPath) + @"\ProgressTracker.txt", true);
            tw.Write(string.Format("Task - {0} - Completed at {1}. Time Took - {2} ms", eventArgs.TaskName, DateTime.Now.ToString(), eventArgs.TimeTook));
            tw.WriteLine();
            tw.Close();
        }

        private void endpointNormalizationFileCreationTask_TaskStart(TaskStartEventArgs eventArgs)
        {
            TextWriter tw = new StreamWriter((Parameters.FolderPath) + @"\ProgressTracker.txt", true);
            tw.Write(string.Format("Task - {0} - Started at {1}", eventArgs.TaskName, DateTime.Now.ToString()));
            tw.WriteLine();
            tw.Close();
        }
    }
}
