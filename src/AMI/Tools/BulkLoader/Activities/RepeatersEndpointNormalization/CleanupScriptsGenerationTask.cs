/*
 * Builds a SQL text script that deletes the rows a repeaters normalization run inserted, and
 * writes it to a .sql file in the parameters' folder. Execute is the task entry point: it calls
 * GenerateCleanupScripts and returns true, and any exception from building or writing the file
 * reaches the caller. The ID ranges come entirely from the shared parameters object, whose
 * FolderPath the owning activity has already pointed at its Repeaters subfolder.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;



namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    public class CleanupScriptsGenerationTask : IBulkLoaderActivityTask
    {
        public event TaskProgressEventHandler TaskProgress;

        public string Name
        {
            get { return "Cleanup Scripts Generation"; }
        }

        public long ExpectedExecutionTime
        {
            get { return 0; }
        }

        RepeatersNormalizationBulkLoaderActivityParameters Parameters
        {
            get;
            set;
        }

        public CleanupScriptsGenerationTask(RepeatersNormalizationBulkLoaderActivityParameters parameters)
        {
            this.Parameters = parameters;
        }

        public bool Execute()
        {
            try
            {
                GenerateCleanupScripts();              

            }
            catch (Exception)
            {
                throw;
            }

            return true;            
        }

        private void GenerateCleanupScripts()
        {
            StringBuilder sb = new StringBuilder();
            int StartEndpointID = Parameters.StartingEndPointID;            
            // This is the inclusive upper bound. With StartingEndPointID 5000 and EndpointsCount
            // 50 it is 5049, so BETWEEN 5000 AND 5049 covers exactly 50 IDs. A count of 0 gives
            // 4999, which matches no rows.
            int EndEndPointID = (Parameters.StartingEndPointID + Parameters.EndpointsCount - 1);

            // Two event IDs per endpoint are covered above MinimumEventID. With MinimumEventID
            // 1000 and EndpointsCount 50 the range is 1001 to 1100.
            sb.AppendFormat("delete from eventlog where eventlogid between {0} and {1};", Parameters.MinimumEventID + 1, Parameters.MinimumEventID + (Parameters.EndpointsCount * 2));
            sb.AppendLine();
            sb.AppendFormat("delete from rfendpointproperties where endpointid between {0} and {1};", StartEndpointID, EndEndPointID);
            sb.AppendLine();
            sb.AppendFormat("delete from endpointdeploymentstatistics where endpointid between {0} and {1};", StartEndpointID, EndEndPointID);
            sb.AppendLine();       
            sb.AppendFormat("delete from endpointgroupassoc where endpointid between {0} and {1};", StartEndpointID, EndEndPointID);
            sb.AppendLine();
            sb.AppendFormat("delete from edptscrty where endpointid between {0} and {1};", StartEndpointID, EndEndPointID);
            sb.AppendLine();            
            sb.AppendFormat("delete from endpoints where endpointid between {0} and {1};", StartEndpointID, EndEndPointID);
            sb.AppendLine();   
            // Meters are removed with the same ID range as the endpoints.
            sb.AppendFormat("delete from meters where meterid between {0} and {1};", StartEndpointID, EndEndPointID);
            sb.AppendLine();
            // The script ends with a commit, so the deletes above are committed once the script
            // has run.
            sb.AppendFormat("commit;");

            // The name carries the same inclusive range, for example DeleteScripts_5000_5049.sql.
            // An existing file with that name is overwritten.
            TextWriter tw = new StreamWriter(Path.Combine(Parameters.FolderPath, String.Format("DeleteScripts_{0}_{1}.sql", Parameters.StartingEndPointID, Parameters.StartingEndPointID + Parameters.EndpointsCount - 1)));
            tw.Write(sb.ToString());
            tw.Close();

        }
    }
}
