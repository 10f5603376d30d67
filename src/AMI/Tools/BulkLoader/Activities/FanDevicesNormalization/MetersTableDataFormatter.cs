/*
 * Formats one Meters row per FAN device for the second of its two endpoints.
 * GetEndpointRecordForCollector works out that endpoint's ID and serial number from the collector
 * index and fills them into a format that the constructor has already fixed to the activity time.
 */
using System;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization
{
    /// <summary>
    /// Writes the meter of each FAN device's meter endpoint (the second of its two endpoints),
    /// with the meter ID equal to that endpoint's ID.
    /// </summary>
    public class MetersTableDataFormatter : BaseTableDataFormatterForFANDevices
    {
        #region Constructor
        public MetersTableDataFormatter(FanDevicesNormalizationActivityTableFormatterParameters parameters) :
            base(parameters)
        {
            // The activity time goes into {2} once, and {0} and {1} are passed back in as text, so
            // each row later fills only the ID and the serial number.
            format = string.Format(format, "{0}", "{1}", parameters.ActivityDateTime.ToString(parameters.DateTimeFormat));
        }
        #endregion

        #region Fields
        string format = "{0},1,SBS{1},{1},0,{2}";
        #endregion

        #region Properties

        protected override string TableDataFormat
        {
            get { return format; }
        }

        protected override string TableName
        {
            get { return "Meters"; }
        }

        protected override int RecordSize
        {
            // After the constructor, three placeholders of three characters remain ({0} once and
            // {1} twice), so nine characters are taken off and three SpecifierLength widths are
            // added back.
            get { return format.Length + SpecifierLength * 3 - 9 + NewLineSize; }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get { return EndpointConstants.TABLE_THRESHOLD_500k; }
        }

        #endregion

        #region Methods
        protected override string GetEndpointRecordForCollector(int collectorID, int collectorIndex)
        {
            // The +1 selects the meter endpoint. For example, with a starting endpoint ID of 1000,
            // collector index 3 gives 1000 + 6 + 1 = 1007, which is used as both the endpoint ID
            // and the meter ID.
            int meterEndpointId = SpecificParameters.StartingEndPointID + 2 * collectorIndex + 1;
            int serialNumber = SpecificParameters.StartingSerialNumber + 2 * collectorIndex + 1;
            return String.Format(TableDataFormat, meterEndpointId, serialNumber);
        }

        protected override string GetTableColumns()
        {
            return "METERID,ORGANIZATIONID,METERNO,SERIALNUMBER,ARCHIVE,LASTMETERPRGDTM DATE 'MM/DD/YYYY HH24:MI'";
        }
        #endregion Methods
    }
}
