using System;
using System.Configuration;
using System.IO;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion;
using Xunit;

namespace BulkLoader.Tests
{
    /// <summary>
    /// SPU simulator records, with the parameters of BulkLoaderWizardViewModel.SpuSimInsert.
    /// </summary>
    [Collection("database")]
    public class SpuSimulatorJobTests
    {
        private static long Count(string table, string condition)
        {
            return (long)Db.Scalar("spusim", "spusim", "SELECT COUNT(*) FROM " + table + " WHERE " + condition);
        }

        [Fact]
        public void SbsMetersAndConcentratorsGetSimulatorRecords()
        {
            string storage = TestFolder.Create();
            const int sbsCollectors = 2, sbsMeters = 5, minSerialNumber = 910000;
            int maxCollectorId = ConfigIdentifier.GetMaxCollectorId();
            // Loading RF: the concentrators and the SBS meters behind them.
            var parameters = new SpuSimNormalizationBulkLoaderActivityParameters
            {
                ConfigurationGroupID = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ConfigGroupNmSBS"]),
                HWModelID = 65601,
                SBSCollectorsCount = sbsCollectors,
                MeterModelID = 127,
                M2MCollectorsCount = 0,
                StartingCollectorID = maxCollectorId + 1,
                StartingEndPointID = minSerialNumber + (sbsCollectors * 2),
                ActivityDateTime = DateTime.Now.AddDays(-1),
                DateTimeFormat = ConfigurationManager.AppSettings["DateTimeFormat"],
                DateFormat = ConfigurationManager.AppSettings["DateFormat"],
                FolderPath = storage,
                SBSEndpointsCount = sbsMeters,
                M2MEndpointsCount = 0,
                HVEndpointsCount = 0,
                DatabaseName = "cc",
                SBSPort = Convert.ToInt32(ConfigurationManager.AppSettings["NetSimPort"]),
                SBSComIpAddress = "198.51.100.20",
                M2MPort = Convert.ToInt32(ConfigurationManager.AppSettings["M2MPort"]),
                M2MComIpAddress = "198.51.100.21",
                RepeatersFlag = false
            };
            var before = Db.RowCounts("spusim", "spusim");
            Wizard.Perform(new SpuSimNormalizationBulkLoaderActivity(parameters));

            string spus = string.Format("spuId BETWEEN {0} AND {1}", maxCollectorId + 1, maxCollectorId + sbsCollectors);
            Assert.Equal((long)sbsCollectors, Count("SPUSimulationParameters", spus));
            // Each simulated SPU takes its collector's ID.
            Assert.Equal((long)sbsCollectors, Count("SPUSimulationParameters", "spuSimulatorId = spuId AND " + spus));
            string meters = string.Format("endPointId BETWEEN {0} AND {1}", parameters.StartingEndPointID, parameters.StartingEndPointID + sbsMeters - 1);
            Assert.True(Count("SPUSimulationEndPtAllocation", meters) >= sbsMeters);
            Assert.Equal((long)sbsMeters, Count("SPUSimulationEndPtProperties", meters));

            Wizard.AssertCleanupRestores(storage, "spusim", "spusim", before);
        }
    }
}
