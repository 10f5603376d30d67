/*
 * Produces two EventLog rows per endpoint, a registration event and an InitPush event, each with
 * its own event log ID. The constructor writes the activity date into the template. IDs continue
 * from MaxEventID and advance by two with every GetEndpointRecord call, so the IDs follow the
 * order of the calls.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{

    public class EventLogRepeatersTableFormatterParameters : TableFormatterParameters
    {
        public int MaxEventID
        {
            get;
            set;
        }
    }
    public class EventLogRepeatersTableDataFormatter : TableDataFormatter
    {   
        #region Private Members

        /// <summary>
        /// Last event log ID handed out; it starts at MaxEventID.
        /// </summary>
        private int CurrentEventID { get; set; }
        string format = "{0},{3},{2},,,1000,SYSTEM,,Endpoint Registration processed for device with serial number {2}.,1, {3},540,,,,,\r\n{1},{3},{2},,,1002,SYSTEM,,InitPush processed for device with serial number {2}.,1,{3},540,,,,,";
        
        #endregion 

        #region Protected Properties

        protected override int NoOfEndpointPerFileChunk
        {
            get
            {
                return 1000000;
            }
        }

        #region Protected Properties

        protected override int RecordSize
        {
            get
            {
                // Six placeholders remain after the constructor ({0}, {1} and four of {2}), each
                // three characters long. Each one is replaced by a value allowed SpecifierLength
                // characters.
                return format.Length + SpecifierLength * 6 - 18 + NewLineSize;
            }
        }

        #endregion
    

        protected override string TableDataFormat 
        {
            get
            {
                return format;
            }
        }

        protected override string TableName
        {
            get
            {
                return "EventLog";
            }
        }

        #endregion

        #region Constructor

        public EventLogRepeatersTableDataFormatter(
            TableFormatterParameters parameters) : 
            base(parameters)
        {
            // Requires the event log subtype; any other parameters type leaves this null, and the
            // next line throws NullReferenceException.
            EventLogRepeatersTableFormatterParameters eventLogParameters = parameters as EventLogRepeatersTableFormatterParameters;

            CurrentEventID = eventLogParameters.MaxEventID;

            // Only {3} gets a value here, the formatted date; {0}, {1} and {2} are written back
            // for use per record.
            format = string.Format(format, "{0}", "{1}", "{2}", eventLogParameters.ActivityDateTime.ToString(parameters.DateTimeFormat));
        }

        #endregion 

        #region Protected Methods
        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            // With CurrentEventID 500 the two rows get IDs 501 and 502. endpointID fills both the
            // ENDPOINTID field and the message text.
            string record = string.Format(
                TableDataFormat, 
                CurrentEventID + 1, 
                CurrentEventID + 2, 
                endpointID);

            CurrentEventID = CurrentEventID + 2;

            return record;
        }

        protected override string GetTableColumns()
        {

            string columns =
                "EVENTLOGID,LOGTIME DATE 'MM/DD/YYYY HH24:MI',ENDPOINTID,SPUID,COMMANDID,"
                         + "EVENTTYPEID,USERNAME,PROGRAMNAME,EVENTTEXT,ORGANIZATIONID,EVENTDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "OEVENTDATE,RFALARMPRIORITYID,SQNCENUM,PACKETTYPEID,MESSAGE";

            return columns;
        }

        #endregion 
    }


    
}
