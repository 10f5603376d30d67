/*
 * Writes one RFCollectors row per collector, holding the collector ID, the serial
 * StartingSerialNumber + 2·index + 1 and the activity date; all other fields are constants from
 * the template.
 */
using System;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization
{
    public class RFCollectorsTableDataFormatter : BaseTableDataFormatterForFANDevices
    {

        #region Constructor
        public RFCollectorsTableDataFormatter(FanDevicesNormalizationActivityTableFormatterParameters parameters) : base(parameters)
        {
            // The date goes in through parameters.DateFormat as the last but one field,
            // LASTREGISTRATIONCMDSENTDTM, and the template's {2} is renumbered to {1} for the
            // serial.
            format = string.Format(format, "{0}",
                parameters.ActivityDateTime.ToString(parameters.DateFormat), "{1}");
        }

        #endregion


        #region Fields
        /// <summary>
        /// The serial placeholder appears twice, filling RFCOLLECTORIDENTIFIER and SERIALNUMBER
        /// with the same value.
        /// </summary>
        string format = "{0},,,{2},,,{2},,2,,,,,2,,,,0,,,0,,,,,,,2592000,0,2.0.0_b14,,,0,2.0.0 024a,{1},1";
        #endregion


        #region Properties

        protected override string TableDataFormat
        {
            get { return format; }
        }

        protected override string TableName
        {
            get { return "RFCollectors"; }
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
            int collectorSerialNumber = SpecificParameters.StartingSerialNumber + 2 * (collectorIndex);
            // Passes the odd member of the collector's serial pair: StartingSerialNumber 9000 and
            // index 3 give 9007, while the EventLog and edptscrty formatters use 9006 for the same
            // collector.
            return String.Format(TableDataFormat, collectorID, (collectorSerialNumber + 1));

        }

        protected override string GetTableColumns()
        {
            // Thirty-six columns, matching the thirty-six comma-separated fields of the template.
            string columns = "COLLECTORID,GROUPID,PROFILEACTIVATIONDATE,RFCOLLECTORIDENTIFIER,FIRMWAREACTIVATIONDATE,LASTUPDATE,SERIALNUMBER,REGISTRATIONDATE,OWNERID,RFSERIALNUMBER,WANMODEMSERIALNUMBERS," +
                "WANMODEMTYPES,HARDWAREVERSION,APPID,TRANCEIVERID,TRANCEIVERFW,STREETMAPID,ENCRYPTIONMODE,COMMKEY1,COMMKEY2,NETWORKNUMBER,RFCOLLECTORCONNECTIONMODEID,PHONENUMBER,PROVIDERTELEPHONE," +
                "PROVIDERACCOUNT,PROVIDERPASSWORD,SMSPROVIDERID,MAXTRANSDELAYSECONDS,LASTNETWORKID,FIRMWAREVERSION," +
                "LASTGETCOMMANDS,LASTSENDDATA,WANSETFLG,OSFIRMWAREVERSIONNUM,LASTREGISTRATIONCMDSENTDTM   DATE 'MM/DD/YYYY',ISAWAITINGREGVERIFICATION";
            return columns;
        }
        #endregion Methods
    }
}
