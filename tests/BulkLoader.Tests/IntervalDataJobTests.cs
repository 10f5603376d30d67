/*
 * Generates interval data for blocks of endpoints and checks row counts, interval spacing, latest
 * values and daily consumption with direct SQL. The first test covers whole days for every
 * endpoint and ends with the cleanup check against a row-count snapshot. The second test gives one
 * endpoint a later install date and removes its rows by hand. It then expects a run whose login is
 * refused to throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration;
using Xunit;

namespace BulkLoader.Tests
{
    [Collection("database")]
    public class IntervalDataJobTests
    {
        [Fact]
        public void IntervalDataCoversEachEndpointForTheAskedDays()
        {
            var cc = Wizard.Oracle("cc");
            string storage = TestFolder.Create();
            // 700001 and 700042 share a daily load but not a profile.
            const int endpoints = 42, days = 2;
            int startingEndpoint = 700001;

            // As the N and RF branches of BulkLoaderWizardViewModel.Start build it, from the
            // endpoint normalization parameters of the same run.
            var parameters = new IntervalDataGenerationBulkLoaderActivityParameters
            {
                ActivityDateTime = DateTime.Now.AddDays(-1),
                DateFormat = Wizard.DateFormat,
                DateTimeFormat = Wizard.DateTimeFormat,
                DatabaseHost = cc.HostName,
                DatabaseName = cc.UserName,
                DatabasePassword = cc.Password,
                DatabaseServiceName = cc.ServiceName,
                DataEndDate = DateTime.Now.AddDays(-1),
                EndpointsCount = endpoints,
                InstallationDetails = new List<InstallationDetails>(),
                IntervalLength = 30,
                LoaderConnectionString = cc.GetConnectionString(),
                MaxDailyConsumption = 50,
                MinDailyConsumption = 10,
                NoOfDaysForLPData = days,
                NoOfLoadConsumptionProfile = 10,
                StartingEndpointID = startingEndpoint,
                FolderPath = storage
            };
            var before = Db.RowCounts("bulkloader", "cc");
            Wizard.Perform(new IntervalDataGenerationBulkLoaderActivity(parameters));

            // Limits each check to this run's endpoints: WHERE endpointid BETWEEN 700001 AND
            // 700042.
            string range = string.Format(" WHERE endpointid BETWEEN {0} AND {1}", startingEndpoint, startingEndpoint + endpoints - 1);
            // 48 half-hour intervals a day, each with its record number and two kWh channels.
            Assert.Equal((long)endpoints * days * 48 * 3, Db.Scalar("bulkloader", "cc", "SELECT COUNT(*) FROM intervaldata" + range));
            // The row count above comes to 42 * 2 * 48 * 3 = 12096. Here each reading is joined
            // with the later readings of the same endpoint and channel, and the smallest gap, in
            // minutes, must equal the 30-minute interval length. The range is rewritten to
            // a.endpointid because both sides of the join have that column.
            Assert.Equal(30.0, Convert.ToDouble(Db.Scalar("bulkloader", "cc", "SELECT EXTRACT(EPOCH FROM MIN(b.intervalstartdate - a.intervalstartdate)) / 60 FROM intervaldata a JOIN intervaldata b ON a.endpointid = b.endpointid AND a.intervalchannelno = b.intervalchannelno AND b.intervalstartdate > a.intervalstartdate" + range.Replace("endpointid", "a.endpointid"))));
            // Each of the 42 endpoints must have rows in the latest values table.
            Assert.Equal((long)endpoints, Db.Scalar("bulkloader", "cc", "SELECT COUNT(DISTINCT endpointid) FROM intervaldatalatestvalues" + range));
            // Channel 1 counts the kWh up: each day's consumption lies between the wizard's
            // minimum (10) and maximum (50).
            Assert.Equal((long)endpoints * days, Db.Scalar("bulkloader", "cc",
                "SELECT COUNT(*) FROM (SELECT m - COALESCE(LAG(m) OVER (PARTITION BY endpointid ORDER BY d), 0) AS used" +
                " FROM (SELECT endpointid, intervalstartdate::date AS d, MAX(intervalvalue) AS m FROM intervaldata" + range +
                " AND intervalchannelno = 1 GROUP BY endpointid, intervalstartdate::date) daily) used WHERE used BETWEEN 10 AND 50"));
            // Compares channel 1 of both endpoints at the earliest interval start of 700001; two
            // distinct values mean their readings differ at that instant.
            Assert.Equal(2L, Db.Scalar("bulkloader", "cc", "SELECT COUNT(DISTINCT intervalvalue) FROM intervaldata WHERE endpointid IN (700001, 700042) AND intervalchannelno = 1" +
                " AND intervalstartdate = (SELECT MIN(intervalstartdate) FROM intervaldata WHERE endpointid = 700001)"));

            // Cleanup must bring every table back to the counts taken before Perform.
            Wizard.AssertCleanupRestores(storage, "bulkloader", "cc", before);
        }

        [Fact]
        public void EndpointsInstalledWithinTheDaysGetDataFromTheirInstallDateOn()
        {
            var cc = Wizard.Oracle("cc");
            string storage = TestFolder.Create();
            int startingEndpoint = 710001;
            DateTime activity = DateTime.Now.AddDays(-1);
            // Hourly intervals (60 minutes) over 3 days for two endpoints; only the first endpoint
            // is listed in InstallationDetails.
            var parameters = new IntervalDataGenerationBulkLoaderActivityParameters
            {
                ActivityDateTime = activity, DateFormat = Wizard.DateFormat, DateTimeFormat = Wizard.DateTimeFormat,
                DatabaseHost = cc.HostName, DatabaseName = cc.UserName, DatabasePassword = cc.Password, DatabaseServiceName = cc.ServiceName,
                DataEndDate = activity, EndpointsCount = 2, IntervalLength = 60, LoaderConnectionString = cc.GetConnectionString(),
                MaxDailyConsumption = 50, MinDailyConsumption = 10, NoOfDaysForLPData = 3, NoOfLoadConsumptionProfile = 10,
                StartingEndpointID = startingEndpoint, FolderPath = storage,
                // The first endpoint was installed the day before the activity, the other earlier.
                InstallationDetails = new List<InstallationDetails> { new InstallationDetails { EndpointsCount = 1, InstallDate = activity.AddDays(-1) } }
            };
            Wizard.Perform(new IntervalDataGenerationBulkLoaderActivity(parameters));

            // 24 hourly intervals a day, each with its record number and two kWh channels.
            Assert.Equal(2L * 24 * 3, Db.Scalar("bulkloader", "cc", "SELECT COUNT(*) FROM intervaldata WHERE endpointid = " + startingEndpoint));
            // The endpoint that is not listed gets all 3 days, 3 * 24 * 3 = 216 rows, against 2 *
            // 24 * 3 = 144 for the endpoint installed the day before the activity.
            Assert.Equal(3L * 24 * 3, Db.Scalar("bulkloader", "cc", "SELECT COUNT(*) FROM intervaldata WHERE endpointid = " + (startingEndpoint + 1)));
            // This test takes no snapshot and runs no cleanup, so the rows of both endpoints are
            // deleted directly before the failing run.
            Db.Execute("bulkloader", "cc", "DELETE FROM intervaldata WHERE endpointid IN (710001, 710002); DELETE FROM intervaldatalatestvalues WHERE endpointid IN (710001, 710002)");

            // Latest values that SQL*Loader cannot log in for abort the activity.
            parameters.FolderPath = TestFolder.Create();
            parameters.LoaderConnectionString = Wizard.Refused("cc").GetConnectionString();
            Assert.ThrowsAny<Exception>(() => new IntervalDataGenerationBulkLoaderActivity(parameters).Perform());
            // Removes any interval rows the aborted run wrote for these endpoints, so later tests
            // in the collection find none.
            Db.Execute("bulkloader", "cc", "DELETE FROM intervaldata WHERE endpointid IN (710001, 710002)");
        }
    }
}
