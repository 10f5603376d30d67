/*
 * Static helpers that the bulk loader calls to read and create database ids, so loader code gets
 * them without writing its own queries. Most methods pass one of six database keys to a
 * SpuSimQueries method, fetch a maximum or next id, and turn a DBNull result into a default of 0
 * or 1. The meter program, factor and configuration helpers insert a row and then read the table
 * maximum back as the new row's id. The configuration path goes on to create LP sets and then LP
 * channels, in that order. The DLMS methods and the sequence utilities open their own Oracle
 * connections from a connection string passed in, and run raw SQL to seed package tables or move
 * sequences. The key helpers read an XML file from the working directory into dictionaries that
 * map an id to its text.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using PrireVik.Simulation.Tools.BulkLoader.Data.NamedQueries;
using Oracle.DataAccess.Client;

/***
 * This class initializes the configuration identifiers.
 * Hence code query does not need to query the DB to fetch the ids of corresponding tables
 * ***/
namespace BulkLoader
{
    /// <summary>
    /// Holds no state except the six database keys, so its methods can be called in any order.
    /// Every id comes from a fresh database read on each call; nothing is cached between calls.
    /// </summary>
    public static class ConfigIdentifier
    {
        #region public variables
        /// <summary>
        /// All six keys are read once, when the class is first used. A missing setting makes
        /// ToString run on null, which surfaces as a TypeInitializationException on that first use
        /// and on every later use of the class.
        /// </summary>
        private  static string dbkeyCC   = ConfigurationManager.AppSettings["DbKeyCC"].ToString();
        private  static string dbkeyDLMS   = ConfigurationManager.AppSettings["DbKeyDLMS"].ToString();
        /// <summary>
        /// dbkeyCC serves most lookups. The M2M, SBS, DLMS, SPU and KeyCache keys are passed only
        /// by the methods for those areas, so one SpuSimQueries method can run against different
        /// databases depending on the key.
        /// </summary>
        private  static string dbkeyM2M   = ConfigurationManager.AppSettings["DbKeyM2M"].ToString();
        private  static string dbkeySBS   = ConfigurationManager.AppSettings["DbKeySBS"].ToString();
        private  static string dbkeyKeyCache   = ConfigurationManager.AppSettings["DbKeyKeyCache"].ToString();
        private  static string dbkeySPU   = ConfigurationManager.AppSettings["DbKeySPU"].ToString();
        #endregion

        #region File_LPS
        #region MeterProgram
        public static int InsMeterProgram()
        {
            // The CRC text is the number of seconds elapsed since a fixed reference date, printed
            // as a double with its fraction (for example, 90.5 seconds gives "90.5"). It follows
            // the clock, and ToString uses the current culture, so the decimal separator depends
            // on that culture.
            string programCrc = DateTime.Now.Subtract(new DateTime(2014, 10, 29)).TotalSeconds.ToString();
            SpuSimQueries.InsBulkLoaderMeterProgram(dbkeyCC, programCrc);
            // The insert does not return the new id. It is taken as the table maximum read right
            // after the insert, which identifies the new row only while no row with a higher id is
            // added in between.
            return GetMaxMeterProgramId();
        }

        public static int GetMaxMeterProgramId()
        {
            // Convert.ToInt16 throws InvalidCastException when the maximum is DBNull, as on an
            // empty table, and OverflowException above 32767. The short result is then widened to
            // the int return type.
            return Convert.ToInt16(SpuSimQueries.GetBulkLoaderMeterProgramIdMaxScalar(dbkeyCC));
        }
        #endregion

        #region MeterProgramFactor
        /// <summary>
        /// This function inserts a new record in the table MeterProgramFactor
        /// </summary>
        /// <returns></returns>
        public static int InsertMeterProgramFactor()
        {
            //Get CRC for meter program on current time in seconds
            string programFactorCrc = DateTime.Now.Subtract(new DateTime(2014, 10, 29)).TotalSeconds.ToString();
            // Same pattern as InsMeterProgram: a clock-based CRC string, an insert on the dbkeyCC
            // database, then the maximum factor id read back as the new row's id.
            SpuSimQueries.InsBulkLoaderMeterProgramFactor(dbkeyCC, programFactorCrc);
            // The returned id is the current table maximum, so it is the new factor only if
            // nothing else inserted a higher id after the insert above.
            return GetMaxMeterProgramFactorId();
        }

        public static int GetMaxMeterProgramFactorId()
        {
            // Has the same Int16 limits as GetMaxMeterProgramId: a DBNull result or a value above
            // 32767 throws instead of returning.
            return Convert.ToInt16(SpuSimQueries.GetBulkLoaderMeterProgramFactorIdMaxScalar(dbkeyCC));
        }
        #endregion

        #region METERCONFIGURATION

        /// <summary>
        /// Function to insert a new meter config record and get the max Meterconfiguration ID.
        /// </summary>
        public static int InsertMeterConfiguration(string connectionString)
        {
            //Get CRC for meterconfig on current time in seconds
            string meterConfigCrc = DateTime.Now.Subtract(new DateTime(2014, 10, 29)).TotalSeconds.ToString();
            //Required because the "next value" & "current value" of the sequence may not be in sync 
            UpdateSequenceToNextVal("METERCONFIGURATION_METERCONFIG", connectionString);
            SpuSimQueries.InsBulkLoaderMeterConfiguration(dbkeyCC, meterConfigCrc);
            // The new configuration's id is the table maximum read back after the insert. It is
            // passed on so that the LP sets created next are tied to this configuration.
            var maxConfigId = GetMaxMeterConfigId();
            // Order matters here: InsertLpchannels looks up the maximum LP set id itself, so it
            // must run after InsertLpsets has added the sets for this configuration.
            InsertLpsets(maxConfigId);
            InsertLpchannels();
            // Only the configuration id is returned. The LP set id is used internally by
            // InsertLpchannels and is not handed back to the caller.
            return maxConfigId;
        }

        public static int GetMaxMeterConfigId()
        {
            // Same Int16 conversion as the other GetMax helpers in this region: DBNull or a value
            // above 32767 throws.
            return Convert.ToInt16(SpuSimQueries.GetBulkLoaderMeterConfigurationIdMaxScalar(dbkeyCC));
        }

        public static void InsertLpsets(int maxConfigId)
        {
            // Takes the configuration id as an argument, unlike InsertLpchannels, which finds its
            // parent id on its own.
            SpuSimQueries.InsBulkLoaderMeterLpSets(dbkeyCC, maxConfigId);
        }

        public static int GetMaxLpsetId()
        {
            // Same Int16 limits as the other GetMax helpers in this region.
            return Convert.ToInt16(SpuSimQueries.GetBulkLoaderMeterLpSetIdMaxScalar(dbkeyCC));
        }

