/*
 * Holds the inputs for every M2M task. These are the endpoint id range (start and count), the
 * inclusive collector id range, the database connection string, and device, serial and
 * installation settings. FolderPath also comes from the base type, and the activity changes it in
 * place.
 */
using System.Collections.Generic;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.M2M
{
    public class M2MEndpointsBulkLoaderActivityParameters : BulkLoaderActivityParameters
    {
        public int StartingEndPointID { get; set; }
        /// <summary>
        /// The last endpoint id is StartingEndPointID + EndpointsCount - 1.
        /// </summary>
        public int EndpointsCount { get; set; }

        public string DcwVersion { get; set; }

        public int MinimumCollectorID { get; set; }

        /// <summary>
        /// Inclusive upper bound, used both in the delete script and in the collector count.
        /// </summary>
        public int MaximumCollectorID { get; set; }

        public int MinimumEventID { get; set; }

        public string SPUSimAddress { get; set; }

        public List<InstallationDetails> InstallationDetails { get; set; }

        public string ConnectionString { get; set; }

        public int EndpointTypeID { get; set; }

        public bool GenerateCollectors { get; set; }

        public int DvcPrtclMapId { get; set; }

        public int StartingSerialNumber { get; set; }
    }
}
