/*
 * Collects into a DatabaseCurrentState the maxima and configuration IDs that a loading job needs,
 * so tests can place new IDs and serials above the existing ones. Read first fills the fields
 * every loading type uses. It then adds values specific to RF, N or HV, DLMS values for any type
 * but HV, and key maxima when the SecurityMode setting is true. For RF, N and HV it also calls
 * AlignSequences, which may raise sequences in the main database and rereads MaxEndPointID. That
 * call must come after the common maximum has been read, or the comparison would use a stale
 * value. ServiceLocation inserts a location and returns the highest location ID.
 */
using System;
using System.Configuration;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization;

namespace BulkLoader.Tests
{
    /// <summary>
    /// The database state as the wizard's Summary page reads it for the adapter All
    /// (BulkLoaderWizardViewModel.GetDatabaseCurrentStateAll).
    /// </summary>
    internal static class Summary
    {
        /// <summary>
        /// Looks up a configuration group ID by the name stored under the given app setting.
        /// </summary>
        private static int Group(string settingName)
        {
            return ConfigIdentifier.GetConfigurationGroupId(ConfigurationManager.AppSettings[settingName]);
        }

        /// <summary>
        /// The NMS address and the IPv6 subnet are used only by the RF branch.
        /// </summary>
        public static DatabaseCurrentState Read(TypeOfLoadingEnum loading, string nmsServerAddress = "198.51.100.7", string ipv6Subnet = "fdfd")
        {
            var state = new DatabaseCurrentState();
            state.MaxEndPointID = ConfigIdentifier.GetMaxEndpointId();
            state.MaxCollectorID = ConfigIdentifier.GetMaxCollectorId();
            state.MeterProgramID = ConfigIdentifier.InsMeterProgram();
            state.MeterProgramFactorID = ConfigIdentifier.InsertMeterProgramFactor();
            state.MeterConfigurationID = ConfigIdentifier.InsertMeterConfiguration(Wizard.Oracle("cc").GetAppConfigConnectionString());
            state.MaxEventID = ConfigIdentifier.GetMaxEventlog();
            state.LoadControlBasicSettingsID = LoadSettings.InsertLcsBasicSetting();
            state.LoadControlTemporarySettingsID = LoadSettings.InsertLcsTempSetting();
            state.EnergizationStartTimeSettingsID = LoadSettings.InsertEnrgyztnStrtTimeStng();
            state.SecurityConfigGroupId = Group("SecurityConfigGroupNm");
            // The encryption modes are read by the group IDs just stored, so these lines must stay
            // after their group lookups.
            state.SecurityEncryptionMode = ConfigIdentifier.GetSecurityEncryptionMode(state.SecurityConfigGroupId);
            state.CollectorSecurityConfigGroupId = Group("CollectorSecurityConfigGroupNm");
            state.CollectorSecurityEncryptionMode = ConfigIdentifier.GetSecurityEncryptionMode(state.CollectorSecurityConfigGroupId);
            state.LGInventoryGroupId = Group("LGInventoryGroupNm");
            state.CollectorApplicationModelGroupId = Group("CollectorApplicationModelGroupNm");
            state.ConfigGroupIdSBS = Group("ConfigGroupNmSBS");
            state.ModelFamilyGroupIDSBS = Group("ModelGroupFamilyNmSBS");
            state.ConfigGroupIdM2M = Group("ConfigGroupNmM2M");
            state.ModelFamilyGroupIDM2M = Group("ModelGroupFamilyNmM2M");
            state.ConfigGroupIdRepeater = Group("ConfigGroupNmRepeaters");
            state.ModelFamilyGroupIDRepeaters = Group("ModelGroupFamilyNmRepeaters");
            state.HardwareModelGroupIDRepeaters = Group("HardwareModelNmRepeaters");
            state.FirmwarePlatformRepeaters = Group("FirmwarePlatformNmRepeaters");
            // The highest endpoint serial number; the repeater test starts its serials one above
            // it.
            state.RepeaterSerialNumberMax = ConfigIdentifier.GetMaxEndpointSerialNumber();
            if (loading == TypeOfLoadingEnum.RF)
            {
                state.MaxSBSLayerInfoID = ConfigIdentifier.GetMaxLayerInfoSBS();
                state.MaxSBSEndPointID = ConfigIdentifier.GetMaxEndpointIdSBS();
                state.MaxSBSCollectorID = ConfigIdentifier.GetMaxCollectorIdSBS();
                state.SBSDvcPrtclMapId = ConfigIdentifier.InsDeviceProtocolMapSBS(ConfigurationManager.AppSettings["DvcPrtclSrcIdSBS"], ConfigurationManager.AppSettings["DvcPrtclSvcNm"]);
                state.NMSServerId = ConfigIdentifier.InsNMSServerDetails(nmsServerAddress, ipv6Subnet);
                // Passes the SBS schema's maximum so that the main database's sequences are raised
                // when the SBS schema already holds higher endpoint IDs.
                AlignSequences(state, state.MaxSBSEndPointID);
            }
            if (loading == TypeOfLoadingEnum.N)
            {
                state.MaxM2MCollectorID = ConfigIdentifier.GetMaxCollectorIdM2M();
                state.M2MDvcPrtclMapId = ConfigIdentifier.InsDeviceProtocolMapM2M(ConfigurationManager.AppSettings["DvcPrtclSrcIdM2M"], ConfigurationManager.AppSettings["DvcPrtclSvcNm"]);
                state.MaxM2MEndPointID = ConfigIdentifier.GetMaxEndpointIdM2M();
                AlignSequences(state, state.MaxM2MEndPointID);
            }
            if (loading != TypeOfLoadingEnum.HV)
            {
                state.MaxDLMSMeterId = ConfigIdentifier.GetDLMSMaxMeterId();
                // Zero means there are no DLMS meters; the configurations and the maximum meter
                // configuration are then not read and keep whatever DatabaseCurrentState starts
                // with.
                if (state.MaxDLMSMeterId != 0)
                {
                    state.DLMSConfigurations = ConfigIdentifier.GetDLMSConfiguration(Wizard.Oracle("dlms").GetAppConfigConnectionString());
                    state.MaxDLMSMeterConfigId = ConfigIdentifier.GetDLMSMaxMeterConfig();
                }
            }
            // Convert.ToBoolean returns false for a missing setting, accepts true or false in any
            // case, and throws for any other text.
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["SecurityMode"]))
            {
                state.MaxKeyId = ConfigIdentifier.GetBulkLoaderMaxKeySerialNumber();
                state.MaxKekKeyId = ConfigIdentifier.GetBulkLoaderMaxKekId();
            }
            if (loading == TypeOfLoadingEnum.HV)
            {
                // HV uses the M2M protocol-map call with its own source and service settings, and
                // aligns against the M2M endpoint maximum.
                state.HVDvcPrtclMapId = ConfigIdentifier.InsDeviceProtocolMapM2M(ConfigurationManager.AppSettings["DvcPrtclSrcIdHV"], ConfigurationManager.AppSettings["DvcPrtclSvcHV"]);
                state.ConfigGroupIdHV = Group("ConfigGroupNmHV");
                state.ModelFamilyGroupIDHV = Group("ModelGroupFamilyNmHV");
                state.MaxM2MEndPointID = ConfigIdentifier.GetMaxEndpointIdM2M();
                AlignSequences(state, state.MaxM2MEndPointID);
            }
            return state;
        }

        /// <summary>
        /// Does nothing unless the other schema's maximum is higher than the main one. For example,
        /// a main maximum of 500 and an SBS maximum of 800 pass 800 to UpdateSequence for the
        /// meter, endpoint and RSS device sequences, and then MaxEndPointID is read again; with the
        /// two values the other way round nothing changes.
        /// </summary>
        private static void AlignSequences(DatabaseCurrentState state, int otherMaxEndPointId)
        {
            if (otherMaxEndPointId > state.MaxEndPointID)
            {
                // DbKeyCC must name an entry in the connectionStrings section; otherwise the
                // indexer returns null and reading ConnectionString throws.
                string cc = ConfigurationManager.ConnectionStrings[ConfigurationManager.AppSettings["DbKeyCC"]].ConnectionString;
                ConfigIdentifier.UpdateSequence(otherMaxEndPointId, "METERS_METERID_SEQ", cc, false, 0);
                ConfigIdentifier.UpdateSequence(otherMaxEndPointId, "ENDPOINTS_ENDPOINTID_SEQ", cc, false, 0);
                ConfigIdentifier.UpdateSequence(otherMaxEndPointId, "RSSDEVICES_RSSDEVICEID_SEQ", cc, false, 0);
                state.MaxEndPointID = ConfigIdentifier.GetMaxEndpointId();
            }
        }

        /// <summary>
        /// BulkLoaderWizardViewModel.GetServiceLocation: a new service location for the branch.
        /// </summary>
        public static int ServiceLocation(string branchCode)
        {
            // The new location's ID is taken as the highest location ID after the insert, which is
            // right only if no other location is inserted in between.
            ConfigIdentifier.InsServiceLocation(branchCode);
            return ConfigIdentifier.GetMaxServiceLocationId();
        }
    }
}
