/*
 * Buffers rows in a DataTable and hands them to an IBulkLoad object from BulkCopyFactory. This
 * happens once the row threshold is reached or when Flush is called directly. Other instances can
 * be registered to flush before this one, which fixes the order across related tables. The time
 * spent in each Flush is added to a running total.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion
{
    public abstract class BulkCopyClassBase
    {
        protected DataTable bulkCopyTable;       
        protected string connectString;
        protected int flushTableThreshold;
        protected List<BulkCopyClassBase> flushFirstObjects;
        /// <summary>
        /// The base constructor calls this before any derived constructor body runs. It must
        /// therefore build bulkCopyTable only from field initializers, not from state set in the
        /// derived constructor.
        /// </summary>
        protected abstract void InitBulkCopyTable();
        protected int totalFlushMilliseconds = 0;

        protected BulkCopyClassBase(string connStr, int flushRows)
        {
            connectString = connStr;            
            flushTableThreshold = flushRows;
            flushFirstObjects = new List<BulkCopyClassBase>();
            InitBulkCopyTable();
        }

        public int TotalFlushMilliseconds
        {
            get { return totalFlushMilliseconds; }
        }

        public DataTable BulkCopyTable
        {
            get { return bulkCopyTable; }
        }

        public virtual System.Data.DataRow NewBulkCopyTableRow()
        {
            return bulkCopyTable.NewRow();
        }

        public virtual void AddBulkCopyRow( System.Data.DataRow dr)
        {
            bulkCopyTable.Rows.Add(dr);

            // A threshold of 0 or less makes every added row trigger a flush. Rows must come from
            // NewBulkCopyTableRow, because DataTable rejects a row created by another table.
            if (bulkCopyTable.Rows.Count >= flushTableThreshold)
            {
                Flush();
            }
        }
        public virtual string DestinationTableName
        {
            get { return bulkCopyTable.TableName; }
        }
    
       // denotes the flush happens first 
        public void AddFlushFirstObject(BulkCopyClassBase bulkCopyClass)
        {
            flushFirstObjects.Add(bulkCopyClass);
        }

        public void Flush()
        {
            // The start time is taken before the registered objects flush, so their time is
            // counted here too.
            DateTime start = System.DateTime.Now;
            // do any flush first configured
            foreach (BulkCopyClassBase bulkCopyClass in flushFirstObjects)
            {
                // These run even when this table has no rows, and each one also flushes its own
                // registered objects first.
                bulkCopyClass.Flush();
            }
            IBulkLoad bulkLoader = null;
            try
            {
                bulkLoader = BulkCopyFactory.CreateBulkCopyObject(connectString, bulkCopyTable.TableName, flushTableThreshold);

                // If the factory returns null, the rows are neither committed nor cleared, so they
                // stay buffered for the next Flush.
                if (bulkLoader != null)
                {
                    bulkLoader.Commit(bulkCopyTable);
                    // The table is cleared only after Commit returns; if Commit throws, the rows
                    // remain in the table.
                    bulkCopyTable.Clear();
                    bulkCopyTable.AcceptChanges();
                }
            }
            catch (Exception)
            {                
                throw;
            }
            finally
            {
                DateTime finish = System.DateTime.Now;
                // This runs even when flushing throws. The elapsed time is truncated to whole
                // milliseconds, and the time of the registered objects is counted both here and in
                // their own totals.
                totalFlushMilliseconds += (int)finish.Subtract(start).TotalMilliseconds;
            }
        }
    }
}
