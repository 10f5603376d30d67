/*
 * Writes two EndpointDeploymentStatistics rows per collector, for endpoint StartingEndPointID +
 * 2·index and the ID after it. Both rows carry the activity date, formatted with
 * parameters.DateFormat, in different subsets of the 13 columns.
 */
using System;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization
{
    public class EndpointDeploymentStatisticsTableDataFormatter : BaseTableDataFormatterForFANDevices
    {

        #region Constructor
        public EndpointDeploymentStatisticsTableDataFormatter(FanDevicesNormalizationActivityTableFormatterParameters parameters) :
            base(parameters)
        {
            // Keeps {0} and {1} as per-record placeholders and replaces every {2} with the date,
            // so each record call supplies only the two endpoint IDs.
            format = string.Format(format, "{0}", "{1}", parameters.ActivityDateTime.ToString(parameters.DateFormat));
        }

        #endregion

        #region Fields
        /// <summary>
        /// The first row fills the discovered and normal dates. The second row fills the discovered
        /// dates and the RF registration, init push and set-WAN-response dates. Both rows leave the
        /// install dates empty.
        /// </summary>
        string format = "{0},,,{2},{2},{2},{2},,,,,,\r\n{1},,,{2},{2},,,{2},{2},{2},{2},{2},{2}";
        #endregion

        #region Properties

        protected override string TableDataFormat
        {
            get { return format; }
        }

        protected override string TableName
        {
            get { return "EndpointDeploymentStatistics"; }
        }

        protected override int RecordSize
        {
            get
            {
                return format.Length + SpecifierLength * 2 - 6 + NewLineSize;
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
            int collectorEndpointId = SpecificParameters.StartingEndPointID + 2 * (collectorIndex);
            // Index 2 with StartingEndPointID 5000 gives rows for 5004 and 5005.
            return String.Format(TableDataFormat, collectorEndpointId, (collectorEndpointId + 1));
        }

        protected override string GetTableColumns()
        {
            // The date fields are declared with a 'MM/DD/YYYY' mask; the two install dates have no
            // mask and stay empty in every row.
            string columns = "ENDPOINTID,\r\nINITIALINSTALLDATE,\r\nLASTINSTALLDATE,\r\nINITIALDISCOVEREDDATE  DATE 'MM/DD/YYYY',\r\nLASTDISCOVEREDDATE DATE 'MM/DD/YYYY'," +
                "\r\nINITIALNORMALDATE DATE 'MM/DD/YYYY',\r\nLASTNORMALDATE DATE 'MM/DD/YYYY'," +
                "\r\nINITIALRFREGDATE DATE 'MM/DD/YYYY',\r\nLASTRFREGDATE DATE 'MM/DD/YYYY'," +
                "\r\nINITIALINITPUSHDATE DATE 'MM/DD/YYYY',\r\nLASTINITPUSHDATE DATE 'MM/DD/YYYY',\r\nINITIALSETWANRESPONSEDATE DATE 'MM/DD/YYYY',\r\nLASTSETWANRESPONSEDATE DATE 'MM/DD/YYYY'";
                return columns;
        }
        #endregion Methods
    }
}
