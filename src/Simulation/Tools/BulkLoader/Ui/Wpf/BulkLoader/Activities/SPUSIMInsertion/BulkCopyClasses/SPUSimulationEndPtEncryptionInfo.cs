/*
 * Declares the buffered table for SPUSimulationEndPtEncryptionInfo rows, one per endpoint, holding
 * its encryption and decryption key settings. endPointId is the only column a caller must set. The
 * mode and both key types have defaults, and the rest accept null. Rows are committed through the
 * inherited threshold flush.
 */
using System;
using System.Data;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion.BulkCopyClasses
{
    public class SPUSimulationEndPtEncryptionInfo : BulkCopyClassBase
    {
         //Must be in same order as the BULK copy members are set!!
        public enum Columns
        {
            /// <summary>
            /// Enum order must match the column order in InitBulkCopyTable: endPointId is index 0
            /// and decryptionKeyType is index 7.
            /// </summary>
            endPointId,
            encryptionMode,
            encryptionKeyId,
            encryptionKeyType,
            hmacLength,
            segmentKeySetId,
            decryptionKeyId,
            decryptionKeyType 
        };

        public  SPUSimulationEndPtEncryptionInfo(string connStr, int flushRows)
            : base( connStr, flushRows)
        {
        }

        protected override void InitBulkCopyTable()
        {
            bulkCopyTable = new DataTable("SPUSimulationEndPtEncryptionInfo");
            // This is the one required column: it allows no null and defaults to DBNull, so adding
            // a row without it throws.
            DataColumn dataColumn = new DataColumn("endPointId", typeof(int));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            // The Int16 columns hold only values within the short range.
            dataColumn = new DataColumn("encryptionMode", typeof(Int16));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = 0;
            bulkCopyTable.Columns.Add(dataColumn);

            // encryptionKeyId, hmacLength, segmentKeySetId and decryptionKeyId accept null and
            // stay DBNull unless set.
            dataColumn = new DataColumn("encryptionKeyId", typeof(int));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            // Both key types default to 1 and the mode defaults to 0, so a row with only
            // endPointId set is complete.
            dataColumn = new DataColumn("encryptionKeyType", typeof(Int16));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = 1;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("hmacLength", typeof(Int16));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("segmentKeySetId", typeof(int));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("decryptionKeyId", typeof(int));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = DBNull.Value;
            bulkCopyTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("decryptionKeyType", typeof(Int16));
            dataColumn.AllowDBNull = false;
            dataColumn.DefaultValue = 1;
            bulkCopyTable.Columns.Add(dataColumn);
        }
    }
}
