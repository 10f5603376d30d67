/*
 * Writes four EndPointGroupAssoc rows per collector, two for each endpoint of the pair
 * StartingEndPointID + 2·index and the next ID. The parameter class adds the four group IDs the
 * template needs, and the constructor bakes them and the timestamp in, leaving only the two
 * endpoint IDs for each record.
 */
using System;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization
{
    public class EndPointGroupAssocTableActivityFormatter : FanDevicesNormalizationActivityTableFormatterParameters
    {

        public int SecurityConfigurationGroupID { get; set; }

        public int CollectorSecurityConfigurationGroupID { get; set; }

        public int LGInventoryGroupId { get; set; }

        public int CollectorApplicationModelGroupId { get; set; }
    }

    public class EndPointGroupAssocTableDataFormatter : BaseTableDataFormatterForFANDevices
    {
        #region Constructor
        public EndPointGroupAssocTableDataFormatter(EndPointGroupAssocTableActivityFormatter parameters) :
            base(parameters)
        {
            // After remapping, each record holds the first endpoint with LGInventoryGroupId in
            // slot 0 and SecurityConfigurationGroupID in slot 254. It then holds the second
            // endpoint with CollectorApplicationModelGroupId in slot 0 and
            // CollectorSecurityConfigurationGroupID in slot 254.
            format = string.Format(format, "{0}", "{1}", parameters.ActivityDateTime.ToString(parameters.DateTimeFormat),
               parameters.SecurityConfigurationGroupID, parameters.CollectorSecurityConfigurationGroupID,
               parameters.LGInventoryGroupId, parameters.CollectorApplicationModelGroupId);
        }

        #endregion

        #region Fields
        string format = "{0},{5},{2},0\r\n{0},{3},{2},254\r\n{1},{6},{2},0\r\n{1},{4},{2},254";
        #endregion

        #region Properties

        protected override string TableDataFormat
        {
            get { return format; }
        }

        protected override string TableName
        {
            get { return "EndPointGroupAssoc"; }
        }

        protected override int RecordSize
        {
            get
            {
                // Four three-character placeholders are swapped for SpecifierLength characters
                // each, with 4 added at the end.
                return format.Length + SpecifierLength * 4 - 12 + 4;
            }
        }

        protected override int NoOfEndpointPerFileChunk
        {
            get { return EndpointConstants.TABLE_THRESHOLD_2500k; }
        }

        #endregion

        #region Methods
        protected override string GetEndpointRecordForCollector(int collectorID, int collectorIndex)
        {
            // Index 0 with StartingEndPointID 5000 gives rows for 5000 and 5001.
            int collectorEndpointId = SpecificParameters.StartingEndPointID + (2 * collectorIndex);
            return String.Format(TableDataFormat, collectorEndpointId, (collectorEndpointId + 1));
        }

        protected override string GetTableColumns()
        {
            string columns = "ENDPOINTID,GROUPID,CREATION DATE 'MM/DD/YYYY HH24:MI',SLOTNUMBER";
            return columns;
        }
        #endregion Methods
    }
}
