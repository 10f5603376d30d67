namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    using System;
    using System.Text;

    /// <summary>
    /// Represents EDPTSCRTY table data formatter that generates a data file content line
    /// </summary>
    public class EdptscrtyRepeatersTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// Records in the format of EDPTSCRTY table and tokens are defined by {0}, {1}, .. {n}
        /// </summary>
        private string format =
                    "{0},{3},{4},,,0,,,{4},,,0,,,4,0,,,,,0,{2},'1',0,,,,1,,,,,{1},,{1},,,,0,{1},," +
                    "{2}";

        /// <summary>
        /// Reference to the record format
        /// </summary>
        protected override string TableDataFormat
        {
            get { return this.format; }
        }

        /// <summary>
        /// Reference to the record size
        /// </summary>
        protected override int RecordSize
        {
            // This is an estimated line length. Each remaining placeholder is three characters
            // long, and seven characters are allowed for each value.
            get { return this.format.Length + SpecifierLength * 3 - 6 + NewLineSize; }
        }

        /// <summary>
        /// Reference to the database table name
        /// </summary>
        protected override string TableName
        {
            get { return "edptscrty"; }
        }

        /// <summary>
        /// Reference to the maximum records to be inserted per zip file
        /// </summary>
        protected override int NoOfEndpointPerFileChunk
        {
            get { return 1000000; }
        }

        /// <summary>
        /// Constructor, Uses base class to initialize its data
        /// </summary>
        /// <param name="parameters"></param>
        public EdptscrtyRepeatersTableDataFormatter(EdptscrtyRepeatersTableFormatterParameters parameters)
            : base(parameters)
        {
            // This bakes the fixed values into the format and writes "{0}" and "{1}" back in as
            // literal placeholders for GetEndpointRecord. A fixed value containing braces would
            // break the later string.Format call.
            this.format = string.Format(this.format, "{0}", "{1}", parameters.ActivityDateTime.ToString(parameters.DateTimeFormat), parameters.SecurityConfigurationGroupID, parameters.EncryptionMode);
        }

        /// <summary>
        /// Generates a Endpoint Record based on the endPointID.
        /// </summary>
        /// <param name="endpointID">Id of the endpoint for which the record generation is made</param>
        /// <param name="serialNumber">Serial number of the endpoint</param>
        /// <returns>Returns the record value based upon the endpoint id</returns>
        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            // The four bytes of the int are Base64-encoded, which always gives an 8-character
            // string ending in "=". The byte order follows the machine's endianness.
            string serialNumberStr = Convert.ToBase64String(BitConverter.GetBytes(serialNumber));
            return string.Format(this.TableDataFormat, endpointID, serialNumberStr);
        }

        /// <summary>
        /// Get the table column names
        /// </summary>
        /// <returns>Returns the table headers</returns>
        protected override string GetTableColumns()
        {
            // This column order must match the placeholder order in the format string.
            string columns =
                            "ENDPOINTID,CRTSCRTYCFGGRPID,CRTDCRPTKEYTYPID,CRTDCRPTKEYID,CRTDCRPTKEYINDEX,PREVDCRPTKEYTYPID,PREVDCRPTKEYID,PREVDCRPTKEYINDEX,CRTENCRPTKEYTYPID,CRTENCRPTKEYID,CRTENCRPTKEYINDEX,PREVENCRPTKEYTYPID,PREVENCRPTKEYID,PREVENCRPTKEYINDEX,CRYPTOCLASSID," +
                            "CRYPTOINITFAILCNT,LASTCRYPTOINITCMDSENTDTM,LASTCRYPTOINITCMDMSGID,NEXTCRYPTOINITCMDSENDDTM,LASTCRYPTOINITDTM,RSPNSRCVDFLG,LASTUPDATEDATE,LASTUPDATEUSER,NEEDSCRYPTOINIT,LASTCOMMANDSTATUS,TARGETSCRTYCFGGRPID,LASTCMDTYPIDSENT,CRYPTOINITREASONID,LASTSGMNTKEYSENTDTM,CRTPUBKEYINDEX,PREVPUBKEYINDEX,KEYSCREATEUTCDTM," +
                            "CRTDCRPTKEYSTOREID,PREVDCRPTKEYSTOREID,CRTENCRPTKEYSTOREID,PREVENCRPTKEYSTOREID,CRTPUBKEYSTOREID,PREVPUBKEYSTOREID,NEEDSCLEANUPFLG,CRTKEYDRVTNKEYSTOREID,TMPKEYDRVTNKEYSTOREID,INITKEYUTCDTM";
            return columns;
        }
    }
}
