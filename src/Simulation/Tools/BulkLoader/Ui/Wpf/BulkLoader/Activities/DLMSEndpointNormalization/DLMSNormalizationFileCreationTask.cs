/*
 * Builds data files for the Meter table and then for the MeterConfig table. For each table it
 * creates a formatter from the activity parameters, subscribes ProgressTracker to its file event
 * and calls GenerateLoaderFiles. ProgressTracker gathers each file's details in TasksCompleted in
 * the order written. Execute hands that list to Activity.FilesToBeLoaded only when both tables
 * succeed, so Meter files come before MeterConfig files when loaded. Activity must be set before
 * Execute, and a failure is appended to ProgressTracker.txt in the parameters' folder and rethrown
 * wrapped.
 */
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.DLMSEndpointNormalization.tableFormatters;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.DLMSEndpointNormalization
{
    internal class DLMSNormalizationFileCreationTask : IBulkLoaderActivityTask
    {
        public DLMSNormalizationActivity Activity { get; set; }

        public long ExpectedExecutionTime
        {
            get { throw new NotSupportedException(); }
        }

        public string Name
        {
            get { return "Sql Loader File Generation"; }
        }

        private DateTime DefaultActivityDateTime { get; set; }

        private DLMSNormalizationActivityParameters Parameters { get; set; }

        private List<SqlLoaderFileCreationEventArgs> TasksCompleted { get; set; }

        public event TaskProgressEventHandler TaskProgress;

        public DLMSNormalizationFileCreationTask(DLMSNormalizationActivityParameters parameters)
        {
            this.Parameters = parameters;
            // Captured once, so both tables get the same activity date.
            this.DefaultActivityDateTime = this.Parameters.ActivityDateTime;
            // One list collects the files of both tables. It is never cleared, so a second Execute
            // on the same instance adds to the earlier entries.
            this.TasksCompleted = new List<SqlLoaderFileCreationEventArgs>();
        }

        public bool Execute()
        {
            try
            {
                GenerateDLMSMeterTableData();

                GenerateDLMSMeterConfigTableData();                

                // Skipped when either table throws, so FilesToBeLoaded keeps its earlier value.
                this.Activity.FilesToBeLoaded = this.TasksCompleted;
            }
            catch (Exception ex)
            {
                TextWriter writer = new StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
                writer.Write(String.Format("Task- {0} Progress [Error] : {1} - \n'{2}", Name, ex.Message, ex.StackTrace));
                writer.WriteLine();
                writer.Close();
                throw new Exception("Error in generating data file for tables; Loading Activity Aborted !!", ex);
            }
            return true;
        }        

        /// <summary>
        /// A formatter calls this once per finished data file, on the thread running
        /// GenerateLoaderFiles. The progress message is just the data file name.
        /// </summary>
        public void ProgressTracker(SqlLoaderFileCreationEventArgs eventArgs)
        {
            this.TasksCompleted.Add(eventArgs);
            if (null != TaskProgress)
            {
                TaskProgress(new TaskProgessEventArgs()
                {
                    TaskName = this.Name,
                    ProgressMessage = eventArgs.FileGenerated
                });
            }
        }      
        
        #region Private
        private void GenerateDLMSMeterTableData()
        {
            TableDataFormatter tableFormatter = null;
            // Only the Meter formatter gets MapId and MeterModelId. Both tables get the same ID
            // range and serial start, so they cover the same endpoints.
            DLMSMeterTableDataFormatterParameters param = new DLMSMeterTableDataFormatterParameters()
            {
                ActivityDateTime = this.DefaultActivityDateTime,
                DateFormat = this.Parameters.DateFormat,
                DateTimeFormat = this.Parameters.DateTimeFormat,
                DatabaseName = this.Parameters.DatabaseName,
                StartingEndPointID = this.Parameters.StartingEndPointID,
                EndpointsCount = this.Parameters.EndpointsCount,
                FolderPath = this.Parameters.FolderPath,
                MapId = this.Parameters.MapId,
                MeterModelId = this.Parameters.MeterModelId,
                StartingSerialNumber = this.Parameters.StartingSerialNumber
            };

            tableFormatter = new DLMSMeterTableDataFormatter(param);
            // Subscribing after construction is enough, because the constructor only creates the
            // folder and control file and raises no file events.
            tableFormatter.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

            tableFormatter.GenerateLoaderFiles();
        }

        private void GenerateDLMSMeterConfigTableData()
        {
            TableDataFormatter meterConfig = null;
            // DLMSMaxConfigId becomes the base from which MeterConfig IDs count upward.
            DLMSMeterConfigTableFormatterParameters dlmsParam = new DLMSMeterConfigTableFormatterParameters()
            {
                ActivityDateTime = this.DefaultActivityDateTime,
                DateFormat = this.Parameters.DateFormat,
                DateTimeFormat = this.Parameters.DateTimeFormat,
                DatabaseName = this.Parameters.DatabaseName,
                StartingEndPointID = this.Parameters.StartingEndPointID,
                EndpointsCount = this.Parameters.EndpointsCount,
                FolderPath = this.Parameters.FolderPath,
                DLMSPackageId = this.Parameters.DLMSPackageId,
                DLMSMaxMeterConfigId = this.Parameters.DLMSMaxConfigId,
                StartingSerialNumber = this.Parameters.StartingSerialNumber
            };

           meterConfig = new DLMSMeterConfigTableFormatter(dlmsParam);
            meterConfig.SqlLoaderFileCreation += new TableDataFormatter.SqlLoaderFileCreationEventHandler(this.ProgressTracker);

            meterConfig.GenerateLoaderFiles();
        }

        #endregion
    }
}
