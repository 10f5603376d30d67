using System;

namespace PrireVik.AMI.Tools.BulkLoader.Activities
{
    /// <summary>
    /// Encapsulates the parameters for formatting table data
    /// </summary>
    public class TableFormatterParameters
    {
        #region - Properties -

        /// <summary>
        /// Activity DateTime
        /// </summary>
        public DateTime ActivityDateTime { get; set; }

        /// <summary>
        /// Gets or sets the starting ID of Meter Enedpoint
        /// </summary>
        public int StartingEndPointID { get; set; }

        /// <summary>
        /// Gets or sets the number of endpoints to generate
        /// </summary>
        public int EndpointsCount { get; set; }

        /// <summary>
        /// File Path
        /// </summary>
        public String FolderPath { get; set; }

        /// <summary>
        /// Database Name
        /// </summary>
        public String DatabaseName { get; set; }

        /// <summary>
        /// Gets or sets the starting serial number of the Meter
        /// </summary>
        public int StartingSerialNumber { get; set; }

        /// <summary>
        /// Date Time Format
        /// </summary>
        public String DateTimeFormat { get; set; }

        /// <summary>
        /// Date Format
        /// </summary>
        public string DateFormat{ get; set; }

        #endregion
    }
}
