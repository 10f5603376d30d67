/*
 * Carries the settings for one repeaters normalization run and extends the base activity
 * parameters, which also supply FolderPath. One instance is shared by the activity and all its
 * tasks, so a change made by one of them, such as the activity's Repeaters subfolder, is seen by
 * the rest. The cleanup script generator reads StartingEndPointID, EndpointsCount and
 * MinimumEventID from it to compute the ID ranges it deletes.
 */
using System;
using System.Collections.Generic;


namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    public class RepeatersNormalizationBulkLoaderActivityParameters : BulkLoaderActivityParameters
    {
        /// <summary>
        /// First ID of the inclusive endpoint range StartingEndPointID through StartingEndPointID +
        /// EndpointsCount - 1. The cleanup script also uses this range for meter IDs.
        /// </summary>
        public int StartingEndPointID
        {
            get;
            set;
        }

        /// <summary>
        /// Size of that range. The cleanup script also deletes 2 × EndpointsCount event log IDs.
        /// </summary>
        public int EndpointsCount
        {
            get;
            set;
        }

        public int SecurityConfigurationGroupID
        {
            get;
            set;
        }

        public int EncryptionMode
        {
            get;
            set;
        }

        public int ConfigurationGroupID
        {
            get;
            set;
        }

        public int ModelFamilyGroupID
        {
            get;
            set;
        }

        public int EndpointModelID
        {
            get;
            set;
        }

        public int HWModelID
        {
            get;
            set;
        }

        public int MeterProgramID
        {
            get;
            set;
        }

        public int MeterProgramFactorID
        {
            get;
            set;
        }

        public int MeterConfigurationID
        {
            get;
            set;
        }

        public string IPAddress
        {
            get;
            set;
        }

        /// <summary>
        /// The cleanup script treats event log IDs from MinimumEventID + 1 upward as belonging to
        /// the run.
        /// </summary>
        public int MinimumEventID
        {
            get;
            set;
        }

        public int LoadControlBasicSettingsID
        {
            get;
            set;
        }

        public int LoadControlTemporarySettingsID
        {
            get;
            set;
        }

        public int EnergizationStartTimeSettingsID
        {
            get;
            set;
        }

        public int MeterModelID
        {
            get;
            set;
        }

        public string DcwVersion
        {
            get;
            set;
        }

        public int MinimumCollectorID
        {
            get;
            set;
        }

        public int MaximumCollectorID
        {
            get;
            set;
        }

        public int CollectorTypeID
        {
            get;
            set;
        }

        public int DefaultServiceLocationID
        {
            get;
            set;
        }

        /// <summary>
        /// The property has no initializer, so it stays null until a caller assigns a list.
        /// </summary>
        public List<RepeatersInstallationDetails> InstallationDetails
        {
            get;
            set;
        }

        public string ConnectionString
        {
            get;
            set;
        }

        public int EndpointTypeID
        {
            get;
            set;
        }

        public bool GenerateCollectors
        {
            get;
            set;
        }

        public bool GenerateIntervalData
        {
            get;
            set;
        }

        public int StartingSerialNumber
        {
            get;
            set;
        }

        public int HardwareModelGroupIDRepeaters
        {
            get;
            set;
        }

        public int FirmwarePlatformRepeaters
        {
            get;
            set;
        }
    }

   /// <summary>
   /// Holds one installation batch: an endpoint count of its own, an install date and a service
   /// location ID.
   /// </summary>
   public class RepeatersInstallationDetails
    {

        public int EndpointsCount
        {
            get;
            set;
        }

        public DateTime InstallDate
        {
            get;
            set;
        }

        public int ServiceLocationID
        {
            get;
            set;
        }
    }
}
