namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion.BulkCopyClasses
{
    using System.Data;

    /// <summary>
    /// Defines the in-memory shape of the SPUSimulationParameters table, one row per simulated
    /// collector.
    /// </summary>
    public class SPUSimulationParameters : BulkCopyClassBase
    {
        public SPUSimulationParameters(string connStr, int flushRows)
            : base(connStr, flushRows)
        {
        }

        protected override void InitBulkCopyTable()
        {
            // The table name also becomes the bulk copy destination, so it must match the database
            // table.
            bulkCopyTable = new DataTable("SPUSimulationParameters");

            //Adding Column 'spuSimulatorId' , int
            var dataColumn = new DataColumn("spuSimulatorId", typeof(int));

            // spuSimulatorId is required and has no usable default, so every row must set it.
            dataColumn.AllowDBNull = false;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'spuId' , int
            dataColumn = new DataColumn("spuId", typeof(int));

            dataColumn.AllowDBNull = false;

            // spuId falls back to 0 when unset; the cleanup script selects rows by spuId range, so
            // rows left at 0 fall outside that range.
            dataColumn.DefaultValue = 0;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'multiSpuSlaveId' , int
            dataColumn = new DataColumn("multiSpuSlaveId", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'endPointIdLow' , int
            dataColumn = new DataColumn("endPointIdLow", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'endPointIdHigh' , int
            dataColumn = new DataColumn("endPointIdHigh", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'FODelay' , int
            dataColumn = new DataColumn("FODelay", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'active' , int
            dataColumn = new DataColumn("active", typeof(int));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'rssDelay' , int
            dataColumn = new DataColumn("rssDelay", typeof(int));

            // rssDelay is an int column whose default is the bool false; the stored default is
            // what reaches rows that leave it unset.
            dataColumn.AllowDBNull = false;

            dataColumn.DefaultValue = false;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'unitTestSpu' , bool
            dataColumn = new DataColumn("unitTestSpu", typeof(bool));

            dataColumn.AllowDBNull = true;

            // unitTestSpu accepts nulls but still defaults to false, so a null only appears when
            // it is assigned explicitly.
            dataColumn.DefaultValue = false;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'version' , string
            dataColumn = new DataColumn("version", typeof(string));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'compressReply' , bool
            dataColumn = new DataColumn("compressReply", typeof(bool));

            dataColumn.AllowDBNull = false;

            dataColumn.DefaultValue = false;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'maxChannels' , int
            dataColumn = new DataColumn("maxChannels", typeof(int));

            dataColumn.AllowDBNull = false;

            // The non-nullable numeric settings default to 0, so rows that leave them unset still
            // pass the not-null check.
            dataColumn.DefaultValue = 0;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'readingDaysToKeep' , int
            dataColumn = new DataColumn("readingDaysToKeep", typeof(int));

            dataColumn.AllowDBNull = false;

            dataColumn.DefaultValue = 0;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'name' , string
            dataColumn = new DataColumn("name", typeof(string));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'autdUrl' , string
            dataColumn = new DataColumn("autdUrl", typeof(string));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'rfSendCommandsUrl' , string
            dataColumn = new DataColumn("rfSendCommandsUrl", typeof(string));

            dataColumn.AllowDBNull = true;

            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'autdTimeoutSeconds' , int
            dataColumn = new DataColumn("autdTimeoutSeconds", typeof(int));

            dataColumn.AllowDBNull = false;

            dataColumn.DefaultValue = 0;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'readingEventsEnabled' , bool
            dataColumn = new DataColumn("readingEventsEnabled", typeof(bool));

            dataColumn.AllowDBNull = false;

            dataColumn.DefaultValue = false;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'spuSimServerId' , int
            dataColumn = new DataColumn("spuSimServerId", typeof(int));

            dataColumn.AllowDBNull = false;

            // spuSimServerId defaults to 1, so every collector is tied to server 1 unless a row
            // overrides it.
            dataColumn.DefaultValue = 1;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'collectorTypeId' , int
            dataColumn = new DataColumn("collectorTypeId", typeof(int));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'organizationId' , int
            dataColumn = new DataColumn("organizationId", typeof(int));
            dataColumn.AllowDBNull = true;
            // organizationId accepts nulls but defaults to 1, so a row has to assign DBNull to
            // store a null.
            dataColumn.DefaultValue = 1;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'collectorRadioSerialNumber' , int
            dataColumn = new DataColumn("collectorRadioSerialNumber", typeof(int));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'comIPAddress' , string
            dataColumn = new DataColumn("comIPAddress", typeof(string));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'commandResponsePort' , int
            dataColumn = new DataColumn("commandResponsePort", typeof(int));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);

            //Adding Column 'pushPacketPort' , int
            dataColumn = new DataColumn("pushPacketPort", typeof(int));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = System.DBNull.Value;

            //Adding the Column to the Table
            bulkCopyTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Values are column positions in the order added above; keep the two lists in step.
        /// </summary>
        public enum Columns
        {
            spuSimulatorId = 0,
            spuId,
            multiSpuSlaveId,
            endPointIdLow,
            endPointIdHigh,
            FODelay,
            active,
            rssDelay,
            unitTestSpu,
            version,
            compressReply,
            maxChannels,
            readingDaysToKeep,
            name,
            autdUrl,
            rfSendCommandsUrl,
            autdTimeoutSeconds,
            readingEventsEnabled,
            spuSimServerId,
            collectorTypeId,
            organizationId,
            collectorRadioSerialNumber,
            comIPAddress,
            commandResponsePort,
            pushPacketPort
        }
    }
}
