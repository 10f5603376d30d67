/*
 * Assembles the repeaters normalization activity. It moves the output into a Repeaters subfolder,
 * creates three tasks that share one parameters object, and adds them to Tasks in this order: file
 * creation, cleanup script generation, SQL loading. Start, end and progress events from the
 * activity, and progress events from each task, go to handlers that append a timestamped line to
 * ProgressTracker.txt in that subfolder.
 */
using System;
using System.Collections.Generic;
using System.IO;




namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    public class RepeatersNormalizationBulkLoaderActivity : BulkLoaderActivity
    {                  
        public List<SqlLoaderFileCreationEventArgs> FilesToBeLoaded
        {
            get;
            set;
        }

        public override string Name
        {
            get { return "Repeaters meter Normalization"; }
        }

        RepeatersNormalizationBulkLoaderActivityParameters Parameters
        {
            get;
            set;
        }        
        
        public RepeatersNormalizationBulkLoaderActivity(RepeatersNormalizationBulkLoaderActivityParameters parameters)
            : base(parameters)
        {
            this.Parameters = parameters;
            // The parameters object is changed in place, so every task built below, and the
            // caller, sees the Repeaters subfolder. Building a second activity from the same
            // object would nest the folder again as Repeaters\Repeaters.
            this.Parameters.FolderPath = Path.Combine(this.Parameters.FolderPath, "Repeaters");
            DirectoryInfo dInfo = new DirectoryInfo(parameters.FolderPath);
            
            // The folder is created up front so that the progress log and the task output files
            // can be written there.
            if (!dInfo.Exists) 
            {
                dInfo.Create();
            }            

            TaskStart += new TaskStartEventHandler(endpointNormalizationFileCreationTask_TaskStart);
            TaskEnd += new TaskEndEventHandler(endpointNormalizationFileCreationTask_TaskEnd);
            TaskProgress += new TaskProgressEventHandler(endpointNormalizationFileCreationTask_TaskProgress);

            RepeatersNormalizationFileCreationTask endpointNormalizationFileCreationTask = new RepeatersNormalizationFileCreationTask(parameters);
            // The file creation and SQL loader tasks get a back reference to this activity; the
            // cleanup task does not.
            endpointNormalizationFileCreationTask.Activity = this;
            endpointNormalizationFileCreationTask.TaskProgress += new TaskProgressEventHandler(endpointNormalizationFileCreationTask_TaskProgress);

            CleanupScriptsGenerationTask cleanupScriptsGenerationTask = new CleanupScriptsGenerationTask(parameters);
            // All three tasks report progress through the same handler, so their messages mix
            // together in one log file.
            cleanupScriptsGenerationTask.TaskProgress += new TaskProgressEventHandler(endpointNormalizationFileCreationTask_TaskProgress);

            RepeatersNormalizationSqlLoaderTask endpointNormalizationSqlLoaderTask = new RepeatersNormalizationSqlLoaderTask(parameters);
            endpointNormalizationSqlLoaderTask.Activity = this;
            endpointNormalizationSqlLoaderTask.TaskProgress += new TaskProgressEventHandler(endpointNormalizationFileCreationTask_TaskProgress);

            this.Tasks.Add(endpointNormalizationFileCreationTask);            
            this.Tasks.Add(cleanupScriptsGenerationTask);
            this.Tasks.Add(endpointNormalizationSqlLoaderTask);

        }


        void endpointNormalizationFileCreationTask_TaskProgress(TaskProgessEventArgs eventArgs)
        {
            // The file is opened with append set to true, so the log keeps growing across runs.
            // Each event opens and closes the file, so every line is written out immediately.
            TextWriter tw = new StreamWriter(Parameters.FolderPath + @"\ProgressTracker.txt", true);
            tw.Write(String.Format("Task - {0} Progress at {1} - '{2}", eventArgs.TaskName, DateTime.Now.ToString(), eventArgs.ProgressMessage));
            tw.WriteLine();
            tw.Close();
        }


        void endpointNormalizationFileCreationTask_TaskEnd(TaskEndEventArgs eventArgs)
        {
            TextWriter tw = new StreamWriter(Parameters.FolderPath + @"\ProgressTracker.txt", true);
            // TimeTook is written as the millisecond value carried by the event.
            tw.Write(String.Format("Task - {0} - Completed at {1}. Time Took - {2} ms", eventArgs.TaskName, DateTime.Now.ToString(), eventArgs.TimeTook));
            tw.WriteLine();
            tw.Close();
        }


        void endpointNormalizationFileCreationTask_TaskStart(TaskStartEventArgs eventArgs)
        {            
            TextWriter tw = new StreamWriter(Parameters.FolderPath + @"\ProgressTracker.txt", true);
            tw.Write(String.Format("Task - {0} - Started at {1}", eventArgs.TaskName, DateTime.Now.ToString()));
            tw.WriteLine();
            tw.Close();
        }
    }
}
