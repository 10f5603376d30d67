/*
 * Writes a SQL script that deletes the rows a bulk load created for a contiguous block of
 * endpoints, meters, events and collectors. Execute calls GenerateCleanupScripts, which builds the
 * statements from the id and serial ranges held in Parameters and writes them to a .sql file in
 * Parameters.FolderPath. Any exception is appended to ProgressTracker.txt in the same folder
 * instead of propagating to the caller.
 */
using System;
using System.IO;
using System.Text;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    public class CleanupScriptsGenerationTask : IBulkLoaderActivityTask
    {
        /// <summary>
        /// Event to report generation progress
        /// </summary>
        public event TaskProgressEventHandler TaskProgress;
        /// <summary>
        /// Set once by the constructor; it supplies every id range, count and folder path the
        /// script uses.
        /// </summary>
        private EndpointNormalizationBulkLoaderActivityParameters Parameters { get; set; }

        /// <summary>
        /// Returns the name of the task
        /// </summary>
        public string Name
        {
            get
            {
                return "Cleanup Scripts Generation";
            }
        }

        /// <summary>
        /// Returns the expected execution time for the task. Not supported.
        /// </summary>
        public long ExpectedExecutionTime
        {
            get
            {
                // Any read of this property throws, so callers must not rely on it.
                throw new NotSupportedException();
            }
        }

        public CleanupScriptsGenerationTask(EndpointNormalizationBulkLoaderActivityParameters parameters)
        {
            Parameters = parameters;
        }

        /// <summary>
        /// Returns true on both paths, so the result does not show whether the script was written;
        /// a failure appears only as an entry in ProgressTracker.txt.
        /// </summary>
        public bool Execute()
        {
            try
            {
                GenerateCleanupScripts();
            }
            catch (Exception ex)
            {
                // The second StreamWriter argument opens the tracker in append mode, so earlier
                // entries are kept; the entry records the exception message and stack trace.
                TextWriter progressReport = new StreamWriter(Parameters.FolderPath + @"\ProgressTracker.txt", true);
                progressReport.Write(string.Format("Task- {0} Progress [Error] : {1} - \n'{2}", "Cleaning ", ex.Message, ex.StackTrace));
                progressReport.WriteLine();
                progressReport.Close();
                return true;
            }
            return true;
        }

        private void GenerateCleanupScripts()
        {
            StringBuilder sb = new StringBuilder();
            // Ranges are inclusive because SQL BETWEEN includes both ends: with StartingEndPointID
            // 1000 and EndpointsCount 5, ids run from 1000 to 1004. With a count of 0 the upper
            // bound falls below the lower one, and BETWEEN matches nothing.
            int fromEndpointId = Parameters.StartingEndPointID;
            int toEndpointId = Parameters.StartingEndPointID + (Parameters.EndpointsCount - 1);
            // Event ids are counted as two per endpoint above MinimumEventID: with MinimumEventID
            // 200 and 5 endpoints, the range is 201 to 210.
            sb.AppendFormat("delete from eventlog where eventlogid between {0} and {1};", Parameters.MinimumEventID + 1, Parameters.MinimumEventID + (Parameters.EndpointsCount * 2));
            sb.AppendLine();
            sb.AppendFormat("delete from intervaldatalatestvalues where endpointid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            sb.AppendFormat("delete from meterproperties where endpointid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            sb.AppendFormat("delete from rfendpointproperties where endpointid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            sb.AppendFormat("delete from endpointdeploymentstatistics where endpointid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            sb.AppendFormat("delete from endpointgroupassoc where endpointid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            sb.AppendFormat("delete from endpointmeterconfiguration where endpointid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            sb.AppendFormat("delete from endpointproperties where endpointid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            sb.AppendFormat("delete from rssdevices where endpointid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            sb.AppendFormat("delete from RFEndpointLatestValues where endpointid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            sb.AppendFormat("delete from edptscrty where endpointid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            // The key generation and route BID rows are keyed by the meters' serial numbers.
            sb.AppendFormat("delete from edptkeygen where serialnumber between {0} and {1};", Parameters.StartingSerialNumber, Parameters.StartingSerialNumber + (Parameters.EndpointsCount - 1));
            sb.AppendLine();
            sb.AppendFormat("delete from routebids where serialnumber between {0} and {1};", Parameters.StartingSerialNumber, Parameters.StartingSerialNumber + (Parameters.EndpointsCount - 1));
            sb.AppendLine();
            // The endpoints rows are deleted only after every other table above that is keyed by
            // the same endpoint ids.
            sb.AppendFormat("delete from endpoints where endpointid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            // Meter ids are bounded by the same range as the endpoint ids.
            sb.AppendFormat("delete from meters where meterid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            // Collector ids come from an explicit minimum and maximum rather than from the
            // endpoint count, and the collectors rows are deleted after rfcollectors and the
            // status history.
            sb.AppendFormat("delete from rfcollectors where collectorid between {0} and {1};", Parameters.MinimumCollectorID, Parameters.MaximumCollectorID);
            sb.AppendLine();
            sb.AppendFormat("delete from collectorstatuscodehistory where collectorid between {0} and {1};", Parameters.MinimumCollectorID, Parameters.MaximumCollectorID);
            sb.AppendLine();
            sb.AppendFormat("delete from collectors where collectorid between {0} and {1};", Parameters.MinimumCollectorID, Parameters.MaximumCollectorID);
            sb.AppendLine();
            // A single commit closes the script, with no line break after it.
            sb.AppendFormat("commit;");

            // The file name carries the endpoint range, for example DeleteScripts_1000_1004.sql.
            // Because this StreamWriter has no append flag, it overwrites an existing file of that
            // name.
            TextWriter cleanTW = new StreamWriter(Path.Combine(Parameters.FolderPath, string.Format("DeleteScripts_{0}_{1}.sql", Parameters.StartingEndPointID, Parameters.StartingEndPointID + (Parameters.EndpointsCount - 1))));
            cleanTW.Write(sb.ToString());
            cleanTW.Close();
        }
    }
}
