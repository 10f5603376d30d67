/*
 * Builds a script with two DELETE statements over the inclusive endpoint range, followed by a
 * commit. It writes the script into the activity folder under a file name that carries the range,
 * then raises TaskProgress once and reports success.
 */
using System;
using System.IO;
using System.Text;
using PrireVik.AMI.Tools.BulkLoader;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration
{
    /// <summary>
    /// Writes a SQL script that deletes the interval data and latest values loaded for the
    /// endpoint range, so a test load can be removed again.
    /// </summary>
    public class CleanupScriptsGenerationTask : IBulkLoaderActivityTask
    {
        public event TaskProgressEventHandler TaskProgress;

        private IntervalDataGenerationBulkLoaderActivityParameters Parameters { get; set; }

        public string Name
        {
            get { return "Cleanup Scripts Generation"; }
        }

        public long ExpectedExecutionTime
        {
            get { throw new NotSupportedException(); }
        }

        public CleanupScriptsGenerationTask(IntervalDataGenerationBulkLoaderActivityParameters parameters)
        {
            Parameters = parameters;
        }

        public bool Execute()
        {
            int fromEndpointId = Parameters.StartingEndpointID;
            // The range is inclusive. For example, a start of 100 and a count of 50 give 100 to
            // 149. A count of 0 puts the end below the start, so BETWEEN matches no rows.
            int toEndpointId = Parameters.StartingEndpointID + Parameters.EndpointsCount - 1;

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("delete from intervaldata where endpointid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            sb.AppendFormat("delete from intervaldatalatestvalues where endpointid between {0} and {1};", fromEndpointId, toEndpointId);
            sb.AppendLine();
            sb.Append("commit;");

            // A second run over the same range produces the same file name, and StreamWriter
            // overwrites that file.
            TextWriter writer = new StreamWriter(Path.Combine(Parameters.FolderPath, string.Format("DeleteScripts_IntervalData_{0}_{1}.sql", fromEndpointId, toEndpointId)));
            writer.Write(sb.ToString());
            writer.Close();

            // The event is raised only when a handler is subscribed.
            if (TaskProgress != null)
            {
                TaskProgress(new TaskProgessEventArgs { TaskName = Name, ProgressMessage = "Cleanup scripts generated" });
            }
            return true;
        }
    }
}
