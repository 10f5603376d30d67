using System;
using System.Data;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion.BulkCopyClasses
{
    /// <summary>
    /// This is the bulk-copy buffer for how endpoints are allocated to simulators.
    /// </summary>
    public class SPUSimulationEndPtAllocation : BulkCopyClassBase
    {
        //Must be in same order as the BULK copy members are set!!
        public enum Columns
        {
            /// <summary>
            /// Thirteen entries must line up by position with the thirteen columns added in
            /// InitBulkCopyTable. A missing or extra entry shifts every later index.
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
            bulkCopyTable = new DataTable("SPUSimulationEndPtAllocation");
            DataColumn dfnAddr = new DataColumn("endpointAllocationId", typeof(int));
            dfnAddr.AllowDBNull = false;
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("endPointId", typeof(int));
            dfnAddr.AllowDBNull = false;
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("channel", typeof(int));
            dfnAddr.AllowDBNull = false;
            // Non-null columns with real defaults (channel 0, phase 'A', packet count 0, state
            // 'P', noiseOnly false) can be left unset. Non-null columns that default to DBNull
            // cannot.
            dfnAddr.DefaultValue = 0;
            bulkCopyTable.Columns.Add(dfnAddr);

            // char columns hold exactly one character. Longer codes would need a string column.
            dfnAddr = new DataColumn("phase", typeof(char));
            dfnAddr.AllowDBNull = false;
            dfnAddr.DefaultValue = 'A';
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("lastPacketEndDate", typeof(DateTime));
            dfnAddr.AllowDBNull = true;
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("packetNumSinceReset", typeof(int));
            dfnAddr.AllowDBNull = false;
            dfnAddr.DefaultValue = 0;
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("chState", typeof(char));
            dfnAddr.AllowDBNull = false;
            dfnAddr.DefaultValue = 'P';
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("spuSimulatorId", typeof(int));
            dfnAddr.AllowDBNull = false;
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("noiseOnly", typeof(Boolean));
            dfnAddr.AllowDBNull = false;
            dfnAddr.DefaultValue = false;
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("configurationGroupId", typeof(int));
            dfnAddr.AllowDBNull = true;
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("endPointTypeId", typeof(int));
            dfnAddr.AllowDBNull = true;
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);

            dfnAddr = new DataColumn("meterId", typeof(int));
            dfnAddr.AllowDBNull = true;
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);

            // Only firmwareVersion is a string column. It may be left null.
            dfnAddr = new DataColumn("firmwareVersion", typeof(string));
            dfnAddr.AllowDBNull = true;
            dfnAddr.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dfnAddr);
        }
    }
}
