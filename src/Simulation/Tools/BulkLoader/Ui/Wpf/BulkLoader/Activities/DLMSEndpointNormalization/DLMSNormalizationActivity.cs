using System;
using System.IO;
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.DLMSEndpointNormalization
{
    /// <summary>
    /// Activity class encapsulating functionality to normalize DLMS meter
    /// <para>Following are the normalization activities that are encapsulated in this class:</para>
    /// <para>- Create CSV data files for Meters, MeterConfig, Events and EventTagTranslators</para>
    /// <para>- Create Control files for loading the data in CSV data files to physical tables</para>
    /// <para>- Execute SQL Loader to load DLMS Meter and associated data into physical Database tables</para>
    /// </summary>
    public class DLMSNormalizationActivity : BulkLoaderActivity
    {
        /// <summary>
        /// Gets the Activity Name
        /// </summary>
        public override string Name
        {
            get { return "DLMS Normalization"; }
        }

        private DLMSNormalizationActivityParameters Parameters { get; set; }

        /// <summary>
        /// Intializes a new instance of the DLMSNormalizatoinActivity class
        /// </summary>
        /// <param name="parameters">DLMS Normalization Activity Parameters</param>
        public DLMSNormalizationActivity(DLMSNormalizationActivityParameters parameters)
            : base(parameters)
        {
            // DLMS Activity Parameteres
            Parameters = parameters;

            // Create the DLMS folder inside the working folder
            Parameters.FolderPath = Path.Combine(Parameters.FolderPath, "DLMS");
            // This reads parameters.FolderPath after reassignment. It is the same object as
            // Parameters, so it already ends in the DLMS subfolder.
            DirectoryInfo dir = new DirectoryInfo(parameters.FolderPath);
            if (!dir.Exists)
            {
                dir.Create();
            }

            // These handlers write to ProgressTracker.txt inside the DLMS subfolder, because
            // FolderPath was changed above.
            TaskStart += DLMSNormalizationFileCreationTask_TaskStart;
            TaskEnd += DLMSNormalizationFileCreationTask_TaskEnd;
            TaskProgress += DLMSNormalizationFileCreationTask_TaskProgress;

            // Add Tasks
            DLMSNormalizationFileCreationTask taskFileCreation = new DLMSNormalizationFileCreationTask(parameters);
            taskFileCreation.Activity = this;
            // Each task's progress is also bubbled through the base class, which raises the
            // activity's TaskProgress. That event is wired to the same handler, so each message is
            // written to the tracker twice.
            taskFileCreation.TaskProgress += DLMSNormalizationFileCreationTask_TaskProgress;

            DLMSNormalizationSqlLoaderTask taskLoad = new DLMSNormalizationSqlLoaderTask(parameters);
            taskLoad.Activity = this;
            taskLoad.TaskProgress += DLMSNormalizationFileCreationTask_TaskProgress;

            CleanupScriptsGenerationTask taskCleanup = new CleanupScriptsGenerationTask(parameters);
            taskCleanup.TaskProgress += DLMSNormalizationFileCreationTask_TaskProgress;

            DLMSDatabaseUpdateTask taskDbUpdate = new DLMSDatabaseUpdateTask(parameters.ConnectionString);
            taskDbUpdate.TaskProgress += DLMSNormalizationFileCreationTask_TaskProgress;

            // The order matters: data and control files must exist before the loader runs, and the
            // cleanup script and sequence reset use the range that was just loaded.
            Tasks.Add(taskFileCreation);
            Tasks.Add(taskLoad);
            Tasks.Add(taskCleanup);
            Tasks.Add(taskDbUpdate);
        }

        private void DLMSNormalizationFileCreationTask_TaskProgress(TaskProgessEventArgs eventArgs)
        {
            // The file is opened in append mode, so entries from earlier runs in the same folder
            // are kept.
            TextWriter tw = new StreamWriter(Parameters.FolderPath + @"\ProgressTracker.txt", true);

            //write a line of text to the file
            tw.Write(string.Format("Task - {0} Progress at {1} - '{2}", eventArgs.TaskName, 
                                                          DateTime.Now.ToString(),eventArgs.ProgressMessage));
            tw.WriteLine();
            tw.Close();
        }

        private void DLMSNormalizationFileCreationTask_TaskEnd(TaskEndEventArgs eventArgs)
        {
            TextWriter tw = new StreamWriter(Parameters.FolderPath + @"\ProgressTracker.txt", true);

            //write a line of text to the file
            tw.Write(string.Format("Task - {0} - Completed at {1}. Time Took - {2} ms", eventArgs.TaskName, 
                                                                       DateTime.Now.ToString(), eventArgs.TimeTook));
            tw.WriteLine();
            tw.Close();
        }

        private void DLMSNormalizationFileCreationTask_TaskStart(TaskStartEventArgs eventArgs)
        {
            TextWriter tw = new StreamWriter(Parameters.FolderPath + @"\ProgressTracker.txt", true);

            //write a line of text to the file
            tw.Write(string.Format("Task - {0} - Started at {1}", eventArgs.TaskName, DateTime.Now.ToString()));
            tw.WriteLine();
            tw.Close();
        }
    }
}
