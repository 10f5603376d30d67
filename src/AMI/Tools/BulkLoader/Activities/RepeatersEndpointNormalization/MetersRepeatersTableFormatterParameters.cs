/*
 * Adds the service location ID written into every Meters row.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    public class MetersRepeatersTableFormatterParameters : TableFormatterParameters
    {
        public int ServiceLocationID { get; set; }
    }
}
