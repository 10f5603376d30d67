/*
 * Writes one CollectorStatusCodeHistory row per collector, holding the collector ID, the activity
 * timestamp and the fixed status code value 34.
 */
using System;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization
{
    public class CollectorsStatusCodeHistoryTableDataFormatter : BaseTableDataFormatterForFANDevices
    {
        #region Constructor
        public CollectorsStatusCodeHistoryTableDataFormatter(FanDevicesNormalizationActivityTableFormatterParameters parameters) :
            base(parameters)
        {
            // Bakes the timestamp into the template once and passes "{0}" back in so the collector
            // ID can still be filled per record, giving "{0},<timestamp>,34". The formatted
            // timestamp must contain no braces, or the per-record String.Format would reject it.
            format = string.Format(format, "{0}",
                parameters.ActivityDateTime.ToString(parameters.DateTimeFormat));
        }

        #endregion

        #region Fields
        string format = "{0},{1},34";
        #endregion

        #region Properties

        protected override string TableDataFormat
        {
            get { return format; }
        }

        protected override string TableName
        {
            get { return "CollectorStatusCodeHistory"; }
        }

        protected override int RecordSize
        {
            get
            {
                // Estimated length: the three-character "{0}" is replaced by SpecifierLength
                // characters for the ID, plus the line break.
                return format.Length + SpecifierLength - 3 + NewLineSize;
            }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get { return 1000000; }
        }

        #endregion

        #region Methods
        protected override string GetEndpointRecordForCollector(int collectorID, int collectorIndex)
        {
            return String.Format(TableDataFormat, collectorID);
        }

        protected override string GetTableColumns()
        {
            string columns = "COLLECTORID,LASTMODIFIEDDATE DATE 'MM/DD/YYYY HH24:MI',STATUSCODEID";
            return columns;
        }
        #endregion Methods
    }
}
