using System;

namespace PrireVik.AMI.Tools.BulkLoader.Activities
{
    /// <summary>
    /// Encapsulates the parameters for activity execution
    /// </summary>
    public class BulkLoaderActivityParameters
    {
        /// <summary>
        /// Initializes a new instace of the bulk loader activity parameters class
        /// </summary>
        public BulkLoaderActivityParameters()
        {
        }

        /// <summary>
        /// Gets/Sets the activity datetiem
        /// </summary>
        public DateTime ActivityDateTime {get; set;}

        /// <summary>
        /// Gets or sets the database host
        /// </summary>
        public string DatabaseHost { get; set; }

        /// <summary>
        /// Gets or sets the database name
        /// </summary>
        public string DatabaseName { get; set; }

        /// <summary>
        /// Gets or sets the database service name
        /// </summary>
        public string DatabaseServiceName { get; set; }

        /// <summary>
        /// Gets or sets the database password
        /// </summary>
        public string DatabasePassword { get; set; }

        /// <summary>
        /// Input and Output folder/drive
        /// </summary>
        public string FolderPath { get; set; }

        /// <summary>
        /// Load Database Connection string
        /// </summary>
        public String LoaderConnectionString { get; set; }

        /// <summary>
        /// Date Time Format
        /// </summary>
        public String DateTimeFormat { get; set; }

        /// <summary>
        /// Date Format
        /// </summary>
        public string DateFormat { get; set; }
    }
}