        public static void InsertLpchannels()
        {
            // The parent LP set is the one with the highest id, so this method relies on running
            // right after InsertLpsets. Called on its own, it attaches channels to whichever LP
            // set is newest at that moment.
            var maxLpsetId = GetMaxLpsetId();
            // Three separate fixed channel queries, suffixed 0, 1 and 2, run in turn with the same
            // LP set id. If one of them throws, the ones before it have already run.
            SpuSimQueries.InsBulkLoaderMeterLPChannels_0(dbkeyCC, maxLpsetId);
            SpuSimQueries.InsBulkLoaderMeterLPChannels_1(dbkeyCC, maxLpsetId);
            SpuSimQueries.InsBulkLoaderMeterLPChannels_2(dbkeyCC, maxLpsetId);
        }
        #endregion
        #endregion

        #region File_EDL
        #region ServiceLocation
        public static int InsServiceLocation(string branchCode)
        {
            // The query method's own int result is returned unchanged. No maximum is read back
            // afterwards, unlike the meter program helpers.
            return SpuSimQueries.InsBulkLoaderServiceLocation(dbkeyCC, branchCode);
        }

        #endregion


        #region ConfigGroup
        public static int GetConfigurationGroupId(string configGroupName)
        {
            // Unlike the GetMax helpers further down, there is no DBNull check here. A DBNull
            // result makes Convert.ToInt16 throw InvalidCastException, and the group id must fit
            // in Int16.
            return Convert.ToInt16(SpuSimQueries.GetBulkLoaderConfigGroupIdScalar(dbkeyCC, configGroupName));
        }
        #endregion

        #region SecurityGroup
        public static int GetSecurityEncryptionMode(int groupId)
        {
            // Same conversion rules as GetConfigurationGroupId: no DBNull guard, and the
            // encryption mode value must fit in Int16.
            return Convert.ToInt16(SpuSimQueries.GetBulkLoaderSecurityGroupEncryptionModeScalar(dbkeyCC, groupId));
        }
        #endregion

        #region EventLog
        public static int GetMaxEventlog()
        {
            // Defaults to 0 and keeps 0 when the scalar is DBNull, so an empty event log table
            // reads as 0. Otherwise the value goes through Convert.ToInt32.
            var maxEventlog = 0;
            var result = SpuSimQueries.GetBulkLoaderEventLogIdMaxScalar(dbkeyCC);
            if (!Convert.IsDBNull(result))
            { maxEventlog = Convert.ToInt32(result); }
            return maxEventlog;
        }

        #endregion

        #region EndPoint
        public static bool ValidateEndpointRange(string startSerialNumber, string endSerialNumber)
        {
            var range = 0;
            // Returns true only when the count query for the start and end serial numbers gives
            // zero or DBNull. Any positive count gives false. The serials are passed as strings,
            // so how they compare is left to the query.
            var result = SpuSimQueries.GetBulkLoaderSerialNumberCountScalar(dbkeyCC, startSerialNumber, endSerialNumber);
            if (!Convert.IsDBNull(result))
            { range = Convert.ToInt32(result); }
            return (range == 0);
        }

        /// <summary>
        /// ValidateEndpointRangeM2M
        /// </summary>
        /// <param name="startSerialNumber"></param>
        /// <param name="endSerialNumber"></param>
        /// <returns></returns>
        public static bool ValidateEndpointRangeM2M(string startSerialNumber, string endSerialNumber)
        {
            var range = 0;
            // Same check as ValidateEndpointRange, but the count runs against the M2M database
            // key, so the two can disagree for the same range.
            var result = SpuSimQueries.GetBulkLoaderSerialNumberCountScalar(dbkeyM2M, startSerialNumber, endSerialNumber);
            if (!Convert.IsDBNull(result))
            { range = Convert.ToInt32(result); }
            return (range == 0);
        }

        /// <summary>
        /// ValidateEndpointRangeSBS
        /// </summary>
        /// <param name="startSerialNumber"></param>
        /// <param name="endSerialNumber"></param>
        /// <returns></returns>
        public static bool ValidateEndpointRangeSBS(string startSerialNumber, string endSerialNumber)
        {
            var range = 0;
            // Same check again, run against the SBS database key.
            var result = SpuSimQueries.GetBulkLoaderSerialNumberCountScalar(dbkeySBS, startSerialNumber, endSerialNumber);
            if (!Convert.IsDBNull(result))
            { range = Convert.ToInt32(result); }
            return (range == 0);
        }
       
        public static int GetMaxEndpointId()
        {
            var maxEndpoint = 0;
            // DBNull, as returned for a MAX over no rows, leaves the default of 0.
            var result = SpuSimQueries.GetBulkLoaderEndpointIdMaxScalar(dbkeyCC);
            if (!Convert.IsDBNull(result))
            { maxEndpoint = Convert.ToInt32(result); }
            return maxEndpoint;
        }
        #endregion

        #region Collector
        public static int GetMaxCollectorId()
        {
            var maxCollector = 0;
            // Same DBNull-to-0 rule, applied to the collector maximum in the dbkeyCC database.
            var result = SpuSimQueries.GetBulkLoaderCollectorIdMaxScalar(dbkeyCC);
            if (!Convert.IsDBNull(result))
            { maxCollector = Convert.ToInt32(result); }
            return maxCollector;
        }
        #endregion

        #region Meter
        public static long GetMaxMeterId()
        {
            // maxMeterId is typed int by its literal, so the value passes through Convert.ToInt32.
            // An id above Int32.MaxValue throws OverflowException even though the method returns
            // long.
            var maxMeterId = 0;
            var result = SpuSimQueries.GetBulkLoaderMeterIdMaxScalar(dbkeyCC);
            if (!Convert.IsDBNull(result))
            { maxMeterId = Convert.ToInt32(result); }
            return maxMeterId;
        }
        #endregion

        #region RSSDevice
        public static long GetMaxRssdeviceId()
        {
            // Same int path as GetMaxMeterId: the long return is widened from an Int32 conversion,
            // and DBNull gives 0.
            var maxRssDeviceId = 0;
            var result = SpuSimQueries.GetBulkLoaderRSSDevicesMaxScalar(dbkeyCC);
            if (!Convert.IsDBNull(result))
            { maxRssDeviceId = Convert.ToInt32(result); }
            return maxRssDeviceId;
        }
        #endregion

        #region EndpointHistory
       
        public static long GetMaxEndpointHistoryId()
        {
            // Again converted through Int32 before being returned as long, with 0 for DBNull.
            var maxEndpointHistoryId = 0;
            var result = SpuSimQueries.GetBulkLoaderEndpointHistoryIdMaxScalar(dbkeyCC);
            if (!Convert.IsDBNull(result))
            { maxEndpointHistoryId = Convert.ToInt32(result); }
            return maxEndpointHistoryId;
        }
        #endregion

        #region ServiceLocation
        public static int GetMaxServiceLocationId()
        {
            // Unlike the other GetMax helpers, this one defaults to 1, not 0, when the table
            // maximum is DBNull.
            var maxServiceLocationId = 1;
            var result = SpuSimQueries.GetBulkLoaderServiceLocationIdMaxScalar(dbkeyCC);
            if (!Convert.IsDBNull(result))
            { maxServiceLocationId = Convert.ToInt32(result); }
            return maxServiceLocationId;
        }       
        #endregion
        #endregion

