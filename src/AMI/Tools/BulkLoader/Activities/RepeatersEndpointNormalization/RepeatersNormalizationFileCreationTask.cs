/*
 * Generates the data files for a repeater bulk load by running a fixed series of table formatters,
 * one series per target table, and gathers every file they report into one ordered list. Each
 * generator method builds a parameter object, creates a TableDataFormatter subclass, subscribes
 * ProgressTracker to its SqlLoaderFileCreation event and then calls GenerateLoaderFiles.
 * ProgressTracker appends each reported file to TasksCompleted and forwards a progress message.
 * When every generator has finished, Execute hands that list to Activity.FilesToBeLoaded, which
 * RepeatersNormalizationSqlLoaderTask then walks in index order to run one loader command per
 * file.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Represents a task that generates data files for Repeaters
    /// </summary>
    public class RepeatersNormalizationFileCreationTask : IBulkLoaderActivityTask
    {
        /// <summary>
        /// Reference to the task progress event
        /// </summary>
        private TaskProgressEventHandler taskProgressEvent;

        /// <summary>
        /// Reference to the RepeaterNormalization BulkLoader activity
        /// </summary>
        private RepeatersNormalizationBulkLoaderActivity repeatersNormalizationBulkLoaderActivity;

        /// <summary>
        /// Reference to the Activity DateTime
        /// </summary>
        private DateTime defaultActivityDateTime;

        /// <summary>
        /// Reference to the Repeaters Normalization BulkLoader Activity Parameters
        /// </summary>
        private RepeatersNormalizationBulkLoaderActivityParameters parameters;

        /// <summary>
        /// Represents list of tasks completed to generate data files
        /// </summary>
        private List<SqlLoaderFileCreationEventArgs> tasksCompleted;

        /// <summary>
        /// File Creation Task Progress Event
        /// </summary>
        public event TaskProgressEventHandler TaskProgress
        {
            // The accessors wrap a private delegate field so that ProgressTracker can invoke the
            // subscribers directly and test for none; the add and remove accessors only combine
            // and remove delegates on that field.
            add { this.taskProgressEvent += value; }
            remove { this.taskProgressEvent -= value; }
        }

        /// <summary>
        /// Property indicates Repeaters Normalization Activity
        /// </summary>
        public RepeatersNormalizationBulkLoaderActivity Activity
        {
            // Must be set before Execute is called, because Execute assigns the gathered file list
            // to this object's FilesToBeLoaded. If it is still null, that assignment throws only
            // after every file has been written, and the catch block logs the error and rethrows
            // it.
            get { return this.repeatersNormalizationBulkLoaderActivity; }
            set { this.repeatersNormalizationBulkLoaderActivity = value; }
        }

        /// <summary>
        /// Property indicates ExpectedExecutionTime
        /// </summary>
        public long ExpectedExecutionTime
        {
            // Every read throws NotSupportedException, so callers must not use this value to
            // estimate or schedule the task.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Property indicates Task name
        /// </summary>
        public string Name
        {
            // This constant is the TaskName on every progress event raised here, and it also
            // appears in the error line that Execute appends to ProgressTracker.txt.
            get { return "Sql Loader File Generation"; }
        }

        /// <summary>
        /// Property indicates DefaultActivityDateTime
        /// </summary>
        private DateTime DefaultActivityDateTime
        {
            // Set once in the constructor from the activity parameters. Batches without
            // installation details use it as their date, and it is also the starting value and
            // upper bound in GetMinimumInstallationDate.
            get { return this.defaultActivityDateTime; }
            set { this.defaultActivityDateTime = value; }
        }

        /// <summary>
        /// Property indicates BulkLoader Activity Parameters
        /// </summary>
        private RepeatersNormalizationBulkLoaderActivityParameters Parameters
        {
            get { return this.parameters; }
            set { this.parameters = value; }
        }

        /// <summary>
        /// Property privdes list of tasks completed to generate data files
        /// </summary>
        private List<SqlLoaderFileCreationEventArgs> TasksCompleted
        {
            // This list is the single store of generated files. It is filled only through
            // ProgressTracker and is never cleared, so entries from every formatter in every
            // generator collect here in the order their events fire.
            get { return this.tasksCompleted; }
            set { this.tasksCompleted = value; }
        }

        /// <summary>
        /// Initialize Repeaters Normalization FileCreation Task
        /// </summary>
        /// <param name="parameters">Reference to the repeaters normalization activity parameters</param>
        public RepeatersNormalizationFileCreationTask(RepeatersNormalizationBulkLoaderActivityParameters parameters)
        {
            // The parameters object is kept by reference and read again in every generator method,
            // so changes made to it after construction and before Execute still take effect. Only
            // the default date is copied out here.
            this.Parameters = parameters;
            this.DefaultActivityDateTime = this.Parameters.ActivityDateTime;
            // Starts empty, so Execute's result depends only on the files reported during this
            // task's own generator calls.
            this.TasksCompleted = new List<SqlLoaderFileCreationEventArgs>();
        }

        /// <summary>
        /// Performs FileCreation Task
        /// </summary>
        /// <returns></returns>
        public bool Execute()
        {
            // Each failure in any generator, or in the final assignment, lands in the catch block.
            // Files written before the failure stay on disk and remain in TasksCompleted, but
            // FilesToBeLoaded is not assigned.
            try
            {
                // The call order fixes the order of entries in TasksCompleted, and the loader task
                // processes FilesToBeLoaded in that same index order. Reordering these calls
                // therefore changes the order in which the tables are loaded, beginning with the
                // METERS files.
                this.O1_GenerateMetersTableData();
                this.O2_GenerateEndpointsTableData();
                this.O3_GenerateRFEndpointsPropertiesTableData();
                this.O8_GenerateEventLogTableData();
                this.O9_GenerateEndpointDeploymentStatisticsTableData();
                this.O10_GenerateEndpointGroupAssocRepeatersTableData();
                this.O11_GenerateEdptyscrtyTableData();
                // The list is handed over by reference, so the activity and this task share one
                // list object from here on.
                this.Activity.FilesToBeLoaded = this.TasksCompleted;
            }
            catch (Exception e)
            {
                //write exception fo file
                TextWriter textWriter = new StreamWriter(this.Parameters.FolderPath + "\\ProgressTracker.txt", true);
                // The log is opened in append mode (the true argument), so earlier entries in
                // ProgressTracker.txt under FolderPath are kept. The line records the task name,
                // the exception message and its stack trace.
                textWriter.Write(string.Format("Task- {0} Progress [Error] : {1} - \n'{2}", this.Name, e.Message, e.StackTrace));
                textWriter.WriteLine();
                textWriter.Close();
                // The original exception becomes the inner exception, so callers see one fixed
                // abort message and can still reach the root cause.
                throw new Exception("Error in generating data file for tables; Loading Activity Aborted !!", e);
            }

            // Execute has no path that returns false. Any failure surfaces as an exception from
            // the catch block instead.
            return true;
        }

        /// <summary>
        /// Task progress tracker
        /// </summary>
        /// <param name="eventArgs"></param>
        public void ProgressTracker(SqlLoaderFileCreationEventArgs eventArgs)
        {
            //Update BulkLoader Activity Instance
            this.TasksCompleted.Add(eventArgs);

            //Fire Task Event
            if (this.taskProgressEvent != null)
            {
                // The progress message is the bare name of the generated file taken from the
                // formatter's event. The null check above skips raising the event when nothing has
                // subscribed to TaskProgress.
                this.taskProgressEvent(new TaskProgessEventArgs { TaskName = this.Name, ProgressMessage = eventArgs.FileGenerated });
            }
        }

        /// <summary>
        /// Generates data loader file for METERS table
        /// </summary>
        private void O1_GenerateMetersTableData()
        {
            // Each batch assigns a fresh formatter to this local, so every subscription below
            // attaches to a new instance and is never duplicated.
            TableDataFormatter dataGenerator = null;

            // With installation details, the endpoint range is cut into one batch per detail plus
            // an optional remainder batch. Without details, a single batch covers the whole range.
            // O2, O3, O8 and O9 follow the same pattern.
            if (this.Parameters.InstallationDetails != null)
            {
                // This running ID gives each detail a contiguous block. For example, with
                // StartingEndPointID 1000, EndpointsCount 500 and detail counts 100 and 150, the
                // batches cover 1000-1099 and 1100-1249, and the remainder covers 1250-1499.
                int startingEndpointId = this.Parameters.StartingEndPointID;
                int repeaterCount = 0;
                // Batches follow the list order of InstallationDetails, and each one takes its own
                // InstallDate and ServiceLocationID. StartingSerialNumber is passed unchanged to
                // every batch.
                foreach (RepeatersInstallationDetails details in this.Parameters.InstallationDetails)
                {
                    MetersRepeatersTableFormatterParameters formatterParameters = new MetersRepeatersTableFormatterParameters
                    {
                        ActivityDateTime = details.InstallDate,
                        DateFormat = this.Parameters.DateFormat,
                        DateTimeFormat = this.Parameters.DateTimeFormat,
                        DatabaseName = this.Parameters.DatabaseName,
                        StartingEndPointID = startingEndpointId,
                        EndpointsCount = details.EndpointsCount,
                        FolderPath = this.Parameters.FolderPath,
                        ServiceLocationID = details.ServiceLocationID,
                        StartingSerialNumber = this.Parameters.StartingSerialNumber,
                    };

                    dataGenerator = new MetersRepeatersTableDataFormatter(formatterParameters);
                    // The subscription must happen before GenerateLoaderFiles. Otherwise the files
                    // this formatter writes would never reach TasksCompleted, and the loader task
                    // would skip them.
                    dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                    //generate file 
                    dataGenerator.GenerateLoaderFiles();

                    //move startingEndpointId
                    startingEndpointId += details.EndpointsCount;
                    // This counter is the sum of the counts in the details processed so far. It
                    // decides whether a remainder batch is needed and how many endpoints that
                    // batch gets.
                    repeaterCount += details.EndpointsCount;
                }

                // The remainder batch is built only when the details cover fewer than
                // EndpointsCount endpoints. In the example above, 500 - 250 leaves 250 endpoints.
                // When the details already account for the full count, no remainder batch is
                // created.
                if (repeaterCount < this.Parameters.EndpointsCount)
                {
                    // Endpoints not covered by any detail get the default activity date and the
                    // default service location, and they start right after the last detail's
                    // block.
                    MetersRepeatersTableFormatterParameters formatterParameters = new MetersRepeatersTableFormatterParameters
                    {
                        ActivityDateTime = this.DefaultActivityDateTime,
                        DateFormat = this.Parameters.DateFormat,
                        DateTimeFormat = this.Parameters.DateTimeFormat,
                        DatabaseName = this.Parameters.DatabaseName,
                        StartingEndPointID = startingEndpointId,
                        EndpointsCount = this.Parameters.EndpointsCount - repeaterCount,
                        FolderPath = this.Parameters.FolderPath,
                        ServiceLocationID = this.Parameters.DefaultServiceLocationID,
                        StartingSerialNumber = this.Parameters.StartingSerialNumber,
                    };

                    dataGenerator = new MetersRepeatersTableDataFormatter(formatterParameters);
                    dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                    //generate file 
                    dataGenerator.GenerateLoaderFiles();
                }
            }
            else
            {
                // In this branch InstallationDetails is null, so GetMinimumInstallationDate
                // returns DefaultActivityDateTime, and the whole range from StartingEndPointID
                // gets the default service location.
                MetersRepeatersTableFormatterParameters formatterParameters = new MetersRepeatersTableFormatterParameters
                {
                    ActivityDateTime = this.GetMinimumInstallationDate(this.Parameters.InstallationDetails),
                    DateFormat = this.Parameters.DateFormat,
                    DateTimeFormat = this.Parameters.DateTimeFormat,
                    DatabaseName = this.Parameters.DatabaseName,
                    StartingEndPointID = this.Parameters.StartingEndPointID,
                    EndpointsCount = this.Parameters.EndpointsCount,
                    FolderPath = this.Parameters.FolderPath,
                    ServiceLocationID = this.Parameters.DefaultServiceLocationID,
                    StartingSerialNumber = this.Parameters.StartingSerialNumber
                };

                dataGenerator = new MetersRepeatersTableDataFormatter(formatterParameters);
                dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                //generate file 
                dataGenerator.GenerateLoaderFiles();
            }
        }

        /// <summary>
        /// Generates data loader file for ENDPOINTS table
        /// </summary>
        private void O2_GenerateEndpointsTableData()
        {
            TableDataFormatter dataGenerator = null;

            // The split is the same as for METERS, so each endpoint ID falls in the same batch and
            // gets the same date as its meter row. The collector range, model IDs, IP address and
            // endpoint type come from the activity parameters for every batch.
            if (this.Parameters.InstallationDetails != null)
            {
                // This start must match the one in O1. The per-detail blocks are derived the same
                // way from StartingEndPointID and the detail counts.
                int startingEndpointId = this.Parameters.StartingEndPointID;
                int repeaterCount = 0;
                foreach (RepeatersInstallationDetails details in this.Parameters.InstallationDetails)
                {
                    EndpointsActivityRepeatersTableFormatterParameters formatterParameters = new EndpointsActivityRepeatersTableFormatterParameters
                    {
                        ActivityDateTime = details.InstallDate,
                        DateFormat = this.Parameters.DateFormat,
                        DateTimeFormat = this.Parameters.DateTimeFormat,
                        DatabaseName = this.Parameters.DatabaseName,
                        StartingEndPointID = startingEndpointId,
                        EndpointsCount = details.EndpointsCount,
                        FolderPath = this.Parameters.FolderPath,
                        ConfigurationGroupID = this.Parameters.ConfigurationGroupID,
                        EndpointModelID = this.Parameters.EndpointModelID,
                        HWModelID = this.Parameters.HWModelID,
                        IPAddress = this.Parameters.IPAddress,
                        MinimumCollectorID = this.Parameters.MinimumCollectorID,
                        MaximumCollectorID = this.Parameters.MaximumCollectorID,
                        EndpointTypeID = this.Parameters.EndpointTypeID,
                        StartingSerialNumber = this.Parameters.StartingSerialNumber,
                    };

                    dataGenerator = new EndpointsRepeatersTableDataFormatter(formatterParameters);
                    dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                    //generate file 
                    dataGenerator.GenerateLoaderFiles();

                    //move startingEndpointId
                    startingEndpointId += details.EndpointsCount;
                    repeaterCount += details.EndpointsCount;
                }

                // The remainder test and count mirror the METERS generator, so both tables receive
                // remainder rows for the same IDs.
                if (repeaterCount < this.Parameters.EndpointsCount)
                {
                    EndpointsActivityRepeatersTableFormatterParameters formatterParameters = new EndpointsActivityRepeatersTableFormatterParameters
                    {
                        ActivityDateTime = this.DefaultActivityDateTime,
                        DateFormat = this.Parameters.DateFormat,
                        DateTimeFormat = this.Parameters.DateTimeFormat,
                        DatabaseName = this.Parameters.DatabaseName,
                        StartingEndPointID = startingEndpointId,
                        EndpointsCount = this.Parameters.EndpointsCount - repeaterCount,
                        FolderPath = this.Parameters.FolderPath,
                        ConfigurationGroupID = this.Parameters.ConfigurationGroupID,
                        EndpointModelID = this.Parameters.EndpointModelID,
                        HWModelID = this.Parameters.HWModelID,
                        IPAddress = this.Parameters.IPAddress,
                        MinimumCollectorID = this.Parameters.MinimumCollectorID,
                        MaximumCollectorID = this.Parameters.MaximumCollectorID,
                        EndpointTypeID = this.Parameters.EndpointTypeID,
                        StartingSerialNumber = this.Parameters.StartingSerialNumber,
                    };

                    dataGenerator = new EndpointsRepeatersTableDataFormatter(formatterParameters);
                    dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                    //generate file 
                    dataGenerator.GenerateLoaderFiles();
                }
            }
            else
            {
                // A single batch for the full range, dated with the default activity date because
                // no details exist in this branch.
                EndpointsActivityRepeatersTableFormatterParameters formatterParameters = new EndpointsActivityRepeatersTableFormatterParameters
                {
                    ActivityDateTime = this.GetMinimumInstallationDate(this.Parameters.InstallationDetails),
                    DateFormat = this.Parameters.DateFormat,
                    DateTimeFormat = this.Parameters.DateTimeFormat,
                    DatabaseName = this.Parameters.DatabaseName,
                    StartingEndPointID = this.Parameters.StartingEndPointID,
                    EndpointsCount = this.Parameters.EndpointsCount,
                    FolderPath = this.Parameters.FolderPath,
                    ConfigurationGroupID = this.Parameters.ConfigurationGroupID,
                    EndpointModelID = this.Parameters.EndpointModelID,
                    HWModelID = this.Parameters.HWModelID,
                    IPAddress = this.Parameters.IPAddress,
                    MinimumCollectorID = this.Parameters.MinimumCollectorID,
                    MaximumCollectorID = this.Parameters.MaximumCollectorID,
                    EndpointTypeID = this.Parameters.EndpointTypeID,
                    StartingSerialNumber = this.Parameters.StartingSerialNumber,
                };

                dataGenerator = new EndpointsRepeatersTableDataFormatter(formatterParameters);
                dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                //generate file 
                dataGenerator.GenerateLoaderFiles();
            }
        }

        /// <summary>
        /// Generates data loader file for RF_ENDPOINTS_PROPERTIES table
        /// </summary>
        private void O3_GenerateRFEndpointsPropertiesTableData()
        {
            TableDataFormatter dataGenerator = null;

            // The same per-detail split again. Meter model and DcwVersion are shared by every
            // batch, and only the date and the ID block change per detail.
            if (this.Parameters.InstallationDetails != null)
            {
                int startingEndpointId = this.Parameters.StartingEndPointID;
                int repeaterCount = 0;
                foreach (RepeatersInstallationDetails details in this.Parameters.InstallationDetails)
                {
                    RFEndpointPropertiesActivityRepeatersTableFormatterParameters formatterParameters = new RFEndpointPropertiesActivityRepeatersTableFormatterParameters
                    {
                        ActivityDateTime = details.InstallDate,
                        DateFormat = this.Parameters.DateFormat,
                        DateTimeFormat = this.Parameters.DateTimeFormat,
                        DatabaseName = this.Parameters.DatabaseName,
                        StartingEndPointID = startingEndpointId,
                        EndpointsCount = details.EndpointsCount,
                        FolderPath = this.Parameters.FolderPath,
                        MeterModelID = this.Parameters.MeterModelID,
                        DcwVersion = this.Parameters.DcwVersion,
                        StartingSerialNumber = this.Parameters.StartingSerialNumber
                    };

                    dataGenerator = new RFEndpointPropertiesRepeatersTableDataFormatter(formatterParameters);
                    dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                    //generate file 
                    dataGenerator.GenerateLoaderFiles();

                    //move startingEndpointId
                    startingEndpointId += details.EndpointsCount;
                    repeaterCount += details.EndpointsCount;
                }

                // Runs only when the details cover fewer than EndpointsCount endpoints, giving the
                // leftover IDs the default date.
                if (repeaterCount < this.Parameters.EndpointsCount)
                {
                    RFEndpointPropertiesActivityRepeatersTableFormatterParameters formatterParameters = new RFEndpointPropertiesActivityRepeatersTableFormatterParameters
                    {
                        ActivityDateTime = this.DefaultActivityDateTime,
                        DateFormat = this.Parameters.DateFormat,
                        DateTimeFormat = this.Parameters.DateTimeFormat,
                        DatabaseName = this.Parameters.DatabaseName,
                        StartingEndPointID = startingEndpointId,
                        EndpointsCount = this.Parameters.EndpointsCount - repeaterCount,
                        FolderPath = this.Parameters.FolderPath,
                        MeterModelID = this.Parameters.MeterModelID,
                        DcwVersion = this.Parameters.DcwVersion,
                        StartingSerialNumber = this.Parameters.StartingSerialNumber
                    };

                    dataGenerator = new RFEndpointPropertiesRepeatersTableDataFormatter(formatterParameters);
                    dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                    //generate file 
                    dataGenerator.GenerateLoaderFiles();
                }
            }
            else
            {
                RFEndpointPropertiesActivityRepeatersTableFormatterParameters formatterParameters = new RFEndpointPropertiesActivityRepeatersTableFormatterParameters
                {
                    ActivityDateTime = this.GetMinimumInstallationDate(this.Parameters.InstallationDetails),
                    DateFormat = this.Parameters.DateFormat,
                    DateTimeFormat = this.Parameters.DateTimeFormat,
                    DatabaseName = this.Parameters.DatabaseName,
                    StartingEndPointID = this.Parameters.StartingEndPointID,
                    EndpointsCount = this.Parameters.EndpointsCount,
                    FolderPath = this.Parameters.FolderPath,
                    MeterModelID = this.Parameters.MeterModelID,
                    DcwVersion = this.Parameters.DcwVersion,
                    StartingSerialNumber = this.Parameters.StartingSerialNumber
                };

                dataGenerator = new RFEndpointPropertiesRepeatersTableDataFormatter(formatterParameters);
                dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                //generate file 
                dataGenerator.GenerateLoaderFiles();
            }
        }

        /// <summary>
        /// Generates data loader file for EVENTLOG table
        /// </summary>
        private void O8_GenerateEventLogTableData()
        {
            TableDataFormatter dataGenerator = null;

            // The event log batches follow the same ID split and also carry an event ID base that
            // grows from batch to batch.
            if (this.Parameters.InstallationDetails != null)
            {
                int startingEndpointId = this.Parameters.StartingEndPointID;
                int repeatersCount = 0;
                foreach (RepeatersInstallationDetails details in this.Parameters.InstallationDetails)
                {
                    EventLogRepeatersTableFormatterParameters formatterParameters = new EventLogRepeatersTableFormatterParameters
                    {
                        ActivityDateTime = details.InstallDate,
                        DateFormat = this.Parameters.DateFormat,
                        DateTimeFormat = this.Parameters.DateTimeFormat,
                        DatabaseName = this.Parameters.DatabaseName,
                        StartingEndPointID = startingEndpointId,
                        EndpointsCount = details.EndpointsCount,
                        FolderPath = this.Parameters.FolderPath,
                        MaxEventID = this.Parameters.MinimumEventID + (repeatersCount * 2),
                        StartingSerialNumber = this.Parameters.StartingSerialNumber
                    };

                    dataGenerator = new EventLogRepeatersTableDataFormatter(formatterParameters);
                    dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                    //generate file 
                    dataGenerator.GenerateLoaderFiles();

                    //move startingEndpointId
                    startingEndpointId += details.EndpointsCount;
                    repeatersCount += details.EndpointsCount;
                }

                if (repeatersCount < this.Parameters.EndpointsCount)
                {
                    EventLogRepeatersTableFormatterParameters formatterParameters = new EventLogRepeatersTableFormatterParameters
                    {
                        ActivityDateTime = this.DefaultActivityDateTime,
                        DateFormat = this.Parameters.DateFormat,
                        DateTimeFormat = this.Parameters.DateTimeFormat,
                        DatabaseName = this.Parameters.DatabaseName,
                        StartingEndPointID = startingEndpointId,
                        EndpointsCount = this.Parameters.EndpointsCount - repeatersCount,
                        FolderPath = this.Parameters.FolderPath,
                        MaxEventID = this.Parameters.MinimumEventID + (repeatersCount * 2),
                        StartingSerialNumber = this.Parameters.StartingSerialNumber
                    };

                    dataGenerator = new EventLogRepeatersTableDataFormatter(formatterParameters);
                    dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                    //generate file 
                    dataGenerator.GenerateLoaderFiles();
                }
            }
            else
            {
                EventLogRepeatersTableFormatterParameters formatterParameters = new EventLogRepeatersTableFormatterParameters
                {
                    ActivityDateTime = this.GetMinimumInstallationDate(this.Parameters.InstallationDetails),
                    DateFormat = this.Parameters.DateFormat,
                    DateTimeFormat = this.Parameters.DateTimeFormat,
                    DatabaseName = this.Parameters.DatabaseName,
                    StartingEndPointID = this.Parameters.StartingEndPointID,
                    EndpointsCount = this.Parameters.EndpointsCount,
                    FolderPath = this.Parameters.FolderPath,
                    MaxEventID = this.Parameters.MinimumEventID,
                    StartingSerialNumber = this.Parameters.StartingSerialNumber
                };

                dataGenerator = new EventLogRepeatersTableDataFormatter(formatterParameters);
                dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                //generate file 
                dataGenerator.GenerateLoaderFiles();
            }
        }

        /// <summary>
        /// Generates data loader file for ENDPOINTDEPLOYMENTSTATISTICS table
        /// </summary>
        private void O9_GenerateEndpointDeploymentStatisticsTableData()
        {
            TableDataFormatter dataGenerator = null;

            // Statistics batches use the plain TableFormatterParameters and take only dates, ID
            // ranges and paths. The split otherwise matches the other per-detail generators.
            if (this.Parameters.InstallationDetails != null)
            {
                int startingEndpointId = this.Parameters.StartingEndPointID;
                int repeatersCount = 0;
                foreach (RepeatersInstallationDetails details in this.Parameters.InstallationDetails)
                {
                    TableFormatterParameters formatterParameters = new TableFormatterParameters
                    {
                        ActivityDateTime = details.InstallDate,
                        DateFormat = this.Parameters.DateFormat,
                        DateTimeFormat = this.Parameters.DateTimeFormat,
                        DatabaseName = this.Parameters.DatabaseName,
                        StartingEndPointID = startingEndpointId,
                        EndpointsCount = details.EndpointsCount,
                        FolderPath = this.Parameters.FolderPath,
                        StartingSerialNumber = this.Parameters.StartingSerialNumber
                    };

                    dataGenerator = new EndpointDeploymentStatisticsRepeatersTableDataFormatter(formatterParameters);
                    dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                    //generate file 
                    dataGenerator.GenerateLoaderFiles();

                    //move startingEndpointId
                    startingEndpointId += details.EndpointsCount;
                    repeatersCount += details.EndpointsCount;
                }

                // The remainder batch is built on the same condition, and its IDs start after the
                // last detail block.
                if (repeatersCount < this.Parameters.EndpointsCount)
                {
                    TableFormatterParameters formatterParameters = new TableFormatterParameters
                    {
                        ActivityDateTime = this.DefaultActivityDateTime,
                        DateFormat = this.Parameters.DateFormat,
                        DateTimeFormat = this.Parameters.DateTimeFormat,
                        DatabaseName = this.Parameters.DatabaseName,
                        StartingEndPointID = startingEndpointId,
                        EndpointsCount = this.Parameters.EndpointsCount - repeatersCount,
                        FolderPath = this.Parameters.FolderPath,
                        StartingSerialNumber = this.Parameters.StartingSerialNumber
                    };

                    dataGenerator = new EndpointDeploymentStatisticsRepeatersTableDataFormatter(formatterParameters);
                    dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                    //generate file 
                    dataGenerator.GenerateLoaderFiles();
                }
            }
            else
            {
                // One batch over the full range, dated with DefaultActivityDateTime, since the
                // details list is null here.
                TableFormatterParameters formatterParameters = new TableFormatterParameters
                {
                    ActivityDateTime = this.GetMinimumInstallationDate(this.Parameters.InstallationDetails),
                    DateFormat = this.Parameters.DateFormat,
                    DateTimeFormat = this.Parameters.DateTimeFormat,
                    DatabaseName = this.Parameters.DatabaseName,
                    StartingEndPointID = this.Parameters.StartingEndPointID,
                    EndpointsCount = this.Parameters.EndpointsCount,
                    FolderPath = this.Parameters.FolderPath,
                    StartingSerialNumber = this.Parameters.StartingSerialNumber
                };

                dataGenerator = new EndpointDeploymentStatisticsRepeatersTableDataFormatter(formatterParameters);
                dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

                //generate file 
                dataGenerator.GenerateLoaderFiles();
            }
        }

        /// <summary>
        /// Generates data loader file for ENDPOINTGROUPASSOCATION table
        /// </summary>
        private void O10_GenerateEndpointGroupAssocRepeatersTableData()
        {
            // This table is not split per installation detail. One formatter covers
            // StartingEndPointID through EndpointsCount endpoints, dated with the earliest install
            // date or the default date.
            TableDataFormatter dataGenerator = null;

            // The repeater group IDs map from differently named activity parameters. For example,
            // RepeatersModelGroupId comes from ModelFamilyGroupID, and the configuration group
            // comes from ConfigurationGroupID.
            EndpointGroupAssocRepeatersTableFormatterParameters formatterParameters = new EndpointGroupAssocRepeatersTableFormatterParameters
            {
                ActivityDateTime = this.GetMinimumInstallationDate(this.Parameters.InstallationDetails),
                DateFormat = this.Parameters.DateFormat,
                DateTimeFormat = this.Parameters.DateTimeFormat,
                DatabaseName = this.Parameters.DatabaseName,
                StartingEndPointID = this.Parameters.StartingEndPointID,
                EndpointsCount = this.Parameters.EndpointsCount,
                FolderPath = this.Parameters.FolderPath,
                RepeatersConfigurationGroupID = this.Parameters.ConfigurationGroupID,
                RepeatersModelGroupId = this.Parameters.ModelFamilyGroupID,
                RepeatersHardwareGroupId = this.Parameters.HardwareModelGroupIDRepeaters,
                RepeatersFirmwarePlatformGroupId = this.Parameters.FirmwarePlatformRepeaters,
                StartingSerialNumber = this.Parameters.StartingSerialNumber
                ,
                SecurityConfigurationGroupID = this.Parameters.SecurityConfigurationGroupID
            };

            dataGenerator = new EndpointGroupAssocRepeatersTableDataFormatter(formatterParameters);
            dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

            //generate file 
            dataGenerator.GenerateLoaderFiles();
        }

        /// <summary>
        /// Generates data loader file for EDPTSCRTY table
        /// </summary>
        private void O11_GenerateEdptyscrtyTableData()
        {
            // Also a single batch over the full endpoint range, using the earliest date returned
            // by GetMinimumInstallationDate.
            TableDataFormatter dataGenerator = null;

            // The date formatted with DateTimeFormat, the security configuration group and the
            // encryption mode are written into EdptscrtyRepeatersTableDataFormatter's record
            // template when it is constructed. The same values therefore appear on every row.
            EdptscrtyRepeatersTableFormatterParameters formatterParameters = new EdptscrtyRepeatersTableFormatterParameters
            {
                ActivityDateTime = this.GetMinimumInstallationDate(this.Parameters.InstallationDetails),
                DateFormat = this.Parameters.DateFormat,
                DateTimeFormat = this.Parameters.DateTimeFormat,
                DatabaseName = this.Parameters.DatabaseName,
                StartingEndPointID = this.Parameters.StartingEndPointID,
                EndpointsCount = this.Parameters.EndpointsCount,
                FolderPath = this.Parameters.FolderPath,
                SecurityConfigurationGroupID = this.Parameters.SecurityConfigurationGroupID,
                EncryptionMode = this.Parameters.EncryptionMode,
                StartingSerialNumber = this.Parameters.StartingSerialNumber
            };

            dataGenerator = new EdptscrtyRepeatersTableDataFormatter(formatterParameters);
            dataGenerator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

            //generate file 
            dataGenerator.GenerateLoaderFiles();
        }

        /// <summary>
        /// Utility method to identify minimum installation date from a list of installation details
        /// </summary>
        /// <param name="listOfInstallationDetails"></param>
        /// <returns></returns>
        private DateTime GetMinimumInstallationDate(List<RepeatersInstallationDetails> listOfInstallationDetails)
        {
            // Starting from the default date makes the result never later than
            // DefaultActivityDateTime. An install date later than the default is ignored, and one
            // earlier than it wins.
            DateTime minimum = this.DefaultActivityDateTime;

            // The null test is on the argument, but the loop walks
            // this.Parameters.InstallationDetails. Every caller passes that same list, so for a
            // null list the default date is returned unchanged.
            if (listOfInstallationDetails != null)
            {
                foreach (RepeatersInstallationDetails details in this.Parameters.InstallationDetails)
                {
                    // The strict comparison keeps the current minimum on ties, so equal dates
                    // leave the result unchanged, and an empty list also yields the default date.
                    if (minimum > details.InstallDate)
                    {
                        minimum = details.InstallDate;
                    }
                }
            }

            return minimum;
        }
    }
}
