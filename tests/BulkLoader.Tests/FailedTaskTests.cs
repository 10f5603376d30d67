/*
 * Checks that failing tasks throw from Execute. Each sequence update task is run against a
 * connection the server refuses, and each cleanup script task is pointed at a folder that does not
 * exist. Assert.ThrowsAny accepts any exception type, so the tests fix that a failure surfaces but
 * not which exception it is.
 */
using System;
using System.IO;
using Xunit;
using Cc = PrireVik.AMI.Tools.BulkLoader.EndpointNormailzation;
using Dlms = PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.DLMSEndpointNormalization;
using KeyCache = PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.KeyCacheInsertion;
using M2M = PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M;
using Sbs = PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SBS;

namespace BulkLoader.Tests
{
    /// <summary>
    /// A task that fails throws, so that its activity stops and the wizard reports the failure.
    /// </summary>
    [Collection("database")]
    public class FailedTaskTests
    {
        [Fact]
        public void SequenceUpdatesThatFailThrow()
        {
            string refused = Wizard.Refused("cc").GetAppConfigConnectionString();
            Assert.ThrowsAny<Exception>(() => new Cc.DatabaseUpdateTask(refused, new Cc.DatabaseUpdateTaskParameters { MeterCount = 1 }).Execute());
            Assert.ThrowsAny<Exception>(() => new Dlms.DLMSDatabaseUpdateTask(refused).Execute());
            Assert.ThrowsAny<Exception>(() => new M2M.M2MDatabaseUpdateTask(refused, new M2M.M2MDatabaseUpdateTaskParameters { MeterCount = 1 }).Execute());
            Assert.ThrowsAny<Exception>(() => new Sbs.SBSDatabaseUpdateTask(refused, new Sbs.SBSDatabaseUpdateTaskParameters { MeterCount = 1 }).Execute());
        }

        [Fact]
        public void CleanupScriptsThatCannotBeWrittenThrow()
        {
            // A path inside a new test folder that is never created, so no script file can be
            // written there.
            string missing = Path.Combine(TestFolder.Create(), "missing");
            Assert.ThrowsAny<Exception>(() => new KeyCache.CleanupScriptsGenerationTask(new KeyCache.KeyCacheNormalizationBulkLoaderActivityParameters { FolderPath = missing, EndpointsCount = 1 }).Execute());
            Assert.ThrowsAny<Exception>(() => new Sbs.CleanupScriptsGenerationTask(new Sbs.SBSEndpointsBulkLoaderActivityParameters { FolderPath = missing, EndpointsCount = 1 }).Execute());
            Assert.ThrowsAny<Exception>(() => new M2M.CleanupScriptsGenerationTask(new M2M.M2MEndpointsBulkLoaderActivityParameters { FolderPath = missing, EndpointsCount = 1 }).Execute());
        }
    }
}
