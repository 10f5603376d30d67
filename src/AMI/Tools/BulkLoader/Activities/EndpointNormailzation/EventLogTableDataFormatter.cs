/*
 * Generates two EventLog rows per endpoint, one for endpoint registration and one for InitPush,
 * joined by \r\n and numbered on from MaxEventID. The constructor bakes the activity date into the
 * template, leaving {0} and {1} for the two event IDs and {2} for the endpoint ID.
 * GetEndpointRecord fills these and advances the ID counter, so the IDs depend on call order.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    public class EventLogTableFormatterParameters:TableFormatterParameters
    {
        public int MaxEventID { get; set; }
    }
    public class EventLogTableDataFormatter : TableDataFormatter
    {
        private string format = "{0},{3},{2},,,1000,SYSTEM,,Endpoint Registration processed for device with serial number {2}.,1, {3},540,,,,,\r\n" +
"{1},{3},{2},,,1002,SYSTEM,,InitPush processed for device with serial number {2}.,1,{3},540,,,,,";

        protected override int NoOfEndpointPerFileChunk
        {
            get
            {
                return 1000000;
            }
        }

        protected override int RecordSize
        {
            get
            {
                // Six three-character placeholders ({0}, {1} and four {2}) remain after
                // construction, and each is counted as SpecifierLength characters.
                return this.format.Length + SpecifierLength * 6 - 18 +NewLineSize;
            }
        }

        protected override string TableDataFormat
        {
            get
            {
                return this.format;
            }
        }

        protected override string TableName
        {
            get
            {
                return "EventLog";
            }
        }

        /// <summary>
        /// Holds the last event ID handed out. With MaxEventID 500, the first endpoint gets 501 and
        /// 502 and the next gets 503 and 504.
        /// </summary>
        private int CurrentEventID { get; set; }

        public EventLogTableDataFormatter(TableFormatterParameters parameters):base(parameters)
        {
            EventLogTableFormatterParameters elp = parameters as EventLogTableFormatterParameters;
            this.CurrentEventID = elp.MaxEventID;
            format = string.Format(format, "{0}", "{1}", "{2}", elp.ActivityDateTime.ToString(parameters.DateTimeFormat));
        }
        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            string recordData=string.Format(this.TableDataFormat, this.CurrentEventID + 1, this.CurrentEventID + 2, endpointID);
            this.CurrentEventID += 2;
            return recordData;
        }

        protected override string GetTableColumns()
        {
            return "EVENTLOGID,LOGTIME DATE 'MM/DD/YYYY HH24:MI',ENDPOINTID,SPUID,COMMANDID,EVENTTYPEID,USERNAME,PROGRAMNAME,EVENTTEXT,ORGANIZATIONID,EVENTDATE DATE 'MM/DD/YYYY HH24:MI',OEVENTDATE,RFALARMPRIORITYID,SQNCENUM,PACKETTYPEID,MESSAGE";
        }
    }
}
