using System;
using System.Data;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion.BulkCopyClasses
{
    /// <summary>
    /// This is the bulk-copy buffer for the latest value of each endpoint and data definition.
    /// </summary>
    public class SPUSimulationDataDfnLatValues : BulkCopyClassBase
    {
        // Must be in same order as the BULK copy members are set!!
        public enum Columns
        {
            endPointId,
            dataDefinitionId,
            latestValue,
            latestValueDate,
            previousLatestValue,
            currentIntervalCount,
            spuSimulatorId
        };

        public SPUSimulationDataDfnLatValues(string connStr, int flushRows)
            : base(connStr, flushRows)
        {
        }

        protected override void InitBulkCopyTable()
        {
            bulkCopyTable = new DataTable("SPUSimulationDataDfnLatValues");
            DataColumn dfnAddr = new DataColumn("endPointId", typeof(int));
            dfnAddr.AllowDBNull = false;
            // Required columns default to DBNull, so any row that does not set them is rejected
            // when it is added to the table.
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("dataDefinitionId", typeof(int));
            dfnAddr.AllowDBNull = false;
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("latestValue", typeof(decimal));
            dfnAddr.AllowDBNull = false;
            // latestValue defaults to 0, so rows may leave it unset.
            dfnAddr.DefaultValue = 0;
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("latestValueDate", typeof(DateTime));
            dfnAddr.AllowDBNull = false;
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);

            // Unlike latestValue, this column is int rather than decimal, so any value stored here
            // must be a whole number.
            dfnAddr = new DataColumn("previousLatestValue", typeof(int));
            dfnAddr.AllowDBNull = true;
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("currentIntervalCount", typeof(int));
            dfnAddr.AllowDBNull = true;
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("spuSimulatorId", typeof(int));
            dfnAddr.AllowDBNull = false;
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);
        }
    }
}
