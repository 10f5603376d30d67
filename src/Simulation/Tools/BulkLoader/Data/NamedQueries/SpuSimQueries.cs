/*
 * Runs the bulk loader's named queries against the database that a configuration key names. Each
 * public method passes fixed SQL text, plus alternating parameter names and values, to Scalar or
 * Execute. Both of these go through Run, which picks SQL Server or Oracle from the connection
 * string's provider and opens a new connection for that one command. Most inserts compute their
 * key inside an INSERT ... SELECT as one above the table's current maximum, and a matching query
 * reads the highest id back. No state is kept between calls.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Oracle.DataAccess.Client;

namespace PrireVik.Simulation.Tools.BulkLoader.Data.NamedQueries
{
    /// <summary>
    /// The named queries of the bulk loader. Each dbKey names a connection string of the
    /// configuration; one whose providerName is System.Data.SqlClient runs on SQL Server, every
    /// other on Oracle. Scalars come back as object, DBNull when the query finds nothing.
    /// </summary>
    public static class SpuSimQueries
    {
        #region CC

        public static void InsBulkLoaderMeterProgram(string dbKey, string programCrc)
        {
            // COALESCE turns the NULL maximum of an empty table into 0, so the first row gets 1.
            // With ids 1 to 7 present, the new row gets 8, which
            // GetBulkLoaderMeterProgramIdMaxScalar then returns.
            Execute(dbKey, "INSERT INTO meterprogram (meterprogramid, meterprogramcrc) SELECT COALESCE(MAX(meterprogramid), 0) + 1, :crc FROM meterprogram", "crc", programCrc);
        }

        public static object GetBulkLoaderMeterProgramIdMaxScalar(string dbKey)
        {
            // An aggregate without GROUP BY always yields one row, so an empty table gives DBNull
            // rather than null. Test for DBNull before converting the result.
            return Scalar(dbKey, "SELECT MAX(meterprogramid) FROM meterprogram");
        }

        public static void InsBulkLoaderMeterProgramFactor(string dbKey, string programFactorCrc)
        {
            Execute(dbKey, "INSERT INTO meterprogramfactor (meterprogramfactorid, meterprogramfactorcrc) SELECT COALESCE(MAX(meterprogramfactorid), 0) + 1, :crc FROM meterprogramfactor", "crc", programFactorCrc);
        }

        public static object GetBulkLoaderMeterProgramFactorIdMaxScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(meterprogramfactorid) FROM meterprogramfactor");
        }

        /// <summary>
        /// The new configuration takes its id from the METERCONFIGURATION_METERCONFIG sequence.
        /// </summary>
        public static void InsBulkLoaderMeterConfiguration(string dbKey, string meterConfigCrc)
        {
            Execute(dbKey, "INSERT INTO meterconfiguration (meterconfigurationid, meterconfigurationcrc) VALUES (METERCONFIGURATION_METERCONFIG.NEXTVAL, :crc)", "crc", meterConfigCrc);
        }

        public static object GetBulkLoaderMeterConfigurationIdMaxScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(meterconfigurationid) FROM meterconfiguration");
        }

        public static void InsBulkLoaderMeterLpSets(string dbKey, int meterConfigurationId)
        {
            // The new LP set points at the configuration id passed in, and its own id follows the
            // same maximum-plus-one rule.
            Execute(dbKey, "INSERT INTO lpsets (lpsetid, meterconfigurationid) SELECT COALESCE(MAX(lpsetid), 0) + 1, :configid FROM lpsets", "configid", meterConfigurationId);
        }

        public static object GetBulkLoaderMeterLpSetIdMaxScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(lpsetid) FROM lpsets");
        }

        /// <summary>
        /// Channel 0 holds the record number (data definition 5514).
        /// </summary>
        public static void InsBulkLoaderMeterLPChannels_0(string dbKey, int lpSetId)
        {
            InsertLpChannel(dbKey, lpSetId, 0, 5514);
        }

        /// <summary>
        /// Channel 1 holds the delivered kWh (data definition 1).
        /// </summary>
        public static void InsBulkLoaderMeterLPChannels_1(string dbKey, int lpSetId)
        {
            InsertLpChannel(dbKey, lpSetId, 1, 1);
        }

        /// <summary>
        /// Channel 2 holds the received kWh (data definition 613).
        /// </summary>
        public static void InsBulkLoaderMeterLPChannels_2(string dbKey, int lpSetId)
        {
            InsertLpChannel(dbKey, lpSetId, 2, 613);
        }

        /// <summary>
        /// Adds a service location for the branch and returns the number of rows inserted.
        /// </summary>
        public static int InsBulkLoaderServiceLocation(string dbKey, string branchCode)
        {
            // An INSERT ... SELECT of an aggregate without GROUP BY produces exactly one row, so a
            // successful call returns 1.
            return Execute(dbKey, "INSERT INTO servicelocation (servicelocationid, branchcode) SELECT COALESCE(MAX(servicelocationid), 0) + 1, :branchcode FROM servicelocation", "branchcode", branchCode);
        }

        public static object GetBulkLoaderServiceLocationIdMaxScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(servicelocationid) FROM servicelocation");
        }

        public static object GetBulkLoaderConfigGroupIdScalar(string dbKey, string configGroupName)
        {
            // Putting the name filter inside MAX keeps the result to one row. It is DBNull when no
            // group has that name, and the highest id when several groups share it.
            return Scalar(dbKey, "SELECT MAX(configurationgroupid) FROM configurationgroups WHERE name = :name", "name", configGroupName);
        }

        public static object GetBulkLoaderSecurityGroupEncryptionModeScalar(string dbKey, int configurationGroupId)
        {
            // This is DBNull when the group has no security configuration. If the group has
            // several rows, the highest mode is returned.
            return Scalar(dbKey, "SELECT MAX(encryptionmode) FROM securityconfiguration WHERE configurationgroupid = :groupid", "groupid", configurationGroupId);
        }

        public static object GetBulkLoaderEventLogIdMaxScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(eventlogid) FROM eventlog");
        }

        /// <summary>
        /// Number of endpoints whose serial number lies in the inclusive range.
        /// </summary>
        public static object GetBulkLoaderSerialNumberCountScalar(string dbKey, string startSerialNumber, string endSerialNumber)
        {
            // Both bounds are parsed as Int64 before binding, so the range compares numbers. A
            // non-numeric string throws FormatException before any connection opens, and a null
            // string becomes 0.
            return Scalar(dbKey, "SELECT COUNT(*) FROM endpoints WHERE serialnumber BETWEEN :startserial AND :endserial",
                "startserial", Convert.ToInt64(startSerialNumber), "endserial", Convert.ToInt64(endSerialNumber));
        }

        public static object GetBulkLoaderEndpointIdMaxScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(endpointid) FROM endpoints");
        }

        public static object GetBulkLoaderCollectorIdMaxScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(collectorid) FROM collectors");
        }

        public static object GetBulkLoaderMeterIdMaxScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(meterid) FROM meters");
        }

        public static object GetBulkLoaderRSSDevicesMaxScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(rssdeviceid) FROM rssdevices");
        }

        public static object GetBulkLoaderEndpointHistoryIdMaxScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(endpointhistoryid) FROM endpointhistory");
        }

        public static object GetBulkLoaderMaxEndpointSerialnumberScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(serialnumber) FROM endpoints");
        }

        public static object GetBulkLoaderLcsBasicSettingMaxIdScalar(string dbKey)
        {
            // Unlike the plain MAX queries, COALESCE makes an empty table return 0 instead of
            // DBNull. The two settings queries below do the same.
            return Scalar(dbKey, "SELECT COALESCE(MAX(lcsbasicsettingid), 0) FROM lcsbasicsetting");
        }

        public static void InsBulkLoaderLcsBasicSetting(string dbKey)
        {
            // The new row carries only its key; no other column is set.
            Execute(dbKey, "INSERT INTO lcsbasicsetting (lcsbasicsettingid) SELECT COALESCE(MAX(lcsbasicsettingid), 0) + 1 FROM lcsbasicsetting");
        }

        public static object GetBulkLoaderLcsTempSettingMaxIdScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT COALESCE(MAX(lcstempsettingid), 0) FROM lcstempsetting");
        }

        public static void InsBulkLoaderLcsTempSetting(string dbKey)
        {
            Execute(dbKey, "INSERT INTO lcstempsetting (lcstempsettingid) SELECT COALESCE(MAX(lcstempsettingid), 0) + 1 FROM lcstempsetting");
        }

        public static object GetBulkLoaderEnrgyztnStrtTimeStngMaxIdScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT COALESCE(MAX(enrgyztnstrttimestngid), 0) FROM enrgyztnstrttimestng");
        }

        public static void InsBulkLoaderEnrgyztnStrtTimeStng(string dbKey)
        {
            Execute(dbKey, "INSERT INTO enrgyztnstrttimestng (enrgyztnstrttimestngid) SELECT COALESCE(MAX(enrgyztnstrttimestngid), 0) + 1 FROM enrgyztnstrttimestng");
        }

        #endregion

        #region SBS and M2M

        public static object GetBulkLoaderSBSLayerInfoMaxIdScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(layerinfoid) FROM layerinfo");
        }

        public static object GetBulkLoaderDvcPrtclMapIdScalar(string dbKey, string deviceProtocolSourceId)
        {
            // Returns DBNull while the source id has no mapping. InsBulkLoaderDvcPrtclMap adds the
            // mapping with the next free id.
            return Scalar(dbKey, "SELECT MAX(dvcprtclmapid) FROM dvcprtclmap WHERE dvcprtclsrcid = :sourceid", "sourceid", deviceProtocolSourceId);
        }

        public static void InsBulkLoaderDvcPrtclMap(string dbKey, string deviceProtocolSourceId, string deviceProtocolServiceName)
        {
            Execute(dbKey, "INSERT INTO dvcprtclmap (dvcprtclmapid, dvcprtclsrcid, dvcprtclsvcnm) SELECT COALESCE(MAX(dvcprtclmapid), 0) + 1, :sourceid, :servicename FROM dvcprtclmap",
                "sourceid", deviceProtocolSourceId, "servicename", deviceProtocolServiceName);
        }

        public static object GetBulkLoaderNMSServerIdMaxScalar(string dbKey, string subnet)
        {
            // Returns DBNull while no server row has this subnet. InsBulkLoaderNMSServerDetails
            // adds one.
            return Scalar(dbKey, "SELECT MAX(nmsserverid) FROM nmsserverdetails WHERE subnet = :subnet", "subnet", subnet);
        }

        public static void InsBulkLoaderNMSServerDetails(string dbKey, string ipAddress, string subnet)
        {
            Execute(dbKey, "INSERT INTO nmsserverdetails (nmsserverid, ipaddress, subnet) SELECT COALESCE(MAX(nmsserverid), 0) + 1, :ipaddress, :subnet FROM nmsserverdetails",
                "ipaddress", ipAddress, "subnet", subnet);
        }

        #endregion

        #region DLMS

        public static object GetBulkLoaderDLMSMeterIdScalar(string dbKey)
        {
            // Reads the meter table, which is a different table from the meters table that
            // GetBulkLoaderMeterIdMaxScalar reads.
            return Scalar(dbKey, "SELECT MAX(meterid) FROM meter");
        }

        public static object GetBulkLoaderMaxDLMSMeterConfigScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(meterconfigid) FROM meterconfig");
        }

        /// <summary>
        /// One row whose packageid is the highest package id, DBNull while there is no package.
        /// </summary>
        public static DataTable GetDLMSConfigurationAsDataTable(string dbKey)
        {
            DataTable table = new DataTable("package");
            table.Columns.Add("packageid", typeof(object));
            // The scalar is stored in an object-typed column, so on an empty package table the
            // single row holds DBNull itself.
            table.Rows.Add(Scalar(dbKey, "SELECT MAX(packageid) FROM package"));
            return table;
        }

        #endregion

        #region KeyCache

        public static object GetBulkLoaderKeyCacheMaxKeyScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(serialnumber) FROM keys");
        }

        public static object GetBulkLoaderKeyCacheMaxKekIdScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(kekid) FROM kek_keys");
        }

        #endregion

        #region SPU simulator

        public static object GetNextSpuSimulatorIdScalar(string dbKey)
        {
            // MAX(...) + 1 stays NULL on an empty table, so the first id comes back as DBNull, not
            // 1. The next two queries behave the same way.
            return Scalar(dbKey, "SELECT MAX(spuSimulatorId) + 1 FROM SPUSimulationParameters");
        }

        public static object GetNextSpuSimEndPtAllocationIdScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(endpointAllocationId) + 1 FROM SPUSimulationEndPtAllocation");
        }

        public static object GetNextRdgLogStatisticIdScalar(string dbKey)
        {
            return Scalar(dbKey, "SELECT MAX(readingLogStatisticId) + 1 FROM SPUSimulationRdgLogStatistics");
        }

        /// <summary>
        /// Number of simulated SPUs already in the inclusive range.
        /// </summary>
        public static object GetBulkLoaderSpuIdCountScalar(string dbKey, int startSpuId, int endSpuId)
        {
            // These two queries mark parameters with @, while the others use a colon. Run passes
            // the SQL text to either provider unchanged, so the marker style has to suit the
            // provider that dbKey names.
            return Scalar(dbKey, "SELECT COUNT(*) FROM SPUSimulationParameters WHERE spuId BETWEEN @startspuid AND @endspuid", "startspuid", startSpuId, "endspuid", endSpuId);
        }

        /// <summary>
        /// Number of SPU ids of the inclusive range that have a recorded serial number.
        /// </summary>
        public static object GetBulkLoaderSpuSerialNumberExistScalar(string dbKey, int startSpuId, int endSpuId)
        {
            return Scalar(dbKey, "SELECT COUNT(DISTINCT spuId) FROM SPUSerialNumbers WHERE spuId BETWEEN @startspuid AND @endspuid", "startspuid", startSpuId, "endspuid", endSpuId);
        }

        #endregion

        #region Execution

        /// <summary>
        /// Writes one row per call, identified by the set and the channel number; no id is
        /// generated.
        /// </summary>
        private static void InsertLpChannel(string dbKey, int lpSetId, int channelNumber, int dataDefinitionId)
        {
            Execute(dbKey, "INSERT INTO lpchannels (lpsetid, channelnumber, datadefinitionid) VALUES (:lpsetid, :channel, :datadefinition)",
                "lpsetid", lpSetId, "channel", channelNumber, "datadefinition", dataDefinitionId);
        }

        private static object Scalar(string dbKey, string sql, params object[] namesAndValues)
        {
            return Run(dbKey, sql, namesAndValues, true);
        }

        private static int Execute(string dbKey, string sql, params object[] namesAndValues)
        {
            // Run returns ExecuteNonQuery's row count boxed as an object, and this cast unboxes
            // it.
            return (int)Run(dbKey, sql, namesAndValues, false);
        }

        /// <summary>
        /// Runs the query on the connection that dbKey names; namesAndValues alternate a parameter
        /// name and its value.
        /// </summary>
        private static object Run(string dbKey, string sql, object[] namesAndValues, bool scalar)
        {
            // A dbKey that is missing from the configuration gives null here, and reading
            // ProviderName on the next line then throws NullReferenceException.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[dbKey];
            // Only this provider name, in any letter case, selects SQL Server. An empty or
            // different name falls through to the Oracle branch.
            if (string.Equals(settings.ProviderName, "System.Data.SqlClient", StringComparison.OrdinalIgnoreCase))
            {
                // The connection and command are disposed when the block ends, so consecutive
                // calls share no session or transaction.
                using (SqlConnection connection = new SqlConnection(settings.ConnectionString))
                using (SqlCommand command = new SqlCommand(sql, connection))
                {
                    for (int i = 0; i < namesAndValues.Length; i += 2)
                    {
                        // Names arrive without a prefix, and the @ is added here. An array of odd
                        // length throws IndexOutOfRangeException when its last name has no value.
                        command.Parameters.AddWithValue("@" + namesAndValues[i], namesAndValues[i + 1]);
                    }
                    connection.Open();
                    // The MAX and COUNT queries always return one row, so ExecuteScalar gives
                    // either a value or DBNull.
                    return scalar ? command.ExecuteScalar() : command.ExecuteNonQuery();
                }
            }

            using (OracleConnection connection = new OracleConnection(settings.ConnectionString))
            using (OracleCommand command = new OracleCommand(sql, connection))
            {
                for (int i = 0; i < namesAndValues.Length; i += 2)
                {
                    // Each name must be a string or this cast throws InvalidCastException. Unlike
                    // the SQL Server branch, no prefix is added.
                    command.Parameters.Add(new OracleParameter((string)namesAndValues[i], namesAndValues[i + 1]));
                }
                connection.Open();
                return scalar ? command.ExecuteScalar() : command.ExecuteNonQuery();
            }
        }

        #endregion
    }
}
