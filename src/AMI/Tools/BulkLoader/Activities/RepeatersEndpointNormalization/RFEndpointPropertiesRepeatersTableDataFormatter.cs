/*
 * Writes one RFEndpointProperties row per endpoint. The constructor formats the meter model ID,
 * activity date and DcwVersion into the template once. GetEndpointRecord fills only the endpoint
 * ID, so rows differ only in their first field.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    public class RFEndpointPropertiesRepeatersTableDataFormatter : TableDataFormatter
    {   
        #region Private Members

        /// <summary>
        /// After formatting, {1} lands in METERMODELID, {2} in WANSENTDATE and {3} in DCWVERSION.
        /// The other fields are fixed literals or left empty, in column order.
        /// </summary>
        string format = "{0},1,4,0,,,1,{1},,0,1,2,0,,,,,0,0,0,0,1,,1,{2},{3},,,3363960,,0,,,,,0,,10249,0,,,,,,,0,0,,,,,,,,";
        
        #endregion 
    
        #region Protected Properties

        protected override string TableDataFormat
        {
            get
            {
                return format;
            }
        }

        protected override int RecordSize
        {
            get
            {
                // One {0} remains after the constructor; its three characters are replaced by the
                // SpecifierLength allowed for the endpoint ID.
                return format.Length + SpecifierLength - 3 + NewLineSize;
            }
        }

        protected override string TableName
        {
            get
            {
                return "RFEndpointProperties";
            }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get
            {
                return 1000000;
            }
        }
        #endregion

        #region Constructor

        public RFEndpointPropertiesRepeatersTableDataFormatter(
            TableFormatterParameters parameters) : 
            base(parameters)
        {
            // The parameters must be the RF-properties subtype; otherwise rfEndpointParameters is null and the
            // format call throws.
            RFEndpointPropertiesActivityRepeatersTableFormatterParameters rfEndpointParameters = parameters as RFEndpointPropertiesActivityRepeatersTableFormatterParameters;

            // DcwVersion becomes part of the format string used for every record, so a { or } in
            // it makes the later string.Format throw FormatException. A null DcwVersion leaves the
            // field empty.
            format = string.Format(
                format, 
                "{0}", 
                rfEndpointParameters.MeterModelID, 
                rfEndpointParameters.ActivityDateTime.ToString(parameters.DateTimeFormat),
                rfEndpointParameters.DcwVersion);
        }

        #endregion 

        #region Protected Methods
        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            // Depends only on endpointID; serialNumber does not appear in the row.
            return string.Format(TableDataFormat, endpointID);
        }

        protected override string GetTableColumns()
        {
            // A positional list that must line up with the template's fields. WANSENTDATE is the
            // only DATE-typed column, and it receives the activity date.
            string columns =
                "ENDPOINTID,OWNERID,"
                         + "OUTAGEINTERVAL,AUTOCONFIGURE,"
                         + "CONFIGGROUPACTIVATIONDATE,"
                         + "FIRMWAREACTIVATIONDATE,"
                         + "ISDISCOVERED,"
                         + "METERMODELID,METERMODEID,"
                         + "POWERNO,ACTIVEINMESH,"
                         + "NETWORKID,LAYER,PATH,READINGEXTRACTGROUPID,"
                         + "STAGINGFIRMWAREID,LASTFIRMWAREID,"
                         + "REQUIRESFULLSELFREAD,REQUIRESFULLLPREAD,"
                         + "ENCRYPTCOMMUNICATION,WANREADY,WANSET,WANADDRESS,"                       
                         + "HASINITPOLLDATA,WANSENTDATE DATE 'MM/DD/YYYY HH24:MI',"
                         + "DCWVERSION,"
                         + "LATESTTICKLESUCCESS,NUMBEROFNEIGHBORS,"
                         + "CONFIRMEDTIMEZONECODE,"
                         + "DEVICESCHEDULEID,"
                         + "METERPROGRAMCHANGECOUNT,"
                         + "RFUFIRMWAREUPDATESTATUSID,"
                         + "BESTNEIGHBORENDPOINTID,"
                         + "NETWORKENCRYPTIONKEYID,"
                         + "PENDINGFWACTIVATIONDATE,"
                         + "HIGHSPEEDFLG,METERPRGFMWRID,PDUCRCNUM,"
                         + "HANINITZTNFLG,"
                         + "SELFREADDMDRSTSPRTFLG,"
                         + "DMDRSTSEASONCHGFLG,"
                         + "MTRPRGID,"
                         + "MTRPRGVERSN,"
                         + "LASTPATHCOLLECTORID,"
                         + "REACTIVEENABLEFLG,"
                         + "REACTIVEMODENUM,"
                         + "REACTIVECAPABLEFLG,"
                         + "LASTSELFREADGAPDTM,"
                         + "PREVDMDRSTDTCRCNUM,"
                         + "EVNTSQNCENUM,"
                         + "LASTEVNTRCVDDTM,"
                         + "FMWDWNLDRQSTTOKEN,"
                         + "FMWDWNLDRQSTDATE,"
                         + "FMWDWNLDRQSTDWNLDPRCNT";
            return columns;
        }

        #endregion 
    }


    
}
