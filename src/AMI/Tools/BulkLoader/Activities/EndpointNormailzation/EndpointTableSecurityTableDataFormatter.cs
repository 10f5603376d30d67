using System;
using System.Text;


namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    /// <summary>
    /// Group and key-type IDs that are the same on every endpoint security row.
    /// </summary>
    public class EdptscrtyTableFormatterParameters : TableFormatterParameters
    {
        /// <summary>
        /// Security configuration group ID.
        /// </summary>
        public Int32 SecurityConfigurationGroupID { get; set; }

        /// <summary>
        /// This id is used to set the key type for all endpoints.
        /// </summary>
        public Int32 EncryptionMode { get; set; }
    }

    /// <summary>
    /// This class is required to create endpoint security table sql loader data files. 
    /// This class is only used for endpoint normalization activity.
    /// </summary>
    public class EdptscrtyTableDataFormatter : TableDataFormatter
    {
        /// <summary>
        /// Gets / sets the table column and format.
        /// </summary>
        protected override string TableDataFormat { get { return format; } }
        /// <summary>
        /// Gets Row size
        /// [Count of (Sum of all field's length mentioned in format + tab) - (Tab count as specifier) + Enter-charecter]
        /// </summary>
        protected override int RecordSize { get { return format.Length + (SpecifierLength * 3) - 6 + NewLineSize; } }

        /// <summary>
        /// Gets the table name
        /// </summary>
        protected override string TableName
        {
            get { return "edptscrty"; }
        }

        /// <summary>
        /// Gets number of endpoints per file chunk
        /// </summary>
        protected override int NoOfEndpointPerFileChunk { get { return 1000000; } }

        /// <summary>
        /// {0} is the endpoint ID, {1} the base64 serial; {2}, {3} and {4} are resolved once in the
        /// constructor.
        /// </summary>
        string format = "{0},{3},{4},,,0,,,{4},,,0,,,4,0,,,,,0,{2},'1',0,,,,1,,,,,{1},,{1},,,,0,{1},,{2}";



        /// <summary>
        /// Initial construtor for this class. 
        /// </summary>
        /// <param name="parameters">Sharable parameters bwtween all normalization activity</param>
        public EdptscrtyTableDataFormatter(EdptscrtyTableFormatterParameters parameters)
            : base(parameters)
        {
            // Bakes the date, security group and encryption mode into the format, keeping {0} and
            // {1} as placeholders for each record.
            format = string.Format(format, "{0}", "{1}", parameters.ActivityDateTime.ToString(parameters.DateTimeFormat)
                , parameters.SecurityConfigurationGroupID
            , parameters.EncryptionMode);
        }

        /// <summary>
        /// This method fills the required format of endpoint security table ex: edptscrty
        /// </summary>
        /// <param name="endpointID"></param>
        /// <returns></returns>
        protected override string GetEndpointRecord(Int32 endpointID,Int32 serialNumber)
        {
            // Base64 of the serial's four bytes in machine byte order, e.g. serial 1 on
            // little-endian gives "AQAAAA==".
            string strbase64FormattedDecimalRouteBIDWithSecurity = Convert.ToBase64String(BitConverter.GetBytes(serialNumber));

            // Same key value goes to every column mapped to {1}.
            return string.Format(TableDataFormat, endpointID, strbase64FormattedDecimalRouteBIDWithSecurity);
        }

        /// <summary>
        /// Get appropriate table columns
        /// </summary>
        /// <returns></returns>
        protected override string GetTableColumns()
        {
            string tableColumns = "ENDPOINTID,CRTSCRTYCFGGRPID,CRTDCRPTKEYTYPID,CRTDCRPTKEYID,CRTDCRPTKEYINDEX,PREVDCRPTKEYTYPID,PREVDCRPTKEYID,PREVDCRPTKEYINDEX,CRTENCRPTKEYTYPID,CRTENCRPTKEYID,CRTENCRPTKEYINDEX,PREVENCRPTKEYTYPID,PREVENCRPTKEYID,PREVENCRPTKEYINDEX,CRYPTOCLASSID,CRYPTOINITFAILCNT,LASTCRYPTOINITCMDSENTDTM,LASTCRYPTOINITCMDMSGID,NEXTCRYPTOINITCMDSENDDTM,LASTCRYPTOINITDTM,RSPNSRCVDFLG,LASTUPDATEDATE,LASTUPDATEUSER,NEEDSCRYPTOINIT,LASTCOMMANDSTATUS,TARGETSCRTYCFGGRPID,LASTCMDTYPIDSENT,CRYPTOINITREASONID,LASTSGMNTKEYSENTDTM,CRTPUBKEYINDEX,PREVPUBKEYINDEX,KEYSCREATEUTCDTM,CRTDCRPTKEYSTOREID,PREVDCRPTKEYSTOREID,CRTENCRPTKEYSTOREID,PREVENCRPTKEYSTOREID,CRTPUBKEYSTOREID,PREVPUBKEYSTOREID,NEEDSCLEANUPFLG,CRTKEYDRVTNKEYSTOREID,TMPKEYDRVTNKEYSTOREID,INITKEYUTCDTM";

            return tableColumns;
        }
    }
}
