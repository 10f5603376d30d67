/*
 * Writes one EventLog row per collector recording endpoint registration. Each row gets its own
 * event log ID, counted from StartingEventLogID by the collector's range index. It also holds the
 * endpoint StartingEndPointID + 2·index, the collector ID in the SPUID field and a serial number
 * in the event text.
 */
using System;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization
{
    public class EventLogTableDataFormatterParameters : FanDevicesNormalizationActivityTableFormatterParameters
    {
        #region Properties
        public int StartingEventLogID { get; set; }
        #endregion
    }

    public class EventLogTableDataFormatter : BaseTableDataFormatterForFANDevices
    {
        #region Constructor
        public EventLogTableDataFormatter(EventLogTableDataFormatterParameters parameters) :
            base(parameters)
        {
            // Stored once here; GetEndpointRecordForCollector adds the collector index to it for
            // every row.
            StartingEventLogID = parameters.StartingEventLogID;
            try
            {
                // Bakes the timestamp into both the LOGTIME and EVENTDATE fields and renumbers the
                // serial placeholder from {4} to {3}, leaving four per-record placeholders.
                format = string.Format(format, "{0}", "{1}", "{2}",
                parameters.ActivityDateTime.ToString(parameters.DateTimeFormat), "{3}");
            }
            catch (Exception)
            {
            }

        }
        #endregion

        #region Fields
        private int StartingEventLogID { get; set; }

        /// <summary>
        /// The event text sits inside a comma-separated row, so it must contain no commas.
        /// </summary>
        private string format = "{0},{3},{1},{2},,1000,SYSTEM,,Endpoint Registration processed for device with serial number {4}.,1,{3},540,,,,";
        #endregion
       
        #region Properties

        protected override string TableDataFormat
        {
            get { return format; }
        }

        protected override string TableName
        {
            get { return "EventLog"; }
        }

        protected override int RecordSize
        {
            get
            {
                return format.Length + SpecifierLength * 3 - 9 + NewLineSize;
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
            int endpointId = SpecificParameters.StartingEndPointID + (2 * collectorIndex);
            int collectorSerialNumber = SpecificParameters.StartingSerialNumber + (2 * collectorIndex);
            // Start 700, index 2, StartingEndPointID 5000, StartingSerialNumber 9000 and collector
            // 102 give event 702 for endpoint 5004, with SPUID 102 and serial 9004.
            return String.Format(TableDataFormat, StartingEventLogID + collectorIndex, endpointId, collectorID, collectorSerialNumber);
        }

        protected override string GetTableColumns()
        {
            string columns = "EVENTLOGID,LOGTIME DATE 'MM/DD/YYYY HH24:MI',ENDPOINTID,SPUID,COMMANDID,EVENTTYPEID,USERNAME,PROGRAMNAME,EVENTTEXT,ORGANIZATIONID," +
                "EVENTDATE DATE 'MM/DD/YYYY HH24:MI',OEVENTDATE,RFALARMPRIORITYID,SQNCENUM,PACKETTYPEID,MESSAGE";
            return columns;
        }
        #endregion Methods
    }
}