        #region File_SBS

        #region EndpointBlockStructureSBS
        public static int GetMaxLayerInfoSBS()
        {
            // Also defaults to 1 on DBNull, and reads from the SBS database key instead of
            // dbkeyCC.
            var maxLayerInfoId = 1;
            var result = SpuSimQueries.GetBulkLoaderSBSLayerInfoMaxIdScalar(dbkeySBS);
            if (!Convert.IsDBNull(result))
            { maxLayerInfoId = Convert.ToInt32(result); }
            return maxLayerInfoId;
        }
        #endregion

        #region Endpoint
        /// <summary>
        /// GetMaxEndpointIdSBS
        /// </summary>
        /// <returns></returns>
        public static int GetMaxEndpointIdSBS()
        {
            // Same query method as GetMaxEndpointId, only run against dbkeySBS, so the two methods
            // can return different maxima.
            var maxEndpoint = 0;
            var result = SpuSimQueries.GetBulkLoaderEndpointIdMaxScalar(dbkeySBS);
            if (!Convert.IsDBNull(result))
            { maxEndpoint = Convert.ToInt32(result); }
            return maxEndpoint;
        }
        #endregion

        #region Collector
        public static int GetMaxCollectorIdSBS()
        {
            // Collector maximum from the SBS database, with 0 for DBNull.
            var maxCollector = 0;
            var result = SpuSimQueries.GetBulkLoaderCollectorIdMaxScalar(dbkeySBS);
            if (!Convert.IsDBNull(result))
            { maxCollector = Convert.ToInt32(result); }
            return maxCollector;
        }
        #endregion

        #region DeviceProtocolMap
        public static int InsDeviceProtocolMapSBS(string deviceProtocolSourceId, string deviceProtocolServiceName)
        {
            //Get Max of DeviceProtocolMap and then Insert if it not exists
            var maxDeviceProtocolMap = GetDeviceProtocolMapSBS(deviceProtocolSourceId);
            // This is a get-or-insert. For example, a first lookup returns 0, the row is inserted
            // with the service name, and the second lookup returns its id, say 7. A later call
            // with the same source id finds 7 and inserts nothing.
            if (maxDeviceProtocolMap <= 0)
            {
                SpuSimQueries.InsBulkLoaderDvcPrtclMap(dbkeySBS, deviceProtocolSourceId, deviceProtocolServiceName);
                // If the second lookup still gives 0, 0 is returned and no error is raised here.
                // Callers see 0 for both "not created" and "not found".
                maxDeviceProtocolMap = GetDeviceProtocolMapSBS(deviceProtocolSourceId);
            }
            return maxDeviceProtocolMap;
        } 
         
         /// <summary>
         /// Looks up an NMS server by the subnet with "::" appended, inserts one with the given IP
         /// address if none is found, and reads the id again before returning, whichever path was
         /// taken.
         /// </summary>
         public static int InsNMSServerDetails(string ipAddress,string subnet)
        {
            // For example, subnet "abc" becomes "abc::". The same suffixed string is used for the
            // lookup, the insert and the final read, so all three refer to the same row.
            string subnetSubmask = subnet + "::";
            int ServerID = GetMaxNMSServerId(subnetSubmask);
            if (ServerID == 0)
            {
                SpuSimQueries.InsBulkLoaderNMSServerDetails(dbkeySBS, ipAddress, subnetSubmask);
            }
            // The id is read again on both paths, so an existing server and a newly inserted one
            // are reported the same way. ipAddress is used only when inserting.
            ServerID = GetMaxNMSServerId(subnetSubmask);
            return ServerID;
        } 
        
        public static int GetMaxNMSServerId(string subnet)
        {
            var maxId = 0;
            // Takes the maximum id among servers matching the given subnet text. DBNull gives 0,
            // which InsNMSServerDetails treats as "not found".
            var result = SpuSimQueries.GetBulkLoaderNMSServerIdMaxScalar(dbkeySBS, subnet);
            if (!Convert.IsDBNull(result))
            { maxId = Convert.ToInt32(result); }
            return maxId;
        }
        public static int GetDeviceProtocolMapSBS(string deviceProtocolSourceId)
        {
            var maxId = 0;
            // The scalar is turned into text and then parsed. DBNull prints as an empty string,
            // which fails to parse, and TryParse then sets maxId to 0. A plain null result would
            // instead throw at ToString.
            Int32.TryParse(SpuSimQueries.GetBulkLoaderDvcPrtclMapIdScalar(dbkeySBS, deviceProtocolSourceId).ToString(), out maxId);
            return maxId;
        }
        #endregion

        #region M2M

        /// <summary>
        /// GetMaxEndpointIdM2M
        /// </summary>
        /// <returns></returns>
        public static int GetMaxEndpointIdM2M()
        {
            var maxEndpoint = 0;
            // Endpoint maximum from the M2M database, with 0 for DBNull.
            var result = SpuSimQueries.GetBulkLoaderEndpointIdMaxScalar(dbkeyM2M);
            if (!Convert.IsDBNull(result))
            { maxEndpoint = Convert.ToInt32(result); }
            return maxEndpoint;
        }
        #endregion

        #region Collector
        /// <summary>
        /// GetMaxCollectorIdM2M
        /// </summary>
        /// <returns></returns>
        public static int GetMaxCollectorIdM2M()
        {
            var maxCollector = 0;
            // Collector maximum from the M2M database, with 0 for DBNull.
            var result = SpuSimQueries.GetBulkLoaderCollectorIdMaxScalar(dbkeyM2M);
            if (!Convert.IsDBNull(result))
            { maxCollector = Convert.ToInt32(result); }
            return maxCollector;
        }
        #endregion

        #region DeviceProtocolMap

        public static int InsDeviceProtocolMapM2M(string deviceProtocolSourceId, string deviceProtocolServiceName)
        {
            //Get Max of DeviceProtocolMap and then Insert if it not exists
            var maxDeviceProtocolMap = GetDeviceProtocolMapM2M(deviceProtocolSourceId);
            // Same get-or-insert as InsDeviceProtocolMapSBS, but on the M2M key. A lookup of 0 or
            // less triggers the insert and a second lookup.
            if (maxDeviceProtocolMap <= 0)
            {
                SpuSimQueries.InsBulkLoaderDvcPrtclMap(dbkeyM2M, deviceProtocolSourceId, deviceProtocolServiceName);
                maxDeviceProtocolMap = GetDeviceProtocolMapM2M(deviceProtocolSourceId);
            }
            return maxDeviceProtocolMap;
        }

        public static int GetDeviceProtocolMapM2M(string deviceProtocolSourceId)
        {
            var maxId = 0;
            // Uses the same parse rules as GetDeviceProtocolMapSBS: a failed parse, including one
            // on DBNull text, leaves 0.
            Int32.TryParse(SpuSimQueries.GetBulkLoaderDvcPrtclMapIdScalar(dbkeyM2M, deviceProtocolSourceId).ToString(), out maxId);
            return maxId;
        }
        #endregion
        #endregion
        #region Dlms

