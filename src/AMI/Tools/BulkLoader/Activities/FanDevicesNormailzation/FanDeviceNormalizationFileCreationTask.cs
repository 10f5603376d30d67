/*
 * Produces the SQL*Loader data files for one FAN device run by invoking ten table formatters one
 * after another, each configured from the shared activity parameters. Every formatter raises
 * SqlLoaderFileCreation for each file it writes. ProgressTracker records that file in
 * TasksCompleted and forwards its name as a progress message. When all ten succeed, the collected
 * list is handed to the owning activity's FilesToBeLoaded, where the loader task picks it up in
 * the same order. Any failure is written with its stack trace to ProgressTracker.txt and rethrown
 * wrapped, which stops the activity.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormailzation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;
    using PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization;
    using CollectorsTableDataFormatter = PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization.CollectorsTableDataFormatter;
    using RFCollectorsTableDataFormatter = PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization.RFCollectorsTableDataFormatter;
    using RFEndpointPropertiesTableDataFormatter = PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization.RFEndpointPropertiesTableDataFormatter;
    using EventLogTableDataFormatter = PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization.EventLogTableDataFormatter;
    using EndpointsTableDataFormatter = PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization.EndpointsTableDataFormatter;
    using EndpointDeploymentStatisticsTableDataFormatter = PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization.EndpointDeploymentStatisticsTableDataFormatter;

    public class FanDeviceNormalizationFileCreationTask : IBulkLoaderActivityTask
    {

        /// <summary>
        /// Raised from ProgressTracker once per generated file, with the file name as the message.
        /// It is null when nothing subscribed, and ProgressTracker checks for that.
        /// </summary>
        public event TaskProgressEventHandler TaskProgress;

        /// <summary>
        /// Must be set before Execute, because Execute stores its result list here. A null value
        /// fails only after all ten generators have written their files, and it goes through the
        /// error path in Execute.
        /// </summary>
        public FanDeviceNormalizationBulkLoaderActivity Activity { get; set; }

        public long ExpectedExecutionTime
        {
            get { throw new NotImplementedException(); }
        }

        public string Name
        {
            get { return "Sql Loader File Generation"; }
        }

        /// <summary>
        /// Captured once from the parameters at construction. Every table in the run therefore gets
        /// the same activity timestamp, even if the parameters' ActivityDateTime changes later.
        /// </summary>
        private DateTime DefaultActivityDateTime { get; set; }

        private FanDeviceNormalizationBulkLoaderActivityParameters Parameters { get; set; }

        /// <summary>
        /// Created only in the constructor. Entries accumulate across Execute calls on the same
        /// instance, so a second call would list every file again.
        /// </summary>
        private List<SqlLoaderFileCreationEventArgs> TasksCompleted { get; set; }

        public FanDeviceNormalizationFileCreationTask(FanDeviceNormalizationBulkLoaderActivityParameters parameters)
        {
            Parameters = parameters;
            DefaultActivityDateTime = Parameters.ActivityDateTime;
            TasksCompleted = new List<SqlLoaderFileCreationEventArgs>();
        }

        /// <summary>
        /// Runs the generators in the fixed order O0 through O9. The list order, and therefore the
        /// later load order, follows this sequence and, within one formatter, the order in which it
        /// raises its events. An exception in one generator skips all later ones, and
        /// FilesToBeLoaded is not assigned.
        /// </summary>
        public bool Execute()
        {
            try
            {
                O0_GenerateCollectorsTableData();
                O1_GenerateRFCollectorsTableData();
                O2_GenerateMetersTableData();
                O3_GenerateEndpointsTableData();
                O4_GenerateRFEndpointsPropertiesTableData();
                O5_GenerateEventLogTableData();
                O6_GenerateEndpointDeploymentStatisticsTableData();
                O7_GenerateEndpointGroupAssocTableData();
                O8_GenerateCollectorStatusCodeHistoryTableData();
                O9_GenerateEdptyscrtyTableData();

                this.Activity.FilesToBeLoaded = TasksCompleted;
            }
            catch (Exception ex)
            {
                // Appends to the same ProgressTracker.txt that the activity's handlers use,
                // recording the message and stack trace before the wrapped exception is thrown.
                TextWriter tw = new StreamWriter((Parameters.FolderPath) + @"\ProgressTracker.txt", true);
                tw.Write(string.Format("Task- {0} Progress [Error] : {1} - \n'{2}", Name, ex.Message, ex.StackTrace));
                tw.WriteLine();
                tw.Close();
                // The original exception travels as the InnerException, so the caller sees this
                // generic message first and the real cause one level down.
                throw new Exception("Error in generating data file for tables; Loading Activity Aborted !!", ex);
            }
            return true;
        }

        /// <summary>
        /// Subscribed to each formatter's SqlLoaderFileCreation, and the event arguments are stored
        /// unchanged. The loader later builds its paths from them: FilePath plus TargetTable.ctl
        /// for control, FilePath plus FileGenerated for data, and FilePath plus TargetTable.log for
        /// the log.
        /// </summary>
        public void ProgressTracker(SqlLoaderFileCreationEventArgs eventArgs)
        {
            TasksCompleted.Add(eventArgs);
            if (this.TaskProgress != null)
            {
                this.TaskProgress(new TaskProgessEventArgs { TaskName = Name, ProgressMessage = eventArgs.FileGenerated });
            }
        }

        /// <summary>
        /// Each generator builds a fresh parameter object and copies the shared values into it:
        /// activity time, date formats, database name, starting IDs, collector count, folder and
        /// starting serial number. It then attaches ProgressTracker before GenerateLoaderFiles, so
        /// files are reported while they are produced. The using alias above fixes which namespace
        /// CollectorsTableDataFormatter comes from.
        /// </summary>
        private void O0_GenerateCollectorsTableData()
        {
            TableDataFormatter tableDataFormatter = null;
            FanDevicesNormalizationActivityTableFormatterParameters parameters = new FanDevicesNormalizationActivityTableFormatterParameters
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = Parameters.DateFormat,
                DateTimeFormat = Parameters.DateTimeFormat,
                DatabaseName = Parameters.DatabaseName,
                StartingEndPointID = Parameters.StartingEndPointID,
                StartingCollectorID = Parameters.StartingCollectorID,
                NumberOfCollectors = Parameters.NumberOfCollectors,
                FolderPath = Parameters.FolderPath,
                StartingSerialNumber = Parameters.StartingSerialNumber
            };

            tableDataFormatter = new CollectorsTableDataFormatter(parameters);
            // The formatter is a new instance in every step, so this subscription applies only to
            // the files of this one call.
            tableDataFormatter.SqlLoaderFileCreation += this.ProgressTracker;
            tableDataFormatter.GenerateLoaderFiles();
        }

        /// <summary>
        /// Gets the same common inputs as the collectors step, passed to
        /// RFCollectorsTableDataFormatter.
        /// </summary>
        private void O1_GenerateRFCollectorsTableData()
        {
            TableDataFormatter tableDataFormatter = null;
            FanDevicesNormalizationActivityTableFormatterParameters parameters = new FanDevicesNormalizationActivityTableFormatterParameters
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = Parameters.DateFormat,
                DateTimeFormat = Parameters.DateTimeFormat,
                DatabaseName = Parameters.DatabaseName,
                StartingEndPointID = Parameters.StartingEndPointID,
                StartingCollectorID = Parameters.StartingCollectorID,
                NumberOfCollectors = Parameters.NumberOfCollectors,
                FolderPath = Parameters.FolderPath,
                StartingSerialNumber = Parameters.StartingSerialNumber
            };

            tableDataFormatter = new RFCollectorsTableDataFormatter(parameters);
            tableDataFormatter.SqlLoaderFileCreation += this.ProgressTracker;
            tableDataFormatter.GenerateLoaderFiles();
        }
        /// <summary>
        /// MetersTableDataFormatter has no alias, so it resolves through the enclosing and imported
        /// namespaces like any other type name.
        /// </summary>
        private void O2_GenerateMetersTableData()
        {
            TableDataFormatter tableDataFormatter = null;
            FanDevicesNormalizationActivityTableFormatterParameters parameters = new FanDevicesNormalizationActivityTableFormatterParameters
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = Parameters.DateFormat,
                DateTimeFormat = Parameters.DateTimeFormat,
                DatabaseName = Parameters.DatabaseName,
                StartingEndPointID = Parameters.StartingEndPointID,
                StartingCollectorID = Parameters.StartingCollectorID,
                NumberOfCollectors = Parameters.NumberOfCollectors,
                FolderPath = Parameters.FolderPath,
                StartingSerialNumber = Parameters.StartingSerialNumber
            };

            tableDataFormatter = new MetersTableDataFormatter(parameters);
            tableDataFormatter.SqlLoaderFileCreation += this.ProgressTracker;
            tableDataFormatter.GenerateLoaderFiles();
        }
        /// <summary>
        /// Gets the same common inputs, passed to EndpointsTableDataFormatter through its alias.
        /// </summary>
        private void O3_GenerateEndpointsTableData()
        {
            TableDataFormatter tableDataFormatter = null;
            FanDevicesNormalizationActivityTableFormatterParameters parameters = new FanDevicesNormalizationActivityTableFormatterParameters
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = Parameters.DateFormat,
                DateTimeFormat = Parameters.DateTimeFormat,
                DatabaseName = Parameters.DatabaseName,
                StartingEndPointID = Parameters.StartingEndPointID,
                StartingCollectorID = Parameters.StartingCollectorID,
                NumberOfCollectors = Parameters.NumberOfCollectors,
                FolderPath = Parameters.FolderPath,
                StartingSerialNumber = Parameters.StartingSerialNumber
            };

            tableDataFormatter = new EndpointsTableDataFormatter(parameters);
            tableDataFormatter.SqlLoaderFileCreation += this.ProgressTracker;
            tableDataFormatter.GenerateLoaderFiles();
        }

        /// <summary>
        /// Gets the same common inputs, passed to RFEndpointPropertiesTableDataFormatter through
        /// its alias.
        /// </summary>
        private void O4_GenerateRFEndpointsPropertiesTableData()
        {
            TableDataFormatter tableDataFormatter = null;
            FanDevicesNormalizationActivityTableFormatterParameters parameters = new FanDevicesNormalizationActivityTableFormatterParameters
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = Parameters.DateFormat,
                DateTimeFormat = Parameters.DateTimeFormat,
                DatabaseName = Parameters.DatabaseName,
                StartingEndPointID = Parameters.StartingEndPointID,
                StartingCollectorID = Parameters.StartingCollectorID,
                NumberOfCollectors = Parameters.NumberOfCollectors,
                FolderPath = Parameters.FolderPath,
                StartingSerialNumber = Parameters.StartingSerialNumber
            };

            tableDataFormatter = new RFEndpointPropertiesTableDataFormatter(parameters);
            tableDataFormatter.SqlLoaderFileCreation += this.ProgressTracker;
            tableDataFormatter.GenerateLoaderFiles();
        }

        /// <summary>
        /// Uses EventLogTableDataFormatterParameters, which adds StartingEventLogID taken from the
        /// activity's StartingEventID. The event log rows therefore get their own starting ID,
        /// separate from the endpoint and collector starting IDs.
        /// </summary>
        private void O5_GenerateEventLogTableData()
        {
            TableDataFormatter tableDataFormatter = null;
            EventLogTableDataFormatterParameters parameters = new EventLogTableDataFormatterParameters
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = Parameters.DateFormat,
                DateTimeFormat = Parameters.DateTimeFormat,
                DatabaseName = Parameters.DatabaseName,
                StartingEndPointID = Parameters.StartingEndPointID,
                StartingCollectorID = Parameters.StartingCollectorID,
                NumberOfCollectors = Parameters.NumberOfCollectors,
                StartingEventLogID = Parameters.StartingEventID,
                FolderPath = Parameters.FolderPath,
                StartingSerialNumber = Parameters.StartingSerialNumber
            };

            tableDataFormatter = new EventLogTableDataFormatter(parameters);
            tableDataFormatter.SqlLoaderFileCreation += this.ProgressTracker;
            tableDataFormatter.GenerateLoaderFiles();
        }
        /// <summary>
        /// Gets the same common inputs, passed to EndpointDeploymentStatisticsTableDataFormatter
        /// through its alias.
        /// </summary>
        private void O6_GenerateEndpointDeploymentStatisticsTableData()
        {
            TableDataFormatter tableDataFormatter = null;
            FanDevicesNormalizationActivityTableFormatterParameters parameters = new FanDevicesNormalizationActivityTableFormatterParameters
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = Parameters.DateFormat,
                DateTimeFormat = Parameters.DateTimeFormat,
                DatabaseName = Parameters.DatabaseName,
                StartingEndPointID = Parameters.StartingEndPointID,
                StartingCollectorID = Parameters.StartingCollectorID,
                NumberOfCollectors = Parameters.NumberOfCollectors,
                FolderPath = Parameters.FolderPath,
                StartingSerialNumber = Parameters.StartingSerialNumber
            };

            tableDataFormatter = new EndpointDeploymentStatisticsTableDataFormatter(parameters);
            tableDataFormatter.SqlLoaderFileCreation += this.ProgressTracker;
            tableDataFormatter.GenerateLoaderFiles();
        }
        /// <summary>
        /// Here the parameter object is of type EndPointGroupAssocTableActivityFormatter. On top of
        /// the common set, it carries four group IDs from the activity: LGInventoryGroupId,
        /// CollectorApplicationModelGroupId, SecurityConfigurationGroupID and
        /// CollectorSecurityConfigurationGroupID.
        /// </summary>
        private void O7_GenerateEndpointGroupAssocTableData()
        {
            TableDataFormatter tableDataFormatter = null;
            EndPointGroupAssocTableActivityFormatter parameters = new EndPointGroupAssocTableActivityFormatter
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = Parameters.DateFormat,
                DateTimeFormat = Parameters.DateTimeFormat,
                DatabaseName = Parameters.DatabaseName,
                StartingEndPointID = Parameters.StartingEndPointID,
                StartingCollectorID = Parameters.StartingCollectorID,
                NumberOfCollectors = Parameters.NumberOfCollectors,
                LGInventoryGroupId = Parameters.LGInventoryGroupId,
                CollectorApplicationModelGroupId = Parameters.CollectorApplicationModelGroupId,
                SecurityConfigurationGroupID = Parameters.SecurityConfigurationGroupID,
                CollectorSecurityConfigurationGroupID = Parameters.CollectorSecurityConfigurationGroupID,
                FolderPath = Parameters.FolderPath,
                StartingSerialNumber = Parameters.StartingSerialNumber
            };

            tableDataFormatter = new EndPointGroupAssocTableDataFormatter(parameters);
            tableDataFormatter.SqlLoaderFileCreation += this.ProgressTracker;
            tableDataFormatter.GenerateLoaderFiles();
        }
        /// <summary>
        /// Gets the same common inputs, passed to CollectorsStatusCodeHistoryTableDataFormatter.
        /// </summary>
        private void O8_GenerateCollectorStatusCodeHistoryTableData()
        {
            TableDataFormatter tableDataFormatter = null;
            FanDevicesNormalizationActivityTableFormatterParameters parameters = new FanDevicesNormalizationActivityTableFormatterParameters
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = Parameters.DateFormat,
                DateTimeFormat = Parameters.DateTimeFormat,
                DatabaseName = Parameters.DatabaseName,
                StartingEndPointID = Parameters.StartingEndPointID,
                StartingCollectorID = Parameters.StartingCollectorID,
                NumberOfCollectors = Parameters.NumberOfCollectors,
                FolderPath = Parameters.FolderPath,
                StartingSerialNumber = Parameters.StartingSerialNumber
            };

            tableDataFormatter = new CollectorsStatusCodeHistoryTableDataFormatter(parameters);
            tableDataFormatter.SqlLoaderFileCreation += this.ProgressTracker;
            tableDataFormatter.GenerateLoaderFiles();
        }
        /// <summary>
        /// Last generator in the run. Its parameters add two pairs on top of the common set:
        /// SecurityConfigurationGroupID with EncryptionMode, and the Collector-prefixed
        /// CollectorSecurityConfigurationGroupID with CollectorEncryptionMode.
        /// </summary>
        private void O9_GenerateEdptyscrtyTableData()
        {
            TableDataFormatter tableDataFormatter = null;
            EdptscrtyTableFanDeviceFormatterParameters parameters = new EdptscrtyTableFanDeviceFormatterParameters
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = Parameters.DateFormat,
                DateTimeFormat = Parameters.DateTimeFormat,
                DatabaseName = Parameters.DatabaseName,
                StartingEndPointID = Parameters.StartingEndPointID,
                StartingCollectorID = Parameters.StartingCollectorID,
                NumberOfCollectors = Parameters.NumberOfCollectors,
                FolderPath = Parameters.FolderPath,
                SecurityConfigurationGroupID = Parameters.SecurityConfigurationGroupID,
                EncryptionMode = Parameters.EncryptionMode,
                CollectorSecurityConfigurationGroupID = Parameters.CollectorSecurityConfigurationGroupID,
                CollectorEncryptionMode = Parameters.CollectorEncryptionMode,
                StartingSerialNumber = Parameters.StartingSerialNumber
            };

            tableDataFormatter = new EdptscrtyFanDeviceTableDataFormatter(parameters);
            tableDataFormatter.SqlLoaderFileCreation += this.ProgressTracker;
            tableDataFormatter.GenerateLoaderFiles();
        }
    }
}
