using System;
using System.IO;
using System.Linq;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;
using Xunit;

namespace BulkLoader.Tests
{
    public class TableDataFormatterTests
    {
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
                MaximunCollectorID = 14,
                IPAddress = "fdfd",
                EndpointNPLType = PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation.EndpointNPLType.SBS
            };
        }

        [Fact]
        public void EndpointsFormatterWritesControlAndDataFilesForTheRange()
        {
            string folder = TestFolder.Create();
            var formatter = new EndpointsTableDataFormatter(Parameters(folder, 100, 25));
            string created = null;
            formatter.SqlLoaderFileCreation += e => created = Path.Combine(e.FilePath, e.FileGenerated);

            formatter.GenerateLoaderFiles();

            string control = File.ReadAllText(Path.Combine(folder, "Endpoints", "Endpoints.ctl"));
            Assert.Contains("APPEND INTO TABLE cc.Endpoints", control);
            Assert.Equal(Path.Combine(folder, "Endpoints", "Endpoints_100_124.dat"), created);
            string[] records = File.ReadAllLines(created).Where(l => l.Length > 0).ToArray();
            Assert.Equal(25, records.Length);
            Assert.StartsWith("100,5000,", records[0]);
            Assert.StartsWith("124,5024,", records[24]);
        }
    }

    internal static class TestFolder
    {
        public static string Create()
        {
            string folder = Path.Combine(Path.GetTempPath(), "bulkloader-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
