/*
 * Splits a run of simulated meter endpoints into chunks of at most 50, writes one interval-data
 * loader file per chunk, and bulk-loads each file through a SQL loader task, with at most 15 loads
 * running at once. The constructor calls Initialize, which fixes the chunk size and the digit
 * widths the formatter pads to, and fills in a missing DataEndDate on the shared parameters.
 * Execute builds the chunks with CreateIntervalDataGenerationTasks. For each chunk,
 * GenerateDataFileAndLoad writes the file at once and returns an unstarted load task, which
 * Execute starts and throttles. Activity must be set before Execute, because each file generation
 * assigns to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using System.Threading.Tasks;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration
{
    public class IntervalDataFileCreationTask : IBulkLoaderActivityTask<FileCreationTaskResult>
    {
        #region Events
        public event TaskProgressEventHandler TaskProgress;
        #endregion Events
        #region Public Automated properties

        /// <summary>
        /// Owning activity. GenerateDataFileAndLoad writes FilesToBeLoaded on it, so it must be set
        /// before Execute, or a NullReferenceException aborts the run.
        /// </summary>
        public IntervalDataGenerationBulkLoaderActivity Activity { get; set; }

        /// <summary>
        /// Reading this always throws NotSupportedException.
        /// </summary>
        public long ExpectedExecutionTime { get { throw new NotSupportedException(); } }
        public string Name { get { return "Sql Loader Interval Data File Generation and Loading"; } }
        public FileCreationTaskResult Results { get; private set; }
        #endregion Public Automated properties

        #region private properties

        private DateTime DefaultActivityDateTime { get; set; }
        private IntervalDataGenerationBulkLoaderActivityParameters Parameters { get; set; }
        /// <summary>
        /// Holds events from ProgressTracker. Each event replaces the list rather than adding to
        /// it, so it contains only the latest file reported.
        /// </summary>
        private List<SqlLoaderFileCreationEventArgs> TasksCompleted { get; set; }
        /// <summary>
        /// Digit widths computed in Initialize and handed to the formatter for every chunk.
        /// </summary>
        private int MaxKWhDigits { get; set; }
        private int MaxEndpointIDDigits { get; set; }
        private int MaxRecordNumberDigits { get; set; }
        private string RecordNumberRecordFormat1 { get; set; }
        private string KWhPositiveRecordFormat { get; set; }
        private string KWhNegativeRecordFormat { get; set; }
        private string DateTimeFormat { get; set; }
        private int NumberOfEndpointsPerFile { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Initialize must run first. It reads NoOfDaysForLPData, EndpointsCount and
        /// StartingEndpointID, and it may write DataEndDate onto the same parameters object that
        /// chunk generation later reads.
        /// </summary>
        public IntervalDataFileCreationTask(IntervalDataGenerationBulkLoaderActivityParameters parameters)
        {
            this.Parameters = parameters;
            Initialize();
            DefaultActivityDateTime = Parameters.ActivityDateTime;
            TasksCompleted = new List<SqlLoaderFileCreationEventArgs>();
        }
        #endregion constructors

        #region Public methods
        public bool Execute()
        {
            try
            {
                // Chunk size is 50 unless fewer endpoints are requested. EndpointsCount must be
                // positive: zero makes this 0, the next line then throws DivideByZeroException,
                // and the catch logs and wraps it.
                Int32 endpointsPerFile = (Parameters.EndpointsCount < NumberOfEndpointsPerFile) ? Parameters.EndpointsCount : NumberOfEndpointsPerFile;

                Int32 numberOfFiles = (Parameters.EndpointsCount / endpointsPerFile) + (Parameters.EndpointsCount % endpointsPerFile == 0 ? 0 :1);

                // Chunk order in the returned array decides the order in which loads are created
                // and started.
                IntervalDataFileCreationChunk[] chunks = CreateIntervalDataGenerationTasks(new IntervalDataGenerationTaskParameters()
                {
                    StartingEndpointID = Parameters.StartingEndpointID,
                    EndpointsCount = Parameters.EndpointsCount,
                    ActivityParameters = Parameters
                });

                Int32 maximumParallelTask = 15;
                // At most 30 tasks are created up front; the first 15 start now and the other 15
                // are parked. With 100 chunks, tasks 0 to 14 start, 15 to 29 park, and chunks 30
                // to 99 are then created and parked behind them.
                Int32 maxTasks = (maximumParallelTask * 2) < chunks.Length ? (maximumParallelTask * 2) : chunks.Length;
                List<Task> tasks = new List<Task>();

                Task task;
                Int32 i;

                for (i = 0; i < maxTasks; i++)
                {
                    // Creating the task already writes the chunk's data file on this thread; only
                    // the SQL load runs inside the task.
                    task = GenerateDataFileAndLoad(chunks[i]);

                    tasks.Add(task);
                }

                Queue<Task> parkedTasks = new Queue<Task>(chunks.Length);
                if (tasks.Count > maximumParallelTask)
                {

                    for (i = maximumParallelTask; i < maxTasks; i++)
                    {

                        parkedTasks.Enqueue(tasks[i]);
                    }
                }

                int firstStartedCount = (tasks.Count > maximumParallelTask) ? maximumParallelTask : tasks.Count;

                // With 15 or fewer chunks, all of them start here and nothing is parked, so the
                // refill loop below is skipped.
                for (i = 0; i < firstStartedCount; i++)
                {
                    tasks[i].Start();
                }



                // Each call here writes another data file on this thread while the first loads are
                // already running.
                for (i = maxTasks; i < chunks.Length; i++)
                {
                    task = GenerateDataFileAndLoad(chunks[i]);

                    tasks.Add(task);
                    parkedTasks.Enqueue(task);
                }

                Int32 index;
                // Each finished task frees one slot for one parked task, keeping at most 15 loads
                // running. Removing by the WaitAny index keeps the list in step with the array
                // passed to WaitAny; a finished task that failed is rethrown first.
                while (parkedTasks.Count > 0)
                {
                    index = Task.WaitAny(tasks.ToArray());
                    tasks[index].Wait();
                    tasks.RemoveAt(index);


                    parkedTasks.Dequeue().Start();

                }

                // Waits for the loads still running. Any failure surfaces as an
                // AggregateException, which the catch below handles.
                Task.WaitAll(tasks.ToArray());

            }
            catch (Exception ex)
            {


                // Failures from chunking, file writing or any load are appended to
                // ProgressTracker.txt in the working folder, then rethrown wrapped, so the caller
                // still sees the abort.
                TextWriter progresslog = new StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
                progresslog.Write(string.Format("Task- {0} Progress [Error] : {1} - \n'{2}", Name, ex.Message, ex.StackTrace));
                progresslog.WriteLine();
                progresslog.Close();

                throw new Exception("Error in generating data file for tables; Loading Activity Aborted !!", ex);

            }
            // Reached only when every load has finished without an exception.
            return true;

        }

        private Task GenerateDataFileAndLoad(IntervalDataFileCreationChunk taskParam)
        {

            taskParam.ActivityParameters.DatabaseName = Parameters.DatabaseName;
            // Generation runs synchronously here and raises ProgressTracker for each file the
            // formatter creates.
            FileCreationTaskResult result = O0_IntervalDataTableData(taskParam);


            // Points the activity at the current completion list after each file is generated.
            Activity.FilesToBeLoaded = TasksCompleted;

            // SQL loader task.
            SqlLoaderTaskParameters sqlLoaderParams = new SqlLoaderTaskParameters();
            // The loader uses a fixed control file in the result folder. The log name comes from
            // the data file name, so a file ending in .dat gets a matching .log beside it.
            sqlLoaderParams.ControlFileName = Path.Combine(result.Folder, "IntervalData.ctl");
            sqlLoaderParams.DataFileName = Path.Combine(result.Folder, result.FileCreated);
            sqlLoaderParams.LogFileName = Path.Combine(result.Folder, result.FileCreated.Replace(".dat", ".log"));
            sqlLoaderParams.DatabaseSchemaName = Parameters.DatabaseName;
            sqlLoaderParams.Password = Parameters.DatabasePassword;
            sqlLoaderParams.HostName = Parameters.DatabaseHost;
            sqlLoaderParams.ServiceName = Parameters.DatabaseServiceName;
            sqlLoaderParams.DeleteDataFileAfterLoading = true;

            SqlLoaderTask sqlLoadertask = new SqlLoaderTask(sqlLoaderParams);
            
            // Returned unstarted. Execute decides when to call Start, which is how the 15-load
            // limit is kept.
            Task task = new Task(sqlLoadertask.Execute);
            return task;

        }

        /// <summary>
        /// Handler for the formatter's file-created event. It replaces TasksCompleted with a
        /// one-item list and, if anyone subscribed, forwards the generated file name as a
        /// TaskProgress event.
        /// </summary>
        public void ProgressTracker(SqlLoaderFileCreationEventArgs eventArgs)
        {
            TasksCompleted = new List<SqlLoaderFileCreationEventArgs>();
            TasksCompleted.Add(eventArgs);

            if (TaskProgress != null)
            {


                TaskProgress(new TaskProgessEventArgs { TaskName = Name, ProgressMessage = eventArgs.FileGenerated });
            }
        }

        /// <summary>
        /// Builds chunks in endpoint ID order: first for each installation group, then fresh chunks
        /// for whatever count the groups did not cover. IDs run contiguously from
        /// StartingEndpointID across both parts.
        /// </summary>
        private IntervalDataFileCreationChunk[] CreateIntervalDataGenerationTasks(IntervalDataGenerationTaskParameters taskParams)
        {
            Int32 startingEndpoint = taskParams.StartingEndpointID;
            Int32 tasksProcessed = 0;


            Int32 endpointsPerFile = taskParams.EndpointsCount < NumberOfEndpointsPerFile ? taskParams.EndpointsCount : NumberOfEndpointsPerFile;

            List<IntervalDataFileCreationChunk> intervalDataFileCreateTask = new List<IntervalDataFileCreationChunk>(); 

            // For installed endpoints from end point installation task
            int installedNoOfDays;
            DateTime installDataDateToLoadFor;

            if (taskParams.ActivityParameters.InstallationDetails != null)
            {
                foreach (InstallationDetails installationDetail in taskParams.ActivityParameters.InstallationDetails)
                {
                    // Calendar days from install to activity date; groups installed on the activity
                    // day (0 days) get no chunks and their endpoints fall through to the fresh
                    // files below.
                    int numberOfDays = Convert.ToInt32(taskParams.ActivityParameters.ActivityDateTime.Date.Subtract(installationDetail.InstallDate.Date).TotalDays);

                    if (numberOfDays != 0)
                    {
                        // NoOfDaysForLPData must have a value. With 30 days and an install 40 days
                        // back, NoOfDays is 30 and data starts 29 days before the activity date.
                        // An install 10 days back instead starts on the install date with NoOfDays
                        // 11, counting both ends.
                        if (numberOfDays >= taskParams.ActivityParameters.NoOfDaysForLPData.Value)
                        {
                            installedNoOfDays = taskParams.ActivityParameters.NoOfDaysForLPData.Value;
                            installDataDateToLoadFor = taskParams.ActivityParameters.ActivityDateTime.Date.AddDays((-1 * installedNoOfDays) + 1);
                        }
                        else
                        {
                            installDataDateToLoadFor = installationDetail.InstallDate.Date;
                            installedNoOfDays = (Int32)(taskParams.ActivityParameters.ActivityDateTime.Date.Subtract(installDataDateToLoadFor).TotalDays) + 1;
                        }

                        // Full chunks per group. For example, 120 endpoints at 50 per file give
                        // two chunks of 50 here and a leftover chunk of 20 below.
                        Int32 numberOffiles = installationDetail.EndpointsCount / endpointsPerFile;

                        for (Int32 i = 0; i < numberOffiles; i++)
                        {
                            var chunk = new IntervalDataFileCreationChunk
                            {
                                StartingEndpointID = startingEndpoint,
                                EndpointsCount = endpointsPerFile,
                                InstallationDate = installationDetail.InstallDate,
                                DataStartDate = installDataDateToLoadFor,
                                NoOfDays = installedNoOfDays,
                                ActivityParameters = Parameters

                            };




                            intervalDataFileCreateTask.Add(chunk);

                            startingEndpoint += endpointsPerFile;
                            tasksProcessed += endpointsPerFile;
                        }
                        int leftOver = installationDetail.EndpointsCount % endpointsPerFile;

                        if (leftOver > 0)
                        {
                            var chunk = new IntervalDataFileCreationChunk
                            {

                                StartingEndpointID = startingEndpoint,
                                EndpointsCount = leftOver,
                                InstallationDate = installationDetail.InstallDate,
                                DataStartDate = installDataDateToLoadFor,
                                NoOfDays = installedNoOfDays,
                                ActivityParameters = Parameters

                            };



                            intervalDataFileCreateTask.Add(chunk);

                            startingEndpoint += leftOver;
                            tasksProcessed += leftOver;
                        }

                    }
                }
            }
            // Fresh files
            if (tasksProcessed < taskParams.EndpointsCount)
            {
                // Endpoints not covered by installation groups get the default window. If the
                // groups cover the full count or more, no fresh chunks are made.
                var less = taskParams.EndpointsCount - tasksProcessed;
                // Fresh endpoints start NoOfDaysForLPData days back, counting the activity day, so
                // 30 days gives a start 29 days before. Unlike the group case, the time of day of
                // ActivityDateTime is kept.
                var installationDate = taskParams.ActivityParameters.ActivityDateTime.AddDays((-1 * taskParams.ActivityParameters.NoOfDaysForLPData.Value) + 1);

                // Counts on from the endpoints already assigned and makes full chunks while one
                // still fits. If 130 are requested and 60 went to groups, 70 remain, giving one
                // chunk of 50 and a leftover of 20.
                for (int i = tasksProcessed; i + endpointsPerFile <= taskParams.EndpointsCount; i += endpointsPerFile)
                {
                    var chunk = new IntervalDataFileCreationChunk
                    {
                        StartingEndpointID = startingEndpoint,
                        EndpointsCount = endpointsPerFile,
                        InstallationDate = installationDate,
                        DataStartDate = installationDate,
                        NoOfDays = taskParams.ActivityParameters.NoOfDaysForLPData.Value,
                        ActivityParameters = Parameters
                    };


                    intervalDataFileCreateTask.Add(chunk);

                    startingEndpoint += endpointsPerFile;
                    tasksProcessed += endpointsPerFile;
                }

                int leftOver = less % endpointsPerFile;

                if (leftOver > 0)
                {
                    var chunk = new IntervalDataFileCreationChunk
                    {

                        StartingEndpointID = startingEndpoint,
                        EndpointsCount = leftOver,
                        InstallationDate = installationDate,
                        DataStartDate = installationDate,
                        NoOfDays = taskParams.ActivityParameters.NoOfDaysForLPData.Value,
                        ActivityParameters = Parameters
                    };

                    intervalDataFileCreateTask.Add(chunk);
                }
            }
            

            return intervalDataFileCreateTask.ToArray();
        }

        /// <summary>
        /// Turns one chunk into a formatter configuration, generates its loader file synchronously,
        /// and returns the formatter's result; its Folder and FileCreated name the file to load.
        /// </summary>
        private FileCreationTaskResult O0_IntervalDataTableData(IntervalDataFileCreationChunk taskParams)
        {
            FileCreationTaskResult results = null;
            IntervalDataTableDataFormatter formatter = null;

            IntervalDataTableFormatterParameters intervalDataParams = new IntervalDataTableFormatterParameters
            {

                ActivityDateTime = taskParams.ActivityParameters.ActivityDateTime,
                DateFormat = Parameters.DateFormat,
                DateTimeFormat = Parameters.DateTimeFormat,
                FolderPath = taskParams.ActivityParameters.FolderPath,


                NoOfDaysForLPData = taskParams.NoOfDays,
                IntervalLength = taskParams.ActivityParameters.IntervalLength,

                NoOfLoadConsumptionProfile = taskParams.ActivityParameters.NoOfLoadConsumptionProfile,
                DataEndDate = taskParams.ActivityParameters.DataEndDate.Value.AddDays(-1),

                MinDailyConsumption = taskParams.ActivityParameters.MinDailyConsumption,
                MaxDailyConsumption = taskParams.ActivityParameters.MaxDailyConsumption,

                EndpointsCount = taskParams.EndpointsCount,
                StartingEndPointID = taskParams.StartingEndpointID,
                InstallationDate = taskParams.InstallationDate,
                DataStartDate = taskParams.DataStartDate,

                MaxRecordNumberDigits = MaxRecordNumberDigits,
                MaxEndpointIDDigits = MaxEndpointIDDigits,
                MaxKWhDigits = MaxKWhDigits,

                DatabaseName = taskParams.ActivityParameters.DatabaseName

            };

            formatter = new IntervalDataTableDataFormatter(intervalDataParams);


            // Subscribed before generating, so every file the formatter creates reaches
            // ProgressTracker.
            formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
            formatter.GenerateLoaderFiles();

            results = formatter.Result;
            return results;
        }

        #endregion public methods

        
        private DateTime GetDefaultInstallationDate()
        {
            DateTime result;
            DateTime dateTime = DateTime.Now;
            dateTime = dateTime.AddDays((double)((Parameters.NoOfDaysForLPData.Value) * -1));
            result = dateTime.Date;
            return result;
        }

        /// <summary>
        /// Sets the 50-endpoint chunk size and digit widths from worst-case totals. With
        /// NoOfDaysForLPData 30 and DataEndDate defaulted to yesterday, the default install date is
        /// 31 days back, giving 30 consumption values. With MaxDailyConsumption 500, the total is
        /// 15000, which needs 5 digits.
        /// </summary>
        private void Initialize()
        {
            NumberOfEndpointsPerFile = 50;

            DateTime defaultInstallationDate = DateTime.Now.AddDays((Parameters.NoOfDaysForLPData.Value + 1d) * -1d).Date;

            DateTime defaultDataEndDate;


            if (!Parameters.DataEndDate.HasValue)
            {
                // A missing end date defaults to yesterday and is stored on the shared parameters,
                // so later steps and other tasks see it.
                Parameters.DataEndDate = DateTime.Now.AddDays(-1).Date;
            }
            defaultDataEndDate = Parameters.DataEndDate.Value;
            Int32 numberOfConsumptionValues = (Int32)defaultDataEndDate.Subtract(defaultInstallationDate).TotalDays;

            Int32 totalKWH = numberOfConsumptionValues * Parameters.MaxDailyConsumption;

            MaxKWhDigits = totalKWH.ToString().Length;
            // Width of the start ID plus the count; for example, start 1000 and count 200 give
            // 1200, which is 4 digits.
            MaxEndpointIDDigits = (Parameters.StartingEndpointID + Parameters.EndpointsCount).ToString().Length;
        }

        /// <summary>
        /// One chunk's slice of endpoints plus its data window. NoOfDays and DataStartDate may
        /// differ from the activity-wide settings.
        /// </summary>
        private class IntervalDataFileCreationChunk
        {
            public Int32 StartingEndpointID { get; set; }
            public Int32 EndpointsCount { get; set; }
            public Int32 NoOfDays { get; set; }
            public DateTime InstallationDate { get; set; }
            public DateTime DataStartDate { get; set; }
            public IntervalDataGenerationBulkLoaderActivityParameters ActivityParameters { get; set; }

        }

    }
}
