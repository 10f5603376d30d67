/*
 * Produces one RFEndpointProperties row per endpoint, with only ENDPOINTID varying per record. The
 * constructor fixes METERMODELID, WANSENTDATE (the activity date) and DCWVERSION from the
 * parameters. Every other column is a constant or empty in the template.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    public class RFEndpointPropertiesActivityTableFormatterParameters : TableFormatterParameters
    {
        public int MeterModelID { get; set; }
        /// <summary>
        /// This value is copied into template text that is later used as a format string. It must
        /// therefore contain no { or } characters, or each record's string.Format throws
        /// FormatException.
        /// </summary>
        public string DcwVersion { get; set; }
    }
    public class RFEndpointPropertiesTableDataFormatter : TableDataFormatter
    {
       
        private string format = @"{0},1,4,0,,,1,{1},,0,1,2,0,,,,,0,0,0,0,1,,1,{2},{3},,,3363960,,0,,,,,0,,10249,0,,,,,,,0,0,,,,,,,,";
        protected override string TableDataFormat
        {
            get
            {
                return this.format;
            }
        }

        protected override int RecordSize
        {
            get
            {
                // One {0} remains after construction and is counted as SpecifierLength characters
                // in place of its three.
                return this.format.Length + SpecifierLength - 3 + NewLineSize;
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
        
        public RFEndpointPropertiesTableDataFormatter(TableFormatterParameters parameters) : base(parameters)
        {
            // A parameters object of another type makes ap null, and the next line then throws
            // NullReferenceException.
            RFEndpointPropertiesActivityTableFormatterParameters ap = parameters as RFEndpointPropertiesActivityTableFormatterParameters;

            format = string.Format(format, "{0}", ap.MeterModelID, ap.ActivityDateTime.ToString(parameters.DateTimeFormat),ap.DcwVersion);
        }

        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            return string.Format(this.TableDataFormat, endpointID);
        }

        /// <summary>
        /// Column order must match the template's comma positions. {1} is the eighth field,
        /// METERMODELID, and {2} and {3} are the 25th and 26th, WANSENTDATE and DCWVERSION.
        /// </summary>
        protected override string GetTableColumns()
        {
            return "ENDPOINTID,OWNERID,OUTAGEINTERVAL,AUTOCONFIGURE,CONFIGGROUPACTIVATIONDATE,FIRMWAREACTIVATIONDATE,ISDISCOVERED,METERMODELID,METERMODEID,POWERNO,ACTIVEINMESH,NETWORKID,LAYER,PATH,READINGEXTRACTGROUPID,STAGINGFIRMWAREID,LASTFIRMWAREID,REQUIRESFULLSELFREAD,REQUIRESFULLLPREAD,ENCRYPTCOMMUNICATION,WANREADY,WANSET,WANADDRESS,HASINITPOLLDATA,WANSENTDATE DATE 'MM/DD/YYYY HH24:MI',DCWVERSION,LATESTTICKLESUCCESS,NUMBEROFNEIGHBORS,CONFIRMEDTIMEZONECODE,DEVICESCHEDULEID,METERPROGRAMCHANGECOUNT,RFUFIRMWAREUPDATESTATUSID,BESTNEIGHBORENDPOINTID,NETWORKENCRYPTIONKEYID,PENDINGFWACTIVATIONDATE,HIGHSPEEDFLG,METERPRGFMWRID,PDUCRCNUM,HANINITZTNFLG,SELFREADDMDRSTSPRTFLG,DMDRSTSEASONCHGFLG,MTRPRGID,MTRPRGVERSN,LASTPATHCOLLECTORID,REACTIVEENABLEFLG,REACTIVEMODENUM,REACTIVECAPABLEFLG,LASTSELFREADGAPDTM,PREVDMDRSTDTCRCNUM,EVNTSQNCENUM,LASTEVNTRCVDDTM,FMWDWNLDRQSTTOKEN,FMWDWNLDRQSTDATE,FMWDWNLDRQSTDWNLDPRCNT";
        }
    }
}
