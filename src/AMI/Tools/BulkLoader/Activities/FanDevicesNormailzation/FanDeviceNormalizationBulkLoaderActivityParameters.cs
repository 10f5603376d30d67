/*
 * Holds the settings for the FAN device bulk-load activity: the starting endpoint, collector,
 * event and serial numbers, the collector count, two connection strings, and the security,
 * encryption and group IDs for endpoints and collectors. These match the values the table
 * formatter parameter classes carry.
 */
namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormailzation
{
    public class FanDeviceNormalizationBulkLoaderActivityParameters : BulkLoaderActivityParameters
    {
        public int StartingEndPointID { get; set; }

        public int StartingCollectorID { get; set; }

        public int NumberOfCollectors { get; set; }

        public int StartingEventID { get; set; }

        public string LoaderConnectionString { get; set; }

        public string ConnectionString { get; set; }

        public int SecurityConfigurationGroupID { get; set; }

        public int EncryptionMode { get; set; }

        public int CollectorEncryptionMode { get; set; }

        public int CollectorSecurityConfigurationGroupID { get; set; }

        public int LGInventoryGroupId { get; set; }

        public int CollectorApplicationModelGroupId { get; set; }

        public int StartingSerialNumber { get; set; }

    }
}
