/*
 * Holds the two row counts and a connection string. When executed, it makes two AlterSequence
 * calls: the endpoint sequence first, then the collector sequence.
 */
using System;
using PrireVik.AMI.Tools.BulkLoader;
using System.Collections.Generic;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M
{
    public class M2MDatabaseUpdateTaskParameters
    {
        /// <summary>
        /// Set from the activity's EndpointsCount.
        /// </summary>
        public int MeterCount { get; set; }

        /// <summary>
        /// Set from the inclusive collector id range, so it equals max - min + 1.
        /// </summary>
        public int CollectorCount { get; set; }
    }
    public class M2MDatabaseUpdateTask : IBulkLoaderActivityTask
    {
        public event TaskProgressEventHandler TaskProgress;

        public string Name
        {
            get { return "Update Database"; }
        }

        public long ExpectedExecutionTime
        {
            // Callers must not read this property, because any read throws.
            get { throw new NotSupportedException(); }
        }


        protected string ConnectionString { get; private set; }

        protected M2MDatabaseUpdateTaskParameters Parameters { get; private set; }

        private Dictionary<string, long> lastSequenceValuesDict = new Dictionary<string, long>();

        public M2MDatabaseUpdateTask(string connectionString, M2MDatabaseUpdateTaskParameters parameters)
        {
            ConnectionString = connectionString;
            Parameters = parameters;
        }


        /// <summary>
        /// Moves both sequences on by the number of rows loaded directly, so later inserts through
        /// the sequences do not collide with bulk-loaded ids. A failure aborts the activity.
        /// </summary>
        public bool Execute()
        {
            try
            {
                global::BulkLoader.ConfigIdentifier.AlterSequence("ENDPOINTS_ENDPOINTID_SEQ", ConnectionString, Parameters.MeterCount, false, 0);

                // Runs only after the endpoint sequence call has returned without throwing.
                global::BulkLoader.ConfigIdentifier.AlterSequence("COLLECTORS_COLLECTORID_SEQ", ConnectionString, Parameters.CollectorCount, false, 0);
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }



    }
}
