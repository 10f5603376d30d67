using System;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization
{
    /// <summary>
    /// Writes the two endpoints of each FAN device: first its collector application endpoint
    /// (type 13, on which the database update links the collector), then its meter endpoint. Both
    /// name the collector as their SPU and take consecutive IDs and serial numbers.
    /// </summary>
    public class EndpointsTableDataFormatter : BaseTableDataFormatterForFANDevices
    {
        #region Constructor
        public EndpointsTableDataFormatter(FanDevicesNormalizationActivityTableFormatterParameters parameters) :
            base(parameters)
        {
            // Fixes the status change time; {0} to {4} stay open for the IDs, serial numbers and
            // the collector.
            format = string.Format(format, "{0}", "{1}", "{2}", "{3}", "{4}",
                parameters.ActivityDateTime.ToString(parameters.DateTimeFormat));
        }
        #endregion

        #region Fields
        string format = "{0},{1},13,,8,{4},1,{5}\r\n{2},{3},9,{2},8,{4},1,{5}";
        #endregion

        #region Properties

        protected override string TableDataFormat
        {
            get { return format; }
        }

        protected override string TableName
        {
            get { return "Endpoints"; }
        }

        protected override int RecordSize
        {
            get { return format.Length + SpecifierLength * 5 - 15 + NewLineSize; }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get { return EndpointConstants.TABLE_THRESHOLD_500k; }
        }

        #endregion

        #region Methods
        protected override string GetEndpointRecordForCollector(int collectorID, int collectorIndex)
        {
            int collectorEndpointId = SpecificParameters.StartingEndPointID + 2 * collectorIndex;
            int serialNumber = SpecificParameters.StartingSerialNumber + 2 * collectorIndex;
            return String.Format(TableDataFormat, collectorEndpointId, serialNumber, collectorEndpointId + 1, serialNumber + 1, collectorID);
        }

        protected override string GetTableColumns()
        {
            return "ENDPOINTID,SERIALNUMBER,ENDPOINTTYPEID,METERID,STATUSCODEID,SPUID,ORGANIZATIONID,LASTSTATUSCHANGED DATE 'MM/DD/YYYY HH24:MI'";
        }
        #endregion Methods
    }
}
