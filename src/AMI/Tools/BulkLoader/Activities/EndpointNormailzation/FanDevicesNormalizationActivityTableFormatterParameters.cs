/*
 * Carries the collector range, first ID and count, that GenerateLoaderFiles splits into per-file
 * chunks.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    public class FanDevicesNormalizationActivityTableFormatterParameters : TableFormatterParameters
    {
        #region properties
        public int StartingCollectorID { get; set; }

        public int NumberOfCollectors { get; set; }
        #endregion
    }
}
