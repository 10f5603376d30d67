/*
 * Writes a SQL script that deletes rows in ID ranges taken from the parameters, and saves it in
 * Parameters.FolderPath under a name built from the collector ID range. GenerateCleanupScripts
 * derives three inclusive ranges: two endpoint IDs per collector, one event ID per collector and
 * one ID per collector. It appends one delete per table in a fixed order, ends with commit and
 * writes the text in one go. Execute wraps any failure in an Exception whose message reports the
 * abort, keeping the original as InnerException.
 */
using System;
using System.Dynamic;
using System.Text;
using System.IO;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormailzation
{
    public class CleanupScriptsGenerationTask : IBulkLoaderActivityTask
    {
        public event TaskProgressEventHandler TaskProgress;

        public string Name
        {
            get
            {
                return "Cleanup Scripts Generation";
            }
        }

        public long ExpectedExecutionTime
        {
            get
            {
                return 0;
            }
        }

        private FanDeviceNormalizationBulkLoaderActivityParameters Parameters { get; set; }

        public CleanupScriptsGenerationTask(FanDeviceNormalizationBulkLoaderActivityParameters parameters)
        {
            this.Parameters = parameters;
        }

        /// <summary>
        /// Returns true once the script is written; a failure aborts the activity.
        /// </summary>
        public bool Execute()
        {
            // Any exception, including an I/O error while writing the file, is rethrown with the
            // abort message. The caller therefore sees one error type, with the cause kept inside.
            try
            {
                GenerateCleanupScripts();
            }
            catch (Exception ex)
            {
                string strResult = "Error in generating the Clean up scripts; Loading Activity Aborted !!";
                throw new Exception(strResult, ex);
            }

            return true;
        }

        private void GenerateCleanupScripts()
        {
            System.Text.StringBuilder sb = new StringBuilder();

            int startingCollectorApplicationEndpointID = Parameters.StartingEndPointID;
            // The endpoint range holds two IDs per collector: StartingEndPointID 1000 with 5
            // collectors gives 1000 to 1009. With zero collectors the end falls below the start,
            // and BETWEEN then matches no rows.
            int endingCollectorApplicationEndpointID = Parameters.StartingEndPointID + Parameters.NumberOfCollectors * 2 - 1;

            sb.AppendFormat("delete from endpointdeploymentstatistics where endpointid between {0} and {1};",
                startingCollectorApplicationEndpointID, endingCollectorApplicationEndpointID);
            sb.AppendLine();
            sb.AppendFormat("delete from endpointgroupassoc where endpointid between {0} and {1};",
                startingCollectorApplicationEndpointID, endingCollectorApplicationEndpointID);
            sb.AppendLine();
            // Event IDs span one per collector, from StartingEventID to StartingEventID +
            // NumberOfCollectors - 1, unlike the endpoint range above.
            sb.AppendFormat("delete from eventlog where eventlogid between {0} and {1};", Parameters.StartingEventID,
                Parameters.StartingEventID + Parameters.NumberOfCollectors - 1);
            sb.AppendLine();
            sb.AppendFormat("delete from rfendpointproperties where endpointid between {0} and {1};",
                startingCollectorApplicationEndpointID, endingCollectorApplicationEndpointID);
            sb.AppendLine();
            sb.AppendFormat("delete from edptscrty where endpointid between {0} and {1};",
                startingCollectorApplicationEndpointID, endingCollectorApplicationEndpointID);
            sb.AppendLine();
            sb.AppendFormat("delete from endpointproperties where endpointid between {0} and {1};",
                startingCollectorApplicationEndpointID, endingCollectorApplicationEndpointID);
            sb.AppendLine();
            sb.AppendFormat("delete from RFEndpointLatestValues where endpointid between {0} and {1};",
                startingCollectorApplicationEndpointID, endingCollectorApplicationEndpointID);
            sb.AppendLine();
            // The statements run top to bottom in the order written, so tables keyed by endpoint
            // ID are cleared before endpoints itself. The three collector tables come last,
            // followed by a single commit.
            sb.AppendFormat("delete from endpoints where endpointid between {0} and {1};",
                startingCollectorApplicationEndpointID, endingCollectorApplicationEndpointID);
            sb.AppendLine();
            sb.AppendFormat("delete from meters where meterid between {0} and {1};",
                startingCollectorApplicationEndpointID, endingCollectorApplicationEndpointID);
            sb.AppendLine();
            sb.AppendFormat("delete from rfcollectors where collectorid between {0} and {1};",
                Parameters.StartingCollectorID, Parameters.StartingCollectorID + Parameters.NumberOfCollectors - 1);
            sb.AppendLine();
            sb.AppendFormat("delete from collectorstatuscodehistory where collectorid between {0} and {1};",
                Parameters.StartingCollectorID, Parameters.StartingCollectorID + Parameters.NumberOfCollectors - 1);
            sb.AppendLine();
            sb.AppendFormat("delete from collectors where collectorid between {0} and {1};",
                Parameters.StartingCollectorID, Parameters.StartingCollectorID + Parameters.NumberOfCollectors - 1);
            sb.AppendLine();
                                                                        
            sb.AppendFormat("commit;");

            // A StreamWriter opened on a path overwrites any existing file of that name, so
            // rerunning for the same collector range replaces the script. The name ends with the
            // last collector ID, StartingCollectorID + NumberOfCollectors - 1.
            TextWriter tw = new StreamWriter(Path.Combine(Parameters.FolderPath,
                String.Format("DeleteScripts_ForFanDevices_{0}_{1}.sql", Parameters.StartingCollectorID,
                              Parameters.StartingCollectorID + Parameters.NumberOfCollectors - 1)));
            tw.Write(sb.ToString());
            tw.Close();
        }
    }
}
