/*
 * Declares the buffered table for SPUSimulationEndPtAllocation rows. Each row ties an endpoint to
 * a simulator, with channel, phase, packet and state fields, plus optional configuration, type,
 * meter and firmware details. Only endpointAllocationId, endPointId and spuSimulatorId must be set
 * by the caller; every other column has a default or accepts null. Flushing is inherited from
 * BulkCopyClassBase.
 */
using System;
using System.Data;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion.BulkCopyClasses
{
    public class SPUSimulationEndPtAllocation : BulkCopyClassBase
    {
        //Must be in same order as the BULK copy members are set!!
        public enum Columns
        {
            /// <summary>
            /// Enum values 0 to 12 follow the order in which InitBulkCopyTable adds the columns, so
            /// Columns.spuSimulatorId, which is 7, indexes the spuSimulatorId column.
            /// </summary>
            endpointAllocationId,
            endPointId,
            channel,
            phase,
            lastPacketEndDate,
            packetNumSinceReset,
            chState,
            spuSimulatorId,
            noiseOnly,
            configurationGroupId,
            endPointTypeId,
            meterId,
            firmwareVersion
        };

        public SPUSimulationEndPtAllocation(string connStr, int flushRows)
            : base(connStr, flushRows)
        {
        }

        protected override void InitBulkCopyTable()
        {
            // The table name also serves as the destination name that Flush passes to
            // BulkCopyFactory.
            bulkCopyTable = new DataTable("SPUSimulationEndPtAllocation");
            // This column is required: it allows no null and has no usable default, so a row
            // without it is rejected when added.
            DataColumn dataColumn = new DataColumn("endpointAllocationId", typeof(int));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("endPointId", typeof(int));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            // channel, phase, packetNumSinceReset, chState and noiseOnly get defaults of 0, 'A',
            // 0, 'P' and false, so new rows need not set them.
            dataColumn = new DataColumn("channel", typeof(int));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = 0;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("phase", typeof(char));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = 'A';
            bulkCopyTable.Columns.Add(dataColumn);

            // lastPacketEndDate accepts null and keeps DBNull on rows that leave it unset.
            dataColumn = new DataColumn("lastPacketEndDate", typeof(DateTime));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("packetNumSinceReset", typeof(int));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = 0;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("chState", typeof(char));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = 'P';
            bulkCopyTable.Columns.Add(dataColumn);

            // spuSimulatorId is the third required column, along with endpointAllocationId and
            // endPointId.
            dataColumn = new DataColumn("spuSimulatorId", typeof(int));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("noiseOnly", typeof(Boolean));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = false;
            bulkCopyTable.Columns.Add(dataColumn);

            // The last four columns accept null and stay DBNull unless set.
            dataColumn = new DataColumn("configurationGroupId", typeof(int));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("endPointTypeId", typeof(int));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("meterId", typeof(int));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("firmwareVersion", typeof(string));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);
        }
    }
}
