namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion.BulkCopyClasses
{
    using System.Data;

    /// <summary>
    /// Defines the in-memory shape of the SPUSimulationRdgLogStatistics table, one row per reading
    /// log run.
    /// </summary>
    public class SPUSimulationRdgLogStatistics : BulkCopyClassBase
    {
        public SPUSimulationRdgLogStatistics(string connStr, int flushRows)
            : base(connStr, flushRows)
        {
        }

        protected override void InitBulkCopyTable()
        {
            // The name ends with a trailing space, and it is used as the bulk copy destination
            // name.
            bulkCopyTable = new DataTable("SPUSimulationRdgLogStatistics ");

            //Adding Column 'readingLogStatisticId' , int
            var dataColumn = new DataColumn("readingLogStatisticId", typeof(int));

            dataColumn.AllowDBNull = false;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'requestedReadingDate' , Datetime
            dataColumn = new DataColumn("requestedReadingDate", typeof(System.DateTime));

            // requestedReadingDate and startTime are required, while endTime may stay null for a
            // run that has not ended.
            dataColumn.AllowDBNull = false;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'startTime' , Datetime
            dataColumn = new DataColumn("startTime", typeof(System.DateTime));

            dataColumn.AllowDBNull = false;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'endTime' , Datetime
            dataColumn = new DataColumn("endTime", typeof(System.DateTime));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'totalWriteTime' , int
            dataColumn = new DataColumn("totalWriteTime", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'endPointCount' , int
            dataColumn = new DataColumn("endPointCount", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'spuSimulatorId' , int
            dataColumn = new DataColumn("spuSimulatorId", typeof(int));

            // spuSimulatorId is required and ties each row to a SPUSimulationParameters row; the
            // cleanup script deletes these rows through that link.
            dataColumn.AllowDBNull = false;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'interval' , bool
            dataColumn = new DataColumn("interval", typeof(bool));

            dataColumn.AllowDBNull = false;

            dataColumn.DefaultValue = false;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Values follow the column order above and must be changed together with it.
        /// </summary>
        public enum Columns
        {
            readingLogStatisticId = 0,
            requestedReadingDate,
            startTime,
            endTime,
            totalWriteTime,
            endPointCount,
            spuSimulatorId,
            interval
        }
    }
}
