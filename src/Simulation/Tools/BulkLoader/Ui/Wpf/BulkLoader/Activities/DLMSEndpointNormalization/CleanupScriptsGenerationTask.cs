/*
 * Writes a SQL script that deletes the meter and meter configuration rows for the endpoint ID
 * range in the DLMS normalization parameters, and saves it in the parameters' folder under a name
 * that carries that range. Execute runs this generation and, on any exception, appends the error
 * message and stack trace to ProgressTracker.txt in the same folder rather than letting the
 * exception reach the activity, then reports success.
 */
using System;
using System.IO;
using System.Text;
using PrireVik.AMI.Tools.BulkLoader;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.DLMSEndpointNormalization
{
    class CleanupScriptsGenerationTask : IBulkLoaderActivityTask
    {
        public event TaskProgressEventHandler TaskProgress;
        DLMSNormalizationActivityParameters Parameters { get; set; }

        public CleanupScriptsGenerationTask(DLMSNormalizationActivityParameters parameters)
        {
            Parameters = parameters;
        }
        public string Name
        {
            get { return "Cleanup Scripts Generation"; }
        }

        public long ExpectedExecutionTime
        {
            get { throw new System.NotSupportedException(); }
        }

        /// <summary>
        /// Returns true even when generation failed, so the activity's Perform moves on to the next
        /// task and the failure shows only in ProgressTracker.txt.
        /// </summary>
        public bool Execute()
        {
            try
            {
                GenerateCleanupScripts();
            }
            catch (Exception e)
            {
                TextWriter tw = new StreamWriter(Parameters.FolderPath + @"\ProgressTracker.txt", true);

                //write a line of text to the file
                tw.Write(string.Format("Task- {0} Progress [Error] : {1} - \n'{2}", Name, e.Message, e.StackTrace));
                tw.WriteLine();
                tw.Close();
            }
            return true;
        }

        private void GenerateCleanupScripts()
        {
            StringBuilder _deleteScript = new StringBuilder();
            int endPointIdStart = Parameters.StartingEndPointID;
            // The range is inclusive: StartingEndPointID 1000 with EndpointsCount 50 gives 1000 to
            // 1049. A count of zero puts the end one below the start, so both deletes match no
            // rows.
            int endPointIdEnd = Parameters.StartingEndPointID + Parameters.EndpointsCount - 1;

            // Both tables are deleted over the meters' range: meter IDs are the endpoint IDs, and
            // each meter configuration names its meter.
            _deleteScript.AppendFormat("delete from meter where meterid between {0} and {1};",
                                            endPointIdStart, endPointIdEnd);
            _deleteScript.AppendLine();
            _deleteScript.AppendFormat("delete from meterconfig where meterid between {0} and {1};",
                                       endPointIdStart, endPointIdEnd);
            _deleteScript.AppendLine();
            _deleteScript.AppendFormat("commit;");
            // The file name repeats the same range, for example DeleteScripts_1000_1049.sql, and
            // an existing file with that name is overwritten.
            TextWriter _tw = new StreamWriter (Path.Combine(Parameters.FolderPath, string.Format("DeleteScripts_{0}_{1}.sql", Parameters.StartingEndPointID,
                                                                                                                                     Parameters.StartingEndPointID + Parameters.EndpointsCount - 1)));
            //Write the content
            _tw.Write(_deleteScript.ToString());
            _tw.Close();
        }
    }
}
