using System;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
    /// <summary>
    /// Parameters for EndpointsActivityTableFormatterParameters class
    /// </summary>
    public class EndpointsActivityTableFormatterParameters : TableFormatterParameters
    {
        /// <summary>
        /// Gets or sets int
        /// </summary>
        public int ConfigurationGroupID { get; set; }

        /// <summary>
        /// Gets or sets int
        /// </summary>
        public int EndpointModelID { get; set; }

        /// <summary>
        /// Gets or sets int
        /// </summary>
        public int HWModelID { get; set; }

        /// <summary>
        /// Gets or sets ip address
        /// </summary>
        public string IPAddress { get; set; }

        /// <summary>
        /// Gets or sets min collertor id
        /// </summary>
        public int MinimumCollectorID { get; set; }

        /// <summary>
        /// Gets or sets max collector id
        /// </summary>
        public int MaximumCollectorID { get; set; }

        /// <summary>
        /// Gets or sets Endpoint Type
        /// </summary>
        public int EndpointTypeID { get; set; }

        /// <summary>
        /// Property named the same as its enum type; inside this class the name refers to the
        /// property unless fully qualified.
        /// </summary>
        public EndpointNPLType EndpointNPLType { get; set; }
    }
}