        #region Meter

        /// <summary>
        /// Getdlms max id
        /// </summary>
        /// <returns></returns>
        public static int GetDLMSMaxMeterId()
        {
            var maxDlmsMeterId = 0;
            // DLMS meter maximum from the DLMS database, with 0 for DBNull.
            var result = SpuSimQueries.GetBulkLoaderDLMSMeterIdScalar(dbkeyDLMS);
            if (!Convert.IsDBNull(result))
            { maxDlmsMeterId = Convert.ToInt32(result); }
            return maxDlmsMeterId;
        }       
        #endregion

        #region Dlms settings           
        /// <summary>
        /// checks if the data is present in the configuration table and then executes the respective queries
        /// </summary>
        /// <param name="dlmsConnectionString"></param>
        /// <returns></returns>
        public static System.Data.DataTable GetDLMSConfiguration(string dlmsConnectionString)
        {
             // The first row of the configuration table decides whether seeding is needed. An
             // empty DataTable makes Rows[0] throw IndexOutOfRangeException.
             System.Data.DataTable dataPresent = SpuSimQueries.GetDLMSConfigurationAsDataTable(dbkeyDLMS);
            // Only a DBNull packageid triggers the package insert. Any other value skips straight
            // to the re-read at the end.
            if ((dataPresent.Rows[0]["packageid"]) == DBNull.Value)
            {
                // This branch connects directly with the connection string passed in, not through
                // the dbkeyDLMS key used for the reads. The re-read only sees the new package when
                // both refer to the same database.
                using (OracleConnection con = new OracleConnection(dlmsConnectionString))
                {
                    string PackagedData = "<MeterRegistrationInformation xmlns=\"http://schemas.datacontract.org/2004/07/PrireVik.AMI.Layers.DataContracts.ControlEvents.Device.Meter\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\"><Capabilities><MeterFeature i:type=\"LoadProfile\"><Name>LoadProfile</Name><Channels><Channel><DataDefinition>5514</DataDefinition><ReadingType>0</ReadingType><Scalar>0</Scalar><SequenceNumber>0</SequenceNumber><UnitOfMeasure>none</UnitOfMeasure></Channel><Channel><DataDefinition>1</DataDefinition><ReadingType>0</ReadingType><Scalar>1</Scalar><SequenceNumber>1</SequenceNumber><UnitOfMeasure>Wh</UnitOfMeasure></Channel><Channel><DataDefinition>613</DataDefinition><ReadingType>0</ReadingType><Scalar>1</Scalar><SequenceNumber>2</SequenceNumber><UnitOfMeasure>Wh</UnitOfMeasure></Channel></Channels><IntervalLength>30</IntervalLength><IsFullRegReadFLG>true</IsFullRegReadFLG><IsIntervalTimeIntervalStartTime>false</IsIntervalTimeIntervalStartTime></MeterFeature><MeterFeature i:type=\"IntervalData\"><Name>IntervalDtVoltage</Name><Channels><Channel><DataDefinition>5520</DataDefinition><ReadingType>0</ReadingType><Scalar>0</Scalar><SequenceNumber>0</SequenceNumber><UnitOfMeasure>none</UnitOfMeasure></Channel><Channel><DataDefinition>5521</DataDefinition><ReadingType>0</ReadingType><Scalar>0</Scalar><SequenceNumber>1</SequenceNumber><UnitOfMeasure>V</UnitOfMeasure></Channel><Channel><DataDefinition>5522</DataDefinition><ReadingType>0</ReadingType><Scalar>0</Scalar><SequenceNumber>2</SequenceNumber><Unit";
                    // The package body is stored as UTF-8 bytes because the BYTEREPRESENTATION
                    // parameter is bound as a BLOB.
                    byte[] bytePackagedData = System.Text.Encoding.UTF8.GetBytes(PackagedData);
                    String packageSql = @"INSERT INTO package (PACKAGEID,PACKAGECRC,BYTEREPRESENTATION,LASTUPDATEDBY,LASTUPDATEDDATE,CRTCLCNFGRTNCRC) values (:PACKAGEID,:PACKAGECRC,:BYTEREPRESENTATION,:LASTUPDATEDBY,:LASTUPDATEDDATE,:CRTCLCNFGRTNCRC)";
                    int packageid;
                    // The maximum is read by a separate command before the insert command is
                    // built. One connection object serves both commands and is opened and closed
                    // around each one.
                    String sql2 = "select max(packageid) from package";
                    using (OracleCommand command = new OracleCommand(sql2, con))
                    {
                        command.Connection.Open();
                        // The new package id is the current maximum plus one, 1 for an empty
                        // table. It is read on its own connection open and closed just before the
                        // insert, with no lock in between.
                        object maxPackageId = command.ExecuteScalar();
                        // Convert.ToInt16 caps the stored maximum at 32767, and the id is then
                        // bound as an Int16 parameter.
                        packageid = Convert.IsDBNull(maxPackageId) ? 0 : Convert.ToInt16(maxPackageId);
                        command.Connection.Close();
                    }

                    //Creates Oracle Command and Oracle Connection.
                    using (OracleCommand command = new OracleCommand(packageSql, con))
                    {
                        command.Connection.Open();

                        //Set Parameters into the command
                        command.Parameters.Add("PACKAGEID", OracleDbType.Int16, packageid + 1, ParameterDirection.Input);
                        // The CRC and critical configuration values are fixed literals, the same
                        // ones DLMSPreSettingLoading writes for its package.
                        command.Parameters.Add("PACKAGECRC", OracleDbType.Varchar2, "5B819ED9B86722671D5A2E7C17044852", ParameterDirection.Input);
                        command.Parameters.Add("BYTEREPRESENTATION", OracleDbType.Blob, bytePackagedData, ParameterDirection.Input);
                        command.Parameters.Add("LASTUPDATEDBY", OracleDbType.Varchar2, "DLMSLITEADAPTER", ParameterDirection.Input);
                        // LASTUPDATEDDATE takes the local clock at the moment of the insert.
                        command.Parameters.Add("LASTUPDATEDDATE", OracleDbType.TimeStamp, DateTime.Now, ParameterDirection.Input);
                        command.Parameters.Add("CRTCLCNFGRTNCRC", OracleDbType.Varchar2, "10249_258_1_1", ParameterDirection.Input);
                        //Execute Command
                        command.ExecuteNonQuery();
                        command.Connection.Close();
                    }

                }
            }

            // The table is re-read after the optional insert, so the caller gets its current
            // contents, including the new package id when one was added.
            dataPresent =  SpuSimQueries.GetDLMSConfigurationAsDataTable(dbkeyDLMS);
            return dataPresent;

        }
        
       
        /// <summary>
        /// Get DLMS max meterconfig
        /// </summary>
        /// <returns></returns>
        public static int GetDLMSMaxMeterConfig()
        {
            int maxDLMSConfig = 0;
            // DLMS meter configuration maximum, with 0 for DBNull.
            var result = SpuSimQueries.GetBulkLoaderMaxDLMSMeterConfigScalar(dbkeyDLMS);
            if (!Convert.IsDBNull(result))
            { maxDLMSConfig = Convert.ToInt32(result); }
            return maxDLMSConfig;
        }

