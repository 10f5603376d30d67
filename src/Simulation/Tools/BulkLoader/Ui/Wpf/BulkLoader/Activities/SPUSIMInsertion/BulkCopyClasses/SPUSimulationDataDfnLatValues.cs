/*
 * Declares the buffered table for SPUSimulationDataDfnLatValues rows. There are seven columns
 * keyed by endpoint and data definition: the latest value and its date, an optional previous value
 * and interval count, and the simulator ID. Rows go through the base class's threshold-driven bulk
 * flush.
 */
using System;
using System.Data;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion.BulkCopyClasses
{
    public class SPUSimulationDataDfnLatValues : BulkCopyClassBase
    {
        // Must be in same order as the BULK copy members are set!!
        public enum Columns
        {
            /// <summary>
            /// Each member's value equals its column's index, e.g. Columns.latestValueDate is 3, so
            /// row[(int)Columns.latestValueDate] addresses the date column. Reordering either list
            /// breaks that match.
            /// </summary>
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
            // This column allows no null yet defaults to DBNull, so every row must set it or
            // adding the row throws. The same holds for dataDefinitionId, latestValueDate and
            // spuSimulatorId.
            DataColumn dataColumn = new DataColumn("endPointId", typeof(int));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("dataDefinitionId", typeof(int));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            // latestValue is the only column with a non-null default, 0, so it may be left unset.
            dataColumn = new DataColumn("latestValue", typeof(decimal));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = 0;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("latestValueDate", typeof(DateTime));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            // previousLatestValue and currentIntervalCount accept null and stay DBNull unless set.
            dataColumn = new DataColumn("previousLatestValue", typeof(int));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("currentIntervalCount", typeof(int));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("spuSimulatorId", typeof(int));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);
        }
    }
}
