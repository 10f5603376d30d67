namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion.BulkCopyClasses
{
    using System.Data;

    /// <summary>
    /// Defines the in-memory shape of the SPUSimulationEndPtProperties table that rows are built
    /// into before a bulk copy.
    /// </summary>
    public class SPUSimulationEndPtProperties : BulkCopyClassBase
    {
        public SPUSimulationEndPtProperties(string connStr, int flushRows)
            : base(connStr, flushRows)
        {
        }

        protected override void InitBulkCopyTable()
        {
            // The table name is used as the destination table name when the rows are committed, so
            // it must match the database table.
            bulkCopyTable = new DataTable("SPUSimulationEndPtProperties");

            DataColumn dataColumn = new DataColumn("endPointId", typeof(int));

            // endPointId is the only required column; adding a row without it fails at the
            // DataTable, before any server call.
            dataColumn.AllowDBNull = false;

            // A DBNull default on a non-nullable column means every row must set endPointId
            // explicitly.
            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'hwModelId' , int
            dataColumn = new DataColumn("hwModelId", typeof(int));

            // Every column after endPointId accepts nulls, so a row only needs the id and whatever
            // properties are known.
            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'meterModelId' , int
            dataColumn = new DataColumn("meterModelId", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'meterModeId' , int
            dataColumn = new DataColumn("meterModeId", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'wanAddress' , long
            dataColumn = new DataColumn("wanAddress", typeof(long));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'kHFactor' , int
            dataColumn = new DataColumn("kHFactor", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'kTFactor' , int
            dataColumn = new DataColumn("kTFactor", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'kFactor' , int
            dataColumn = new DataColumn("kFactor", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'kvFactor' , int
            dataColumn = new DataColumn("kvFactor", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'kiFactor' , int
            dataColumn = new DataColumn("kiFactor", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'demandSubInterval' , int
            dataColumn = new DataColumn("demandSubInterval", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'demandInterval' , int
            dataColumn = new DataColumn("demandInterval", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'inputScalar' , int
            dataColumn = new DataColumn("inputScalar", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'meterConfigurationId' , int
            dataColumn = new DataColumn("meterConfigurationId", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'lpChannels' , int
            dataColumn = new DataColumn("lpChannels", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'meshLayer' , short
            dataColumn = new DataColumn("meshLayer", typeof(short));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'bestNeighborSerialNumber' , int
            dataColumn = new DataColumn("bestNeighborSerialNumber", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'installationDate' , DateTime
            dataColumn = new DataColumn("installationDate", typeof(System.DateTime));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'ConfirmResponse' , int
            dataColumn = new DataColumn("ConfirmResponse", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Each member's value is the position of the matching column above, so rows can be indexed
        /// by (int)Columns.x. Adding, removing or reordering a column requires the same change
        /// here.
        /// </summary>
        public enum Columns
        {
            endPointId = 0,
            hwModelId,
            meterModelId,
            meterModeId,
            wanAddress,
            kHFactor,
            kTFactor,
            kFactor,
            kvFactor,
            kiFactor,
            demandSubInterval,
            demandInterval,
            inputScalar,
            meterConfigurationId,
            lpChannels,
            meshLayer,
            bestNeighborSerialNumber,
            installationDate,
            ConfirmResponse
        }
    }
}