        /// <summary>
        ///For the first time executes all these queries
        /// </summary>
        /// <param name="dlmsConnectionString"></param>
        /// <returns></returns>
        public static void DLMSPreSettingLoading(long masterSerialNo, String dlmsConnectionString)
        {
            // The catch block rethrows with throw;, so the original exception and stack reach the
            // caller. No explicit transaction is opened, so a failure partway leaves the
            // statements that already ran as they were executed.
            try
            {
                // One connection is opened once and shared by every statement below, unlike
                // GetDLMSConfiguration, which opens and closes it for each command. The
                // masterSerialNo argument does not appear in any statement.
                using (OracleConnection con = new OracleConnection(dlmsConnectionString))
                {
                    //open connection
                    con.Open();
                    string PackagedData = "<MeterRegistrationInformation xmlns=\"http://schemas.datacontract.org/2004/07/PrireVik.AMI.Layers.DataContracts.ControlEvents.Device.Meter\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\"><Capabilities><MeterFeature i:type=\"LoadProfile\"><Name>LoadProfile</Name><Channels><Channel><DataDefinition>5514</DataDefinition><ReadingType>0</ReadingType><Scalar>0</Scalar><SequenceNumber>0</SequenceNumber><UnitOfMeasure>none</UnitOfMeasure></Channel><Channel><DataDefinition>1</DataDefinition><ReadingType>0</ReadingType><Scalar>1</Scalar><SequenceNumber>1</SequenceNumber><UnitOfMeasure>Wh</UnitOfMeasure></Channel><Channel><DataDefinition>613</DataDefinition><ReadingType>0</ReadingType><Scalar>1</Scalar><SequenceNumber>2</SequenceNumber><UnitOfMeasure>Wh</UnitOfMeasure></Channel></Channels><IntervalLength>30</IntervalLength><IsFullRegReadFLG>true</IsFullRegReadFLG><IsIntervalTimeIntervalStartTime>false</IsIntervalTimeIntervalStartTime></MeterFeature><MeterFeature i:type=\"IntervalData\"><Name>IntervalDtVoltage</Name><Channels><Channel><DataDefinition>5520</DataDefinition><ReadingType>0</ReadingType><Scalar>0</Scalar><SequenceNumber>0</SequenceNumber><UnitOfMeasure>none</UnitOfMeasure></Channel><Channel><DataDefinition>5521</DataDefinition><ReadingType>0</ReadingType><Scalar>0</Scalar><SequenceNumber>1</SequenceNumber><UnitOfMeasure>V</UnitOfMeasure></Channel><Channel><DataDefinition>5522</DataDefinition><ReadingType>0</ReadingType><Scalar>0</Scalar><SequenceNumber>2</SequenceNumber><Unit";
                    byte[] bytePackagedData = System.Text.Encoding.UTF8.GetBytes(PackagedData);
                    String packageSql = @"INSERT INTO package (PACKAGEID,PACKAGECRC,BYTEREPRESENTATION,LASTUPDATEDBY,LASTUPDATEDDATE,CRTCLCNFGRTNCRC) values (:PACKAGEID,:PACKAGECRC,:BYTEREPRESENTATION,:LASTUPDATEDBY,:LASTUPDATEDDATE,:CRTCLCNFGRTNCRC)";
                    // The package gets the fixed id 1, which the package-to-packet map rows at the
                    // end refer to. Every id in this method is a literal; none is read from the
                    // database.
                    using (OracleCommand command = new OracleCommand(packageSql, con))
                    {
                            //Set Parameters into the command
                            command.Parameters.Add("PACKAGEID", OracleDbType.Int16, 1, ParameterDirection.Input);
                            command.Parameters.Add("PACKAGECRC", OracleDbType.Varchar2, "5B819ED9B86722671D5A2E7C17044852", ParameterDirection.Input);
                            command.Parameters.Add("BYTEREPRESENTATION", OracleDbType.Blob, bytePackagedData, ParameterDirection.Input);
                            command.Parameters.Add("LASTUPDATEDBY", OracleDbType.Varchar2, "DLMSLITEADAPTER", ParameterDirection.Input);
                            command.Parameters.Add("LASTUPDATEDDATE", OracleDbType.TimeStamp, DateTime.Now, ParameterDirection.Input);
                            command.Parameters.Add("CRTCLCNFGRTNCRC", OracleDbType.Varchar2, "10249_258_1_1", ParameterDirection.Input);
                            //Execute Command
                            command.ExecuteNonQuery();
                    }

                    //Creates the "Command" object that allows to set/execute a "SQL query" on the server.
                    OracleCommand command1 = con.CreateCommand();
                    //Sets the command sql string
                    command1.CommandText = "Insert into dataelmtconfig (DATAELMTCONFIGID,DATAELMTID,SCALAR,UNIT,PRECISION,LENGTHOFDATATYPE,LASTUPDATEDBY,LASTUPDATEDDATE) values (1,27,0,'none',0,null,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    //Execute the sql query
                    command1.ExecuteNonQuery();

                    // Nine element configuration rows are written with ids 1 to 9. A single
                    // command object is reused, with its CommandText swapped before each
                    // ExecuteNonQuery.
                    command1.CommandText = "Insert into dataelmtconfig (DATAELMTCONFIGID,DATAELMTID,SCALAR,UNIT,PRECISION,LENGTHOFDATATYPE,LASTUPDATEDBY,LASTUPDATEDDATE) values (2,22,0,'none',0,null,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into dataelmtconfig (DATAELMTCONFIGID,DATAELMTID,SCALAR,UNIT,PRECISION,LENGTHOFDATATYPE,LASTUPDATEDBY,LASTUPDATEDDATE) values (3,31,0,'A',0,null,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into dataelmtconfig (DATAELMTCONFIGID,DATAELMTID,SCALAR,UNIT,PRECISION,LENGTHOFDATATYPE,LASTUPDATEDBY,LASTUPDATEDDATE) values (4,19,0,'none',0,null,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into dataelmtconfig (DATAELMTCONFIGID,DATAELMTID,SCALAR,UNIT,PRECISION,LENGTHOFDATATYPE,LASTUPDATEDBY,LASTUPDATEDDATE) values (5,20,1,'Wh',0,null,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into dataelmtconfig (DATAELMTCONFIGID,DATAELMTID,SCALAR,UNIT,PRECISION,LENGTHOFDATATYPE,LASTUPDATEDBY,LASTUPDATEDDATE) values (6,21,1,'Wh',0,null,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into dataelmtconfig (DATAELMTCONFIGID,DATAELMTID,SCALAR,UNIT,PRECISION,LENGTHOFDATATYPE,LASTUPDATEDBY,LASTUPDATEDDATE) values (7,28,0,'none',0,null,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into dataelmtconfig (DATAELMTCONFIGID,DATAELMTID,SCALAR,UNIT,PRECISION,LENGTHOFDATATYPE,LASTUPDATEDBY,LASTUPDATEDDATE) values (8,29,0,'V',0,null,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into dataelmtconfig (DATAELMTCONFIGID,DATAELMTID,SCALAR,UNIT,PRECISION,LENGTHOFDATATYPE,LASTUPDATEDBY,LASTUPDATEDDATE) values (9,30,0,'V',0,null,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    // Three data packets are written next, with ids 1 to 3. They are written
                    // before the map rows that name them.
                    command1.CommandText = "Insert into datapacket (DATAPACKETID,DATAPACKETCRC,ISDATETIMESENSITIVE,ISNMBROFRECORDSINCLUDED,DATAPACKETLENGTH,DATETIMEDATATYPEID,LASTUPDATEDBY,LASTUPDATEDDATE,DATETIMECHANNELNUM) values (1,'78AF6E93935BE6CB591706AA5CFB68BE',1,1,0,25,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'),2)";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into datapacket (DATAPACKETID,DATAPACKETCRC,ISDATETIMESENSITIVE,ISNMBROFRECORDSINCLUDED,DATAPACKETLENGTH,DATETIMEDATATYPEID,LASTUPDATEDBY,LASTUPDATEDDATE,DATETIMECHANNELNUM) values (2,'1214C54CB09FCFFF1B2D4E8055BC9788',1,1,0,25,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'),1)";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into datapacket (DATAPACKETID,DATAPACKETCRC,ISDATETIMESENSITIVE,ISNMBROFRECORDSINCLUDED,DATAPACKETLENGTH,DATETIMEDATATYPEID,LASTUPDATEDBY,LASTUPDATEDDATE,DATETIMECHANNELNUM) values (3,'10F7B3479ED0D3EF9E31299E31ACC10A',1,1,0,25,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'),1)";
                    command1.ExecuteNonQuery();
                    // Each packet is mapped to three element configs at sequence numbers 0, 1 and
                    // 2. Packet 1 maps to configs 1 to 3, packet 2 to configs 4 to 6, and packet 3
                    // to configs 7 to 9.
                    command1.CommandText = "Insert into DATAPCKTELMTCONFIGMAP(DATAPACKETID,DATAELMTCONFIGID,SEQUENCENUMBER,LASTUPDATEDBY,LASTUPDATEDDATE) values (1,1,0,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into DATAPCKTELMTCONFIGMAP(DATAPACKETID,DATAELMTCONFIGID,SEQUENCENUMBER,LASTUPDATEDBY,LASTUPDATEDDATE) values (1,2,1,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into DATAPCKTELMTCONFIGMAP(DATAPACKETID,DATAELMTCONFIGID,SEQUENCENUMBER,LASTUPDATEDBY,LASTUPDATEDDATE) values (1,3,2,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into DATAPCKTELMTCONFIGMAP(DATAPACKETID,DATAELMTCONFIGID,SEQUENCENUMBER,LASTUPDATEDBY,LASTUPDATEDDATE) values (2,4,0,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into DATAPCKTELMTCONFIGMAP(DATAPACKETID,DATAELMTCONFIGID,SEQUENCENUMBER,LASTUPDATEDBY,LASTUPDATEDDATE) values (2,5,1,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into DATAPCKTELMTCONFIGMAP(DATAPACKETID,DATAELMTCONFIGID,SEQUENCENUMBER,LASTUPDATEDBY,LASTUPDATEDDATE) values (2,6,2,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into DATAPCKTELMTCONFIGMAP(DATAPACKETID,DATAELMTCONFIGID,SEQUENCENUMBER,LASTUPDATEDBY,LASTUPDATEDDATE) values (3,7,0,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into DATAPCKTELMTCONFIGMAP(DATAPACKETID,DATAELMTCONFIGID,SEQUENCENUMBER,LASTUPDATEDBY,LASTUPDATEDDATE) values (3,8,1,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into DATAPCKTELMTCONFIGMAP(DATAPACKETID,DATAELMTCONFIGID,SEQUENCENUMBER,LASTUPDATEDBY,LASTUPDATEDDATE) values (3,9,2,'DLMSLITEADAPTER',to_timestamp('15-OCT-14 06:42:58','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    // Last, package 1 is linked to packets 1, 2 and 3, each with its own mapping
                    // code and description.
                    command1.CommandText = "Insert into PckgPcktMap (PACKAGEID,DATAPACKETID,MAPPINGCODE,DESCRIPTION,LASTUPDATEDBY,LASTUPDATEDDATE) values (1,1,'39320','Switching operation history - 1.0.99.1.0.255','DLMSLITEADAPTER',to_timestamp('11-SEP-14 12:10:48','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into PckgPcktMap (PACKAGEID,DATAPACKETID,MAPPINGCODE,DESCRIPTION,LASTUPDATEDBY,LASTUPDATEDDATE) values (1,2,'38','30 mins value data - 1.0.99.1.0.255','DLMSLITEADAPTER',to_timestamp('11-SEP-14 12:10:48','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    command1.CommandText = "Insert into PckgPcktMap (PACKAGEID,DATAPACKETID,MAPPINGCODE,DESCRIPTION,LASTUPDATEDBY,LASTUPDATEDDATE) values (1,3,'39169','30-minute average voltage - 1.0.99.1.1.255','DLMSLITEADAPTER',to_timestamp('11-SEP-14 12:10:48','DD-MON-RR HH.MI.SSXFF AM'))";
                    command1.ExecuteNonQuery();
                    //Closing the Connection
                    con.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }

        }
        
       
        #endregion                       
        #endregion
        #region auto load scripts.
        #region SPUSIM
        public static int GetNextSpuSimSpuId()
        {
            var nextSpuId = 1;
            // Defaults to 1 on DBNull, so an empty result gives 1. Otherwise the query's value is
            // returned as it is, with no +1 applied here.
            var result = SpuSimQueries.GetNextSpuSimulatorIdScalar(dbkeySPU);
            if (!Convert.IsDBNull(result))
            { nextSpuId = Convert.ToInt32(result); }
            return nextSpuId;
        }

