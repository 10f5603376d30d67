/*
 * Loads concentrators through the FAN device activity with parameters built from the database's
 * current maxima. It checks the new collector rows and then checks that the generated cleanup
 * brings every table back to its earlier row count. IDs start one past the current highest
 * endpoint, collector and event IDs. Group IDs are looked up from names in the app settings. A
 * second run with a login the server refuses must throw.
 */
using System;
using System.Configuration;
using System.IO;
using PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormailzation;
using Xunit;

namespace BulkLoader.Tests
{
    [Collection("database")]
    public class FanDevicesJobTests
    {
        [Fact]
        public void ConcentratorsAreLoadedLinkedToTheirEndpointsAndCleanedUp()
        {
            var dbSettings = Wizard.Oracle("cc");
            string storage = TestFolder.Create();
            // The Summary page's reads (GetDatabaseCurrentStateAll) that the FAN activity uses.
            int maxEndPointId = ConfigIdentifier.GetMaxEndpointId();
            int maxCollectorId = ConfigIdentifier.GetMaxCollectorId();
            int maxEventId = ConfigIdentifier.GetMaxEventlog();
            // The encryption modes set below are looked up by these two group IDs.
            int securityGroup = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["SecurityConfigGroupNm"]);
            int collectorSecurityGroup = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["CollectorSecurityConfigGroupNm"]);
            const int collectors = 3;

            // As BulkLoaderWizardViewModel.FanActivity builds it.
            var parameters = new FanDeviceNormalizationBulkLoaderActivityParameters
            {
                LoaderConnectionString = dbSettings.GetConnectionString(),
                ActivityDateTime = DateTime.Now.AddDays(-1),
                DateFormat = Wizard.DateFormat,
                DateTimeFormat = Wizard.DateTimeFormat,
                FolderPath = storage,
                DatabaseName = dbSettings.UserName,
                StartingEndPointID = maxEndPointId + 1,
                StartingCollectorID = maxCollectorId + 1,
                NumberOfCollectors = collectors,
                StartingSerialNumber = 900000,
                StartingEventID = maxEventId + 1,
                SecurityConfigurationGroupID = securityGroup,
                EncryptionMode = ConfigIdentifier.GetSecurityEncryptionMode(securityGroup),
                CollectorSecurityConfigurationGroupID = collectorSecurityGroup,
                CollectorEncryptionMode = ConfigIdentifier.GetSecurityEncryptionMode(collectorSecurityGroup),
                LGInventoryGroupId = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["LGInventoryGroupNm"]),
                CollectorApplicationModelGroupId = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["CollectorApplicationModelGroupNm"]),
                ConnectionString = dbSettings.GetAppConfigConnectionString()
            };
            var before = Db.RowCounts("bulkloader", "cc");
            Wizard.Perform(new FanDeviceNormalizationBulkLoaderActivity(parameters));

            // With a highest collector ID of 50 this reads BETWEEN 51 AND 53.
            string range = string.Format(" BETWEEN {0} AND {1}", maxCollectorId + 1, maxCollectorId + collectors);
            Assert.Equal((long)collectors, Db.Scalar("bulkloader", "cc", "SELECT COUNT(*) FROM collectors WHERE collectorid" + range));
            Assert.Equal((long)collectors, Db.Scalar("bulkloader", "cc", "SELECT COUNT(*) FROM rfcollectors WHERE collectorid" + range));
            // Each new collector must point at an endpoint, meaning cltrappedptid is set.
            Assert.Equal((long)collectors, Db.Scalar("bulkloader", "cc", "SELECT COUNT(*) FROM collectors WHERE cltrappedptid IS NOT NULL AND collectorid" + range));
            // The activity records its progress under a FanDevices folder inside the storage
            // folder.
            Assert.True(Wizard.ProgressTracked(Path.Combine(storage, "FanDevices")));

            Wizard.AssertCleanupRestores(storage, "bulkloader", "cc", before);

            // A load that SQL*Loader cannot log in for aborts the activity.
            parameters.FolderPath = TestFolder.Create();
            parameters.LoaderConnectionString = Wizard.Refused("cc").GetConnectionString();
            Assert.ThrowsAny<Exception>(() => new FanDeviceNormalizationBulkLoaderActivity(parameters).Perform());
        }
    }
}
