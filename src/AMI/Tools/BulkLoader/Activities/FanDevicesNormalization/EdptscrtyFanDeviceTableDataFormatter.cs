/*
 * Writes edptscrty rows for each collector as a pair: one row for endpoint StartingEndPointID +
 * 2·index and one for the next endpoint ID. The constructor fixes the timestamp and the two sets
 * of security configuration group and encryption mode values, so each record call only supplies
 * the endpoint IDs and a Base64 serial.
 */
using System;
using System.Text;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization
{
    class EdptscrtyFanDeviceTableDataFormatter : BaseTableDataFormatterForFANDevices
    {
        #region Constructor
        public EdptscrtyFanDeviceTableDataFormatter(EdptscrtyTableFanDeviceFormatterParameters parameters) :
            base(parameters)
        {
            // Placeholder remap: {0} and {1} stay, {5} becomes {2} for the second endpoint, and
            // {3}, {4}, {6}, {7} and the timestamp turn into constants. The first row takes
            // SecurityConfigurationGroupID and EncryptionMode, and the second takes the
            // Collector-prefixed pair. The first row carries the serial placeholder {1} three
            // times and the second row carries none.
            format = string.Format(format, "{0}", "{1}",
                parameters.ActivityDateTime.ToString(parameters.DateTimeFormat),
                parameters.SecurityConfigurationGroupID,
                parameters.EncryptionMode,
                "{2}",
                parameters.CollectorSecurityConfigurationGroupID,
                parameters.CollectorEncryptionMode
                );
        }
        #endregion

        #region Fields
        string format = "{0},{3},{4},,,0,,,{4},,,0,,,4,0,,,,,0,{2},'1',0,,,,1,,,,,{1},,{1},,,,0,{1},,{2}\r\n" +
                        "                        {5},{6},{7},,,0,,,{7},,,0,,,4,0,,,,,0,{2},'1',0,,,,1,,,,,,,,,,,0,,,{2}";
        #endregion

        #region Properties

        protected override string TableDataFormat
        {
            get { return format; }
        }

        protected override string TableName
        {
            get { return "edptscrty"; }
        }

        protected override int RecordSize
        {
            get
            {
                // A fixed adjustment on the template length plus the line break, used as the batch
                // buffer's capacity estimate.
                return format.Length + 42 - 18 + NewLineSize;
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
            // Index 3 with StartingEndPointID 5000 gives endpoints 5006 and 5007, and with
            // StartingSerialNumber 9000 it gives serial 9006.
            int endpointId = SpecificParameters.StartingEndPointID + 2 * collectorIndex;
            int collectorSerialNumber = SpecificParameters.StartingSerialNumber + 2 * collectorIndex;
            // BitConverter yields the int's four bytes in machine byte order, so the Base64 text
            // is always eight characters ending in "==".
            string collectorBase64SerialNumber = Convert.ToBase64String(BitConverter.GetBytes(collectorSerialNumber));
            return String.Format(TableDataFormat, endpointId, collectorBase64SerialNumber, endpointId + 1);
        }

        protected override string GetTableColumns()
        {
            string columns = "ENDPOINTID,CRTSCRTYCFGGRPID,CRTDCRPTKEYTYPID,CRTDCRPTKEYID,CRTDCRPTKEYINDEX,PREVDCRPTKEYTYPID,PREVDCRPTKEYID,PREVDCRPTKEYINDEX,CRTENCRPTKEYTYPID,CRTENCRPTKEYID,CRTENCRPTKEYINDEX,PREVENCRPTKEYTYPID,PREVENCRPTKEYID,PREVENCRPTKEYINDEX,CRYPTOCLASSID," +
                          "CRYPTOINITFAILCNT,LASTCRYPTOINITCMDSENTDTM,LASTCRYPTOINITCMDMSGID,NEXTCRYPTOINITCMDSENDDTM,LASTCRYPTOINITDTM,RSPNSRCVDFLG,LASTUPDATEDATE,LASTUPDATEUSER,NEEDSCRYPTOINIT,LASTCOMMANDSTATUS,TARGETSCRTYCFGGRPID,LASTCMDTYPIDSENT,CRYPTOINITREASONID,LASTSGMNTKEYSENTDTM,CRTPUBKEYINDEX," +
                          "PREVPUBKEYINDEX,KEYSCREATEUTCDTM,CRTDCRPTKEYSTOREID,PREVDCRPTKEYSTOREID,CRTENCRPTKEYSTOREID,PREVENCRPTKEYSTOREID,CRTPUBKEYSTOREID,PREVPUBKEYSTOREID,NEEDSCLEANUPFLG,CRTKEYDRVTNKEYSTOREID,TMPKEYDRVTNKEYSTOREID,INITKEYUTCDTM";
            return columns;
        }
        #endregion
    }
}
