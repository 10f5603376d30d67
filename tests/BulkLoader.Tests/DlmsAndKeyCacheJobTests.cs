/*
 * Runs the DLMS normalization and key cache activities end to end with parameters built the way
 * the wizard builds them, then checks the loaded rows with direct SQL. Each test takes a snapshot
 * of the schema's row counts just before the activity and performs the activity through
 * Wizard.Perform. It then checks the new rows and finally runs the generated cleanup against the
 * snapshot, so the counts must return to their values before the load.
 */
using System;
using System.Configuration;
using System.IO;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.DLMSEndpointNormalization;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.KeyCacheInsertion;
using Xunit;

namespace BulkLoader.Tests
{
    /// <summary>
    /// DLMS meters and security keys, with the parameters of BulkLoaderWizardViewModel's
    /// DLMSActivity and CallKeyCache for a block of meters starting at a given endpoint and serial.
    /// </summary>
    [Collection("database")]
    public class DlmsAndKeyCacheJobTests
    {
        [Fact]
        public void DlmsMetersAreLoadedAfterThePresetting()
        {
            var dlms = Wizard.Oracle("dlms");
            string storage = TestFolder.Create();
            const int meters = 3, sbsCollectors = 1;
            int startingEndpoint = 300000 + 1, startingSerial = 300500;
            // Emptying the DLMS tables makes the meter maximum 0 and lets the later counts equal
            // the number of loaded meters exactly.
            Db.Execute("bulkloader", "dlms", "DELETE FROM meter; DELETE FROM meterconfig; DELETE FROM package; DELETE FROM datapcktelmtconfigmap; DELETE FROM pckgpcktmap; DELETE FROM dataelmtconfig; DELETE FROM datapacket");

            // DLMSActivity: with no DLMS meter yet the presetting is loaded first.
            int maxMeterId = ConfigIdentifier.GetDLMSMaxMeterId();
            Assert.Equal(0, maxMeterId);
            // The presetting starts past the IDs set aside for the collectors: with a maximum of 0
            // and one collector this is 0 + 1 + 1 * 2 = 3.
            ConfigIdentifier.DLMSPreSettingLoading(maxMeterId + 1 + (sbsCollectors * 2), dlms.GetAppConfigConnectionString());
            // The package ID passed to the activity is read from the first row of this table.
            var configurations = ConfigIdentifier.GetDLMSConfiguration(dlms.GetAppConfigConnectionString());
            var parameters = new DLMSNormalizationActivityParameters
            {
                LoaderConnectionString = dlms.GetConnectionString(),
                ActivityDateTime = DateTime.Now.AddDays(-1),
                DateTimeFormat = ConfigurationManager.AppSettings["DateTimeFormat"],
                DateFormat = ConfigurationManager.AppSettings["DateFormat"],
                FolderPath = storage,
                DatabaseName = dlms.UserName,
                StartingEndPointID = startingEndpoint,
                EndpointsCount = meters,
                StartingSerialNumber = startingSerial,
                DLMSMaxConfigId = ConfigIdentifier.GetDLMSMaxMeterConfig(),
                MapId = 4,
                MeterModelId = Convert.ToInt32(ConfigurationManager.AppSettings["DlmsMeterModel"]),
                DLMSPackageId = Convert.ToInt32(configurations.Rows[0]["packageid"]),
                ConnectionString = dlms.GetAppConfigConnectionString()
            };
            // The snapshot is taken after the presetting, so cleanup must remove only what the
            // activity itself loaded.
            var before = Db.RowCounts("bulkloader", "dlms");
            Wizard.Perform(new DLMSNormalizationActivity(parameters));

            Assert.Equal((long)meters, Db.Scalar("bulkloader", "dlms", "SELECT COUNT(*) FROM meter"));
            Assert.Equal((long)meters, Db.Scalar("bulkloader", "dlms", "SELECT COUNT(*) FROM meterconfig"));
            // The update task moved the meter sequence past the loaded meters.
            Assert.Equal(ConfigIdentifier.GetDLMSMaxMeterId() + 1L, Db.Scalar("bulkloader", "dlms", "SELECT last_number FROM user_sequences WHERE sequence_name = 'METER_SEQ'"));

            Wizard.AssertCleanupRestores(storage, "bulkloader", "dlms", before);
        }

        [Fact]
        public void KeysAreLoadedForEachMeter()
        {
            var keyCache = Wizard.Oracle("keycache");
            string storage = TestFolder.Create();
            const int meters = 5;
            // Starting 1000 past the highest existing key serial keeps the loaded serials clear of
            // rows already present.
            int startingSerial = ConfigIdentifier.GetBulkLoaderMaxKeySerialNumber() + 1000;
            var parameters = new KeyCacheNormalizationBulkLoaderActivityParameters
            {
                LoaderConnectionString = keyCache.GetConnectionString(),
                ActivityDateTime = DateTime.Now.AddDays(-1),
                DateTimeFormat = ConfigurationManager.AppSettings["DateTimeFormat"],
                DateFormat = ConfigurationManager.AppSettings["DateFormat"],
                FolderPath = storage,
                DatabaseName = keyCache.UserName,
                StartingEndPointID = 200001,
                EndpointsCount = meters,
                StartingSerialNumber = startingSerial,
                KeyTypeIdForKeys = 1,
                KekID = ConfigIdentifier.GetBulkLoaderMaxKekId(),
                KeyTypeIdForKeyDrvntKey = 3
            };
            var before = Db.RowCounts("bulkloader", "keycache");
            Wizard.Perform(new KeyCacheNormalizationBulkLoaderActivity(parameters));

            // Limits the checks to the serials of this run, for example BETWEEN 6000 AND 6004 when
            // the start is 6000.
            string range = string.Format(" WHERE serialnumber BETWEEN {0} AND {1}", startingSerial, startingSerial + meters - 1);
            Assert.Equal((long)meters, Db.Scalar("bulkloader", "keycache", "SELECT COUNT(*) FROM keys" + range));
            Assert.Equal((long)meters, Db.Scalar("bulkloader", "keycache", "SELECT COUNT(*) FROM keydrvtnkeys" + range));
            // Each meter gets the key whose Id is its serial number modulo the number of keys.
            var keys = ConfigIdentifier.GetBulkLoaderKeys();
            // With 4 keys and serial 6000 the index is 6000 % 4 = 0, so the first meter must hold
            // the first key in the list.
            Assert.Equal(keys[startingSerial % keys.Count], Db.Scalar("bulkloader", "keycache", "SELECT key FROM keys WHERE serialnumber = " + startingSerial));
            // The highest key serial must now be the last one loaded.
            Assert.Equal(startingSerial + meters - 1, ConfigIdentifier.GetBulkLoaderMaxKeySerialNumber());

            Wizard.AssertCleanupRestores(storage, "bulkloader", "keycache", before);
        }
    }
}
