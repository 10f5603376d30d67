/*
 * Adds the encryption modes and security configuration group IDs that
 * EdptscrtyFanDeviceTableDataFormatter bakes into its template: the plain pair for the first
 * endpoint row and the Collector-prefixed pair for the second.
 */
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormalization
{
    public class EdptscrtyTableFanDeviceFormatterParameters: FanDevicesNormalizationActivityTableFormatterParameters
    {
        #region Properties
        public int EncryptionMode { get; set; }

        public int SecurityConfigurationGroupID { get; set; }

        public int CollectorEncryptionMode { get; set; }

        public int CollectorSecurityConfigurationGroupID { get; set; }

        #endregion
    }
}