        public static int GetNextSpuSimEndPt()
        {
            var nextSpuId = 1;
            // Same rule as GetNextSpuSimSpuId: 1 on DBNull, otherwise the query's value.
            var result = SpuSimQueries.GetNextSpuSimEndPtAllocationIdScalar(dbkeySPU);
            if (!Convert.IsDBNull(result))
            { nextSpuId = Convert.ToInt32(result); }
            return nextSpuId;
        }

        public static int GetNextSpuSimRdgStatId()
        {
            var nextSpuId = 1;
            // Same default of 1, read from the SPU database key.
            var result = SpuSimQueries.GetNextRdgLogStatisticIdScalar(dbkeySPU);
            if (!Convert.IsDBNull(result))
            { nextSpuId = Convert.ToInt32(result); }
            return nextSpuId;
        }
        #endregion

        #region KeyCache
        public static int GetBulkLoaderMaxKeySerialNumber()
        {
            // Returns 0 early when the maximum is DBNull; otherwise the value is converted with
            // ToInt32.
            var result = SpuSimQueries.GetBulkLoaderKeyCacheMaxKeyScalar(dbkeyKeyCache);
            if (Convert.IsDBNull(result))
                return 0;
            return Convert.ToInt32(result);
        }

        public static Dictionary<int, string> GetBulkLoaderKeys()
        {
            Dictionary<int,string> lstKeys = new Dictionary<int,string>();
            XmlDocument xmlDoc = new XmlDocument();
            // The path is built from the process's current directory, not the executable's folder,
            // so the working directory at start-up decides which file is read. A missing file
            // makes Load throw.
            string workingFile = Path.Combine(Environment.CurrentDirectory, "Utilities/EncryptedKeys.xml");
            xmlDoc.Load(workingFile);
            // Only Key elements under EncryptedKep children of the document root are read.
            // GetBulkLoaderKeyDrvnKeys reads EncryptedKdk from the same file instead.
            XmlNodeList nodeKeys = xmlDoc.DocumentElement.SelectNodes("EncryptedKep/Key");
            // Loop through the keys.
            foreach(XmlNode nodeKey in nodeKeys)
            {
                // Dictionary.Add throws ArgumentException on a repeated Id. A missing Id attribute
                // throws NullReferenceException and a non-numeric one throws FormatException. The
                // key text is stored exactly as it appears in the file.
                lstKeys.Add(Convert.ToInt32(nodeKey.Attributes["Id"].Value), nodeKey.InnerText);
            }
           
            return lstKeys;
        }
        public static Dictionary<int, string> GetBulkLoaderKeyDrvnKeys()
        {
            Dictionary<int, string> lstKeys = new Dictionary<int, string>();
            XmlDocument xmlDoc = new XmlDocument();
            string workingFile = Path.Combine(Environment.CurrentDirectory, "Utilities/EncryptedKeys.xml");
            xmlDoc.Load(workingFile);
            // Same file and same parsing as GetBulkLoaderKeys, but it reads the EncryptedKdk
            // elements.
            XmlNodeList nodeKeys = xmlDoc.DocumentElement.SelectNodes("EncryptedKdk/Key");
            // Loop through the keys.
            foreach (XmlNode nodeKey in nodeKeys)
            {
                // The same Id rules apply: duplicates, missing attributes or non-numeric ids throw
                // while the dictionary is being filled.
                lstKeys.Add(Convert.ToInt32(nodeKey.Attributes["Id"].Value), nodeKey.InnerText);
            }

            return lstKeys;
        }
        #endregion

