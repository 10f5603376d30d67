/*
 * Generates IntervalDataLatestValues loader files for a range of endpoints, then bulk-loads them
 * by running SQLLDR.exe once per file. Execute runs generation first. There is one formatter per
 * installation batch, plus one for any endpoints no installation covers, or a single formatter for
 * all endpoints when there are no installation details. Each formatter raises file-creation events
 * that ProgressTracker collects into TasksCompleted. That list becomes Activity.FilesToBeLoaded,
 * which the load step walks in order before it clears the output folder's subdirectories.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration
{
    /// <summary>
    /// Activity must be assigned before Execute, because generation writes Activity.FilesToBeLoaded
    /// and loading reads it.
    /// </summary>
    public class IntervalDataLatestValuesFileCreationAndLoadingTask : IBulkLoaderActivityTask
    {
        #region FIELDS

        #endregion FIELDS

        #region EVENT REGISTER AND EVENTS FIRED
        /// <summary>
        /// Raised once for every file a formatter reports and once for every file loaded, each time
        /// carrying this task's Name.
        /// </summary>
        public event PrireVik.AMI.Tools.BulkLoader.TaskProgressEventHandler TaskProgress;
        #endregion EVENTS REGISTERED AND EVENTS FIRED

        #region INTERFACE PROPERTIES


        public IntervalDataGenerationBulkLoaderActivity Activity { get; set; }

        /// <summary>
        /// Every read throws NotSupportedException, so this task offers no time estimate.
        /// </summary>
        public long ExpectedExecutionTime
        {
            get { throw new System.NotSupportedException(); }
        }

        public string Name
        {
            get { return "Interval Data Latest Values File Generation and Loading"; }
        }

        #endregion INTERFACE PROPERTIES
        /// <summary>
        /// Activity date captured at construction; the fallback formatters pass it as
        /// ActivityDateTime, while the per-installation formatters read
        /// Parameters.ActivityDateTime.
        /// </summary>
        private System.DateTime DefaultActivityDateTime { get; set; }
        private IntervalDataGenerationBulkLoaderActivityParameters Parameters { get; set; }
        /// <summary>
        /// Filled by ProgressTracker in event order; the same list object is handed to
        /// Activity.FilesToBeLoaded, so this order is the load order.
        /// </summary>
        private List<SqlLoaderFileCreationEventArgs> TasksCompleted { get; set; }

        #region CONSTRUCTORS
        public IntervalDataLatestValuesFileCreationAndLoadingTask(IntervalDataGenerationBulkLoaderActivityParameters parameters)
        {
            //Arrange input parameters.
            Parameters = parameters;
            DefaultActivityDateTime = Parameters.ActivityDateTime;

            //Initialization
            TasksCompleted = new List<SqlLoaderFileCreationEventArgs>();
        }
        #endregion CONSTRUCTORS

        #region PUBLIC METHODS

        /// <summary>
        /// Generation has to finish before FilesToBeLoaded is set and loading starts, since the
        /// load loop only sees files recorded by the generation events.
        /// </summary>
        public bool Execute()
        {
            try
            {
                O0_IntervalDataLatestValuesTableData();

                Activity.FilesToBeLoaded = TasksCompleted;

                LoadIntervalDataLatestValuesData();
            }
            catch (System.Exception ex)
            {
                // Loading failures are caught here too, so the loader's own exception ends up as
                // the inner exception of this generation message; Execute returns true or throws,
                // never false.
                throw new System.Exception("Error in generating data file for tables; Loading Activity Aborted !!", ex);
            }


            return true;
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Endpoint IDs are handed out in consecutive blocks, one block per installation, and any
        /// remaining endpoints take the IDs that follow the last block.
        /// </summary>
        private void O0_IntervalDataLatestValuesTableData()
        {
            TableDataFormatter dataFormatter = null;

            if(Parameters.InstallationDetails != null)
            {
                int startingEndPointID = Parameters.StartingEndpointID;
                int totalEndpointGenerated = 0;

                foreach (PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.InstallationDetails installationAndEndpointDetails in Parameters.InstallationDetails)
                {
                    // Calendar days from install to activity date, as the interval data counts them.
                    var noOfDays = System.Convert.ToInt32(Parameters.ActivityDateTime.Date.Subtract(installationAndEndpointDetails.InstallDate.Date).TotalDays);

                    System.DateTime startDate = Parameters.ActivityDateTime.Date.AddDays(-1 * noOfDays + 1);

                    // The window is capped at NoOfDaysForLPData days ending on the activity date;
                    // for a newer installation it starts on the install day, counted inclusively.
                    // With the install seven days before the activity date and a cap of 5,
                    // noOfDays is 5 and the window starts four days back; with a cap of 30, it
                    // starts on the install day and noOfDays is 8.
                    if (noOfDays >= Parameters.NoOfDaysForLPData.Value)
                    {
                        noOfDays = Parameters.NoOfDaysForLPData.Value;
                        startDate = Parameters.ActivityDateTime.Date.AddDays(-1 * noOfDays + 1);
                    }
                    else
                    {
                        startDate = installationAndEndpointDetails.InstallDate.Date;
                        noOfDays = (int)(Parameters.ActivityDateTime.Date.Subtract(startDate).TotalDays) + 1;
                    }


                    // DataEndDate is one day before the parameters' end date; every formatter
                    // built here passes a value, so the formatter's own default for a missing end
                    // date is not used by this task.
                    var intervalDataTableFormatterParameters = new IntervalDataTableFormatterParameters
                    {
                        ActivityDateTime = Parameters.ActivityDateTime,
                        DateFormat = Parameters.DateFormat,
                        DateTimeFormat = Parameters.DateTimeFormat,
                        FolderPath = Parameters.FolderPath,
                        NoOfDaysForLPData = noOfDays,
                        IntervalLength = Parameters.IntervalLength,
                        NoOfLoadConsumptionProfile = Parameters.NoOfLoadConsumptionProfile,

                        DataEndDate = Parameters.DataEndDate.Value.AddDays(-1),
                        MinDailyConsumption = Parameters.MinDailyConsumption,
                        MaxDailyConsumption = Parameters.MaxDailyConsumption,
                        EndpointsCount = installationAndEndpointDetails.EndpointsCount,
                        StartingEndPointID = startingEndPointID,
                        InstallationDate = installationAndEndpointDetails.InstallDate,
                        DataStartDate = startDate,
                        DatabaseName = Parameters.DatabaseName
                    };

                    // ProgressTracker is attached before GenerateLoaderFiles runs; a file reported
                    // without it would not reach TasksCompleted and so would not be loaded.
                    dataFormatter = new IntrvlDataLatestValuesTableDataFormatter(intervalDataTableFormatterParameters);
                    dataFormatter.SqlLoaderFileCreation += ProgressTracker;
                    dataFormatter.GenerateLoaderFiles();
                    // For example, StartingEndpointID 1000 with installations of 50 and 30
                    // endpoints gives IDs 1000–1049 and 1050–1079, and the next block starts at
                    // 1080.
                    startingEndPointID += installationAndEndpointDetails.EndpointsCount;
                    totalEndpointGenerated += installationAndEndpointDetails.EndpointsCount;
                }

                // Endpoints not covered by any installation get the full default window, with IDs
                // continuing after the last block: with EndpointsCount 100 and 80 generated, 20
                // more start at 1080.
                if (totalEndpointGenerated < Parameters.EndpointsCount)
                {
                    // Unlike the per-installation start date, this keeps the time of day, because
                    // it comes from ActivityDateTime rather than its Date; it serves as both
                    // install date and data start.
                    var dateTime = Parameters.ActivityDateTime.AddDays(-1 * Parameters.NoOfDaysForLPData.Value + 1);
                    var intervalDataTableFormatterParameters = new IntervalDataTableFormatterParameters
                    {
                        ActivityDateTime = DefaultActivityDateTime,
                        DateFormat = Parameters.DateFormat,
                        DateTimeFormat = Parameters.DateTimeFormat,
                        DatabaseName = Parameters.DatabaseName,
                        StartingEndPointID = startingEndPointID,
                        EndpointsCount = Parameters.EndpointsCount - totalEndpointGenerated,
                        FolderPath = Parameters.FolderPath,
                        NoOfDaysForLPData = Parameters.NoOfDaysForLPData,
                        IntervalLength = Parameters.IntervalLength,
                        NoOfLoadConsumptionProfile = Parameters.NoOfLoadConsumptionProfile,

                        DataEndDate = Parameters.DataEndDate.Value.AddDays(-1),
                        MinDailyConsumption = Parameters.MinDailyConsumption,
                        MaxDailyConsumption = Parameters.MaxDailyConsumption,
                        InstallationDate = dateTime,
                        DataStartDate = dateTime
                    };

                    dataFormatter = new IntrvlDataLatestValuesTableDataFormatter(intervalDataTableFormatterParameters);
                    dataFormatter.SqlLoaderFileCreation += ProgressTracker;
                    dataFormatter.GenerateLoaderFiles();
                }
            }
            else
            {
                // Without installation details, one formatter covers all endpoints from
                // StartingEndpointID, using the same default window as the remainder case.
                var dateTime = Parameters.ActivityDateTime.AddDays(-1 * Parameters.NoOfDaysForLPData.Value + 1);
                var intervalDataTableFormatterParameters = new IntervalDataTableFormatterParameters
                {
                    ActivityDateTime = DefaultActivityDateTime,
                    DateFormat = Parameters.DateFormat,
                    DateTimeFormat = Parameters.DateTimeFormat,
                    DatabaseName = Parameters.DatabaseName,
                    StartingEndPointID = Parameters.StartingEndpointID,
                    EndpointsCount = Parameters.EndpointsCount,
                    FolderPath = Parameters.FolderPath,
                    NoOfDaysForLPData = Parameters.NoOfDaysForLPData,
                    IntervalLength = Parameters.IntervalLength,
                    NoOfLoadConsumptionProfile = Parameters.NoOfLoadConsumptionProfile,

                    DataEndDate = Parameters.DataEndDate.Value.AddDays(-1),
                    MinDailyConsumption = Parameters.MinDailyConsumption,
                    MaxDailyConsumption = Parameters.MaxDailyConsumption,
                    InstallationDate = dateTime,
                    DataStartDate = dateTime
                };

                dataFormatter = new IntrvlDataLatestValuesTableDataFormatter(intervalDataTableFormatterParameters);
                dataFormatter.SqlLoaderFileCreation += ProgressTracker;
                dataFormatter.GenerateLoaderFiles();    
            }

            
        }

        /// <summary>
        /// For file F with TargetTable T in folder X, the control file is X\T.ctl, the data file is
        /// X\F and the log is X\T.log.
        /// </summary>
        private void LoadIntervalDataLatestValuesData()
        {
            List<string> cmdArgs = new List<string>();
            // LoaderConnectionString comes first, then the quoted control, data and log paths.
            string fmtcmdArgs = Parameters.LoaderConnectionString + " control = \"{0}\" data = \"{1}\" log = \"{2}\"";

            //Create the arg list
            foreach (SqlLoaderFileCreationEventArgs taskCompleted in Activity.FilesToBeLoaded)
            {
                cmdArgs.Add(string.Format(fmtcmdArgs,
                                          Path.Combine(taskCompleted.FilePath, taskCompleted.TargetTable + ".ctl"),
                                          Path.Combine(taskCompleted.FilePath, taskCompleted.FileGenerated),
                                          Path.Combine(taskCompleted.FilePath, taskCompleted.TargetTable + ".log")));
            }

            //Use the args to load data.
            string processSqlLoader = "SQLLDR.exe";
            SqlLoaderFileCreationEventArgs currentFile = null;
            string taskCmdArgs = null;

            try
            {
                // Index i pairs cmdArgs with FilesToBeLoaded; both share one order because cmdArgs
                // was built from that list, so currentFile names the load in progress.
                for (int i = 0; i < cmdArgs.Count; i++)
                {
                    taskCmdArgs = cmdArgs[i];
                    currentFile = Activity.FilesToBeLoaded[i];

                    // Shell execution is off, which redirecting standard output requires, and the
                    // loader runs without a window.
                    var process = new Process
                    {
                        StartInfo = new ProcessStartInfo(processSqlLoader, taskCmdArgs)
                        {

                            UseShellExecute = false,
                            RedirectStandardOutput = true,
                            CreateNoWindow = true
                        }
                    };
                    process.Start();
                    process.BeginOutputReadLine();
                    // Waiting here makes the loads run one at a time in list order.
                    process.WaitForExit();
                    // Exit code 2 only warns of rejected rows, which the log file records; any
                    // other non-zero code is a failed load.
                    int exitCode = process.ExitCode;
                    process.Close();
                    if (exitCode != 0 && exitCode != 2)
                    {
                        throw new System.Exception(string.Format("{0} exited with code {1}", processSqlLoader, exitCode));
                    }

                    // Progress is reported once the process exits.
                    if (TaskProgress != null)
                        TaskProgress(new TaskProgessEventArgs
                        {
                            TaskName = this.Name,
                            ProgressMessage = string.Format("Data File - '{0}' loaded into Table '{1}'", currentFile.FileGenerated, currentFile.TargetTable)
                        });
                }
            }
            catch (System.Exception ex)
            {
                // currentFile is set before each process starts, so the message names the table
                // and file whose load failed.
                throw new System.Exception(string.Format("Error in loading the data into table '{0}' from file '{1}'; Loading Activity Aborted !!", currentFile.TargetTable, currentFile.FileGenerated), ex);
            }

            try
            {
                // Reached only after every load succeeded; each subdirectory of FolderPath is
                // removed with its contents, files directly in FolderPath stay, and cleanup errors
                // are ignored so they cannot fail a completed load.
                var directoryInfo = new DirectoryInfo(Parameters.FolderPath);
                var directories = directoryInfo.GetDirectories();
                foreach (var directory in directories)
                    Directory.Delete(directory.FullName, true);
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Handles each formatter's SqlLoaderFileCreation event: queues the created file for
        /// loading and reports its name as progress.
        /// </summary>
        public void ProgressTracker(SqlLoaderFileCreationEventArgs eventArgs)
        {
            TasksCompleted.Add(eventArgs);

            if (TaskProgress != null)
                TaskProgress(new TaskProgessEventArgs { TaskName = this.Name, ProgressMessage = eventArgs.FileGenerated });

        }
        #endregion PRIVATE METHODS
    }
}
