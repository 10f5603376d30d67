/*
 * Builds SPU simulator parameters the way the wizard does, runs the simulator insertion activity
 * for an SBS load and an M2M load, and checks the spusim schema's simulation tables for the new
 * collectors and endpoints. Simulator supplies the settings shared by every loading type, and each
 * test then sets the collector and endpoint counts for its case. Count wraps the COUNT(*) queries
 * run as the spusim role. A third test drives the bulk-copy buffer of the reading-log statistics
 * table directly to show when rows reach the database.
 */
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
        /// <summary>
        /// Builds the query by concatenating the table and the condition, so both must be valid SQL
        /// fragments; the count is returned as a long.
        /// </summary>
        private static long Count(string table, string condition)
        {
            return (long)Db.Scalar("spusim", "spusim", "SELECT COUNT(*) FROM " + table + " WHERE " + condition);
        }

        /// <summary>
        /// What BulkLoaderWizardViewModel.SpuSimInsert sets for every loading type.
        /// </summary>
        private static SpuSimNormalizationBulkLoaderActivityParameters Simulator(string storage)
        {
            // The database name, the two communication addresses and a false RepeatersFlag are
            // fixed. The date formats and ports come from the app settings, and Convert.ToInt32
            // throws a FormatException if a port setting is not a number.
            return new SpuSimNormalizationBulkLoaderActivityParameters
            {
                ActivityDateTime = DateTime.Now.AddDays(-1),
                DateTimeFormat = ConfigurationManager.AppSettings["DateTimeFormat"],
                DateFormat = ConfigurationManager.AppSettings["DateFormat"],
                FolderPath = storage,
                DatabaseName = "cc",
                SBSPort = Convert.ToInt32(ConfigurationManager.AppSettings["NetSimPort"]),
                SBSComIpAddress = "198.51.100.20",
                M2MPort = Convert.ToInt32(ConfigurationManager.AppSettings["M2MPort"]),
                M2MComIpAddress = "198.51.100.21",
                RepeatersFlag = false
            };
        }

        [Fact]
        public void SbsMetersAndConcentratorsGetSimulatorRecords()
        {
            string storage = TestFolder.Create();
            const int sbsCollectors = 2, sbsMeters = 5, minSerialNumber = 910000;
            // The simulated SPUs take collector IDs starting just above the current highest
            // collector ID.
            int maxCollectorId = ConfigIdentifier.GetMaxCollectorId();
            // Loading RF: the concentrators and the SBS meters behind them.
            var parameters = Simulator(storage);
            parameters.ConfigurationGroupID = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ConfigGroupNmSBS"]);
            parameters.HWModelID = 65601;
            parameters.SBSCollectorsCount = sbsCollectors;
            parameters.MeterModelID = 127;
            parameters.M2MCollectorsCount = 0;
            parameters.StartingCollectorID = maxCollectorId + 1;
            // Meters start after the concentrators' serials: 910000 + 2 * 2 = 910004, so the five
            // meters are 910004 to 910008.
            parameters.StartingEndPointID = minSerialNumber + (sbsCollectors * 2);
            parameters.SBSEndpointsCount = sbsMeters;
            parameters.M2MEndpointsCount = 0;
            parameters.HVEndpointsCount = 0;
            var before = Db.RowCounts("spusim", "spusim");
            Wizard.Perform(new SpuSimNormalizationBulkLoaderActivity(parameters));

            // The two new SPUs are expected at collector IDs maxCollectorId + 1 and maxCollectorId
            // + 2.
            string spus = string.Format("spuId BETWEEN {0} AND {1}", maxCollectorId + 1, maxCollectorId + sbsCollectors);
            Assert.Equal((long)sbsCollectors, Count("SPUSimulationParameters", spus));
            // Each simulated SPU takes its collector's ID.
            Assert.Equal((long)sbsCollectors, Count("SPUSimulationParameters", "spuSimulatorId = spuId AND " + spus));
            string meters = string.Format("endPointId BETWEEN {0} AND {1}", parameters.StartingEndPointID, parameters.StartingEndPointID + sbsMeters - 1);
            // Allocation needs at least one row per meter and accepts more, while the properties
            // table must hold exactly one row per meter.
            Assert.True(Count("SPUSimulationEndPtAllocation", meters) >= sbsMeters);
            Assert.Equal((long)sbsMeters, Count("SPUSimulationEndPtProperties", meters));

            Wizard.AssertCleanupRestores(storage, "spusim", "spusim", before);
        }

        [Fact]
        public void CellularMetersAreSpreadOverTheirM2MCollectors()
        {
            string storage = TestFolder.Create();
            const int m2mMeters = 3, minSerialNumber = 920000;
            int maxCollectorId = ConfigIdentifier.GetMaxCollectorId();
            // Loading N: one M2M collector for up to 8000 meters, no SBS collectors.
            var parameters = Simulator(storage);
            parameters.HWModelID = 65599;
            // One M2M collector and no SBS collector count are set here, so all three meters
            // should go to the collector at maxCollectorId + 1.
            parameters.M2MCollectorsCount = 1;
            parameters.ConfigurationGroupID = ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings["ConfigGroupNmM2M"]);
            parameters.MeterModelID = 127;
            parameters.StartingCollectorID = maxCollectorId + 1;
            parameters.StartingEndPointID = minSerialNumber;
            parameters.SBSEndpointsCount = 0;
            parameters.M2MEndpointsCount = m2mMeters;
            parameters.HVEndpointsCount = 0;
            var before = Db.RowCounts("spusim", "spusim");
            Wizard.Perform(new SpuSimNormalizationBulkLoaderActivity(parameters));

            string meters = string.Format("endPointId BETWEEN {0} AND {1}", minSerialNumber, minSerialNumber + m2mMeters - 1);
            // Every meter from 920000 to 920002 must be allocated to the single simulated SPU,
            // whose simulator ID is its collector ID.
            Assert.Equal((long)m2mMeters, Count("SPUSimulationEndPtAllocation", meters + " AND spuSimulatorId = " + (maxCollectorId + 1)));
            // The SPU must carry the M2M communication address from Simulator, not the SBS one.
            Assert.Equal("198.51.100.21", Db.Scalar("spusim", "spusim", "SELECT comIPAddress FROM SPUSimulationParameters WHERE spuId = " + (maxCollectorId + 1)));
            Wizard.AssertCleanupRestores(storage, "spusim", "spusim", before);
        }

        [Fact]
        public void RowsAreWrittenEachTimeTheFlushThresholdIsReached()
        {
            // The second argument is the threshold named in the test: the counts below show rows
            // reaching the table once two are pending.
            var statistics = new PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion.BulkCopyClasses.SPUSimulationRdgLogStatistics("SPUSimDatabaseKey", 2);
            // Removes rows a previous run may have left, so the counts below start from zero for
            // simulator ID 99.
            Db.Execute("spusim", "spusim", "DELETE FROM SPUSimulationRdgLogStatistics WHERE spuSimulatorId = 99");
            for (int i = 1; i <= 3; i++)
            {
                var row = statistics.NewBulkCopyTableRow();
                row["readingLogStatisticId"] = 9900 + i;
                // The chained assignment gives the three date columns the same value.
                row["requestedReadingDate"] = row["startTime"] = row["endTime"] = new DateTime(2026, 1, 1);
                row["totalWriteTime"] = row["endPointCount"] = 0;
                row["spuSimulatorId"] = 99;
                row["interval"] = false;
                statistics.AddBulkCopyRow(row);
            }
            // The third row is still buffered; only the first two, written when the threshold was
            // reached, are in the table.
            Assert.Equal(2L, Count("SPUSimulationRdgLogStatistics", "spuSimulatorId = 99"));

            // Flush writes the row still pending below the threshold.
            statistics.Flush();
            Assert.Equal(3L, Count("SPUSimulationRdgLogStatistics", "spuSimulatorId = 99"));
            // Removes the test rows so that reruns and other tests find none for this simulator
            // ID.
            Db.Execute("spusim", "spusim", "DELETE FROM SPUSimulationRdgLogStatistics WHERE spuSimulatorId = 99");
        }
    }
}
