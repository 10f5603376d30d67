/*
 * Tests the endpoint table formatter, which writes a control file and a data file of endpoint
 * records into an Endpoints subfolder. It also tests the wizard's settings round trip through
 * SerializationHelper, together with the UserInputs serial range. Parameters gives fixed formats
 * and a fixed activity time so the records are predictable. The formatter reports each data file
 * through its SqlLoaderFileCreation event, which the test captures to find the file. TestFolder
 * gives each test a new folder under the temporary directory.
 */
using System;
using System.IO;
using System.Linq;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;
using System.Collections.Generic;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Helper;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Model;
using PrireVik.Simulation.Tools.BulkLoader.Uploader;
using Xunit;

namespace BulkLoader.Tests
{
    public class TableDataFormatterTests
    {
        /// <summary>
        /// Collector IDs run from 10 to 14 and serials start at 5000; the database name cc becomes
        /// the table's schema prefix in the control file.
        /// </summary>
        private static EndpointsActivityTableFormatterParameters Parameters(string folder, int startId, int count)
        {
            return new EndpointsActivityTableFormatterParameters
            {
                ActivityDateTime = new DateTime(2026, 1, 2, 3, 4, 0),
                DateFormat = "MM/dd/yyyy",
                DateTimeFormat = "MM/dd/yyyy HH:mm",
                DatabaseName = "cc",
                FolderPath = folder,
                StartingEndPointID = startId,
                StartingSerialNumber = 5000,
                EndpointsCount = count,
                MinimumCollectorID = 10,
                MaximumCollectorID = 14,
                IPAddress = "fdfd",
                EndpointNPLType = PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.EndpointNPLType.SBS
            };
        }

        [Fact]
        public void EndpointsFormatterWritesControlAndDataFilesForTheRange()
        {
            string folder = TestFolder.Create();
            // The constructor must create the Endpoints subfolder, because the stale file below is
            // written into it before GenerateLoaderFiles runs.
            var formatter = new EndpointsTableDataFormatter(Parameters(folder, 100, 25));
            string created = null;
            // The event supplies the folder and the file name separately; combining them gives the
            // path checked below.
            formatter.SqlLoaderFileCreation += e => created = Path.Combine(e.FilePath, e.FileGenerated);
            // Left by an earlier run that was aborted.
            File.WriteAllText(Path.Combine(folder, "Endpoints", "Endpoints_100_124.dat"), "1,1,\r\n");

            // The stale file has the same name as the new data file, and the checks below expect
            // only the 25 new records, so the formatter must overwrite it rather than append to
            // it.
            formatter.GenerateLoaderFiles();

            string control = File.ReadAllText(Path.Combine(folder, "Endpoints", "Endpoints.ctl"));
            Assert.Contains("APPEND INTO TABLE cc.Endpoints", control);
            // The data file name carries the first and last endpoint IDs: 100 + 25 - 1 = 124.
            Assert.Equal(Path.Combine(folder, "Endpoints", "Endpoints_100_124.dat"), created);
            // Blank lines, such as one after a trailing line break, are left out of the record
            // count.
            string[] records = File.ReadAllLines(created).Where(l => l.Length > 0).ToArray();
            Assert.Equal(25, records.Length);
            // The endpoint ID and the serial advance together, so the last record is ID 124 with
            // serial 5024.
            Assert.StartsWith("100,5000,", records[0]);
            Assert.StartsWith("124,5024,", records[24]);
        }
    }

    /// <summary>
    /// The wizard's Save / Load of its settings (SerializationHelper) and the serial range rule
    /// of UserInputs.
    /// </summary>
    public class UserSettingsTests
    {
        [Fact]
        public void SavedSettingsReadBackWithTheirSerialRange()
        {
            var inputs = new UserInputs
            {
                TypeOfLoading = TypeOfLoadingEnum.RF,
                TypeOfAdapter = TypeOfAdapterEnum.SBS,
                DbSettings = new DbSettings { UserName = "cc", Password = "secret", HostName = "127.0.0.1", Port = 5432, ServiceName = "bulkloader" },
                AdditionalSettings = new AdditionalSettings { IPAddressOfNMSServer = "198.51.100.7" },
                DynamicInputs = new List<DynamicInputs> { new DynamicInputs { EndpointCount = 3, BranchCode = "Kobe", EndpointType = EndpointType.RF } },
                MinSerialNumber = 1000,
                SBSMetersCount = 10,
                SBSCollectors = 2,
                M2MMetersCount = 5,
                RepeatersCount = 3
            };
            // Each SBS collector takes two serials, every other device one: 1000 + 10 + 4 + 5 + 3 - 1.
            Assert.Equal(1021, inputs.MaxSerialNumber);
            string file = Path.Combine(TestFolder.Create(), "UserSettings.blsettings");

            SerializationHelper.Serialize(inputs, file);
            var read = SerializationHelper.Deserialize<UserInputs>(file);

            Assert.Equal(TypeOfLoadingEnum.RF, read.TypeOfLoading);
            Assert.Equal(TypeOfAdapterEnum.SBS, read.TypeOfAdapter);
            Assert.Equal(inputs.DbSettings.GetConnectionString(), read.DbSettings.GetConnectionString());
            Assert.Equal("198.51.100.7", read.AdditionalSettings.IPAddressOfNMSServer);
            Assert.Equal("Kobe", read.DynamicInputs.Single().BranchCode);
            Assert.Equal(1021, read.MaxSerialNumber);
            // A file that is not the settings reads as no settings.
            Assert.Null(SerializationHelper.Deserialize<UserInputs>(Path.Combine(TestFolder.Create(), "missing.blsettings")));
        }
    }

    internal static class TestFolder
    {
        public static string Create()
        {
            // With a space, as the loaders must pass their paths to SQL*Loader in quotes.
            string folder = Path.Combine(Path.GetTempPath(), "bulkloader tests", Guid.NewGuid().ToString("N"));
            // The Guid in N format is 32 hex digits with no separators, so each call gets a new,
            // empty folder.
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
