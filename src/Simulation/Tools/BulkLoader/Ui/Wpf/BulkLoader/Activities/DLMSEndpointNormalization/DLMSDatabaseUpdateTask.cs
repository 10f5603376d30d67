/*
 * Adjusts the METER_SEQ and METERCONFIG_SEQ database sequences, through the AlterSequence helper,
 * against the Meter and meterConfig tables in the database reached by the given connection string.
 * In DLMS normalization it runs last, after the data files have been created and loaded.
 */
using System;
using PrireVik.AMI.Tools.BulkLoader;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.DLMSEndpointNormalization
{
    public class DLMSDatabaseUpdateTask : IBulkLoaderActivityTask
    {
        public event TaskProgressEventHandler TaskProgress;

        public string Name
        {
            get { return "Update Database"; }
        }

        public long ExpectedExecutionTime
        {
            get { throw new NotSupportedException(); }
        }

        protected string ConnectionString { get; private set; }

        public DLMSDatabaseUpdateTask(string connectionString)
        {
            ConnectionString = connectionString;
        }
        public bool Execute()
        {
            try
            {
                // The meter sequence is altered before the meter configuration one. Any exception
                // is rethrown unchanged, so the activity's Perform logs it to ProgressTracker.txt
                // and wraps it with the task and activity names.
                global::BulkLoader.ConfigIdentifier.AlterSequence("METER_SEQ", "MeterId", "Meter", 
                                                                    ConnectionString, false, 0);
                global::BulkLoader.ConfigIdentifier.AlterSequence("METERCONFIG_SEQ", "meterConfigId", "meterConfig",
                                                                    ConnectionString, false, 0);
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }
    }
}
