/*
 * Builds endpoint-normalization parameters for RF (SBS), cellular (M2M) and HV meters from the IDs
 * a DatabaseCurrentState reports, and runs the activity against the cc schema. Each test first
 * records the collector maximum, the endpoint sequence and the row counts. It then performs the
 * activity and checks the loaded ID range, the first serial number, the growth of collectors and
 * of the sequence, and the progress tracking. Last, it checks that cleanup restores the recorded
 * row counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization;
using Xunit;

namespace BulkLoader.Tests
{
    /// <summary>
    /// CC endpoints, with the parameters that BulkLoaderWizardViewModel's CCActivityRF,
    /// CCActivityCellular and the HV branch of Start build.
    /// </summary>
    [Collection("database")]
    public class CcEndpointsJobTests
    {
        /// <summary>
        /// In both builders, endpoint IDs skip two per SBS collector, and the M2M collector IDs
        /// skip one.
        /// </summary>
        private const int SbsCollectors = 1;
        /// <summary>
        /// The number of meters one M2M collector serves, so the M2M meter count is rounded up to
        /// whole collectors.
        /// </summary>
        private const int EndpointsPerM2MCollector = 8000;

        /// <summary>
        /// Sets the fields both builders share: the loader and application connection strings and
        /// credentials from Wizard.Oracle("cc"), an activity date one day back, the given default
        /// service location, the state's security, program and load-control IDs, and no interval
        /// data.
        /// </summary>
        private static EndpointNormalizationBulkLoaderActivityParameters Common(DatabaseCurrentState state, string storage, int endpoints, int serviceLocationId)
        {
            var dbSettings = Wizard.Oracle("cc");
            return new EndpointNormalizationBulkLoaderActivityParameters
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
                EndpointsCount = endpoints,
                SecurityConfigurationGroupID = state.SecurityConfigGroupId,
                EncryptionMode = state.SecurityEncryptionMode,
                MeterProgramID = state.MeterProgramID,
                MeterProgramFactorID = state.MeterProgramFactorID,
                MeterConfigurationID = state.MeterConfigurationID,
                LoadControlBasicSettingsID = state.LoadControlBasicSettingsID,
                LoadControlTemporarySettingsID = state.LoadControlTemporarySettingsID,
                EnergizationStartTimeSettingsID = state.EnergizationStartTimeSettingsID,
                DefaultServiceLocationID = serviceLocationId,
                ConnectionString = dbSettings.GetAppConfigConnectionString(),
                GenerateIntervalData = false
            };
        }

        /// <summary>CCActivityRF: SBS meters behind one concentrator, two of them installed earlier.</summary>
        private static EndpointNormalizationBulkLoaderActivityParameters Rf(DatabaseCurrentState state, string storage, int meters)
        {
            var parameters = Common(state, storage, meters, Summary.ServiceLocation("Japan"));
            parameters.GenerateCollectors = false;
            parameters.DcwVersion = "09.22";
            parameters.MeterModelID = 127;
            parameters.ConfigurationGroupID = state.ConfigGroupIdSBS;
            parameters.ModelFamilyGroupID = state.ModelFamilyGroupIDSBS;
            parameters.EndpointModelID = 65546;
            parameters.HWModelID = 65601;
            parameters.CollectorTypeID = 11;
            parameters.EndpointTypeID = 9;
            parameters.EndpointNPLType = EndpointNPLType.SBS;
            // The first endpoint ID skips the two reserved per SBS collector: with MaxEndPointID
            // 1000, it is 1003.
            parameters.StartingEndPointID = state.MaxEndPointID + 0 + 1 + (SbsCollectors * 2);
            parameters.IPAddress = "fdfd";
            parameters.MinimumCollectorID = state.MaxCollectorID + 1;
            // With one SBS collector, the range is the single ID MaxCollectorID + 1.
            parameters.MaximumCollectorID = parameters.MinimumCollectorID + SbsCollectors - 1;
            parameters.StartingSerialNumber = 600000 + (SbsCollectors * 2);
            parameters.MinimumEventID = state.MaxEventID + 0 + SbsCollectors;
            // Two of the meters get an install date ten days back at the Osaka service location.
            parameters.InstallationDetails = new List<InstallationDetails>
            {
                new InstallationDetails { InstallDate = DateTime.Now.AddDays(-10), EndpointsCount = 2, ServiceLocationID = Summary.ServiceLocation("Osaka") }
            };
            return parameters;
        }

        /// <summary>CCActivityCellular and the HV branch: M2M meters with their DCU collectors.</summary>
        private static EndpointNormalizationBulkLoaderActivityParameters M2M(DatabaseCurrentState state, string storage, int meters, bool hv)
        {
            var parameters = Common(state, storage, meters, Summary.ServiceLocation("Japan"));
            parameters.DcwVersion = "09.22";
            parameters.MeterModelID = hv ? 136 : 127;
            parameters.ConfigurationGroupID = hv ? state.ConfigGroupIdHV : state.ConfigGroupIdM2M;
            parameters.ModelFamilyGroupID = hv ? state.ModelFamilyGroupIDHV : state.ModelFamilyGroupIDM2M;
            parameters.EndpointModelID = hv ? 65586 : 65580;
            parameters.HWModelID = hv ? 65632 : 65599;
            parameters.CollectorTypeID = 9;
            parameters.EndpointTypeID = 15;
            parameters.GenerateCollectors = true;
            parameters.EndpointNPLType = EndpointNPLType.M2M;
            parameters.StartingEndPointID = state.MaxEndPointID + 1 + (SbsCollectors * 2);
            parameters.IPAddress = "192.0.2.10";
            // Collector IDs skip the one reserved per SBS collector: a MaxCollectorID of 40 gives
            // 42.
            parameters.MinimumCollectorID = state.MaxCollectorID + SbsCollectors + 1;
            // These lines give MinimumCollectorID + ceil(meters / 8000) - 1. For 4 meters that is
            // 0 + 1 - 1, one collector at 42; for 8000 it is 1 - 1, still one; for 8001 it is 1 +
            // 1 - 1, two collectors up to 43.
            parameters.MaximumCollectorID = parameters.MinimumCollectorID + meters / EndpointsPerM2MCollector;
            if (meters % EndpointsPerM2MCollector != 0)
            {
                parameters.MaximumCollectorID += 1;
            }
            parameters.MaximumCollectorID -= 1;
            parameters.StartingSerialNumber = 600000 + (SbsCollectors * 2) + 0;
            parameters.MinimumEventID = state.MaxEventID + SbsCollectors;
            parameters.InstallationDetails = new List<InstallationDetails>();
            return parameters;
        }

        /// <summary>
        /// Reads last_number of ENDPOINTS_ENDPOINTID_SEQ from user_sequences to see how many IDs
        /// the activity reserved.
        /// </summary>
        private static long EndpointSequence()
        {
            return Convert.ToInt64(Db.Scalar("bulkloader", "cc", "SELECT last_number FROM user_sequences WHERE sequence_name = 'ENDPOINTS_ENDPOINTID_SEQ'"));
        }

        private static void AssertLoadedAndCleanedUp(EndpointNormalizationBulkLoaderActivityParameters parameters, string storage, int expectedCollectors, int fanDevices)
        {
            // The loaded IDs: a StartingEndPointID of 1003 with 5 endpoints gives 1003 to 1007.
            int first = parameters.StartingEndPointID, last = first + parameters.EndpointsCount - 1;
            // These values are taken before Perform, so the growth and cleanup checks compare
            // against the state the activity started from.
            int maxCollector = ConfigIdentifier.GetMaxCollectorId();
            long sequence = EndpointSequence();
            var before = Db.RowCounts("bulkloader", "cc");
            Wizard.Perform(new EndpointNormalizationBulkLoaderActivity(parameters));

            string range = string.Format(" BETWEEN {0} AND {1}", first, last);
            Assert.Equal((long)parameters.EndpointsCount, Db.Scalar("bulkloader", "cc", "SELECT COUNT(*) FROM endpoints WHERE endpointid" + range));
            Assert.Equal((long)parameters.EndpointsCount, Db.Scalar("bulkloader", "cc", "SELECT COUNT(*) FROM meters WHERE meterid" + range));
            Assert.Equal((long)parameters.StartingSerialNumber, Db.Scalar("bulkloader", "cc", "SELECT serialnumber FROM endpoints WHERE endpointid = " + first));
            // The collector maximum must rise by expectedCollectors: 0 for RF, and 2 for M2M, the
            // reserved SBS ID plus one DCU.
            Assert.Equal(maxCollector + expectedCollectors, ConfigIdentifier.GetMaxCollectorId());
            // The update task reserved the new meters' and FAN devices' IDs in the endpoint sequence.
            Assert.Equal(sequence + parameters.EndpointsCount + fanDevices, EndpointSequence());
            Assert.True(Wizard.ProgressTracked(Path.Combine(storage, "Endpoints")));

            Wizard.AssertCleanupRestores(storage, "bulkloader", "cc", before);
        }

        [Fact]
        public void RfMetersAreLoaded()
        {
            string storage = TestFolder.Create();
            DatabaseCurrentState state = Summary.Read(TypeOfLoadingEnum.RF);
            // Loads five RF meters with no new collectors, and counts two FAN devices per SBS
            // collector in the sequence growth.
            AssertLoadedAndCleanedUp(Rf(state, storage, 5), storage, 0, 2 * SbsCollectors);

            // A load that SQL*Loader cannot log in for aborts the activity.
            var refused = Rf(state, TestFolder.Create(), 1);
            refused.LoaderConnectionString = Wizard.Refused("cc").GetConnectionString();
            // Perform is called directly here rather than through Wizard.Perform, and any
            // exception type passes.
            Assert.ThrowsAny<Exception>(() => new EndpointNormalizationBulkLoaderActivity(refused).Perform());
        }

        [Fact]
        public void CellularMetersAreLoadedWithTheirCollector()
        {
            string storage = TestFolder.Create();
            // Four cellular meters fit one collector, so the maximum rises by the reserved SBS ID
            // plus one, with no FAN devices.
            AssertLoadedAndCleanedUp(M2M(Summary.Read(TypeOfLoadingEnum.N), storage, 4, false), storage, SbsCollectors + 1, 0);
        }

        [Fact]
        public void HvMetersAreLoadedWithTheirCollector()
        {
            string storage = TestFolder.Create();
            // Three HV meters take the HV model, configuration and family IDs, with the same
            // collector growth as the cellular load.
            AssertLoadedAndCleanedUp(M2M(Summary.Read(TypeOfLoadingEnum.HV), storage, 3, true), storage, SbsCollectors + 1, 0);
        }
    }
}
