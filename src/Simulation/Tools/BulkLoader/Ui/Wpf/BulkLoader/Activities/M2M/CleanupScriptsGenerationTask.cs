/*
 * Writes a SQL script that deletes the rows covered by this activity's id ranges and then commits.
 * It deletes EDPTNTWRKSTATS rows and then Endpoints rows across the endpoint id range, followed by
 * Collectors rows across the collector id range. The script is built in memory and written to
 * DeleteScripts_<first>_<last>.sql in the activity folder. Any existing file with that name is
 * overwritten, because the writer is not opened in append mode.
 */
using System;
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;
using System.IO;
using System.Text;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M
{
    class CleanupScriptsGenerationTask : IBulkLoaderActivityTask
    {

        public event TaskProgressEventHandler TaskProgress;

        public string Name
        {
            get { return "Cleanup Scripts Generation"; }
        }

        public long ExpectedExecutionTime
        {
            get { throw new NotSupportedException(); }
        }
        private M2MEndpointsBulkLoaderActivityParameters Parameters { get; set; }

        public CleanupScriptsGenerationTask(M2MEndpointsBulkLoaderActivityParameters parameters)
        {
            Parameters = parameters;
        }

        /// <summary>
        /// A delete script that fails to write aborts the activity.
        /// </summary>
        public bool Execute()
        {
            try
            {

                GenerateCleanupScripts();
            }
            catch (Exception)
            {
                // Rethrows unchanged, keeping the original stack trace. Nothing is logged here.
                throw;
            }


            return true;
        }
        void GenerateCleanupScripts()
        {
            StringBuilder scripters = new StringBuilder();
            int tempEndpointIDstart = Parameters.StartingEndPointID;
            // The range is inclusive: start 1000 with count 500 gives 1999. A count of 0 puts the
            // end below the start, so BETWEEN matches no rows.
            int tempEndpointIDend = Parameters.StartingEndPointID + Parameters.EndpointsCount - 1;

            int tempCollectorIDstart = Parameters.MinimumCollectorID;
            // The collector bounds are used as given and are inclusive, just like the endpoint
            // bounds.
            int tempCollectorIDend = Parameters.MaximumCollectorID;

            scripters.AppendFormat("delete from EDPTNTWRKSTATS where endpointid between {0} and {1};", tempEndpointIDstart, tempEndpointIDend);
            scripters.AppendLine();
            scripters.AppendFormat("delete from Endpoints where endpointid between {0} and {1};", tempEndpointIDstart, tempEndpointIDend);
            scripters.AppendLine();

            scripters.AppendFormat("delete from Collectors where collectorid between {0} and {1};", tempCollectorIDstart, tempCollectorIDend);
            scripters.AppendLine();



            scripters.AppendFormat("commit;");



            using TextWriter tw = new StreamWriter(Path.Combine(Parameters.FolderPath, string.Format("DeleteScripts_{0}_{1}.sql", Parameters.StartingEndPointID, Parameters.StartingEndPointID + Parameters.EndpointsCount - 1)));
            // The file name repeats the inclusive endpoint range computed above.
            tw.Write(scripters.ToString());
            tw.Close();
        }
    }
}
