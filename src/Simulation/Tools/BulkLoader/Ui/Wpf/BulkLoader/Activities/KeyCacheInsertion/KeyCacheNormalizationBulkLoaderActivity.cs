/*
 * Builds the key cache normalization activity: it points the shared parameters at a "KeyCache"
 * subfolder, creates that folder if needed, and adds three tasks in the order file creation, SQL
 * loading, cleanup script generation. Its own start, end and progress events, and each task's
 * progress event, go to handlers that append one timestamped line per event to ProgressTracker.txt
 * in that folder. The folder change therefore has to come before any task is built or any handler
 * runs, since all of them read FolderPath from the same parameters object.
 */
using System;
using System.IO;
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.KeyCacheInsertion
{
    /// <summary>
    /// Specific Class to Handle KeyCacheNormalization Activity 
    /// </summary>
    public class KeyCacheNormalizationBulkLoaderActivity : BulkLoaderActivity
    {
        /// <summary>
        /// Name of <see cref="BulkLoaderActivity"/>
        /// </summary>
        public override string Name
        {
            get { return "Key Cache Normalization"; }
        }

        private KeyCacheNormalizationBulkLoaderActivityParameters Parameters { get; set; }

        /// <summary>
        /// Instantiates  a <see cref="KeyCacheNormalizationBulkLoaderActivity"/> object.
        /// </summary>
        /// <param name="parameters">Parameters for that <see cref="BulkLoaderActivity"/>.</param>
        public KeyCacheNormalizationBulkLoaderActivity(KeyCacheNormalizationBulkLoaderActivityParameters parameters)
            : base(parameters)
        {
            Parameters = parameters;
            // This changes the caller's parameters object, which all three tasks share; a second
            // activity built from the same object would nest a further KeyCache level.
            Parameters.FolderPath = Path.Combine(Parameters.FolderPath, "KeyCache");

            // The folder has to exist before the handlers or tasks write into it; Create is
            // skipped when it is already there.
            DirectoryInfo dirInfo = new DirectoryInfo(Parameters.FolderPath);
            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }

            TaskStart += new TaskStartEventHandler(KeyCacheNormalizationFileCreationTask_TaskStart);
            TaskEnd += new TaskEndEventHandler(KeyCacheNormalizationFileCreationTask_TaskEnd);
            TaskProgress += new TaskProgressEventHandler(KeyCacheNormalizationFileCreationTask_TaskProgress);

            KeyCacheNormalizationFileCreationTask fileCreationTask = new KeyCacheNormalizationFileCreationTask(Parameters);
            // The file creation and loader tasks get a back reference to this activity, while the
            // cleanup task takes only the parameters.
            fileCreationTask.Activity = this;
            fileCreationTask.TaskProgress += new TaskProgressEventHandler(KeyCacheNormalizationFileCreationTask_TaskProgress);

            CleanupScriptsGenerationTask cleanupScriptTask = new CleanupScriptsGenerationTask(Parameters);
            cleanupScriptTask.TaskProgress += new TaskProgressEventHandler(KeyCacheNormalizationFileCreationTask_TaskProgress);

            KeyCacheNormalizationSqlLoaderTask keyLoaderTask = new KeyCacheNormalizationSqlLoaderTask(Parameters);
            keyLoaderTask.Activity = this;
            keyLoaderTask.TaskProgress += new TaskProgressEventHandler(KeyCacheNormalizationFileCreationTask_TaskProgress);

            // The cleanup task is added last, after the loader, although it is built second.
            Tasks.Add(fileCreationTask);
            Tasks.Add(keyLoaderTask);
            Tasks.Add(cleanupScriptTask);
        }


        private void KeyCacheNormalizationFileCreationTask_TaskProgress(TaskProgessEventArgs eventArgs)
        {
            // The file is opened in append mode and closed after each line, so entries from every
            // task and every run stay in one growing file; the path uses a backslash separator.
            TextWriter file = new StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
            file.Write(string.Format("Task - {0} Progress at {1} - '{2}", eventArgs.TaskName, DateTime.Now.ToString(), eventArgs.ProgressMessage));
            file.WriteLine();
            file.Close();
        }

        private void KeyCacheNormalizationFileCreationTask_TaskEnd(TaskEndEventArgs eventArgs)
        {
            TextWriter file = new StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
            file.Write(string.Format("Task - {0} - Completed at {1}. Time Took - {2} ms", eventArgs.TaskName, DateTime.Now.ToString(), eventArgs.TimeTook));
            file.WriteLine();
            file.Close();
        }

        private void KeyCacheNormalizationFileCreationTask_TaskStart(TaskStartEventArgs eventArgs)
        {
            TextWriter file = new StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
            file.Write(string.Format("Task - {0} - Started at {1}", eventArgs.TaskName, DateTime.Now.ToString()));
            file.WriteLine();
            file.Close();
        }
    }
}
