/*
 * Carries the key cache normalization settings on top of the base activity parameters, as plain
 * get/set properties with no checks and no defaults beyond the type defaults. One instance is
 * shared by the activity and all its tasks, and the activity rewrites its FolderPath when it is
 * constructed.
 */
using System.Collections.Generic;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.KeyCacheInsertion
{
    /// <summary>
    /// Task Specific parameters
    /// </summary>
    public class KeyCacheNormalizationBulkLoaderActivityParameters : BulkLoaderActivityParameters
    {
        #region Properties

        /// <summary>
        /// An endpoint id, kept apart from StartingSerialNumber; the cleanup script bounds its
        /// deletes by serial number, not by this value.
        /// </summary>
        private int startingEndPointID;
        /// <summary>
        /// Task specific Property
        /// </summary>
        public int StartingEndPointID
        {
            get { return startingEndPointID; }
            set { startingEndPointID = value; }
        }

     
        /// <summary>
        /// Also sets the width of the cleanup range together with StartingSerialNumber; a count of
        /// zero gives a range whose end lies one below its start, so the delete statements match
        /// nothing.
        /// </summary>
        private int endpointsCount;
        /// <summary>
        /// Task specific Property
        /// </summary>
        public int EndpointsCount
        {
            get { return endpointsCount; }
            set { endpointsCount = value; }
        }


        private int keyTypeIdForKeys;

        public int KeyTypeIdForKeys
        {
            get { return keyTypeIdForKeys; }
            set { keyTypeIdForKeys = value; }
        }


        private int keyTypeIdForKeyDrvntKey;

        public int KeyTypeIdForKeyDrvntKey
        {
            get { return keyTypeIdForKeyDrvntKey; }
            set { keyTypeIdForKeyDrvntKey = value; }
        }

        private int kekID;

        public int KekID
        {
            get { return kekID; }
            set { kekID = value; }
        }

        private Dictionary<int, string> kdkKeys;

        public Dictionary<int, string> KdkKeys
        {
            get { return kdkKeys; }
            set { kdkKeys = value; }
        }


        private Dictionary<int, string> kepKeys;

        public Dictionary<int, string> KepKeys
        {
            get { return kepKeys; }
            set { kepKeys = value; }
        }

        private string connectionString;

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        private int defaultServiceLocationID;

        public int DefaultServiceLocationID
        {
            get { return defaultServiceLocationID; }
            set { defaultServiceLocationID = value; }
        }

        /// <summary>
        /// Left null until set, since the class never creates the list itself.
        /// </summary>
        private List<InstallationDetails> installationDetails;

        /// <summary>
        /// Installation Endpoint Details
        /// </summary>
        public List<InstallationDetails> InstallationDetails
        {
            get { return installationDetails; }
            set { installationDetails = value; }
        }

        /// <summary>
        /// Start of the serial number range for the delete script: with 1000 and an EndpointsCount
        /// of 50 it removes serial numbers 1000 to 1049 from both key tables.
        /// </summary>
        private int startingSerialNumber;

        /// <summary>
        /// Starting Serial Number for keys to be loaded
        /// </summary>
        public int StartingSerialNumber
        {
            get { return startingSerialNumber; }
            set { startingSerialNumber = value; }
        }
        #endregion
    }
}
