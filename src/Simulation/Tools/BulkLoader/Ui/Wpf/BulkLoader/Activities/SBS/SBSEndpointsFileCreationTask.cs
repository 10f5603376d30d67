/*
 * Writes the SQL loader data files for the SBS tables and hands the list of generated files to the
 * owning activity. Execute picks the generators: collectors (only when GenerateCollectors is set)
 * and fan device endpoints run only when RepeatersFlag is false, and the endpoints and collector
 * IP allocation files always run, in that order. Each generator is built from a parameters object
 * copied out of the shared activity parameters. Each file a generator reports through its
 * SqlLoaderFileCreation event goes to ProgressTracker, which records it in TasksCompleted and
 * raises TaskProgress. Activity must be set before Execute runs, because the collected list is
 * assigned to it once all generators have finished.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;

using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS.tableFormatters;
using System.IO;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS
{
    public class SBSEndpointsFileCreationTask : IBulkLoaderActivityTask
    {
        // Variable for Storing Default Activity DateTime
        private DateTime DefaultActivityDateTime { get; set; }

        /// <summary>
        /// Shared with the activity and the other tasks; FolderPath here already includes the SBS
        /// subfolder.
        /// </summary>
        private SBSEndpointsBulkLoaderActivityParameters Parameters { get; set; }

        /// <summary>
        /// List of EventArgs Completed in Task
        /// </summary>
        private List<SqlLoaderFileCreationEventArgs> TasksCompleted { get; set; }

        #region IBulkLoaderTask Implementation
        public event TaskProgressEventHandler TaskProgress;
        /// <summary>
        /// Must be assigned before Execute; Execute sets FilesToBeLoaded on it after the files are
        /// generated.
        /// </summary>
        public SBSEndpointsBulkLoaderActivity Activity { get; set; }
        public long ExpectedExecutionTime
        {
            // Any read of this property throws, so callers cannot rely on it for scheduling.
            get { throw new NotSupportedException(); }
        }

        public string Name
        {
            get { return "Sql Loader File Generation"; }
        }
        #endregion

        /// <summary>
        /// Creation Task Constructor
        /// </summary>
        /// <param name="parameters"></param>
        public SBSEndpointsFileCreationTask(SBSEndpointsBulkLoaderActivityParameters parameters)
        {
            // DefaultActivityDateTime is captured here, so a later change to
            // Parameters.ActivityDateTime does not reach the generators.
            Parameters = parameters;

            // Setting Default Activity Date 
            DefaultActivityDateTime = Parameters.ActivityDateTime;

            // Starts empty and is filled only by ProgressTracker as generators report files.
            TasksCompleted = new List<SqlLoaderFileCreationEventArgs>();
        }

        public bool Execute()
        {
            try
            {
                // With RepeatersFlag set, no collector or fan device files are produced, and the
                // endpoints generator then uses StartingSerialNumber without the collector offset.
                if (!Parameters.RepeatersFlag)
                {
                    if (Parameters.GenerateCollectors)
                    {
                        // Generate Collectors Table Loader File
                        O0_GenerateCollectorsTableData();
                    }

                    // Generate Fan Device Endpoints Table Loader File
                    O2_GenerateFanDeviceEndpointsTableData();
                }

                // Generate Endpoints Table Loader File
                O2_GenerateEndpointsTableData();

                // Generate Dc Ip Allocations
                O3_GenerateEndpointsTableData();

                // The activity receives the same list instance, holding every file reported during
                // this run.
                Activity.FilesToBeLoaded = TasksCompleted;
            }
            catch (Exception ex)
            {
                // The failure is appended to the same progress file as the activity's log before
                // it is rethrown.
                System.IO.TextWriter writer = new System.IO.StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
                writer.Write(string.Format("Task- {0} Progress [Error] : {1} - \n'{2}", Name, ex.Message, ex.StackTrace));
                writer.WriteLine();
                writer.Close();

                // The original exception is kept as InnerException; the task never returns false,
                // it either returns true or throws.
                throw new Exception("Error in generating data file for tables; Loading Activity Aborted !!" , ex);
            }
            

            // Reached only when every generator has finished without throwing.
            return true;
        }

        /// <summary>
        /// Progress Tracker for SQL Loader File Creations
        /// </summary>
        /// <param name="eventArgs"></param>
        public void ProgressTracker(SqlLoaderFileCreationEventArgs eventArgs)
        {
            // The file is recorded before the event is raised, so it reaches FilesToBeLoaded even
            // when nobody listens to TaskProgress.
            TasksCompleted.Add(eventArgs);

            if (TaskProgress != null)
            {
                // ProgressMessage carries the generated file name reported by the generator.
                TaskProgress(new TaskProgessEventArgs()
                {
                    TaskName = Name,
                    ProgressMessage = eventArgs.FileGenerated
                });
            }
        }

        #region Table Data Generation Wrappers

        /// <summary>
        /// Responsible for Executing Table Loader Experiment for Endpoints Data
        /// </summary>
        private void O2_GenerateEndpointsTableData()
        {
            TableDataFormatter generator = null;

            // Only whether InstallationDetails is null is checked here; the list's contents are
            // not read. In both branches the serial number is StartingSerialNumber plus two per
            // collector unless RepeatersFlag is set, e.g. start 1000 with collectors 1 to 5 gives
            // 1000 + 2 * 5 = 1010.
            if (Parameters.InstallationDetails != null)
            {
                var startingEndpointid = Parameters.StartingEndPointID;

                // The step equals EndpointsCount, so the body runs once with i = 0 and the full
                // count when EndpointsCount is positive (e.g. 500: i = 0, then i = 500 ends the
                // loop), and not at all when it is zero or negative.
                for (int i = 0; i < Parameters.EndpointsCount; i = i + Parameters.EndpointsCount)
                {
                    // Creating Parameters 
                    var dataParameters = new SBSEndpointsActivityTableFormatterParameters()
                    {
                        ActivityDateTime = DefaultActivityDateTime,
                        DateFormat = this.Parameters.DateFormat,
                        DateTimeFormat = this.Parameters.DateTimeFormat,
                        DatabaseName = this.Parameters.DatabaseName,
                        StartingEndPointID = startingEndpointid,
                        EndpointsCount = (Parameters.EndpointsCount - i),
                        FolderPath = Parameters.FolderPath,
                        MinimumCollectorID = Parameters.MinimumCollectorID,
                        MaximumCollectorID = Parameters.MaximumCollectorID,
                        EndpointTypeID = Parameters.EndpointTypeID,
                        IpAddress = Parameters.IpAddress,
                        DvcPrtclMapId = Parameters.DvcPrtclMapId,
                        RepeatersFlag = Parameters.RepeatersFlag,
                        StartingSerialNumber = Parameters.RepeatersFlag ? Parameters.StartingSerialNumber : Parameters.StartingSerialNumber + (2 * (Parameters.MaximumCollectorID - Parameters.MinimumCollectorID + 1))
                    };

                    // Initializing Generator Object

                    generator = new SBSEndpointsTableDataFormatter(dataParameters);
                    // Registering Progress Tracker
                    generator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);

                    // Generating Loader Experiments
                    generator.GenerateLoaderFiles();
                }
            }
            else
            {
                // Initializing Generator Parameters
                var dataParameters = new SBSEndpointsActivityTableFormatterParameters()
                {
                    ActivityDateTime = DefaultActivityDateTime,
                    DatabaseName = this.Parameters.DatabaseName,
                    DateFormat = this.Parameters.DateFormat,
                    DateTimeFormat = this.Parameters.DateTimeFormat,
                    StartingEndPointID = Parameters.StartingEndPointID,
                    EndpointsCount = Parameters.EndpointsCount,                    
                    FolderPath = Parameters.FolderPath,
                    MinimumCollectorID = Parameters.MinimumCollectorID,
                    MaximumCollectorID = Parameters.MaximumCollectorID,
                    EndpointTypeID = Parameters.EndpointTypeID,
                    IpAddress = Parameters.IpAddress,
                    DvcPrtclMapId = Parameters.DvcPrtclMapId,
                    RepeatersFlag = Parameters.RepeatersFlag,
                    StartingSerialNumber = Parameters.RepeatersFlag ? Parameters.StartingSerialNumber : Parameters.StartingSerialNumber + (2 * (Parameters.MaximumCollectorID - Parameters.MinimumCollectorID + 1))
                };

                // Initializing Generator Object
                generator = new SBSEndpointsTableDataFormatter(dataParameters);
                // Registering Progress Tracker
                generator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);

                // Generating Loader Experiments
                generator.GenerateLoaderFiles();
            }
        }

        /// <summary>
        /// Responsible for Generating Table Loader Experimental result for Fan Device Endpoint Data
        /// </summary> 
        private void O2_GenerateFanDeviceEndpointsTableData()
        {
            // Both branches build the same parameters, so the result does not depend on
            // InstallationDetails.
            TableDataFormatter generator = null;

            // NumberOfCollectors below is the inclusive size of the collector ID range, and the
            // fan device endpoints start at StartingFanDeviceEndPointID.
            if (Parameters.InstallationDetails != null)
            {
                // For Installation Startoing with Installation Name
                var startingEndpointid = Parameters.StartingFanDeviceEndPointID;

                // Intalizing Generator Parameters
                var dataParameters = new SBSFanDeviceEndpointsActivityTableFormatterParameters()
                {
                    ActivityDateTime = DefaultActivityDateTime,
                    DateFormat = this.Parameters.DateFormat,
                    DateTimeFormat = this.Parameters.DateTimeFormat,
                    DatabaseName = this.Parameters.DatabaseName,
                    StartingEndPointID = startingEndpointid,
                    FolderPath = Parameters.FolderPath,
                    StartingCollectorID = Parameters.MinimumCollectorID,
                    NumberOfCollectors = Parameters.MaximumCollectorID - Parameters.MinimumCollectorID + 1,
                    IpAddress = Parameters.IpAddress,
                    StartingSerialNumber = Parameters.StartingSerialNumber
                };

                // Initializing Generator Object
                generator = new SBSFanDeviceEndpointsTableDataFormatter(dataParameters);
                // Registering Progress Tracker
                generator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);


                // Generating Loader Experiments
                generator.GenerateLoaderFiles();
            }
            else
            {
                // Intalizing Generator Parameters
                var dataParameters = new SBSFanDeviceEndpointsActivityTableFormatterParameters()
                {
                    ActivityDateTime = DefaultActivityDateTime,
                    DateFormat = this.Parameters.DateFormat,
                    DateTimeFormat = this.Parameters.DateTimeFormat,
                    DatabaseName = this.Parameters.DatabaseName,
                    StartingEndPointID = Parameters.StartingFanDeviceEndPointID,
                    FolderPath = Parameters.FolderPath,
                    StartingCollectorID = Parameters.MinimumCollectorID,
                    NumberOfCollectors = Parameters.MaximumCollectorID - Parameters.MinimumCollectorID + 1,
                    IpAddress = Parameters.IpAddress,
                    StartingSerialNumber = Parameters.StartingSerialNumber
                };

                // Initializing Generator Object
                generator = new SBSFanDeviceEndpointsTableDataFormatter(dataParameters);
                // Registering Progress Tracker
                generator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);

                // Generating Loader Experiments
                generator.GenerateLoaderFiles();
            }
        }

        /// <summary>
        /// Responsible for Generating Table Loader Experimental result for Collectors Data
        /// </summary>
        private void O0_GenerateCollectorsTableData()
        {
            // Covers the collector IDs from MinimumCollectorID to MaximumCollectorID, with serial
            // numbers beginning at StartingSerialNumber.
            TableDataFormatter generator = null;

            // Initializing Generator Parameters
            var dataParameters = new SBSCollectorsTableFormatterParameters()
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = this.Parameters.DateFormat,
                DateTimeFormat = this.Parameters.DateTimeFormat,
                DatabaseName = this.Parameters.DatabaseName,
                MinimumCollectorID = Parameters.MinimumCollectorID,
                MaximumCollectorID = Parameters.MaximumCollectorID,
                FolderPath = Parameters.FolderPath,
                StartingSerialNumber = Parameters.StartingSerialNumber
            };

            // Initializing Generator Object
            generator = new SBSCollectorsTableDataFormatter(dataParameters);
            // Registering Progress Tracker
            generator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);

            // Generating Loader Experiments
            generator.GenerateLoaderFiles();
        }

        /// <summary>
        /// Responsible for Executing Table Loader Experiment for Layer Info Table Data
        /// </summary>
        private void O1_GenerateLayerInfoTableData()
        {
            // Builds the layer info parameters from MaxLayerInfoId and the endpoint range.
            TableDataFormatter generator = null;

            if (Parameters.InstallationDetails != null)
            {
                var startingEndpointid = Parameters.StartingEndPointID;

                // As in the endpoints method, the step equals EndpointsCount, so there is at most
                // one pass, covering all endpoints.
                for (int i = 0; i < Parameters.EndpointsCount; i = i + Parameters.EndpointsCount)
                {
                    // Creating Parameters 
                    var dataParameters = new SBSLayerInfoTableDataFormatterParameters()
                    {
                        ActivityDateTime = DefaultActivityDateTime,
                        DateFormat = this.Parameters.DateFormat,
                        DateTimeFormat = this.Parameters.DateTimeFormat,
                        DatabaseName = this.Parameters.DatabaseName,
                        StartingEndPointID = startingEndpointid,
                        EndpointsCount = (Parameters.EndpointsCount - i),
                        FolderPath = Parameters.FolderPath,
                        EndpointTypeID = Parameters.EndpointTypeID,
                        MaxLayerInfoId = Parameters.MaxLayerInfoId,
                        StartingSerialNumber = Parameters.StartingSerialNumber
                    };

                    // Initializing Generator Object
                    generator = new SBSLayerInfoTableDataFormatter(dataParameters);
                    // Registering Progress Tracker
                    generator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);

                    // Generating Loader Experiments
                    generator.GenerateLoaderFiles();
                }
            }
            else
            {
                // Initializing Generator Parameters
                var dataParameters = new SBSLayerInfoTableDataFormatterParameters()
                {
                    DatabaseName = this.Parameters.DatabaseName,
                    DateFormat = this.Parameters.DateFormat,
                    DateTimeFormat = this.Parameters.DateTimeFormat,
                    StartingEndPointID = Parameters.StartingEndPointID,
                    EndpointsCount = Parameters.EndpointsCount,
                    FolderPath = Parameters.FolderPath,
                    EndpointTypeID = Parameters.EndpointTypeID,
                    MaxLayerInfoId = Parameters.MaxLayerInfoId,
                    StartingSerialNumber = Parameters.StartingSerialNumber
                };

                // Initializing Generator Object
                generator = new SBSLayerInfoTableDataFormatter(dataParameters);
                // Registering Progress Tracker
                generator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);

                // Generating Loader Experiments
                generator.GenerateLoaderFiles();
            }
        }

        /// <summary>
        /// Responsible for Generating Table Loader Experimental result for Endpoints Collector IP Address Allocation
        /// </summary>
        private void O3_GenerateEndpointsTableData()
        {
            // Runs whatever RepeatersFlag is. It spans the same collector ID range and passes the
            // activity's IpAddress through as Subnet, together with NMSServerId.
            TableDataFormatter generator = null;
            // Initializing Generator Parameters
            var dataParameters = new SBSCRIpaddrsAllocTableDataFormatterParameters()
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = this.Parameters.DateFormat,
                DateTimeFormat = this.Parameters.DateTimeFormat,
                DatabaseName = this.Parameters.DatabaseName,
                MinimumCollectorID = Parameters.MinimumCollectorID,
                MaximumCollectorID = Parameters.MaximumCollectorID,
                FolderPath = Parameters.FolderPath,
                StartingSerialNumber = Parameters.StartingSerialNumber,
                Subnet = Parameters.IpAddress,
                NMSServerId = Parameters.NMSServerId
            };

            // Initializing Generator Object
            generator = new SBSCRIpaddrsAllocTableDataFormatter(dataParameters);
            // Registering Progress Tracker
            generator.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(ProgressTracker);

            // Generating Loader Experiments
            generator.GenerateLoaderFiles();

        }

        #endregion
    }
}
