using System.Collections.Generic;
using PrireVik.AMI.Tools.BulkLoader.Activities;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.KeyCacheInsertion.tableFormatters
{
    public class KeyDrvtnKeysTableFormatterParameters : TableFormatterParameters
    {
        public int KeyTypeIdForKeyDrvntKey { get; set; }
        public int KekID { get; set; }
    }
    public class KeyDrvtnKeysTableDataFormatter : TableDataFormatter
    {
        //KEYID, SERIALNUMBER, KEYTYPEID, KEKID, KEY, KEYCREATEDTM , LASTUPDATEDATE , LASTUPDATEUSER, KEYSTOREFLG
        string format = "{0},{1},{5},{3},{2},{4},{4},SYSTEM,1";


        KeyDrvtnKeysTableFormatterParameters ActivitySpecificParameters { get; set; }

        Dictionary<int, string> staticKeys
        {
            get;
            set;
        }
        public KeyDrvtnKeysTableDataFormatter(TableFormatterParameters parameters)
            : base(parameters)
        {
            ActivitySpecificParameters = parameters as KeyDrvtnKeysTableFormatterParameters;
            staticKeys = global::BulkLoader.ConfigIdentifier.GetBulkLoaderKeyDrvnKeys();
            // Passing "{0}" to "{2}" through as arguments keeps them as placeholders, while the
            // KEK id, the formatted activity time and the key type are baked in. A failed cast leaves
            // ActivitySpecificParameters null, and this line then throws.
            format = string.Format(format, "{0}", "{1}", "{2}", ActivitySpecificParameters.KekID, parameters.ActivityDateTime.ToString(parameters.DateTimeFormat), ActivitySpecificParameters.KeyTypeIdForKeyDrvntKey);
        }

        protected override string TableDataFormat
        {
            get
            {
                return format;
            }
        }

        protected override int RecordSize
        {
            //2-byte for the end '\r' and '\n'.
            get { return format.Length + SpecifierLength * 3 - 9 + NewLineSize; }
        }

        protected override string TableName
        {
            get { return "KeyDrvtnKeys"; }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get { return 1000000; }
        }

        protected override string GetEndpointRecord(int endpointID, int serialNumber)
        {
            //KEYID, SERIALNUMBER, KEYTYPEID, KEKID, KEY, KEYCREATEDTM , LASTUPDATEDATE , LASTUPDATEUSER, KEYSTOREFLG
            string serialNumberInBase64 = System.Convert.ToBase64String(System.BitConverter.GetBytes(serialNumber));
            // Derived keys are reused cyclically by serial number. A negative serial number gives
            // a negative remainder and misses the dictionary, and an empty dictionary divides by
            // zero.
            string allKeysForDerivedKeys = staticKeys[serialNumber % staticKeys.Count];
            //KeyType from KeyTypeIdForKeyDrvntKey (3 for DerivedKeys)
            string keyRecord = string.Format(TableDataFormat, serialNumberInBase64, serialNumber, allKeysForDerivedKeys);

            return keyRecord;
        }

        protected override string GetTableColumns()
        {
            string columnNames = "KEYID, SERIALNUMBER, KEYTYPEID, KEKID, KEY, KEYCREATEDTM , LASTUPDATEDATE , LASTUPDATEUSER, KEYSTOREFLG";
            return columnNames;
        }

    }
}
