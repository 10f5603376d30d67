/*
 * Holds a set of integer identifiers and one DataTable as a mutable record that one part of the
 * program fills and others read. Every field is reached only through a matching get/set property,
 * which stores and returns the value with no checks, conversion or notification. Values start at
 * the type defaults, zero for each int and null for the table. The record therefore carries no
 * meaning until a caller assigns it, and nothing in the class ties one value to another.
 */
using System.Data;
namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader
{
    /// <summary>
    /// There is no locking. A single int read or write is atomic, but values set one after another
    /// can be seen half-updated by a thread reading at the same time, so callers that share an
    /// instance across threads must coordinate themselves.
    /// </summary>
    public class DatabaseCurrentState
    {
        #region Private Declarations
        /// <summary>
        /// An unassigned field reads as 0, which cannot be told apart from a stored 0.
        /// </summary>
        private int maxEndPointID;
        private int meterProgramID;
        private int meterProgramFactorID;
        private int meterConfigurationID;
        private int maxEventID;
        private int loadControlBasicSettingsID;
        private int loadControlTemporarySettingsID;
        private int energizationStartTimeSettingsID;
        private int maxCollectorID;
        private int configGroupIdSBS;
        private int configGroupIdM2M;
        private int securityConfigGroupId;
        private int securityEncryptionMode;
        private int modelFamilyGroupIDSBS;
        private int modelFamilyGroupIDM2M;
        private int collectorSecurityEncryptionMode;
        private int collectorSecurityConfigGroupId;
        private int lGInventoryGroupId;
        private int collectorApplicationModelGroupId;
        private int modelFamilyGroupIDRepeaters;
        private int hardwareModelGroupIDRepeaters;
        private int configGroupIdRepeater;
        private int firmwarePlatformRepeaters;
        private int repeaterSerialNumberMax;
        private int maxSbsCollectorId;
        private int maxSbsEndPointId;
        private int maxSBSLayerInfoID;
        private int sbsDvcPrtclMapId;
        private int nmsServerId;
        private int maxM2MCollectorID;
        private int maxM2MEndPointID;
        private int m2MDvcPrtclMapId;
        private int maxDLMSMeterId;
        /// <summary>
        /// This is the only reference-type field. It stays null until it is set, and null can also
        /// be stored on purpose, so readers of DLMSConfigurations must allow for it.
        /// </summary>
        private DataTable dlmsConfigurations;
        private int maxDLMSMeterConfigId;
        private int maxKeyId;
        private int maxKekKeyId;
        private int configGroupIdHV;
        private int hvDvcPrtclMapId;
        private int modelFamilyGroupIDHV;
        #endregion

        #region Public Properties
        /// <summary>
        /// Setters accept any int, including zero and negative numbers. A caller that adds to one
        /// of these values and writes it back wraps past int.MaxValue in an unchecked context: for
        /// example, 2147483647 + 1 is stored as -2147483648.
        /// </summary>
        public int MaxEndPointID { get => maxEndPointID; set => maxEndPointID = value; }
        public int MeterProgramID { get => meterProgramID; set => meterProgramID = value; }
        public int MeterProgramFactorID { get => meterProgramFactorID; set => meterProgramFactorID = value; }
        public int MeterConfigurationID { get => meterConfigurationID; set => meterConfigurationID = value; }
        public int MaxEventID { get => maxEventID; set => maxEventID = value; }
        public int LoadControlBasicSettingsID { get => loadControlBasicSettingsID; set => loadControlBasicSettingsID = value; }
        public int LoadControlTemporarySettingsID { get => loadControlTemporarySettingsID; set => loadControlTemporarySettingsID = value; }
        public int EnergizationStartTimeSettingsID { get => energizationStartTimeSettingsID; set => energizationStartTimeSettingsID = value; }

        #endregion

        #region Collector Section
        /// <summary>
        /// This region runs to the end of the class, so it also encloses the DLMS, key and HV
        /// properties below. Regions only group lines in the editor and change nothing at run time.
        /// </summary>
        public int MaxCollectorID { get => maxCollectorID; set => maxCollectorID = value; }

        #region SBS
        public int ConfigGroupIdSBS { get => configGroupIdSBS; set => configGroupIdSBS = value; }
        #endregion
        #region M2M
        public int ConfigGroupIdM2M { get => configGroupIdM2M; set => configGroupIdM2M = value; }
        #endregion
        /// <summary>
        /// This property and SecurityEncryptionMode are stored apart from the Collector-prefixed
        /// pair below; setting one pair leaves the other unchanged.
        /// </summary>
        public int SecurityConfigGroupId { get => securityConfigGroupId; set => securityConfigGroupId = value; }
        public int SecurityEncryptionMode { get => securityEncryptionMode; set => securityEncryptionMode = value; }
        public int ModelFamilyGroupIDSBS { get => modelFamilyGroupIDSBS; set => modelFamilyGroupIDSBS = value; }
        public int ModelFamilyGroupIDM2M { get => modelFamilyGroupIDM2M; set => modelFamilyGroupIDM2M = value; }
        public int CollectorSecurityEncryptionMode { get => collectorSecurityEncryptionMode; set => collectorSecurityEncryptionMode = value; }
        public int CollectorSecurityConfigGroupId { get => collectorSecurityConfigGroupId; set => collectorSecurityConfigGroupId = value; }
        public int LGInventoryGroupId { get => lGInventoryGroupId; set => lGInventoryGroupId = value; }
        public int CollectorApplicationModelGroupId { get => collectorApplicationModelGroupId; set => collectorApplicationModelGroupId = value; }
        /// <summary>
        /// Model Family Group Id for Repeaters
        /// </summary>
        public int ModelFamilyGroupIDRepeaters { get => modelFamilyGroupIDRepeaters; set => modelFamilyGroupIDRepeaters = value; }
        /// <summary>
        /// Hardware Model Group  Id for Repeaters
        /// </summary>
        public int HardwareModelGroupIDRepeaters { get => hardwareModelGroupIDRepeaters; set => hardwareModelGroupIDRepeaters = value; }
        /// <summary>
        /// Config Group Id Repeaters
        /// </summary>
        public int ConfigGroupIdRepeater { get => configGroupIdRepeater; set => configGroupIdRepeater = value; }
        /// <summary>
        /// Firmware Platform for Repeaters
        /// </summary>
        public int FirmwarePlatformRepeaters { get => firmwarePlatformRepeaters; set => firmwarePlatformRepeaters = value; }
        public int RepeaterSerialNumberMax { get => repeaterSerialNumberMax; set => repeaterSerialNumberMax = value; }

        /// <summary>
        /// These property names use different capitals from their fields: for example,
        /// MaxSBSCollectorID wraps maxSbsCollectorId, so a search by field name alone will not find
        /// the property.
        /// </summary>
        public int MaxSBSCollectorID { get => maxSbsCollectorId; set => maxSbsCollectorId = value; }
        public int MaxSBSEndPointID { get => maxSbsEndPointId; set => maxSbsEndPointId = value; }
        public int MaxSBSLayerInfoID { get => maxSBSLayerInfoID; set => maxSBSLayerInfoID = value; }
        public int SBSDvcPrtclMapId { get => sbsDvcPrtclMapId; set => sbsDvcPrtclMapId = value; }
        public int NMSServerId { get => nmsServerId; set => nmsServerId = value; }

        public int MaxM2MCollectorID { get => maxM2MCollectorID; set => maxM2MCollectorID = value; }
        public int MaxM2MEndPointID { get => maxM2MEndPointID; set => maxM2MEndPointID = value; }
        public int M2MDvcPrtclMapId { get => m2MDvcPrtclMapId; set => m2MDvcPrtclMapId = value; }

        public int MaxDLMSMeterId { get => maxDLMSMeterId; set => maxDLMSMeterId = value; }
        /// <summary>
        /// The getter returns the stored reference itself, not a copy, so rows a reader adds to or
        /// removes from the table are seen by every holder of this instance. The setter replaces
        /// the reference.
        /// </summary>
        public DataTable DLMSConfigurations { get => dlmsConfigurations; set => dlmsConfigurations = value; }
        public int MaxDLMSMeterConfigId { get => maxDLMSMeterConfigId; set => maxDLMSMeterConfigId = value; }
        /// <summary>
        /// MaxKeyId and MaxKekKeyId are independent fields; neither is derived from the other.
        /// </summary>
        public int MaxKeyId { get => maxKeyId; set => maxKeyId = value; }
        public int MaxKekKeyId { get => maxKekKeyId; set => maxKekKeyId = value; }
        public int ConfigGroupIdHV { get => configGroupIdHV; set => configGroupIdHV = value; }
        public int HVDvcPrtclMapId { get => hvDvcPrtclMapId; set => hvDvcPrtclMapId = value; }
        public int ModelFamilyGroupIDHV { get => modelFamilyGroupIDHV; set => modelFamilyGroupIDHV = value; }
        #endregion
    }

}
