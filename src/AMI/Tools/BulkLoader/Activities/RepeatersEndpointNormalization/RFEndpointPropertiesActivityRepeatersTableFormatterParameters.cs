/*
 * Adds the meter model ID and DcwVersion that RFEndpointPropertiesRepeatersTableDataFormatter
 * writes into each row.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    public class RFEndpointPropertiesActivityRepeatersTableFormatterParameters : TableFormatterParameters
    {
        public int MeterModelID
        {
            get; 
            set; 
        }

        public string DcwVersion
        {
            get;
            set;
        }
    }
}
