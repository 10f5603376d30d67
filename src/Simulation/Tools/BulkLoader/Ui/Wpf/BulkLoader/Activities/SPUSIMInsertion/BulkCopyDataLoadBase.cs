/*
 * Sends a filled DataTable to the server in one Commit call: the destination is named after the
 * table, the timeout is set to 600, every column is mapped by name to a same-named destination
 * column, the rows are written, and the object is closed. Subclasses supply the actual transfer by
 * overriding the virtual members, whose base versions throw NotImplementedException.
 */
namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion
{
    using System.Data;

    public abstract class BulkCopyDataLoadBase : IBulkLoad, IBulkCopy
    {
        public BulkCopyDataLoadBase()
        {
        }

        protected void SetColumnMapping(IBulkCopy bulkCopy, DataTable bulkCopyTable)
        {
            // Clearing first keeps mappings from an earlier table from piling up on a reused
            // object.
            bulkCopy.ClearColumnMappings();
            foreach (DataColumn col in bulkCopyTable.Columns)
            {
                bulkCopy.AddColumnMapping(col.ColumnName, col.ColumnName);
            }
        }

        public void Commit(DataTable bulkCopyTable)
        {
            try
            {
                DestinationTableName = bulkCopyTable.TableName;
                BulkCopyTimeout = 600;
                // Mapping by name means the DataTable's column order need not match the
                // destination table's order.
                SetColumnMapping(this, bulkCopyTable);
                WriteToServer(bulkCopyTable);
            }
            finally
            {
                // Runs even when WriteToServer throws, and the exception still reaches the caller.
                Close();
            }
        }

        public virtual void WriteToServer(DataTable bulkCopyTable)
        {
            throw new System.NotImplementedException();
        }

        public virtual void ClearColumnMappings()
        {
            throw new System.NotImplementedException();
        }

        public virtual void AddColumnMapping(string sourceColumn, string destinationColumn)
        {
            throw new System.NotImplementedException();
        }

        public virtual void Close()
        {
            throw new System.NotImplementedException();
        }

        public virtual string DestinationTableName
        {
            get { throw new System.NotImplementedException(); }
            set { throw new System.NotImplementedException(); }
        }

        public virtual int BulkCopyTimeout
        {
            get { throw new System.NotImplementedException(); }
            set { throw new System.NotImplementedException(); }
        }
    }
}
