/*
 * Runs the SBS endpoint loader twice, once for meters with generated concentrators and once with
 * the repeater flag, and runs the M2M endpoint loader once, each against its own schema of the
 * bulkloader database. Each test first reads the current maxima and places the new endpoint and
 * collector IDs just above them. It then snapshots the schema's row counts and runs the activity
 * through Wizard.Perform, which fails the test when Perform returns false. Next it counts the rows
 * in the new ID range. Last, it runs the delete scripts the job left in its folder and checks that
 * every table's row count is back to the snapshot.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS;
using Xunit;

namespace BulkLoader.Tests
{
    /// <summary>
    /// The SBS and M2M head-end databases, with the parameters of BulkLoaderWizardViewModel's
    /// SBSActivity (adapter SBS), the NetworkDevice branch of Start and M2MActivity (adapter M2M).
    /// </summary>
    [Collection("database")]
    public class SbsAndM2MJobTests
    {
        /// <summary>
        /// Concentrators generated by the SBS meter test. Each takes two endpoint IDs ahead of the
        /// meters, which is why the meters start SbsCollectors * 2 above the first free ID.
        /// </summary>
        private const int SbsCollectors = 2;


        [Fact]
        public void SbsMetersAndConcentratorsAreLoaded()
        {
            var sbs = Wizard.Oracle("sbs");
            string storage = TestFolder.Create();
            const int meters = 5;
            // GetDatabaseCurrentStateSBS, loading RF.
            int maxLayerInfo = ConfigIdentifier.GetMaxLayerInfoSBS();
            int maxEndpoint = ConfigIdentifier.GetMaxEndpointIdSBS();
            int maxCollector = ConfigIdentifier.GetMaxCollectorIdSBS();
            // Its result is given to the loader as DvcPrtclMapId; the source ID and the service
            // name come from the app settings.
            int map = ConfigIdentifier.InsDeviceProtocolMapSBS(ConfigurationManager.AppSettings["DvcPrtclSrcIdSBS"], ConfigurationManager.AppSettings["DvcPrtclSvcNm"]);
            // Passed to the loader as NMSServerId; the address and subnet are the same defaults
            // Summary.Read uses.
            int nmsServer = ConfigIdentifier.InsNMSServerDetails("198.51.100.7", "fdfd");

            // ID layout, for example with maxEndpoint 1000: the two concentrators take fan-device
            // IDs 1001 to 1004 and the five meters take 1005 to 1009, while the collector IDs run
            // from maxCollector + 1 to maxCollector + 2.
            var parameters = new SBSEndpointsBulkLoaderActivityParameters
            {
                LoaderConnectionString = sbs.GetConnectionString(),
                DatabaseName = sbs.UserName,
                ActivityDateTime = DateTime.Now.AddDays(-1),
                DateFormat = Wizard.DateFormat,
                DateTimeFormat = Wizard.DateTimeFormat,
                FolderPath = storage,
                EndpointsCount = meters,
                EndpointTypeID = 1,
                StartingEndPointID = maxEndpoint + 1 + (SbsCollectors * 2),
                StartingFanDeviceEndPointID = maxEndpoint + 1,
                MinimumCollectorID = maxCollector + 1,
                MaxLayerInfoId = maxLayerInfo,
                NMSServerId = nmsServer,
                MaximumCollectorID = maxCollector + 1 + SbsCollectors - 1,
                StartingSerialNumber = 500000,
                GenerateCollectors = true,
                IpAddress = "fdfd",
                InstallationDetails = new List<InstallationDetails>(),
                ConnectionString = sbs.GetAppConfigConnectionString(),
                DvcPrtclMapId = map,
                RepeatersFlag = false
            };
            // Taken before the job, so AssertCleanupRestores can compare every table against it
            // once the delete scripts have run.
            var before = Db.RowCounts("bulkloader", "sbs");
            Wizard.Perform(new SBSEndpointsBulkLoaderActivity(parameters));

            int last = parameters.StartingEndPointID + meters - 1;
            // The range starts at the first fan-device ID, so it counts meters and concentrator
            // endpoints together: 5 + 2 * 2 = 9. The long cast is needed because the expected
            // value is compared with the boxed count, and a boxed int never equals a boxed long.
            Assert.Equal((long)meters + SbsCollectors * 2, Db.Scalar("bulkloader", "sbs", string.Format("SELECT COUNT(*) FROM endpoints WHERE endpointid BETWEEN {0} AND {1}", maxEndpoint + 1, last)));
            // The highest SBS collector ID must have grown by exactly the number of generated
            // concentrators.
            Assert.Equal(maxCollector + SbsCollectors, ConfigIdentifier.GetMaxCollectorIdSBS());
            Wizard.AssertCleanupRestores(storage, "bulkloader", "sbs", before);
        }

        [Fact]
        public void RepeatersAreLoadedIntoTheSbsDatabase()
        {
            // Read with NetworkDevice fills the common maxima and the highest endpoint serial
            // number, which place the repeaters' endpoint IDs and serials just above what already
            // exists.
            var state = Summary.Read(TypeOfLoadingEnum.NetworkDevice);
            var sbs = Wizard.Oracle("sbs");
            string storage = TestFolder.Create();
            const int repeaters = 3;
            // Repeaters use the same first ID for endpoints and fan devices, and a fixed collector
            // range: 810000 to 810002 for three repeaters.
            var parameters = new SBSEndpointsBulkLoaderActivityParameters
            {
                LoaderConnectionString = sbs.GetConnectionString(),
                DatabaseName = sbs.UserName,
                ActivityDateTime = DateTime.Now.AddDays(-1),
                DateFormat = Wizard.DateFormat,
                DateTimeFormat = Wizard.DateTimeFormat,
                FolderPath = storage,
                EndpointsCount = repeaters,
                EndpointTypeID = 1,
                StartingEndPointID = state.MaxEndPointID + 1,
                StartingFanDeviceEndPointID = state.MaxEndPointID + 1,
                MaxLayerInfoId = state.MaxSBSLayerInfoID,
                MinimumCollectorID = 810000,
                MaximumCollectorID = 810000 + repeaters - 1,
                StartingSerialNumber = state.RepeaterSerialNumberMax + 1,
                GenerateCollectors = true,
                IpAddress = "fdfd",
                InstallationDetails = new List<InstallationDetails>(),
                ConnectionString = sbs.GetAppConfigConnectionString(),
                DvcPrtclMapId = state.SBSDvcPrtclMapId,
                RepeatersFlag = true
            };
            var before = Db.RowCounts("bulkloader", "sbs");
            Wizard.Perform(new SBSEndpointsBulkLoaderActivity(parameters));

            int first = state.MaxEndPointID + 1, last = first + repeaters - 1;
            // Unlike the meter test, exactly the repeaters are expected in the range, with no
            // extra concentrator endpoints before them.
            Assert.Equal((long)repeaters, Db.Scalar("bulkloader", "sbs", string.Format("SELECT COUNT(*) FROM endpoints WHERE endpointid BETWEEN {0} AND {1}", first, last)));
            Wizard.AssertCleanupRestores(storage, "bulkloader", "sbs", before);
        }

        [Fact]
        public void M2MMetersAndTheirCollectorAreLoaded()
        {
            var m2m = Wizard.Oracle("m2m");
            string storage = TestFolder.Create();
            const int meters = 4;
            // GetDatabaseCurrentStateM2M.
            int maxCollector = ConfigIdentifier.GetMaxCollectorIdM2M();
            int map = ConfigIdentifier.InsDeviceProtocolMapM2M(ConfigurationManager.AppSettings["DvcPrtclSrcIdM2M"], ConfigurationManager.AppSettings["DvcPrtclSvcNm"]);
            int maxEndpoint = ConfigIdentifier.GetMaxEndpointIdM2M();

            // meters / 8000 is integer division, so 4 meters give 0 and MaximumCollectorID equals
            // MinimumCollectorID, which means a single collector; 8000 meters would give a second
            // one.
            var parameters = new M2MEndpointsBulkLoaderActivityParameters
            {
                LoaderConnectionString = m2m.GetConnectionString(),
                DatabaseName = m2m.UserName,
                ActivityDateTime = DateTime.Now.AddDays(-1),
                DateFormat = Wizard.DateFormat,
                DateTimeFormat = Wizard.DateTimeFormat,
                SPUSimAddress = "192.0.2.10",
                EndpointTypeID = 1,
                FolderPath = storage,
                EndpointsCount = meters,
                StartingEndPointID = maxEndpoint + 1,
                MinimumCollectorID = maxCollector + 1,
                MaximumCollectorID = maxCollector + 1 + meters / 8000 + 1 - 1,
                StartingSerialNumber = 400000,
                GenerateCollectors = true,
                DvcPrtclMapId = map,
                ConnectionString = m2m.GetAppConfigConnectionString(),
                InstallationDetails = new List<InstallationDetails>()
            };
            var before = Db.RowCounts("bulkloader", "m2m");
            Wizard.Perform(new M2MEndpointsBulkLoaderActivity(parameters));

            // Same value as StartingEndPointID + meters - 1.
            int last = maxEndpoint + meters;
            Assert.Equal((long)meters, Db.Scalar("bulkloader", "m2m", string.Format("SELECT COUNT(*) FROM endpoints WHERE endpointid BETWEEN {0} AND {1}", maxEndpoint + 1, last)));
            // Confirms that the only collector written is the single one the range above allows.
            Assert.Equal(maxCollector + 1, ConfigIdentifier.GetMaxCollectorIdM2M());
            Wizard.AssertCleanupRestores(storage, "bulkloader", "m2m", before);
        }
    }
}
