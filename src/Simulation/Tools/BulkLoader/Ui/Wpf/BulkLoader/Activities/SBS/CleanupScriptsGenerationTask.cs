/*
 * Writes a SQL script that deletes the endpoint and collector ID ranges given by the SBS
 * parameters. It also deletes the collectors' IP address allocations and ends with a commit.
 * Execute runs the generation and rethrows any failure inside an exception whose message says the
 * loading activity is aborted. The script goes into Parameters.FolderPath, and its file name uses
 * the meters' endpoint ID range.
 */
using System;


using System.Linq;

using System.Text;


using System.IO;



namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS
{
    class CleanupScriptsGenerationTask : AMI.Tools.BulkLoader.IBulkLoaderActivityTask
    {
        AMI.Tools.BulkLoader.TaskProgressEventHandler TaskProgressEvent;

        public event AMI.Tools.BulkLoader.TaskProgressEventHandler TaskProgress
        {
            add
            {
                TaskProgressEvent += value;
            }
            remove
            {
                TaskProgressEvent -= value;
            }
        }

        public string Name
        {
            get { return "Cleanup Scripts Generation"; }
        }

        public long ExpectedExecutionTime
        {
            get { return 0; }
        }


        SBSEndpointsBulkLoaderActivityParameters Parameters { get; set; }

        /// <summary>
        /// CleanupScriptsGenerationTask constructor
        /// </summary>
        public CleanupScriptsGenerationTask(SBSEndpointsBulkLoaderActivityParameters parameters)
        {
            Parameters = parameters;
        }

        /// <summary>
        /// Generate the Cleanup scripts
        /// </summary>
        public bool Execute()
        {
            try
            {
                GenerateCleanupScripts();
            }
            catch (Exception ex)
            {
                string msg = "Error in generating the Clean up scripts; Loading Activity Aborted !!";
                // The original exception is kept as InnerException.
                throw new Exception(msg, ex);
            }

            return true;
        }


        private void GenerateCleanupScripts()
        {
            StringBuilder sql = new StringBuilder();

            // The FAN device endpoints come first, right before the meters' range.
            int startEPID = Parameters.StartingFanDeviceEndPointID;
            // Inclusive end of the meters' range: StartingEndPointID 1000 and EndpointsCount 500
            // give 1499. SQL BETWEEN includes both ends.
            int endEPID = Parameters.StartingEndPointID + Parameters.EndpointsCount - 1;

            //Generate the Endpoints Table Sql
            sql.AppendFormat("delete from Endpoints where endpointid between {0} and {1};", startEPID, endEPID);
            // AppendLine puts each statement on its own line; the final commit gets no line break.
            sql.AppendLine();

            //Generate the Delete Collectors script
            sql.AppendFormat("delete from Collectors where collectorid between {0} and {1};", Parameters.MinimumCollectorID, Parameters.MaximumCollectorID);
            sql.AppendLine();

            // The collectors' IP address allocations are keyed by the collector ID.
            sql.AppendFormat("delete from Collectoripaddressalloc where collectoripaddressallocid between {0} and {1};", Parameters.MinimumCollectorID, Parameters.MaximumCollectorID);
            sql.AppendLine();

            //Generate the Commit SQL
            sql.AppendFormat("commit;");

            // StreamWriter replaces any existing file of that name. With the numbers above, the
            // file is DeleteScripts_1000_1499.sql, although the endpoint delete starts at
            // StartingFanDeviceEndPointID.
            TextWriter writer = new StreamWriter(Path.Combine(Parameters.FolderPath, string.Format("DeleteScripts_{0}_{1}.sql",
                Parameters.StartingEndPointID, Parameters.StartingEndPointID + Parameters.EndpointsCount - 1)));
            writer.Write(sql.ToString());
            writer.Close();
        }
    }
}
