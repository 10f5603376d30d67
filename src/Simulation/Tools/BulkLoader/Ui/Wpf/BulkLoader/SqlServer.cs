/*
 * Adapts SqlBulkCopy to the BulkCopyDataLoadBase members, so loader code can write DataTables to
 * SQL Server without depending on SqlBulkCopy directly. Each override forwards straight to the
 * single instance built in the constructor, and column mappings added through AddColumnMapping
 * accumulate until ClearColumnMappings is called.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader
{
    public class SqlServer : BulkCopyDataLoadBase
    {
        private SqlBulkCopy sqlBulkCopy = null;

        public SqlServer(String connectionString)
        {
            // KeepIdentity keeps identity values supplied in the source rows rather than letting
            // the server assign new ones.
            sqlBulkCopy = new SqlBulkCopy(connectionString, SqlBulkCopyOptions.KeepIdentity);
        }
        public override void WriteToServer(DataTable bulkCopyTable)
        {
            sqlBulkCopy.WriteToServer(bulkCopyTable);
        }

        public override void ClearColumnMappings()
        {
            sqlBulkCopy.ColumnMappings.Clear();
        }

        public override void AddColumnMapping(String sourceColumn, String destinationColumn)
        {
            sqlBulkCopy.ColumnMappings.Add(sourceColumn, destinationColumn);
        }
        public override void Close()
        {
            sqlBulkCopy.Close();
        }

        public override String DestinationTableName
        {
            get
            {
                return sqlBulkCopy.DestinationTableName;
            }

            set
            {
                sqlBulkCopy.DestinationTableName = value;
            }
        }

        public override int BulkCopyTimeout
        {
            get
            {
                return sqlBulkCopy.BulkCopyTimeout;
            }

            set
            {
                sqlBulkCopy.BulkCopyTimeout = value;
            }
        }
    }
}
