using System.Collections.Generic;
using PrireVik.AMI.Tools.BulkLoader.Activities;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.KeyCacheInsertion.tableFormatters
{
    public class KeysTableFormatterParameters : TableFormatterParameters
    {
        public int KeyTypeIdForKeys { get; set; }
        public int KekID { get; set; }
    }
    public class KeysTableDataFormatter : TableDataFormatter
    {
        //KEYID, SERIALNUMBER, KEYTYPEID, KEKID, KEY, KEYCREATEDTM , LASTUPDATEDATE , LASTUPDATEUSER, KEYSTOREFLG
        string format = "{0},{1},1,{3},{2},{4},{4},SYSTEM,1";


        KeysTableFormatterParameters ActivitySpecificParameters { get; set; }


        Dictionary<int, string> staticKeys
        {
            get;
            set;
        }
        public KeysTableDataFormatter(TableFormatterParameters parameters)
            : base(parameters)
        {
            // An argument of another type makes this null, and the next line then throws.
            ActivitySpecificParameters = parameters as KeysTableFormatterParameters;
            staticKeys = global::BulkLoader.ConfigIdentifier.GetBulkLoaderKeys();
            // Placeholders {0} to {2} are passed back in as literal text, so they survive for
            // later. With KekID 7 and activity time T, the template becomes
            // "{0},{1},1,7,{2},T,T,SYSTEM,1".
            format = string.Format(format, "{0}", "{1}", "{2}", ActivitySpecificParameters.KekID, parameters.ActivityDateTime.ToString(parameters.DateTimeFormat));
        }

        protected override string TableDataFormat
        {
            get
            {
                return format;
            }
        }

        /// <summary>
        /// Replaces the nine characters of the three remaining placeholders with SpecifierLength
        /// each. For example, a 40-character template with SpecifierLength 10 gives 40 + 30 - 9 +
        /// NewLineSize.
        /// </summary>
        protected override int RecordSize
        {
            //2-byte for the end '\r' and '\n'.
            get { return format.Length + SpecifierLength * 3 - 9 + NewLineSize; }
        }

        protected override string TableName
        {
            get { return "Keys"; }
        }

        /// <summary>
        /// Each file chunk covers up to 1,000,000 endpoints.
        /// </summary>
        protected override int NoOfEndpointPerFileChunk
        {
            get { return 1000000; }
        }

        /// <summary>
        /// endpointID is not used. The key id is the Base64 form of the serial number's four bytes
        /// in machine byte order; on little-endian machines, serial 1 becomes "AQAAAA==".
        /// </summary>
        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            //KEYID, SERIALNUMBER, KEYTYPEID, KEKID, KEY, KEYCREATEDTM , LASTUPDATEDATE , LASTUPDATEUSER, KEYSTOREFLG
            string serialNumberInBase64 = System.Convert.ToBase64String(System.BitConverter.GetBytes(serialNumber));
            // Cycles through the static keys: with 4 keys, serial 10 uses key 2. An empty
            // dictionary throws DivideByZeroException, and a missing index throws
            // KeyNotFoundException.
            string allKeysForEndpoint = staticKeys[serialNumber % staticKeys.Count];
            //KeyType = 1 for Key
            string keyRecord = string.Format(TableDataFormat, serialNumberInBase64, serialNumber, allKeysForEndpoint);

            return keyRecord;
        }

        /// <summary>
        /// The column order must match the placeholder order in the record template.
        /// </summary>
        protected override string GetTableColumns()
        {
            string columnNames = "KEYID, SERIALNUMBER, KEYTYPEID, KEKID, KEY, KEYCREATEDTM , LASTUPDATEDATE , LASTUPDATEUSER, KEYSTOREFLG";
            return columnNames;
        }

    }
}