        #region BulkLoaderKek
        public static int GetBulkLoaderMaxKekId()
        {
            // Same DBNull-to-0 rule as GetBulkLoaderMaxKeySerialNumber, on the KeyCache key.
            var result = SpuSimQueries.GetBulkLoaderKeyCacheMaxKekIdScalar(dbkeyKeyCache);
            if (Convert.IsDBNull(result))
                return 0;
            return Convert.ToInt32(result);
        }
        #endregion
        #region utility methods
        /// <summary>
        /// Brings a sequence in line with the largest id in a table. It reads max(tableId) from
        /// tableName, reads last_number from user_sequences, and steps the sequence once by the
        /// difference.
        /// </summary>
        public static void AlterSequence(string sequenceName, string tableId, string tableName,string connectionString, bool useCache, int cacheValue)
        {
            try
            {
                long difference;
                long incrementBy;
                long currentValue;
                using (OracleConnection con = new OracleConnection(connectionString))
                {
                    //open connection
                    con.Open();
                    OracleCommand command = con.CreateCommand();

                    // With useCache, the sequence is set to NOCACHE first so that last_number
                    // reflects the next value rather than the top of a cached block. The cache
                    // size is restored at the end.
                    if (useCache)
                    {
                        command.CommandText = string.Format("ALTER SEQUENCE {0} NOCACHE", sequenceName);
                        command.ExecuteNonQuery();
                    }

                    // Oracle identifiers cannot be bind variables, so the column and table names
                    // are placed into the SQL text with string.Format.
                    command.CommandText = string.Format("select max({0}) from {1}", tableId, tableName);
                    object result = command.ExecuteScalar();

                    if (!Convert.IsDBNull(result))
                    {
                        // incrementBy holds the table maximum converted with ToInt32, so a maximum
                        // beyond the Int32 range throws. An empty table gives 0.
                        incrementBy = Convert.ToInt32(result);
                    }
                    else
                    {
                        incrementBy = 0;
                    }

                    command.CommandText = "SELECT last_number FROM user_sequences WHERE  sequence_name = :sequenceName";
                    // Unquoted Oracle names are stored in upper case in user_sequences, hence
                    // ToUpper. The parameters are cleared afterwards so the reused command carries
                    // no leftover bind into the ALTER statements.
                    command.Parameters.Add("sequenceName", OracleDbType.Varchar2, sequenceName.ToUpper(), ParameterDirection.Input);
                    object result1 = command.ExecuteScalar();
                    command.Parameters.Clear();
                    if (!Convert.IsDBNull(result1))
                    {
                        // last_number minus one is taken as the sequence's current value. DBNull
                        // gives 0.
                        currentValue = Convert.ToInt32(result1) - 1;
                    }
                    else
                    {
                        currentValue = 0;
                    }

                    // Example: a table maximum of 500 and a last_number of 101 give currentValue
                    // 100 and a difference of 400. A table maximum of 80 gives -20, which makes
                    // the step negative.
                    difference = incrementBy - currentValue;
                    if (difference != 0)
                    {
                        // The step is widened to the difference, one NEXTVAL select is issued
                        // under that step, and the step is reset to 1 so later NEXTVAL calls count
                        // one at a time again. A difference of 0 skips all three statements.
                        command.CommandText = string.Format("ALTER SEQUENCE {0} INCREMENT BY {1}", sequenceName, difference);
                        command.ExecuteNonQuery();

                        command.CommandText = string.Format("SELECT {0}.NEXTVAL FROM dual", sequenceName);
                        command.ExecuteNonQuery();

                        command.CommandText = string.Format("ALTER SEQUENCE {0} INCREMENT BY 1", sequenceName);
                        command.ExecuteNonQuery();
                    }

                    if (useCache)
                    {
                        // cacheValue is applied only when useCache is true; otherwise the cache
                        // setting is left untouched.
                        command.CommandText = string.Format("ALTER SEQUENCE {0} CACHE {1}", sequenceName, cacheValue);
                        command.ExecuteNonQuery();
                    }

                    //Closing the Connection
                    con.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Does the same alignment as the first AlterSequence overload, but the target is the
        /// maxEndpointId argument instead of a table maximum. That argument is returned after the
        /// sequence is moved.
        /// </summary>
        public static long UpdateSequence(long maxEndpointId, string sequenceName, string connectionString, bool useCache = false, int cacheValue = 0)
        {
            try
            {
                long difference;
                long currentValue;
                using (OracleConnection con = new OracleConnection(connectionString))
                {
                    //open connection
                    con.Open();
                    OracleCommand command = con.CreateCommand();

                    if (useCache)
                    {
                        command.CommandText = string.Format("ALTER SEQUENCE {0} NOCACHE", sequenceName);
                        command.ExecuteNonQuery();
                    }

                    command.CommandText = "SELECT last_number FROM user_sequences WHERE  sequence_name = :sequenceName";
                    command.Parameters.Add("sequenceName", OracleDbType.Varchar2, sequenceName.ToUpper(), ParameterDirection.Input);
                    object result1 = command.ExecuteScalar();
                    command.Parameters.Clear();
                    if (!Convert.IsDBNull(result1))
                    {
                        // Example: maxEndpointId 1200 with a last_number of 1001 gives
                        // currentValue 1000 and a step of 200.
                        currentValue = Convert.ToInt32(result1) - 1;
                    }
                    else
                    {
                        currentValue = 0;
                    }

                    difference = maxEndpointId - currentValue;
                    if (difference != 0)
                    {
                        command.CommandText = string.Format("ALTER SEQUENCE {0} INCREMENT BY {1}", sequenceName, difference);
                        command.ExecuteNonQuery();

                        command.CommandText = string.Format("SELECT {0}.NEXTVAL FROM dual", sequenceName);
                        command.ExecuteNonQuery();

                        command.CommandText = string.Format("ALTER SEQUENCE {0} INCREMENT BY 1", sequenceName);
                        command.ExecuteNonQuery();
                    }

                    if (useCache)
                    {
                        command.CommandText = string.Format("ALTER SEQUENCE {0} CACHE {1}", sequenceName, cacheValue);
                        command.ExecuteNonQuery();
                    }

                    //Closing the Connection
                    con.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }
            // Always returns the input value, whatever state the sequence was in before.
            return maxEndpointId;
        }

        /// <summary>
        /// Function to alter a DBSequence.
        /// </summary>
        public static void AlterSequence(string sequenceName, string connectionString , int recordLoadCount, bool useCache, int cacheValue)
        {
            try
            {
                using (OracleConnection con = new OracleConnection(connectionString))
                {
                    //open connection
                    con.Open();
                    //Creates the "Command" object that allows to set/execute a "SQL query" on the server.
                    OracleCommand command = con.CreateCommand();

                    // NOCACHE before and CACHE after, as in the other overloads, apply only when
                    // useCache is true.
                    if (useCache)
                    {
                        command.CommandText = string.Format("ALTER SEQUENCE {0} NOCACHE", sequenceName);
                        command.ExecuteNonQuery();
                    }

                    // Here the step is the record count itself, not a difference. Loading 1000
                    // records moves the sequence by 1000 in a single NEXTVAL, and a count of 0
                    // leaves it alone.
                    if (recordLoadCount != 0)
                    {
                        command.CommandText = string.Format("ALTER SEQUENCE {0} INCREMENT BY {1}", sequenceName, recordLoadCount);
                        command.ExecuteNonQuery();

                        command.CommandText = string.Format("SELECT {0}.NEXTVAL FROM dual", sequenceName);
                        command.ExecuteNonQuery();

                        command.CommandText = string.Format("ALTER SEQUENCE {0} INCREMENT BY 1", sequenceName);
                        command.ExecuteNonQuery();
                    }

                    if (useCache)
                    {
                        command.CommandText = string.Format("ALTER SEQUENCE {0} CACHE {1}", sequenceName, cacheValue);
                        command.ExecuteNonQuery();
                    }

                    //Closing the Connection
                    con.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Function to update the Sequence with next val.
        /// </summary>
        public static void UpdateSequenceToNextVal(string sequenceName, string connectionString)
        {
            // Opens its own connection on each call and issues one NEXTVAL select; no value is
            // read back. InsertMeterConfiguration calls this with the configuration sequence
            // before its insert.
            using (OracleConnection con = new OracleConnection(connectionString))
            {
                //open connection
                con.Open();
                OracleCommand command = con.CreateCommand();

                command.CommandText = string.Format("Select {0}.NextVal from Dual", sequenceName);
                command.ExecuteNonQuery();

                //Closing the Connection
                con.Close();
            }
        }
        
        /// <summary>
        /// Test method for OracleConnection
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static string TestConnection(string connectionString)
        {
            // Returns an empty string when the connection opens, or the exception message when
            // opening fails, so callers test for an empty string rather than catching an
            // exception.
            try
            {
                using (OracleConnection conn = new OracleConnection(connectionString))
                {
                    conn.Open();
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return string.Empty;
        }

        /// <summary>
        /// Test method for SqlConnection
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static string TestSqlConnection(string connectionString)
        {
            try
            {
                // Same contract as TestConnection, but it opens a SQL Server connection, so the
                // string must be in SqlClient format.
                using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(connectionString))
                {
                    conn.Open();
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return string.Empty;
        }
        #endregion

        /// <summary>
        /// Example: start 10 and end 14 expect 5 SPUs. The method returns true only if the
        /// serial-number query returns 5 and the id count query returns 0 or DBNull.
        /// </summary>
        public static bool ValidateSpuIdRange(int startSpuId, int endSpuId)
        {
            var range = 0;
            int recordedSpus;
            int specifiedSpusCount = 0;
            // The range counts both ends, hence the +1. An end below the start gives an expected
            // count of zero or less.
            recordedSpus = endSpuId - startSpuId + 1;
            int diff;
            var result = SpuSimQueries.GetBulkLoaderSpuIdCountScalar(dbkeySPU, startSpuId, endSpuId);
            var resultSpuSerialNumber = SpuSimQueries.GetBulkLoaderSpuSerialNumberExistScalar(dbkeySPU, startSpuId, endSpuId);
            if (!Convert.IsDBNull(resultSpuSerialNumber))
            { specifiedSpusCount = Convert.ToInt32(resultSpuSerialNumber); }
            if (!Convert.IsDBNull(result))
            { range = Convert.ToInt32(result); }
            diff = specifiedSpusCount - recordedSpus;
            return diff == 0 && range == 0;
        }

        public static int GetMaxEndpointSerialNumber()
        {
            var maxSerialNumber = 0;
            // Converted with ToInt32, so the maximum serial number must be numeric and within the
            // Int32 range. DBNull gives 0.
            var result = SpuSimQueries.GetBulkLoaderMaxEndpointSerialnumberScalar(dbkeyCC);
            if (!Convert.IsDBNull(result))
            { maxSerialNumber = Convert.ToInt32(result); }
            return maxSerialNumber;
        }
        #endregion
    }


}
