/*
 * Sets up the meter-normalization activity by moving the shared parameters' FolderPath into a
 * SPUSim subfolder, which it creates if needed. It queues the cleanup-script task ahead of the
 * file-creation task. For each task start, progress and end event the activity raises, it appends
 * a timestamped line to ProgressTracker.txt in that folder.
 */
namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion
{
    using PrireVik.AMI.Tools.BulkLoader;
    using PrireVik.AMI.Tools.BulkLoader.Activities;
    using System.IO;

    public class SpuSimNormalizationBulkLoaderActivity : BulkLoaderActivity
    {
        #region Properties

        public override string Name
        {
            get
            {
                return "SPU Sim: Meter Normalization";
            }
        }

        private SpuSimNormalizationBulkLoaderActivityParameters Parameters { get; set; }

        #endregion Properties

        #region Constructors

        public SpuSimNormalizationBulkLoaderActivity(SpuSimNormalizationBulkLoaderActivityParameters parameters)
            : base(parameters)
        {
            Parameters = parameters;

            // This changes the caller's parameters object in place, so both tasks built below
            // share it and write under SPUSim, and a second activity built from the same object
            // would nest another SPUSim level.
            Parameters.FolderPath = Path.Combine(Parameters.FolderPath, "SPUSim");
            var dirInfo = new DirectoryInfo(Parameters.FolderPath);
            // DirectoryInfo.Create also makes any missing parent folders.
            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }

            TaskStart += SpuSimNormalizationFileCreationTask_TaskStart;
            TaskEnd += SpuSimNormalizationFileCreationTask_TaskEnd;
            TaskProgress += SpuSimNormalizationFileCreationTask_TaskProgress;

            //Add the task to the Native Task Collection
            var spuSimNormalizationCleanupTask = new CleanupScriptsGenerationTask(Parameters);
            var spuSimNormalizationFileCreationTask = new SpuSimNormalizationFileCreationTask(Parameters);
            spuSimNormalizationFileCreationTask.Activity = this;
            Tasks.Add(spuSimNormalizationCleanupTask); // This will the first task
            Tasks.Add(spuSimNormalizationFileCreationTask); // this will be the last task
        }

        #endregion Constructors

        #region Methods

        private void SpuSimNormalizationFileCreationTask_TaskProgress(TaskProgessEventArgs eventArgs)
        {
            // Opening in append mode keeps the lines from earlier runs, and each event opens and
            // closes the file, so its line is on disk as soon as the handler returns.
            TextWriter writer = new StreamWriter(Parameters.FolderPath + @"\ProgressTracker.txt", true);
            // DateTime.Now gives local time formatted by the current culture, so the layout of the
            // timestamps depends on the machine's settings.
            writer.Write("Task - " + eventArgs.TaskName + " Progress at " + System.DateTime.Now.ToString() + " - '" + eventArgs.ProgressMessage);
            writer.WriteLine();
            writer.Close();
        }

        private void SpuSimNormalizationFileCreationTask_TaskEnd(TaskEndEventArgs eventArgs)
        {
            TextWriter writer = new StreamWriter(Parameters.FolderPath + @"\ProgressTracker.txt", true);
            writer.Write("Task - " + eventArgs.TaskName + " - Completed at " + System.DateTime.Now.ToString() + ". Time Took - " + eventArgs.TimeTook + " ms");
            writer.WriteLine();
            writer.Close();
        }

        private void SpuSimNormalizationFileCreationTask_TaskStart(TaskStartEventArgs eventArgs)
        {
            TextWriter writer = new StreamWriter(Parameters.FolderPath + @"\ProgressTracker.txt", true);
            writer.Write("Task - " + eventArgs.TaskName + " - Started at " + System.DateTime.Now.ToString());
            writer.WriteLine();
            writer.Close();
        }

        #endregion Methods
    }
}
