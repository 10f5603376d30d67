/*
 * Loads repeaters through the repeaters normalization activity with parameters taken from the
 * Summary page's reads for a network-device load. It checks the new endpoint and meter rows, then
 * checks that cleanup restores every table's row count. Endpoint IDs and serial numbers start one
 * past the current maxima, and collector IDs are drawn from a range of two. A second run whose
 * login is refused must throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization;
using Xunit;

namespace BulkLoader.Tests
{
    [Collection("database")]
    public class RepeatersJobTests
    {
        [Fact]
        public void RepeatersAreLoadedAndCleanedUp()
        {
            // The current database state, read as the Summary page reads it for a NetworkDevice
            // load; the group, settings and starting IDs below come from it.
            var state = Summary.Read(TypeOfLoadingEnum.NetworkDevice);
            var dbSettings = Wizard.Oracle("cc");
            string storage = TestFolder.Create();
            const int repeaters = 4;

            // As the NetworkDevice branch of BulkLoaderWizardViewModel.Start builds it.
            var parameters = new RepeatersNormalizationBulkLoaderActivityParameters
            {
                LoaderConnectionString = dbSettings.GetConnectionString(),
                ActivityDateTime = DateTime.Now.AddDays(-1),
                DateFormat = Wizard.DateFormat,
                DateTimeFormat = Wizard.DateTimeFormat,
                FolderPath = storage,
                DatabaseName = dbSettings.UserName,
                DatabaseServiceName = dbSettings.ServiceName,
                DatabasePassword = dbSettings.Password,
                DatabaseHost = dbSettings.HostName,
                EndpointsCount = repeaters,
                GenerateCollectors = false,
                DcwVersion = "2902.09.22",
                MeterModelID = 143,
                ConfigurationGroupID = state.ConfigGroupIdRepeater,
                ModelFamilyGroupID = state.ModelFamilyGroupIDRepeaters,
                HardwareModelGroupIDRepeaters = state.HardwareModelGroupIDRepeaters,
                FirmwarePlatformRepeaters = state.FirmwarePlatformRepeaters,
                SecurityConfigurationGroupID = state.SecurityConfigGroupId,
                EncryptionMode = state.SecurityEncryptionMode,
                EndpointModelID = 65550,
                HWModelID = 65629,
                CollectorTypeID = 11,
                EndpointTypeID = 9,
                StartingEndPointID = state.MaxEndPointID + 0 + 1,
                IPAddress = "fdfd",
                MinimumCollectorID = 800000,
                // Fewer collectors than repeaters: the collector IDs wrap within the range.
                MaximumCollectorID = 800000 + 1,
                StartingSerialNumber = state.RepeaterSerialNumberMax + 1,
                MeterProgramID = state.MeterProgramID,
                MeterProgramFactorID = state.MeterProgramFactorID,
                MeterConfigurationID = state.MeterConfigurationID,
                MinimumEventID = state.MaxEventID + 0 + 0,
                LoadControlBasicSettingsID = state.LoadControlBasicSettingsID,
                LoadControlTemporarySettingsID = state.LoadControlTemporarySettingsID,
                EnergizationStartTimeSettingsID = state.EnergizationStartTimeSettingsID,
                DefaultServiceLocationID = Summary.ServiceLocation("Japan"),
                InstallationDetails = new List<RepeatersInstallationDetails>
                {
                    new RepeatersInstallationDetails { InstallDate = DateTime.Now.AddDays(-5), EndpointsCount = 1, ServiceLocationID = Summary.ServiceLocation("Kobe") }
                },
                ConnectionString = dbSettings.GetAppConfigConnectionString(),
                GenerateIntervalData = false
            };
            // The block of new endpoint IDs, for example 1001 to 1004 when the highest existing ID
            // is 1000.
            int first = parameters.StartingEndPointID, last = first + repeaters - 1;
            var before = Db.RowCounts("bulkloader", "cc");
            Wizard.Perform(new RepeatersNormalizationBulkLoaderActivity(parameters));

            string range = string.Format(" BETWEEN {0} AND {1}", first, last);
            Assert.Equal((long)repeaters, Db.Scalar("bulkloader", "cc", "SELECT COUNT(*) FROM endpoints WHERE endpointid" + range));
            Assert.Equal((long)repeaters, Db.Scalar("bulkloader", "cc", "SELECT COUNT(*) FROM meters WHERE meterid" + range));
            // Serial numbers continue directly from the highest repeater serial.
            Assert.Equal((long)state.RepeaterSerialNumberMax + 1, Db.Scalar("bulkloader", "cc", "SELECT MIN(serialnumber) FROM endpoints WHERE endpointid" + range));
            // Four repeaters over collector IDs 800000 and 800001: the highest spuid must be the
            // top of that range, so none goes above it.
            Assert.Equal(800001L, Db.Scalar("bulkloader", "cc", "SELECT MAX(spuid) FROM endpoints WHERE endpointid" + range));
            // The activity records its progress under a Repeaters folder inside the storage
            // folder.
            Assert.True(Wizard.ProgressTracked(Path.Combine(storage, "Repeaters")));

            // Cleanup must bring every table back to the counts taken before Perform.
            Wizard.AssertCleanupRestores(storage, "bulkloader", "cc", before);

            // A load that SQL*Loader cannot log in for aborts the activity.
            parameters.FolderPath = TestFolder.Create();
            // A fresh folder and a refused login; Perform is called directly so that its exception
            // reaches the assertion.
            parameters.LoaderConnectionString = Wizard.Refused("cc").GetConnectionString();
            Assert.ThrowsAny<Exception>(() => new RepeatersNormalizationBulkLoaderActivity(parameters).Perform());
        }
    }
}
