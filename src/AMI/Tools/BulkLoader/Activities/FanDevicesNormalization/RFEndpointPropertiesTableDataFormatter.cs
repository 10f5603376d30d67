/*
 * Writes two RFEndpointProperties rows per collector, for endpoint StartingEndPointID + 2·index
 * and the ID after it. The first row is a full property set with the activity timestamp as
 * WANSENTDATE and the second endpoint as BESTNEIGHBORENDPOINTID. The second row is mostly zeros
 * and empty fields.
 */
using System;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization
{
    public class RFEndpointPropertiesTableDataFormatter : BaseTableDataFormatterForFANDevices
    {
        
        #region Constructor
        public RFEndpointPropertiesTableDataFormatter(FanDevicesNormalizationActivityTableFormatterParameters parameters) :
            base(parameters)
        {
            // Keeps {0} and {1} as per-record placeholders and bakes the timestamp, formatted with
            // DateTimeFormat, into the template's single {2}.
            format = string.Format(format, "{0}", "{1}",
                parameters.ActivityDateTime.ToString(parameters.DateTimeFormat));
        }
        #endregion

        #region Fields
        /// <summary>
        /// Field positions must match GetTableColumns one for one; in the first row the timestamp
        /// lands in the 25th field and {1} in the 33rd, BESTNEIGHBORENDPOINTID.
        /// </summary>
        string format = "{0},,,1,,,1,999997,,,,,0,,,,,0,0,,0,1,,1,{2},2901.09.10      0624,,,,,0,,{1},,,1,,,0,,,,,,,0,0,,,,,,,\r\n{1},,,,,,0,,,,0,,,,,,,0,0,0,0,1,0,0,,,,,,,0,,,,,0,,,0,,,,,,,0,0,,,,,,,";
        #endregion Fields

        #region Properties

        protected override string TableDataFormat
        {
            get { return format; }
        }

        protected override string TableName
        {
            get { return "RFEndpointProperties"; }
        }

        protected override int RecordSize
        {
            get
            {
                // Estimate allowing SpecifierLength characters for each of three three-character
                // placeholders, plus the line break.
                return format.Length + SpecifierLength * 3 - 9 + NewLineSize;
            }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get { return EndpointConstants.TABLE_THRESHOLD_500k; }
        }

        #endregion

        #region Methods
        protected override string GetEndpointRecordForCollector(int collectorID, int collectorIndex)
        {
            // Index 1 with StartingEndPointID 5000 gives rows for 5002 and 5003, and the first row
            // names 5003 as its best neighbour.
            int collectorEndpointId = SpecificParameters.StartingEndPointID + 2 * collectorIndex;
            return String.Format(TableDataFormat, collectorEndpointId, (collectorEndpointId+1));
        }

        protected override string GetTableColumns()
        {
            // The WANSENTDATE column carries a 'MM/DD/YYYY HH24:MI' mask, which the timestamp
            // baked in by the constructor has to fit.
            string columns = "ENDPOINTID,OWNERID,OUTAGEINTERVAL,AUTOCONFIGURE," +
                             "CONFIGGROUPACTIVATIONDATE,FIRMWAREACTIVATIONDATE,ISDISCOVERED," +
                             "METERMODELID,METERMODEID,POWERNO,ACTIVEINMESH,NETWORKID,LAYER," +
                             "PATH,READINGEXTRACTGROUPID,STAGINGFIRMWAREID,LASTFIRMWAREID," +
                             "REQUIRESFULLSELFREAD,REQUIRESFULLLPREAD,ENCRYPTCOMMUNICATION,WANREADY," +
                             "WANSET,WANADDRESS,HASINITPOLLDATA," +
                             "WANSENTDATE DATE 'MM/DD/YYYY HH24:MI',DCWVERSION,LATESTTICKLESUCCESS," +
                             "NUMBEROFNEIGHBORS,CONFIRMEDTIMEZONECODE,DEVICESCHEDULEID," +
                             "METERPROGRAMCHANGECOUNT,RFUFIRMWAREUPDATESTATUSID,BESTNEIGHBORENDPOINTID," +
                             "NETWORKENCRYPTIONKEYID,PENDINGFWACTIVATIONDATE,HIGHSPEEDFLG," +
                             "METERPRGFMWRID,PDUCRCNUM,HANINITZTNFLG," +
                             "SELFREADDMDRSTSPRTFLG,DMDRSTSEASONCHGFLG,MTRPRGID,MTRPRGVERSN," +
                             "LASTPATHCOLLECTORID,REACTIVEENABLEFLG,REACTIVEMODENUM," +
                             "REACTIVECAPABLEFLG,LASTSELFREADGAPDTM,PREVDMDRSTDTCRCNUM," +
                             "EVNTSQNCENUM,LASTEVNTRCVDDTM,FMWDWNLDRQSTTOKEN," +
                             "FMWDWNLDRQSTDATE,FMWDWNLDRQSTDWNLDPRCNT";
            return columns;
        }
        #endregion Methods
    }

}
