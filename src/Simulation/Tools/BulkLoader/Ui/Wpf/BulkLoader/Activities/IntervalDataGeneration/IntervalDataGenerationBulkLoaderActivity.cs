/*
 * Builds the interval data generation activity. It moves the shared parameters' working folder
 * into an IntervalDataLoading subfolder, creates that folder if absent, and registers three tasks
 * in order: cleanup scripts, interval data file creation and loading, then latest-values file
 * creation and loading. The two data tasks get a back-reference to the activity, which the file
 * creation task uses to publish FilesToBeLoaded.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;

using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration
{
    public class IntervalDataGenerationBulkLoaderActivity : BulkLoaderActivity
    {

        #region properties

        /// <summary>
        /// Assigned by the file creation task after each generated file; it holds the list that
        /// task keeps from ProgressTracker.
        /// </summary>
        public List<SqlLoaderFileCreationEventArgs> FilesToBeLoaded { get; set; }

        public override string Name
        {
            get
            {
                return "Interval Data Generation";
            }
        }

        #endregion

        #region private properties
        private IntervalDataGenerationBulkLoaderActivityParameters Parameters { get; set; }
        #endregion

        #region constructor
        public IntervalDataGenerationBulkLoaderActivity(
            IntervalDataGenerationBulkLoaderActivityParameters parameters)
            : base(parameters)
        {
            Parameters = parameters;
            // Changes FolderPath on the shared parameters object before any task is built, so
            // every task works under the subfolder.
            Parameters.FolderPath = Path.Combine(Parameters.FolderPath,"IntervalDataLoading");
            DirectoryInfo dir = new DirectoryInfo(Parameters.FolderPath);
            if (!dir.Exists)
            {
                dir.Create();
            }  
           
            // The attached handlers have empty bodies, so these events trigger nothing further
            // here.
            TaskStart += new TaskStartEventHandler(intervalDataGenerationFileCreationTask_TaskStart);
            TaskEnd += new TaskEndEventHandler(intervalDataGenerationFileCreationTask_TaskEnd);
            TaskProgress += new TaskProgressEventHandler(intervalDataGenerationFileCreationTask_TaskProgress);

            CleanupScriptsGenerationTask cleanupTask = new CleanupScriptsGenerationTask(parameters);
            IntervalDataFileCreationTask intervalDataFileCreateTask = new IntervalDataFileCreationTask(parameters);
            intervalDataFileCreateTask.Activity = this;
                       
            IntervalDataLatestValuesFileCreationAndLoadingTask intervaldataLatestDataFileCreationLoadTask = new IntervalDataLatestValuesFileCreationAndLoadingTask(parameters);
            intervaldataLatestDataFileCreationLoadTask.Activity = this;
         

            // Tasks are added in this order: cleanup first, then interval data, then latest
            // values.
            Tasks.Add(cleanupTask);
            Tasks.Add(intervalDataFileCreateTask);
            Tasks.Add(intervaldataLatestDataFileCreationLoadTask);
        }

        #endregion constructor

        #region private methods
        private void intervalDataGenerationFileCreationTask_TaskProgress(TaskProgessEventArgs eventArgs)
        {

        }

        private void intervalDataGenerationFileCreationTask_TaskEnd(TaskEndEventArgs eventArgs)
        {

        }

        private void intervalDataGenerationFileCreationTask_TaskStart(TaskStartEventArgs eventArgs)
        {

        }
        #endregion private  methods

    }
}
