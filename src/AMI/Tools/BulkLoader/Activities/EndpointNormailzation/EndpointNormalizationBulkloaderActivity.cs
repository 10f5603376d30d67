/*
 * Sets up the Meter Normalization bulk-loader activity. The constructor points the shared
 * parameters at an Endpoints subfolder, creates that folder if it is missing, and adds four tasks
 * to Tasks in a fixed order: endpoint file creation, cleanup script generation, SQL loading and a
 * database sequence update. The activity's start, end and progress events each append one
 * timestamped line to ProgressTracker.txt in that subfolder.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
	using System;
	using System.IO;
	using System.Threading.Tasks;
	using PrireVik.AMI.Tools.BulkLoader.EndpointNormailzation;
    using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EndpointNormailzation;
    /// <summary>
    /// This activity will process DCW MDB (Meter Configuration files), Create SQL Scripts for Endpoints(Meters), Collectors data which can be inputted to Database
	/// </summary>
	public class EndpointNormalizationBulkLoaderActivity : BulkLoaderActivity
	{
		#region Public Properties
		/// <summary>
		/// Name of the Bulkloader task
		/// </summary>
		public override string Name
		{
			get { return "Meter Normalization"; }
		}

		#endregion Public Properties

		#region Private Properties
		/// <summary>
		/// Parameters for this bulk-loader activity
		/// </summary>
		private EndpointNormalizationBulkLoaderActivityParameters Parameters { get; set; }
		#endregion Private Properties

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the EndpointNormalizationBulkLoaderActivity class
		/// </summary>
		/// <param name="parameters">Parameters of the activity task</param>
		public EndpointNormalizationBulkLoaderActivity(EndpointNormalizationBulkLoaderActivityParameters parameters)
			: base(parameters)
		{
			this.Parameters = parameters;
			// The path is changed on the parameters object itself, so every task built below from
			// that object writes under Endpoints.
			this.Parameters.FolderPath = Path.Combine(this.Parameters.FolderPath, "Endpoints");

			// Create is called only when the folder is missing, so an existing folder and its
			// files are kept.
			DirectoryInfo outputFolder = new DirectoryInfo(this.Parameters.FolderPath);
			if (!outputFolder.Exists)
				outputFolder.Create();

			this.TaskStart += endpointNormalizationFileCreationTask_TaskStart;
			this.TaskEnd += endpointNormalizationFileCreationTask_TaskEnd;
			this.TaskProgress += endpointNormalizationFileCreationTask_TaskProgress;
            // Only the file creation task and the SQL loader get a back-reference to this
            // activity. The cleanup and database tasks are built without one.
            EndpointNormalizationFileCreationTask endpointNormalizationInstallationFileTask = new EndpointNormalizationFileCreationTask(this.Parameters);
            endpointNormalizationInstallationFileTask.Activity = this;
			CleanupScriptsGenerationTask endpointNormalizationScriptDropTask = new CleanupScriptsGenerationTask(this.Parameters);
            EndpointNormalizationSqlLoaderTask endpointNormalizationSqlLoader = new EndpointNormalizationSqlLoaderTask(this.Parameters);
            endpointNormalizationSqlLoader.Activity = this;
            // The collector count is the inclusive ID range, and fan devices are two per collector
            // except for M2M endpoints. With collector IDs 100 to 109 this gives 10 collectors and
            // 20 fan devices, or 0 fan devices for M2M. The meter count is EndpointsCount.
            DatabaseUpdateTaskParameters databaseUpdateTaskParameters = new DatabaseUpdateTaskParameters {
                CollectorCount = Parameters.MaximumCollectorID - Parameters.MinimumCollectorID + 1,
                FanDeviceCount = Parameters.EndpointNPLType == EndpointNPLType.M2M ? 0 : (2 * (Parameters.MaximumCollectorID - Parameters.MinimumCollectorID + 1)),
                MeterCount = Parameters.EndpointsCount
            };
            DatabaseUpdateTask databaseUpdateTask = new DatabaseUpdateTask(this.Parameters.ConnectionString, databaseUpdateTaskParameters);
			// NOTE: Do not comment or change the sequence in which the tasks are done.
			this.Tasks.Add(endpointNormalizationInstallationFileTask);
			this.Tasks.Add(endpointNormalizationScriptDropTask);
			this.Tasks.Add(endpointNormalizationSqlLoader);
			this.Tasks.Add(databaseUpdateTask);
			
		}

		#endregion Constructor

		#region Event Handlers

		void endpointNormalizationFileCreationTask_TaskProgress(TaskProgessEventArgs eventArgs)
		{
			// The writer opens in append mode and is closed after each line, so entries from every
			// task and every run build up in one file.
			TextWriter tw = new StreamWriter(this.Parameters.FolderPath + @"\ProgressTracker.txt", true);
			tw.Write(String.Format("Task - {0} Progress at {1} - '{2}", eventArgs.TaskName, System.DateTime.Now.ToString(), eventArgs.ProgressMessage));
			tw.WriteLine();
			tw.Close();
		}

		private void endpointNormalizationFileCreationTask_TaskEnd(TaskEndEventArgs eventArgs)
		{
			TextWriter tw = new StreamWriter(this.Parameters.FolderPath + @"\ProgressTracker.txt", true);
			tw.Write(String.Format("Task - {0} - Completed at {1}. Time Took - {2} ms", eventArgs.TaskName, System.DateTime.Now.ToString(), eventArgs.TimeTook));
			tw.WriteLine();
			tw.Close();
		}

		private void endpointNormalizationFileCreationTask_TaskStart(TaskStartEventArgs eventArgs)
		{
			TextWriter tw = new StreamWriter(this.Parameters.FolderPath + @"\ProgressTracker.txt", true);
			tw.Write(String.Format("Task - {0} - Started at {1}", eventArgs.TaskName, System.DateTime.Now.ToString()));
			tw.WriteLine();
			tw.Close();
		}
		#endregion Event Handlers
	}
}
