/*
 * Generates loader data files for the Keys and KeyDrvtnKeys tables by running two table formatters
 * one after the other, each given a parameter object copied from the activity parameters. Each
 * formatter raises SqlLoaderFileCreation for the files it writes. ProgressTracker records those
 * event args and passes the file name on as task progress. Once both formatters finish, the
 * collected list is handed to Activity.FilesToBeLoaded. On any failure the error is appended to
 * ProgressTracker.txt in the output folder and a wrapping exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.KeyCacheInsertion.tableFormatters;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.KeyCacheInsertion
{
    public class KeyCacheNormalizationFileCreationTask : IBulkLoaderActivityTask
    {
        public event TaskProgressEventHandler TaskProgress;
        private KeyCacheNormalizationBulkLoaderActivity _activity;
        /// <summary>
        /// Captured once in the constructor, so both tables stamp their rows with the same activity
        /// time.
        /// </summary>
        private DateTime DefaultActivityDateTime { get; set; }
        public KeyCacheNormalizationBulkLoaderActivity Activity
        {
            get { return _activity; }
            set { _activity = value; }
        }

        private KeyCacheNormalizationBulkLoaderActivityParameters Parameters { get; set; }
         
        public long ExpectedExecutionTime
        {
            // Callers must not read this property, because any read throws.
            get { throw new NotSupportedException(); }
        }

        public string Name
        {
            get { return "Sql Loader File Generation"; }
        }

        /// <summary>
        /// Starts empty for each instance and grows with every formatter event, holding the Keys
        /// files before the KeyDrvtnKeys files.
        /// </summary>
        private List<SqlLoaderFileCreationEventArgs > TasksCompleted { get; set; }
        public KeyCacheNormalizationFileCreationTask(KeyCacheNormalizationBulkLoaderActivityParameters parameters)
        {
            Parameters = parameters;
            DefaultActivityDateTime = Parameters.ActivityDateTime;
            TasksCompleted = new List<SqlLoaderFileCreationEventArgs>();
        }

        /// <summary>
        /// Subscribed to both formatters; it records the event args even when nobody listens to
        /// TaskProgress.
        /// </summary>
        public void ProgressTracker(SqlLoaderFileCreationEventArgs eventArgs)
        {
            TasksCompleted.Add(eventArgs);
            if (TaskProgress != null)
            {
                
                TaskProgress(new TaskProgessEventArgs()
                {
                    TaskName = Name,
                    ProgressMessage = eventArgs.FileGenerated
                });
                
            }
        }

        public bool Execute()
        {
            try
            {
                // Keys are generated first, then derived keys. If the first step throws, the
                // second never runs and FilesToBeLoaded is left unassigned.
                O0_GenerateKeysTableData();
                O1_GenerateKeyDrvtnKeysTableData();
                // Assigned only after both tables succeed. Activity must be set before Execute; if
                // it is null, the failure is logged and rethrown like any other error.
                Activity.FilesToBeLoaded = TasksCompleted;
            }
            catch (Exception ex)
            {
                // Opens the tracker file in append mode and builds the path with a backslash, so
                // earlier entries are kept.
                TextWriter writer = new StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
                writer.Write(string.Format("Task- {0} Progress [Error] : {1} - \n'{2}", this.Name, ex.Message, ex.StackTrace));
                writer.WriteLine();
                writer.Close();
                // The original exception is kept as the inner exception, so its message and stack
                // survive the rethrow.
                throw new Exception("Error in generating data file for tables; Loading Activity Aborted !!", ex);
            }

            return true;
        }

        private void O0_GenerateKeysTableData()
        {
            TableDataFormatter formatter = null;
            
            var tableFormatterParameters = new KeysTableFormatterParameters()
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = Parameters.DateFormat,
                DateTimeFormat = Parameters.DateTimeFormat,
                DatabaseName = Parameters.DatabaseName,
                StartingEndPointID = Parameters.StartingEndPointID,
                EndpointsCount = Parameters.EndpointsCount,
                FolderPath = Parameters.FolderPath,
                KekID = Parameters.KekID,
                KeyTypeIdForKeys = Parameters.KeyTypeIdForKeys,
                StartingSerialNumber = Parameters.StartingSerialNumber
            };
            
            formatter = new KeysTableDataFormatter(tableFormatterParameters);
            
            // The handler must be attached before GenerateLoaderFiles, or events raised during
            // generation would be missed.
            formatter.SqlLoaderFileCreation += ProgressTracker;
            formatter.GenerateLoaderFiles();
        }
        private void O1_GenerateKeyDrvtnKeysTableData()
        {
            TableDataFormatter formatter = null;

            // Same fields as the Keys parameters, except that the key type comes from
            // KeyTypeIdForKeyDrvntKey.
            var tableFormatterParameters = new KeyDrvtnKeysTableFormatterParameters()
            {
                ActivityDateTime = DefaultActivityDateTime,
                DateFormat = Parameters.DateFormat,
                DateTimeFormat = Parameters.DateTimeFormat,
                DatabaseName = Parameters.DatabaseName,
                StartingEndPointID = Parameters.StartingEndPointID,
                EndpointsCount = Parameters.EndpointsCount,
                FolderPath = Parameters.FolderPath,
                KekID = Parameters.KekID,
                KeyTypeIdForKeyDrvntKey = Parameters.KeyTypeIdForKeyDrvntKey,
                StartingSerialNumber = Parameters.StartingSerialNumber
            };

            formatter = new KeyDrvtnKeysTableDataFormatter(tableFormatterParameters);

            formatter.SqlLoaderFileCreation += ProgressTracker;
            formatter.GenerateLoaderFiles();
        }
    }
}
