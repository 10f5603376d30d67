/*
 * Calls ConfigIdentifier.AlterSequence on the endpoint and collector ID sequences, with amounts
 * derived from the meter and collector counts in SBSDatabaseUpdateTaskParameters.
 */
using System;

using System.Collections.Generic;




using BulkLoader;



namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS
{
    public class SBSDatabaseUpdateTaskParameters
    {
        public int MeterCount
        {
            get;
            set;
        }

        public int CollectorCount
        {
            get;
            set;
        }
    }

    public class SBSDatabaseUpdateTask : AMI.Tools.BulkLoader.IBulkLoaderActivityTask
    {
        AMI.Tools.BulkLoader.TaskProgressEventHandler TaskProgressEvent;

        Dictionary<string, long> lastSequenceValuesDict = new Dictionary<string, long>();

        public string Name
        {
            get { return "Update Database"; }
        }

        public long ExpectedExecutionTime
        {
            get { return 0; }
        }

        protected string ConnectionString
        {
            get;
            private set;
        }

        protected SBSDatabaseUpdateTaskParameters Parameters
        {
            get;
            private set;
        }

        public SBSDatabaseUpdateTask(string connectionString, SBSDatabaseUpdateTaskParameters parameters
            )
        {
            ConnectionString = connectionString;
            Parameters = parameters;
        }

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

        public bool Execute()
        {
            try
            {
                // The endpoint amount is the meter count plus two per collector, so 1000 meters
                // and 10 collectors give 1020.
                global::BulkLoader.ConfigIdentifier.AlterSequence("ENDPOINTS_ENDPOINTID_SEQ", ConnectionString, Parameters.MeterCount + 2 * Parameters.CollectorCount, false, 0);
                // Runs only if the endpoint call succeeded; a failure there leaves this sequence
                // untouched.
                global::BulkLoader.ConfigIdentifier.AlterSequence("COLLECTORS_COLLECTORID_SEQ", ConnectionString, Parameters.CollectorCount, false, 0);
            }
            catch (System.Exception ex)
            {
                string sqlAlterSequenceMsg = "Error in Updating Sequences";
                // A failure from either call is rethrown with this message, with the original
                // exception as InnerException.
                throw new System.Exception(sqlAlterSequenceMsg, ex);
            }
            return true;
        }

    }
}
