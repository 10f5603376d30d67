/*
 * Builds the SQL Loader data files for one endpoint-normalization load by running a fixed sequence
 * of table formatters, each given a parameter object copied from the activity parameters passed to
 * the constructor. Execute drives the sequence. Every formatter has ProgressTracker attached to
 * its SqlLoaderFileCreation event, so each reported file is added to TasksCompleted and announced
 * through TaskProgress; the finished list is then handed to Activity.FilesToBeLoaded. Several
 * steps split the endpoint ID range into consecutive blocks, one per installation-details entry
 * plus a remainder dated with the default activity time. The others cover the whole range in one
 * block dated by GetMinimumInstallationDate. A failure is appended to ProgressTracker.txt in the
 * output folder and rethrown wrapped, which aborts the load.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using WPF = PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization;

    /// <summary>
    /// Represents the SQL Loader file(s) creation task for the endpoint normalization
    /// </summary>
    public class EndpointNormalizationFileCreationTask : IBulkLoaderActivityTask
    {
        /// <summary>
        /// Reference to the instance of the BulkLoader activity represented by the Task
        /// </summary>
        private EndpointNormalizationBulkLoaderActivity activity;

        /// <summary>
        /// Represents the default activity date time to be used for events where an activity date time is necessary but was not provided to the activity by the user
        /// </summary>
        private DateTime defaultActivityDateTime;

        /// <summary>
        /// Holds the parameters for execution of the Task
        /// </summary>
        private EndpointNormalizationBulkLoaderActivityParameters parameters;
        /// <summary>
        /// Must be assigned before Execute runs. Execute ends by writing the collected file list to
        /// Activity.FilesToBeLoaded, and a null Activity at that point raises a
        /// NullReferenceException, which the catch block turns into the aborted-load exception.
        /// </summary>
        public EndpointNormalizationBulkLoaderActivity Activity { get { return activity; } set { activity = value; } }

        /// <summary>
        /// Gets or sets the default activity date time.
        /// </summary>
        /// <value>The default activity date time.</value>
        private DateTime DefaultActivityDateTime { get { return defaultActivityDateTime; } set { defaultActivityDateTime = value; } }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        private EndpointNormalizationBulkLoaderActivityParameters Parameters { get { return parameters; } set { parameters = value; } }

        /// <summary>
        /// Property indicates ExpectedExecutionTime
        /// </summary>
        public long ExpectedExecutionTime
        {
            // Reading this property always throws NotSupportedException, so callers must not query
            // it for time estimates or progress calculations.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets an informational value containing the name of the Task
        /// </summary>
        public string Name
        {
            get {
                    // This fixed text becomes TaskName in every progress event raised by
                    // ProgressTracker. It is also the task label in the error line written to
                    // ProgressTracker.txt.
                    return "Sql Loader File Generation";
                }
        }

        /// <summary>
        /// Event raised when the progress of the Activity execution is updated
        /// </summary>
        public event TaskProgressEventHandler TaskProgress;

        /// <summary>
        /// Method to execute the Task
        /// </summary>
       public bool Execute()
        {
            // Every generation step runs inside this try, so an exception from any formatter stops
            // all later steps. Entries already recorded stay in TasksCompleted, but
            // Activity.FilesToBeLoaded is not assigned, because that assignment comes after the
            // last step.
            try
            {
                // Both collector tables are generated only when GenerateCollectors is set, and
                // they run before any endpoint step. They receive identical values, including the
                // collector ID range and CollectorTypeID.
                if (Parameters.GenerateCollectors)
                {
                    O0_GenerateCollectorsTableData();

                    O0_GenerateRFCollectorsTableData();
                }

                // The meters, endpoints, RF endpoint properties, interval and deployment
                // statistics steps all walk InstallationDetails with the same counters. For a
                // given input they therefore produce blocks with the same starting IDs, counts and
                // dates.
                O1_GenerateMetersTableData();

                O2_GenerateEndpointsTableData();

                O3_GenerateRFEndpointsPropertiesTableData();

                // The latest-values interval file is produced only when GenerateIntervalData is
                // false. When GenerateIntervalData is true this step is skipped, and nothing else
                // in this method writes that file.
                if (!Parameters.GenerateIntervalData)
                {
                    O4_GenerateIntervalDataLatestValuesTableData();
                }

                O5_GenerateEndpointMeterConfigurationTableData();

                O6_GenerateMeterPropertiesTableData();

                O7_GenerateRSSDevicesTableData();

                O9_GenerateEndpointDeploymentStatisticsTableData();

                O10_GenerateEndpointGroupAssocTableData();

                 // The SecurityMode app setting is read on every run. Convert.ToBoolean returns
                 // false for a missing (null) setting, so the security table is skipped. Text
                 // other than true or false (case-insensitive) throws FormatException, which the
                 // catch below turns into an aborted load.
                 if (Convert.ToBoolean(ConfigurationManager.AppSettings["SecurityMode"]))                
                    O11_GenerateEdptyscrtyTableData();

                // Key generation data is produced whether or not SecurityMode is set; only the
                // step above depends on that setting.
                O12_GenerateEdptyKeyGenTableData();

                O13_GenerateRouteBidsTableData();

             

                // This hands over the list instance itself, not a copy. The activity therefore
                // sees every entry ProgressTracker recorded, in the order the formatter events
                // fired.
                Activity.FilesToBeLoaded = TasksCompleted;
            }
            catch (Exception e)
            {
                // The true argument opens ProgressTracker.txt in append mode, creating the file if
                // it is absent, so errors from earlier runs are kept. If this write fails, its IO
                // exception propagates in place of the wrapped exception below.
                TextWriter tw = new StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);

                // The logged line holds the task name, the caught exception's own message and its
                // stack trace. Messages of any inner exceptions of e are not written.
                tw.Write(string.Format("Task- {0} Progress [Error] : {1} - \n'{2}", this.Name, e.Message, e.StackTrace));
                tw.WriteLine();
                tw.Close();

                // The original exception is kept as InnerException, so callers can still reach the
                // formatter's error and stack trace behind the generic abort message.
                throw new Exception("Error in generating data file for tables; Loading Activity Aborted !!", e);
            }

            // Every failure path leaves through the throw above, so a caller that gets a return
            // value always gets true.
            return true;
        }

        /// <summary>
        /// Gets or sets the tasks completed, put as a list for easy lookups later
        /// </summary>
        private List<SqlLoaderFileCreationEventArgs> TasksCompleted { get; set; }

        /// <summary>
        /// Host for the event method to record the completion of a particular file creation task
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        public void ProgressTracker(SqlLoaderFileCreationEventArgs eventArgs)
        {
            // The file is recorded before listeners are notified, so a TaskProgress handler that
            // throws still leaves the entry in TasksCompleted.
            TasksCompleted.Add(eventArgs);

            // The null check skips notification when nothing has subscribed to TaskProgress. The
            // progress message is the FileGenerated value reported by the formatter, unchanged.
            if (TaskProgress != null)
            {
                TaskProgress(new TaskProgessEventArgs()
                    {
                        TaskName = this.Name,
                        ProgressMessage = eventArgs.FileGenerated
                    });
            }
        }

        /// <summary>
        /// Initializes a new instance of the EndpointNormalizationFileCreationTask
        /// </summary>
        /// <param name="parameters">Activity level parameters required to execute the Task</param>
        public EndpointNormalizationFileCreationTask(EndpointNormalizationBulkLoaderActivityParameters parameters)
        {
            Parameters = parameters;

            // DateTime is a value type, so this is a snapshot: changing
            // Parameters.ActivityDateTime after construction does not change the date used by the
            // steps. A null parameters argument fails here with a NullReferenceException.
            DefaultActivityDateTime = Parameters.ActivityDateTime;

            // The list is created here so ProgressTracker can add to it from the first formatter
            // event. It lives as long as the task instance, so a second Execute on the same
            // instance appends to the list from the first run.
            TasksCompleted = new List<SqlLoaderFileCreationEventArgs>();
        }

        /// <summary>
        /// 0. Generates the data file for the CBC_COLLECTORS table
        /// </summary>
        private void O0_GenerateCollectorsTableData()
        {
            TableDataFormatter formatter = null;
            
            // Collector rows are dated with the default activity time rather than an installation
            // date. They receive the MinimumCollectorID to MaximumCollectorID range and
            // CollectorTypeID straight from the activity parameters.
            var parameters     = new CollectorsTableFormatterParameters()
                                {
                                     ActivityDateTime       =   this.DefaultActivityDateTime
                                    ,DateFormat             =   Parameters.DateFormat
                                    ,DateTimeFormat         =   Parameters.DateTimeFormat
                                    ,DatabaseName           =   Parameters.DatabaseName
                                    ,MinimumCollectorID     =   Parameters.MinimumCollectorID
                                    ,MaximumCollectorID     =   Parameters.MaximumCollectorID
                                    ,FolderPath             =   Parameters.FolderPath
                                    ,CollectorTypeID        =   Parameters.CollectorTypeID
                                };

            formatter                           =   new CollectorsTableDataFormatter(parameters);
            // The handler is attached before GenerateLoaderFiles so that creation events raised
            // while the files are written reach ProgressTracker. A new formatter is built for each
            // step, so each subscription belongs to exactly one formatter.
            formatter.SqlLoaderFileCreation     +=  new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
            formatter.GenerateLoaderFiles();
        }

        /// <summary>
        /// 0. Generates the data file for the CBC_RF_COLLECTORS table
        /// </summary>
        private void O0_GenerateRFCollectorsTableData()
        {
            TableDataFormatter formatter = null;
            
            // This step takes the same values as the collectors step, so the RF collector file
            // covers the same collector range, type and date.
            var parameters      =   new RFCollectorsTableFormatterParameters()
                                    {
                                        ActivityDateTime        =   this.DefaultActivityDateTime
                                        ,DateFormat             =   Parameters.DateFormat
                                        ,DateTimeFormat         =   Parameters.DateTimeFormat
                                        ,DatabaseName           =   Parameters.DatabaseName
                                        ,MinimumCollectorID     =   Parameters.MinimumCollectorID
                                        ,MaximumCollectorID     =   Parameters.MaximumCollectorID
                                        ,FolderPath             =   Parameters.FolderPath
                                        ,CollectorTypeID        =   Parameters.CollectorTypeID
                                    };
            formatter               =   new RFCollectorsTableDataFormatter(parameters);
            formatter.SqlLoaderFileCreation     +=  new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
            formatter.GenerateLoaderFiles();
        }

        /// <summary>
        /// 1. Generates the data file for the Cbc_Meters table
        /// </summary>
        private void O1_GenerateMetersTableData()
        {
            TableDataFormatter formatter = null;

            // When installation details are present, endpoints are split into consecutive ID
            // blocks, one per entry. Each block is dated with that entry's InstallDate and tied to
            // its ServiceLocationID. Example: with StartingEndPointID 1000, EndpointsCount 250 and
            // entries of 100 and 80, the blocks are 1000–1099 and 1100–1179, and the remainder
            // then covers 70 endpoints from 1180.
            if (Parameters.InstallationDetails != null)
            {
                // startingId moves past each block and count totals the endpoints assigned so far.
                // Both advance by the same EndpointsCount at the end of each iteration, so each
                // block starts exactly where the previous one ended.
                int startingId = Parameters.StartingEndPointID;
                int count = 0;
                foreach (InstallationDetails installationDetails in Parameters.InstallationDetails)
                {
                    var parameters = new MetersTableFormatterParameters()
                    {
                        ActivityDateTime = installationDetails.InstallDate
                        ,
                        DateFormat = Parameters.DateFormat
                        ,
                        DateTimeFormat = Parameters.DateTimeFormat
                        ,
                        DatabaseName = Parameters.DatabaseName
                        ,
                        StartingEndPointID = startingId
                        ,
                        EndpointsCount = installationDetails.EndpointsCount
                        ,
                        FolderPath = Parameters.FolderPath
                        ,
                        ServiceLocationID = installationDetails.ServiceLocationID
                        ,
                        StartingSerialNumber = Parameters.StartingSerialNumber
                    };

                    // When HWModelID equals 65632, the meter rows use TypeOfLoading HV; any other
                    // model leaves the parameter object's own TypeOfLoading value. The same check
                    // appears in all three branches of this method.
                    if (Parameters.HWModelID == 65632)
                    {
                        parameters.TypeOfLoading = WPF.TypeOfLoadingEnum.HV;
                    }

                    formatter = new MeterTableDataFormatter(parameters);
                    formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                    formatter.GenerateLoaderFiles();
                    startingId      += installationDetails.EndpointsCount;
                    count           += installationDetails.EndpointsCount;
                }

                // Endpoints not covered by any entry get one final block, dated with
                // DefaultActivityDateTime and placed at DefaultServiceLocationID. If the entries
                // add up to EndpointsCount or more, no remainder is written. An empty list leaves
                // count at 0, so this block then covers every endpoint.
                if (count < Parameters.EndpointsCount)
                {
                    // StartingSerialNumber is passed unchanged to every block, in the same way as
                    // in the per-entry blocks above.
                    var parameters = new MetersTableFormatterParameters()
                    {
                        ActivityDateTime = DefaultActivityDateTime
                        ,
                        DateFormat = Parameters.DateFormat
                        ,
                        DateTimeFormat = Parameters.DateTimeFormat
                        ,
                        DatabaseName = Parameters.DatabaseName
                        ,
                        StartingEndPointID = startingId
                        ,
                        EndpointsCount = Parameters.EndpointsCount - count
                        ,
                        FolderPath = Parameters.FolderPath
                        ,
                        ServiceLocationID = Parameters.DefaultServiceLocationID
                        ,
                        StartingSerialNumber = Parameters.StartingSerialNumber
                    };

                    if (Parameters.HWModelID == 65632)
                    {
                        parameters.TypeOfLoading = WPF.TypeOfLoadingEnum.HV;
                    }

                    formatter = new MeterTableDataFormatter(parameters);
                    formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                    formatter.GenerateLoaderFiles();
                }
            }
            else
            {
                // Without installation details, the whole range is one block.
                // GetMinimumInstallationDate returns DefaultActivityDateTime for a null list, so
                // this block gets the same date the remainder block would.
                var parameters = new MetersTableFormatterParameters()
                {
                    ActivityDateTime = GetMinimumInstallationDate(Parameters.InstallationDetails)
                    ,
                    DateFormat = Parameters.DateFormat
                    ,
                    DateTimeFormat = Parameters.DateTimeFormat
                    ,
                    DatabaseName = Parameters.DatabaseName
                    ,
                    StartingEndPointID = Parameters.StartingEndPointID
                    ,
                    EndpointsCount = Parameters.EndpointsCount
                    ,
                    FolderPath = Parameters.FolderPath
                    ,
                    ServiceLocationID = Parameters.DefaultServiceLocationID
                    ,
                    StartingSerialNumber = Parameters.StartingSerialNumber
                };

                if (Parameters.HWModelID == 65632)
                {
                    parameters.TypeOfLoading = WPF.TypeOfLoadingEnum.HV;
                }

                formatter = new MeterTableDataFormatter(parameters);
                formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                formatter.GenerateLoaderFiles();
            }
        }

        /// <summary>
        /// 2. Generates the data file for the Cbc_Endpoints table
        /// </summary>
        private void O2_GenerateEndpointsTableData()
        {
            TableDataFormatter formatter = null;

            // This uses the same block layout as the meters step, so each block here matches a
            // meter block in starting ID, count and date. The endpoint-specific values
            // (configuration group, models, IP address, collector range, type and NPL type) are
            // identical in every block.
            if (Parameters.InstallationDetails != null)
            {
                int startingId = Parameters.StartingEndPointID;
                int count = 0;
                foreach (InstallationDetails installationDetails in Parameters.InstallationDetails)
                {
                    var parameter = new EndpointsActivityTableFormatterParameters()
                    {
                        ActivityDateTime = installationDetails.InstallDate
                        ,
                        DateFormat = Parameters.DateFormat
                        ,
                        DateTimeFormat = Parameters.DateTimeFormat
                        ,
                        DatabaseName = Parameters.DatabaseName
                        ,
                        StartingEndPointID = startingId
                        ,
                        EndpointsCount = installationDetails.EndpointsCount
                        ,
                        FolderPath = Parameters.FolderPath
                        ,
                        ConfigurationGroupID = Parameters.ConfigurationGroupID
                        ,
                        EndpointModelID = Parameters.EndpointModelID
                        ,
                        HWModelID = Parameters.HWModelID
                        ,
                        IPAddress = Parameters.IPAddress
                        ,
                        MinimumCollectorID = Parameters.MinimumCollectorID
                        ,
                        MaximumCollectorID = Parameters.MaximumCollectorID
                        ,
                        EndpointTypeID = Parameters.EndpointTypeID
                        ,
                        EndpointNPLType = Parameters.EndpointNPLType
                        ,
                        StartingSerialNumber = Parameters.StartingSerialNumber
                    };

                    formatter = new EndpointsTableDataFormatter(parameter);
                    formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                    formatter.GenerateLoaderFiles();
                    startingId += installationDetails.EndpointsCount;
                    count += installationDetails.EndpointsCount;
                }

                // Remainder block for endpoints beyond the listed entries. Its StartingEndPointID
                // continues where the last entry stopped, and its count is the shortfall between
                // EndpointsCount and the listed total.
                if (count < Parameters.EndpointsCount)
                {
                    var parameter = new EndpointsActivityTableFormatterParameters()
                    {
                        ActivityDateTime = DefaultActivityDateTime
                        ,
                        DateFormat = Parameters.DateFormat
                        ,
                        DateTimeFormat = Parameters.DateTimeFormat
                        ,
                        DatabaseName = Parameters.DatabaseName
                        ,
                        StartingEndPointID = startingId
                        ,
                        EndpointsCount = Parameters.EndpointsCount - count
                        ,
                        FolderPath = Parameters.FolderPath
                        ,
                        ConfigurationGroupID = Parameters.ConfigurationGroupID
                        ,
                        EndpointModelID = Parameters.EndpointModelID
                        ,
                        HWModelID = Parameters.HWModelID
                        ,
                        IPAddress = Parameters.IPAddress
                        ,
                        MinimumCollectorID = Parameters.MinimumCollectorID
                        ,
                        MaximumCollectorID = Parameters.MaximumCollectorID
                        ,
                        EndpointTypeID = Parameters.EndpointTypeID
                        ,
                        EndpointNPLType = Parameters.EndpointNPLType
                        ,
                        StartingSerialNumber = Parameters.StartingSerialNumber
                    };

                    formatter = new EndpointsTableDataFormatter(parameter);
                    formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                    formatter.GenerateLoaderFiles();
                }
            }
            else
            {
                // Single block over the full range when there are no installation details, dated
                // with DefaultActivityDateTime through GetMinimumInstallationDate.
                var parameter = new EndpointsActivityTableFormatterParameters()
                {
                    ActivityDateTime = GetMinimumInstallationDate(Parameters.InstallationDetails)
                    ,
                    DateFormat = Parameters.DateFormat
                    ,
                    DateTimeFormat = Parameters.DateTimeFormat
                    ,
                    DatabaseName = Parameters.DatabaseName
                    ,
                    StartingEndPointID = Parameters.StartingEndPointID
                    ,
                    EndpointsCount = Parameters.EndpointsCount
                    ,
                    FolderPath = Parameters.FolderPath
                    ,
                    ConfigurationGroupID = Parameters.ConfigurationGroupID
                    ,
                    EndpointModelID = Parameters.EndpointModelID
                    ,
                    HWModelID = Parameters.HWModelID
                    ,
                    IPAddress = Parameters.IPAddress
                    ,
                    MinimumCollectorID = Parameters.MinimumCollectorID
                    ,
                    MaximumCollectorID = Parameters.MaximumCollectorID
                    ,
                    EndpointTypeID = Parameters.EndpointTypeID
                    ,
                   EndpointNPLType = Parameters.EndpointNPLType
                   ,
                    StartingSerialNumber = Parameters.StartingSerialNumber
                };

                formatter = new EndpointsTableDataFormatter(parameter);
                formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                formatter.GenerateLoaderFiles();
            }
        }

        /// <summary>
        /// 3. Generates the data file for the CBC_RFENDPOINTPROPERTIES table
        /// </summary>
        private void O3_GenerateRFEndpointsPropertiesTableData()
        {
            TableDataFormatter formatter = null;

            // This uses the same per-entry split and remainder as the meters and endpoints steps.
            // MeterModelID and DcwVersion are passed unchanged to every block.
            if (Parameters.InstallationDetails != null)
            {
                int startingId = Parameters.StartingEndPointID;
                int count = 0;
                foreach (InstallationDetails installationDetails in Parameters.InstallationDetails)
                {
                    var parameters      =   new RFEndpointPropertiesActivityTableFormatterParameters()
                                            {
                                                ActivityDateTime        =   installationDetails.InstallDate
                                                ,DateFormat             =   Parameters.DateFormat
                                                ,DateTimeFormat         =   Parameters.DateTimeFormat
                                                ,DatabaseName           =   Parameters.DatabaseName
                                                ,StartingEndPointID     =   startingId
                                                ,EndpointsCount         =   installationDetails.EndpointsCount
                                                ,FolderPath             =   Parameters.FolderPath
                                                ,MeterModelID           =   Parameters.MeterModelID
                                                ,DcwVersion             =   Parameters.DcwVersion
                                                ,StartingSerialNumber   =   Parameters.StartingSerialNumber
                                            };
                    formatter           =   new RFEndpointPropertiesTableDataFormatter(parameters);
                    formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                    formatter.GenerateLoaderFiles();
                    startingId          +=  installationDetails.EndpointsCount;
                    count               +=  installationDetails.EndpointsCount;
                }

                // The remainder follows the same rule as in the meters step: it is written only
                // when the listed entries cover fewer than EndpointsCount endpoints.
                if (count < Parameters.EndpointsCount)
                {
                    var parameters      =   new RFEndpointPropertiesActivityTableFormatterParameters()
                                            {
                                                ActivityDateTime        =   DefaultActivityDateTime
                                                ,DateFormat             =   Parameters.DateFormat
                                                ,DateTimeFormat         =   Parameters.DateTimeFormat
                                                ,DatabaseName           =   Parameters.DatabaseName
                                                ,StartingEndPointID     =   startingId
                                                ,EndpointsCount         =   Parameters.EndpointsCount - count
                                                ,FolderPath             =   Parameters.FolderPath
                                                ,MeterModelID           =   Parameters.MeterModelID
                                                ,DcwVersion             =   Parameters.DcwVersion
                                                ,StartingSerialNumber   =   Parameters.StartingSerialNumber
                                            };
                    formatter           =   new RFEndpointPropertiesTableDataFormatter(parameters);
                    formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                    formatter.GenerateLoaderFiles();
                }
            }
            else
            {
                // Single block with the default date when InstallationDetails is null.
                var parameters      =   new RFEndpointPropertiesActivityTableFormatterParameters()
                                        {
                                            ActivityDateTime        =   GetMinimumInstallationDate(Parameters.InstallationDetails)
                                            ,DateFormat             =   Parameters.DateFormat
                                            ,DateTimeFormat         =   Parameters.DateTimeFormat
                                            ,DatabaseName           =   Parameters.DatabaseName
                                            ,StartingEndPointID     =   Parameters.StartingEndPointID
                                            ,EndpointsCount         =   Parameters.EndpointsCount
                                            ,FolderPath             =   Parameters.FolderPath
                                            ,MeterModelID           =   Parameters.MeterModelID
                                            ,DcwVersion             =   Parameters.DcwVersion
                                            ,StartingSerialNumber   =   Parameters.StartingSerialNumber
                                        };
                formatter           =   new RFEndpointPropertiesTableDataFormatter(parameters);
                formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                formatter.GenerateLoaderFiles();
            }
        }

        /// <summary>
        /// 4. Generates the data file for the Cbc_Interval_Data table
        /// </summary>
        private void O4_GenerateIntervalDataLatestValuesTableData()
        {
            TableDataFormatter formatter = null;

            // Same split as the earlier steps: one block per installation entry dated with its
            // InstallDate, then a remainder dated with the default activity time.
            if (Parameters.InstallationDetails != null)
            {
                int startingId = Parameters.StartingEndPointID;
                int count = 0;
                foreach (InstallationDetails installationDetails in Parameters.InstallationDetails)
                {
                    var parameters      =   new TableFormatterParameters()
                                            {
                                                ActivityDateTime    =   installationDetails.InstallDate
                                                ,DateFormat         =   Parameters.DateFormat
                                                ,DateTimeFormat     =   Parameters.DateTimeFormat
                                                ,DatabaseName       =   Parameters.DatabaseName
                                                ,StartingEndPointID =   startingId
                                                ,EndpointsCount     =   installationDetails.EndpointsCount
                                                ,FolderPath         =   Parameters.FolderPath
                                                ,StartingSerialNumber = Parameters.StartingSerialNumber
                                            };

                    formatter           =   new IntervalDataLatestValuesTableDataFormatter(parameters);
                    formatter.SqlLoaderFileCreation +=  new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                    formatter.GenerateLoaderFiles();

                    startingId          +=  installationDetails.EndpointsCount;
                    count               += installationDetails.EndpointsCount;
                }

                // The remainder block here also starts at the first ID after the last listed
                // entry.
                if (count < Parameters.EndpointsCount)
                {
                    var parameters      =   new TableFormatterParameters()
                                            {
                                                ActivityDateTime        =   DefaultActivityDateTime
                                                ,DateFormat             =   Parameters.DateFormat
                                                ,DateTimeFormat         =   Parameters.DateTimeFormat
                                                ,DatabaseName           =   Parameters.DatabaseName
                                                ,StartingEndPointID     =   startingId
                                                ,EndpointsCount         =   Parameters.EndpointsCount - count
                                                ,FolderPath             =   Parameters.FolderPath
                                                ,StartingSerialNumber = Parameters.StartingSerialNumber
                                                
                                            };

                    formatter           =   new IntervalDataLatestValuesTableDataFormatter(parameters);
                    formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                    formatter.GenerateLoaderFiles();
                }
            }
            else
            {
                // The null-list case produces one block over the whole range, using the default
                // activity date.
                var parameters      =   new TableFormatterParameters()
                                        {
                                            ActivityDateTime        =   GetMinimumInstallationDate(Parameters.InstallationDetails)
                                            ,DateFormat             =   Parameters.DateFormat
                                            ,DateTimeFormat         =   Parameters.DateTimeFormat
                                            ,DatabaseName           =   Parameters.DatabaseName
                                            ,StartingEndPointID     =   Parameters.StartingEndPointID
                                            ,EndpointsCount         =   Parameters.EndpointsCount
                                            ,FolderPath             =   Parameters.FolderPath
                                            ,StartingSerialNumber = Parameters.StartingSerialNumber
                                        };

                formatter           =   new IntervalDataLatestValuesTableDataFormatter(parameters);
                formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                formatter.GenerateLoaderFiles();
            }
        }

        /// <summary>
        /// 5. Generates the data file for the EndpointMeterConfiguration table
        /// </summary>
        private void O5_GenerateEndpointMeterConfigurationTableData()
        {
            TableDataFormatter formatter = null;

            // Unlike the split steps, this step writes one block over the whole endpoint range. It
            // is dated with the earliest install date if any InstallDate precedes
            // DefaultActivityDateTime, otherwise with the default. The three meter program and
            // configuration IDs apply to every endpoint alike.
            var parameters      =   new EndpointMeterConfigurationTableFormatterParameters()
                                    {
                                        ActivityDateTime            =   GetMinimumInstallationDate(Parameters.InstallationDetails)
                                        ,DateFormat                 =   Parameters.DateFormat
                                        ,DateTimeFormat             =   Parameters.DateTimeFormat
                                        ,DatabaseName               =   Parameters.DatabaseName
                                        ,StartingEndPointID         =   Parameters.StartingEndPointID
                                        ,EndpointsCount             =   Parameters.EndpointsCount
                                        ,FolderPath                 =   Parameters.FolderPath
                                        ,MeterProgramID             =   Parameters.MeterProgramID
                                        ,MeterProgramFactorID       =   Parameters.MeterProgramFactorID
                                        ,MeterConfigurationID       =   Parameters.MeterConfigurationID
                                        ,StartingSerialNumber       =   Parameters.StartingSerialNumber
                                    };
            formatter               =   new EndpointMeterConfigurationTableDataFormatter(parameters);
            formatter.SqlLoaderFileCreation +=  new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
            formatter.GenerateLoaderFiles();
        }

        /// <summary>
        /// 6. Generates the data file for the Cbc_MeterProperties table
        /// </summary>
        private void O6_GenerateMeterPropertiesTableData()
        {
            TableDataFormatter formatter = null;

            // The load control basic, temporary and energization start-time settings IDs are
            // passed unchanged, and the whole range shares one date.
            var parameters      =   new MeterPropertiesActivityTableFormatterParameters()
                                    {
                                        ActivityDateTime            =   GetMinimumInstallationDate(Parameters.InstallationDetails)
                                        ,DateFormat                 =   Parameters.DateFormat
                                        ,DateTimeFormat             =   Parameters.DateTimeFormat
                                        ,DatabaseName               =   Parameters.DatabaseName
                                        ,StartingEndPointID         =   Parameters.StartingEndPointID
                                        ,EndpointsCount             =   Parameters.EndpointsCount
                                        ,FolderPath                 =   Parameters.FolderPath
                                        ,LoadControlBasicSettingsID =   Parameters.LoadControlBasicSettingsID
                                        ,LoadControlTemporarySettingsID = Parameters.LoadControlTemporarySettingsID
                                        ,EnergizationStartTimeSettingsID = Parameters.EnergizationStartTimeSettingsID
                                        ,StartingSerialNumber       =   Parameters.StartingSerialNumber
                                    };
            
            // As in the meters step, HWModelID 65632 switches the properties file to TypeOfLoading
            // HV; other models keep the parameter object's own value.
            if (Parameters.HWModelID == 65632)
            {
                parameters.TypeOfLoading = WPF.TypeOfLoadingEnum.HV;
            }

            formatter               =   new MeterPropertiesTableDataFormatter(parameters);
            formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
            formatter.GenerateLoaderFiles();
        }

        /// <summary>
        /// 7. Generates the data file for the RSS_DEVICES table
        /// </summary>
        private void O7_GenerateRSSDevicesTableData()
        {
            TableDataFormatter formatter = null;

            // Single block over all endpoints with only the common fields, dated with the earliest
            // installation date or the default.
            var parameters          =       new TableFormatterParameters()
                                            {
                                                  ActivityDateTime  =   GetMinimumInstallationDate(Parameters.InstallationDetails)
                                                  ,DateFormat       =   Parameters.DateFormat
                                                  ,DateTimeFormat   =   Parameters.DateTimeFormat
                                                  ,DatabaseName     =   Parameters.DatabaseName
                                                  ,StartingEndPointID = Parameters.StartingEndPointID
                                                  ,EndpointsCount   =   Parameters.EndpointsCount
                                                  ,FolderPath       =   Parameters.FolderPath
                                                  ,StartingSerialNumber = Parameters.StartingSerialNumber
                                            };
                formatter = new RSSDevicesTableDataFormatter(parameters);
                formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                formatter.GenerateLoaderFiles();
        }
        
        private void O8_GenerateEventLogTableData()
        {
            TableDataFormatter formatter = null;

            if (Parameters.InstallationDetails != null)
            {
                int startingId = Parameters.StartingEndPointID;
                int count = 0;
                foreach (InstallationDetails installationDetails in Parameters.InstallationDetails)
                {
                    var parameters      =   new EventLogTableFormatterParameters()
                                            {
                                                ActivityDateTime    =   installationDetails.InstallDate
                                                ,DateFormat         =   Parameters.DateFormat
                                                ,DateTimeFormat     =   Parameters.DateTimeFormat
                                                ,DatabaseName       =   Parameters.DatabaseName
                                                ,StartingEndPointID =   startingId
                                                ,EndpointsCount     =   installationDetails.EndpointsCount
                                                ,FolderPath         =   Parameters.FolderPath
                                                ,MaxEventID         =   Parameters.MinimumEventID + (count * 2)
                                                ,StartingSerialNumber = Parameters.StartingSerialNumber
                                            };
                    formatter           =   new EventLogTableDataFormatter(parameters);
                    formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                    formatter.GenerateLoaderFiles();
                    startingId          +=  installationDetails.EndpointsCount;
                    count               +=  installationDetails.EndpointsCount;
                }

                if (count < Parameters.EndpointsCount)
                {
                    var parameters      =   new EventLogTableFormatterParameters()
                                            {
                                                ActivityDateTime    =   DefaultActivityDateTime
                                                ,DateFormat         =   Parameters.DateFormat
                                                ,DateTimeFormat     =   Parameters.DateTimeFormat
                                                ,DatabaseName       =   Parameters.DatabaseName
                                                ,StartingEndPointID =   startingId
                                                ,EndpointsCount     =   Parameters.EndpointsCount - count
                                                ,FolderPath         =   Parameters.FolderPath
                                                ,MaxEventID         =   Parameters.MinimumEventID + (count * 2)
                                                ,StartingSerialNumber = Parameters.StartingSerialNumber
                                            };
                    formatter           =   new EventLogTableDataFormatter(parameters);
                    formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                    formatter.GenerateLoaderFiles();
                }
            }
            else
            {
                var parameters      =   new EventLogTableFormatterParameters()
                                        {
                                            ActivityDateTime        =   GetMinimumInstallationDate(Parameters.InstallationDetails)
                                            ,DateFormat             =   Parameters.DateFormat
                                            ,DateTimeFormat         =   Parameters.DateTimeFormat
                                            ,DatabaseName           =   Parameters.DatabaseName
                                            ,StartingEndPointID     =   Parameters.StartingEndPointID
                                            ,EndpointsCount         =   Parameters.EndpointsCount
                                            ,FolderPath             =   Parameters.FolderPath
                                            ,MaxEventID             =   Parameters.MinimumEventID
                                            ,StartingSerialNumber = Parameters.StartingSerialNumber
                                        };
                formatter               =   new EventLogTableDataFormatter(parameters);
                formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                formatter.GenerateLoaderFiles();

            }

            
        }

        private void O9_GenerateEndpointDeploymentStatisticsTableData()
        {
            TableDataFormatter formatter = null;

            // Deployment statistics use the per-installation split again, so their blocks line up
            // with the meter and endpoint blocks in starting ID, count and date.
            if (Parameters.InstallationDetails != null)
            {
                int startingId = Parameters.StartingEndPointID;
                int count = 0;
                foreach (InstallationDetails installationDetails in Parameters.InstallationDetails)
                {
                    var parameters      =   new TableFormatterParameters()
                                            {
                                                ActivityDateTime    =   installationDetails.InstallDate
                                                ,DateFormat         =   Parameters.DateFormat
                                                ,DateTimeFormat     =   Parameters.DateTimeFormat
                                                ,DatabaseName       =   Parameters.DatabaseName
                                                ,StartingEndPointID =   startingId
                                                ,EndpointsCount     =   installationDetails.EndpointsCount
                                                ,FolderPath         =   Parameters.FolderPath
                                                ,StartingSerialNumber =   Parameters.StartingSerialNumber
                                            };
                    formatter           =   new EndpointDeploymentStatisticsTableDataFormatter(parameters);
                    formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                    formatter.GenerateLoaderFiles();

                    startingId          +=  installationDetails.EndpointsCount;
                    count               +=  installationDetails.EndpointsCount;
                }

                // The remainder block is dated with the default activity time and starts right
                // after the last listed entry's block.
                if (count < Parameters.EndpointsCount)
                {
                    var parameters      =   new TableFormatterParameters()
                                            {
                                                ActivityDateTime    =   DefaultActivityDateTime
                                                ,DateFormat         =   Parameters.DateFormat
                                                ,DateTimeFormat     =   Parameters.DateTimeFormat
                                                ,DatabaseName       =   Parameters.DatabaseName
                                                ,StartingEndPointID =   startingId
                                                ,EndpointsCount     =   Parameters.EndpointsCount - count
                                                ,FolderPath         =   Parameters.FolderPath
                                                ,StartingSerialNumber = Parameters.StartingSerialNumber
                                            };
                    formatter           =   new EndpointDeploymentStatisticsTableDataFormatter(parameters);
                    formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                    formatter.GenerateLoaderFiles();

                }
            }
            else
            {
                // With no installation details, one block covers all endpoints and takes the
                // default activity date.
                var parameters      =   new TableFormatterParameters()
                                        {
                                            ActivityDateTime    =   GetMinimumInstallationDate(Parameters.InstallationDetails)
                                            ,DateFormat         =   Parameters.DateFormat
                                            ,DateTimeFormat     =   Parameters.DateTimeFormat
                                            ,DatabaseName       =   Parameters.DatabaseName
                                            ,StartingEndPointID =   Parameters.StartingEndPointID
                                            ,EndpointsCount     =   Parameters.EndpointsCount
                                            ,FolderPath         =   Parameters.FolderPath
                                            ,StartingSerialNumber = Parameters.StartingSerialNumber
                                        };
                formatter           =   new EndpointDeploymentStatisticsTableDataFormatter(parameters);
                formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
                formatter.GenerateLoaderFiles();
            }
        }

        /// <summary>
        /// 10. Generates the data file for the Cbc_EndpointGroupAssoc table
        /// </summary>
        private void O10_GenerateEndpointGroupAssocTableData()
        {
            TableDataFormatter formatter = null;

            // Group association rows receive three group IDs (configuration, model family and
            // security configuration), and the whole range is written as a single block.
            var parameters = new EndpointGroupAssocTableFormatterParameters
                                 {
                                     ActivityDateTime = GetMinimumInstallationDate(Parameters.InstallationDetails),
                                     DateFormat = Parameters.DateFormat,
                                     DateTimeFormat = Parameters.DateTimeFormat,
                                     DatabaseName = Parameters.DatabaseName,
                                     StartingEndPointID = Parameters.StartingEndPointID,
                                     EndpointsCount = Parameters.EndpointsCount,
                                     FolderPath = Parameters.FolderPath,
                                     ConfigurationGroupID = Parameters.ConfigurationGroupID,
                                     ModelFamilyGroupID = Parameters.ModelFamilyGroupID,
                                     SecurityConfigurationGroupID = Parameters.SecurityConfigurationGroupID,
                                     StartingSerialNumber = Parameters.StartingSerialNumber
                                 };

            formatter               =   new EndpointGroupAssocTableDataFormatter(parameters);
            formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
            formatter.GenerateLoaderFiles();
        }

        /// <summary>
        /// 11. Generates the data file for the Cbc_Edptyscrty table
        /// </summary>
        private void O11_GenerateEdptyscrtyTableData()
        {
            TableDataFormatter formatter = null;

            // This step is reached only when SecurityMode is true. It passes the same
            // SecurityConfigurationGroupID as the group association step, plus EncryptionMode.
            var parameters = new EdptscrtyTableFormatterParameters
                                 {
                                     ActivityDateTime = GetMinimumInstallationDate(Parameters.InstallationDetails),
                                     DateFormat = Parameters.DateFormat,
                                     DateTimeFormat = Parameters.DateTimeFormat,
                                     DatabaseName = Parameters.DatabaseName,
                                     StartingEndPointID = Parameters.StartingEndPointID,
                                     EndpointsCount = Parameters.EndpointsCount,
                                     FolderPath = Parameters.FolderPath,
                                     SecurityConfigurationGroupID = Parameters.SecurityConfigurationGroupID,
                                     EncryptionMode = Parameters.EncryptionMode,
                                     StartingSerialNumber = Parameters.StartingSerialNumber
                                 };

            formatter = new EdptscrtyTableDataFormatter(parameters);
            formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
            formatter.GenerateLoaderFiles();
        }

        /// <summary>
        /// 12. Generates the data file for the Cbc_EdptKeyGen table
        /// </summary>
        private void O12_GenerateEdptyKeyGenTableData()
        {
            TableDataFormatter formatter = null;

            // Key generation covers the full endpoint range in one block, dated with the earliest
            // installation date or the default.
            var parameters      =   new EdptKeyGenTableFormatterParameters()
                                    {
                                        ActivityDateTime        =   GetMinimumInstallationDate(Parameters.InstallationDetails)
                                        ,DateFormat             =   Parameters.DateFormat
                                        ,DateTimeFormat         =   Parameters.DateTimeFormat
                                        ,DatabaseName           =   Parameters.DatabaseName
                                        ,StartingEndPointID     =   Parameters.StartingEndPointID
                                        ,EndpointsCount         =   Parameters.EndpointsCount
                                        ,FolderPath             =   Parameters.FolderPath
                                        , StartingSerialNumber = Parameters.StartingSerialNumber
                                    };
            // HWModelID 65632 selects TypeOfLoading HV for the key generation file, matching the
            // meters and meter properties steps.
            if (Parameters.HWModelID == 65632)
            {
                parameters.TypeOfLoading = WPF.TypeOfLoadingEnum.HV;
            }

            formatter               =   new EdptKeyGenTableDataFormatter(parameters);
            formatter.SqlLoaderFileCreation +=  new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
            formatter.GenerateLoaderFiles();
        }
        private void O13_GenerateRouteBidsTableData()
        {
            TableDataFormatter formatter = null;

            // Route bids are the last step Execute runs. They cover the full range in one block
            // with the common fields only.
            var parameters = new RouteBIDsTableDataFormatterParameters()
                                    {
                                        ActivityDateTime = GetMinimumInstallationDate(Parameters.InstallationDetails)
                                        ,DateFormat = Parameters.DateFormat
                                        ,DateTimeFormat = Parameters.DateTimeFormat
                                        ,DatabaseName = Parameters.DatabaseName
                                        ,StartingEndPointID = Parameters.StartingEndPointID
                                        ,EndpointsCount = Parameters.EndpointsCount
                                        ,FolderPath = Parameters.FolderPath
                                        ,StartingSerialNumber = Parameters.StartingSerialNumber
                                    };
            // The same HWModelID 65632 check selects TypeOfLoading HV here; other models keep the
            // parameter object's own value.
            if (Parameters.HWModelID == 65632)
            {
                parameters.TypeOfLoading = WPF.TypeOfLoadingEnum.HV;
            }

            formatter               =   new RouteBIDsTableDataFormatter(parameters);
            formatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);
            formatter.GenerateLoaderFiles();
        }

        /// <summary>
        /// Gets the minimum installation date.
        /// </summary>
        /// <param name="listOfInstallationDetails">The list of installation details.</param>
        /// <returns></returns>
        private DateTime GetMinimumInstallationDate(List<InstallationDetails> listOfInstallationDetails)
        {
            // The result starts from the default activity time and can only move earlier, so
            // install dates later than the default never raise it. A null list returns the default
            // unchanged, which gives the single-block steps the same date as a remainder block.
            DateTime        earliestInstallDate     =   DefaultActivityDateTime;
            // An empty but non-null list also skips the loop body and returns
            // DefaultActivityDateTime.
            if (listOfInstallationDetails != null)
            {
                foreach (InstallationDetails installationDetails in Parameters.InstallationDetails)
                {
                    // With the strict comparison, an install date equal to the current earliest
                    // leaves it unchanged. Example: if entries fall both before and after the
                    // default, the result is the earliest entry before it; if every entry is
                    // later, the default is returned.
                    if (earliestInstallDate > installationDetails.InstallDate)
                    {
                        earliestInstallDate     =   installationDetails.InstallDate;
                    }
                }
            }

            return earliestInstallDate;
        }
    }
}
