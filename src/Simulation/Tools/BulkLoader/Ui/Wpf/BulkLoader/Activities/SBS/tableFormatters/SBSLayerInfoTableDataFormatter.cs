/*
 * Formats LAYERINFO loader rows, one per endpoint ID. Each row gets a sequential layer-info ID,
 * fixed MAC and neighbour strings, and the endpoint ID as both its own serial and its best
 * neighbour's serial. The activity time, fixed once in the constructor, fills both the creation
 * and expiration columns.
 */
using PrireVik.AMI.Tools.BulkLoader.Activities;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS.tableFormatters
{
    public class SBSLayerInfoTableDataFormatterParameters : TableFormatterParameters
    {
        public int MaxLayerInfoId { get; set; }
        public int EndpointTypeID { get; set; }
    }

    public class SBSLayerInfoTableDataFormatter : TableDataFormatter
    {
        private SBSLayerInfoTableDataFormatterParameters ActivitySpecificParameters { get; set; }
        private int TotalCollectors { get; set; }

        private int CurrentLayerInfoId { get; set; }

        private string format = "{0},001C640585858500,{1},,0000000000FA0111,{1},{2},{2},5";

        public SBSLayerInfoTableDataFormatter(TableFormatterParameters parameters) : base(parameters)
        {
            ActivitySpecificParameters = parameters as SBSLayerInfoTableDataFormatterParameters;
            // The first record uses MaxLayerInfoId itself, and each later record takes the next
            // integer.
            CurrentLayerInfoId = ActivitySpecificParameters.MaxLayerInfoId;

            // This writes the formatted activity time into both {2} slots, leaving only {0} and
            // {1} to be filled for each record.
            format = string.Format(format, "{0}", "{1}", ActivitySpecificParameters.ActivityDateTime.ToString(ActivitySpecificParameters.DateTimeFormat));
        }

        protected override int NoOfEndpointPerFileChunk => 1_000_000;
        /// <summary>
        /// The estimate is measured on the already rewritten format, which includes the date text.
        /// </summary>
        protected override int RecordSize => format.Length + SpecifierLength - 3 + NewLineSize;
        protected override string TableDataFormat => format;
        protected override string TableName => "LAYERINFO";

        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
                // The call order fixes the IDs, since CurrentLayerInfoId moves forward on every
                // call.
                string currentRecord = string.Format(TableDataFormat, CurrentLayerInfoId, endpointID);
                CurrentLayerInfoId++;
               
                return currentRecord;
        }

        protected override string GetTableColumns()
        {
            var tableColumns = "LAYERINFOID,ENDPOINTMACADDRESS,EPSERIALNUMBER,LAYERNUMBER,BESTNEIGHBORMACADDRESS,BESTNBHRSERIALNUMBER,CREATIONTIME,EXPIRATIONTIME,ENDPOINTTYPEID";
            return tableColumns;
        }
    }
}
