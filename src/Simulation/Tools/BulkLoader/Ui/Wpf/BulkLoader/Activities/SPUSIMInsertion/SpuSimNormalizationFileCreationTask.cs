/*
 * Fills in-memory row buffers for six SPU simulation tables and calls Flush on each once it is
 * filled. Execute assigns contiguous collector ids from StartingCollectorID and writes one
 * parameters row and one reading log statistics row per collector; SBS collectors also get
 * allocation, property and encryption rows for their own device. It then walks the endpoint serial
 * range, SBS endpoints first and then M2M plus HV endpoints, writing data definition, allocation,
 * encryption and property rows for each. Counters held in fields advance in step with these loops,
 * so the Generate methods depend on being called in Execute's order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion.BulkCopyClasses;
using System.Configuration;
using BulkLoader;


namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion
{
    public class SpuSimNormalizationFileCreationTask : IBulkLoaderActivityTask
    {
        /// <summary>
        /// Simulator id for the next collector row; starts at StartingCollectorID and rises by one
        /// per collector and, through IncrementIndexes, once per endpoint.
        /// </summary>
        private int nextSpuSimulatorId;
        /// <summary>
        /// Next endpoint serial; after the SBS endpoint loop it sits one past the last SBS serial,
        /// which is where the M2M/HV loop starts.
        /// </summary>
        private int nextEndPtAllocationId;
        /// <summary>
        /// Id for the next reading log statistics row, seeded from ConfigIdentifier and advanced
        /// once per collector.
        /// </summary>
        private int nextRdgLogStatisticId;

        /// <summary>
        /// Row buffers for the six target tables, all created by
        /// InitializeSpuSimCollectorCopyTables, which must run before any Generate method.
        /// Collector rows and endpoint rows share the allocation, properties and encryption
        /// buffers.
        /// </summary>
        SPUSimulationEndPtAllocation spuSimEndPtAllocationBulkCopy = null;
        SPUSimulationEndPtProperties spuSimEndPtPropertiesBulkCopy = null;
        SPUSimulationParameters spuSimParametersBulkCopy = null;
        SPUSimulationRdgLogStatistics spuSimRdgLogStatisticsBulkCopy = null;
        SPUSimulationDataDfnLatValues spuSimDataDfnLatValuesBulkCopy = null;
        SPUSimulationEndPtEncryptionInfo spuSimEndPtEncryptInfoBulkCopy = null;
        /// <summary>
        /// Key passed to every bulk copy buffer constructor.
        /// </summary>
        private string Dbkey = "SPUSimDatabaseKey";

        public event TaskProgressEventHandler TaskProgress;

        public SpuSimNormalizationBulkLoaderActivity Activity { get; set; }
        /// <summary>
        /// Reading this always throws NotSupportedException.
        /// </summary>
        public long ExpectedExecutionTime
        {
            get { throw new NotSupportedException(); }
        }
        public string Name
        {
            get { return "Sql Loader File Generation"; }
        }

        private DateTime DefaultActivityDateTime { get; set; }

        private SpuSimNormalizationBulkLoaderActivityParameters Parameters { get; set; }

        /// <summary>
        /// Entries reported through ProgressTracker; handed to Activity.FilesToBeLoaded at the end
        /// of a successful Execute.
        /// </summary>
        private List<SqlLoaderFileCreationEventArgs> TasksCompleted { get; set; }

        public SpuSimNormalizationFileCreationTask(SpuSimNormalizationBulkLoaderActivityParameters parameters)
        {
            Parameters = parameters;
            DefaultActivityDateTime = Parameters.ActivityDateTime;
            TasksCompleted = new List<SqlLoaderFileCreationEventArgs>();
        }

        /// <summary>
        /// Records a finished step and, if anything subscribes to TaskProgress, reports the
        /// generated file name as the progress message.
        /// </summary>
        public void ProgressTracker(SqlLoaderFileCreationEventArgs eventArgs)
        {
            TasksCompleted.Add(eventArgs);
            if (TaskProgress != null)
            {
                TaskProgress(new TaskProgessEventArgs()
                {
                    TaskName = Name,
                    ProgressMessage = eventArgs.FileGenerated
                });
            }
        }

        public Boolean Execute()
        {
            try
            {
                // Used only in repeaters mode, where each endpoint gets the next simulator id in
                // turn.
                int repeaterIndex = 0;
                InitializeIndexes();
                // The FlushThreshold app setting gives the row count passed to every buffer.
                InitializeSpuSimCollectorCopyTables(Convert.ToInt32(ConfigurationManager.AppSettings["FlushThreshold"]));
                Parameters.MinimumCollectorID = Parameters.StartingCollectorID;
                // Collector ids are contiguous, SBS first and then M2M. Example:
                // StartingCollectorID 100, SBSCollectorsCount 3, M2MCollectorsCount 2 gives ids
                // 100 through 104.
                Parameters.MaximumCollectorID = Parameters.MinimumCollectorID + Parameters.M2MCollectorsCount + Parameters.SBSCollectorsCount - 1;
                nextSpuSimulatorId = Parameters.StartingCollectorID;

                // In repeaters mode no collector rows are written and the collector tables are not
                // flushed.
                if (!Parameters.RepeatersFlag)
                {
                    for (var collectorId = Parameters.StartingCollectorID; collectorId <= Parameters.MaximumCollectorID; collectorId++)
                    {
                        // Collectors at or past Minimum plus SBSCollectorsCount are M2M; in the
                        // example, 103 and 104 take the CellTower branch. The row itself uses
                        // nextSpuSimulatorId, which matches collectorId because both start at
                        // StartingCollectorID and rise once per pass.
                        GenerateSpuSimParameterEntry(Parameters, collectorId >= Parameters.MinimumCollectorID + Parameters.SBSCollectorsCount);
                        GenerateSpuSimRdgLogStatisticsEntry(nextSpuSimulatorId);
                        IncrementSpuSimIndexes();

                    }

                    // Only parameters and statistics are flushed here; the endpoint rows added for
                    // SBS collectors wait for FlushEndPtTables.
                    FlushCollectorTables();
                }


                nextEndPtAllocationId = Parameters.StartingEndPointID;
                // SBS endpoints take serials from StartingEndPointID on; 1000 with 5 SBS endpoints
                // gives 1000 through 1004.
                Parameters.MaximumEndPointID = nextEndPtAllocationId + Parameters.SBSEndpointsCount - 1;
                for (var serialNumber = nextEndPtAllocationId; serialNumber <= Parameters.MaximumEndPointID; serialNumber++)
                {
                    int spuSimulatorId = 0;
                    if (Parameters.RepeatersFlag)
                    {
                        // Endpoint n (counting from zero) gets simulator id Minimum plus n.
                        spuSimulatorId = repeaterIndex + Parameters.MinimumCollectorID;
                        repeaterIndex++;
                    }
                    else
                    {
                        // Spreads endpoints over SBS collectors by serial: 1000 % 3 = 1, plus
                        // Minimum 100, gives 101. A zero SBSCollectorsCount makes this modulo
                        // throw DivideByZeroException.
                        spuSimulatorId = serialNumber % Parameters.SBSCollectorsCount + Parameters.MinimumCollectorID;
                    }

                    GenerateSpuSimDataDfnLatValuesEntry(serialNumber, spuSimulatorId);
                    GenerateSpuSimEndPtAllocationEntry(serialNumber, spuSimulatorId);
                    GenerateSpuSimEndPtEncryptionInfoEntry(serialNumber);
                    GenerateSpuSimEndPtPropertiesEntry(serialNumber);
                    // Advances the endpoint counter so the next block starts right after the last
                    // SBS serial.
                    IncrementIndexes();
                }

                if (Parameters.M2MEndpointsCount > 0 || Parameters.HVEndpointsCount > 0)
                {
                    // M2M and HV endpoints continue the serials from nextEndPtAllocationId, after
                    // the SBS ones.
                    Parameters.MaximumEndPointID = Parameters.MaximumEndPointID + Parameters.M2MEndpointsCount + Parameters.HVEndpointsCount;
                    for (var serialNumber = nextEndPtAllocationId; serialNumber <= Parameters.MaximumEndPointID; serialNumber++)
                    {
                        int spuSimulatorId = 0;
                        // Maps onto the M2M collectors that follow the SBS ids: serial 1005 % 2 =
                        // 1, plus 100 + 3, gives 104. A zero M2MCollectorsCount with HV endpoints
                        // present throws DivideByZeroException here.
                        spuSimulatorId = serialNumber % Parameters.M2MCollectorsCount + (Parameters.MinimumCollectorID + Parameters.SBSCollectorsCount);

                        GenerateSpuSimDataDfnLatValuesEntry(serialNumber, spuSimulatorId);
                        GenerateSpuSimEndPtAllocationEntry(serialNumber, spuSimulatorId);
                        GenerateSpuSimEndPtEncryptionInfoEntry(serialNumber);
                        GenerateSpuSimEndPtPropertiesEntry(serialNumber);
                        IncrementIndexes();
                    }
                }

                // Flushed last, so it also writes the collector endpoint rows added during the
                // collector loop.
                FlushEndPtTables();

                Activity.FilesToBeLoaded = TasksCompleted;
            }
            catch (Exception ex)
            {
                // Appends the message and stack trace to ProgressTracker.txt in the output folder,
                // then rethrows wrapped so the caller sees both the abort and the cause. Execute
                // has no false return; it returns true or throws.
                TextWriter writer = new StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
                writer.Write(string.Format("Task- {0} Progress [Error] : {1} - \n'{2}", Name, ex.Message, ex.StackTrace));
                writer.WriteLine();
                writer.Close();
                throw new Exception("Error in generating data file for tables; Loading Activity Aborted !!", ex);
            }
            return true;
        }

        private void InitializeIndexes()
        {
            // Only the statistics id comes from ConfigIdentifier; simulator and endpoint ids come
            // from Parameters.
            nextRdgLogStatisticId = ConfigIdentifier.GetNextSpuSimRdgStatId();
        }



// TABLES: SPUSimulationParameters, RdgLogStatistics ,SPUSimulationEndPointAllocation, SPUSimulationEndPointProperties, SPUSimulationDataDfnLatValues , SPUSimulationEndPointEncryptionInfo
        private void InitializeSpuSimCollectorCopyTables(int rows)
        {
            // Every buffer gets the same database key and row count.
            spuSimParametersBulkCopy = new SPUSimulationParameters(Dbkey, rows);
            spuSimRdgLogStatisticsBulkCopy = new SPUSimulationRdgLogStatistics(Dbkey, rows);
            spuSimEndPtAllocationBulkCopy = new SPUSimulationEndPtAllocation(Dbkey, rows);
            spuSimEndPtPropertiesBulkCopy = new SPUSimulationEndPtProperties(Dbkey, rows);
            spuSimDataDfnLatValuesBulkCopy = new SPUSimulationDataDfnLatValues(Dbkey, rows);
            spuSimEndPtEncryptInfoBulkCopy = new SPUSimulationEndPtEncryptionInfo(Dbkey, rows);
        }

        /// <summary>
        /// Called once per collector, keeping one statistics id per collector row.
        /// </summary>
        private void IncrementSpuSimIndexes()
        {
            nextSpuSimulatorId += 1;
            nextRdgLogStatisticId += 1;
        }


        private void IncrementIndexes()
        {
            nextEndPtAllocationId += 1;
            nextSpuSimulatorId += 1;
        }


        /// <summary>
        /// flag false writes an SBS collector row plus that collector's own endpoint rows; true
        /// writes a CellTower row only. Both use nextSpuSimulatorId for columns 0 and 1.
        /// </summary>
        private void GenerateSpuSimParameterEntry(SpuSimNormalizationBulkLoaderActivityParameters parameters, Boolean flag = false)
        {
            DataRow dr;
            if(flag==false) //initial SBS
            {
                dr = spuSimParametersBulkCopy.NewBulkCopyTableRow();
                // SBS collector devices sit two apart just below the first endpoint serial.
                // Example: Minimum 100, StartingEndPointID 1000, SBSCollectorsCount 3 gives 994,
                // 996, 998; the rows below use 995, 997 and 999, so the last is StartingEndPointID
                // - 1 and none falls in the endpoint range.
                int collectorDeviceId = 2 * (nextSpuSimulatorId - parameters.MinimumCollectorID) + (parameters.StartingEndPointID - 2 * parameters.SBSCollectorsCount);
                dr[0] = nextSpuSimulatorId;
                dr[1] = nextSpuSimulatorId;
                dr[6] = 1;
                dr[16] = 1800;
                dr[14] = "http://eventhost.example/EventListener/RfService2.ashx";
                dr[15] = "http://eventhost.example/EventListener/RFListener.asmx";
                dr[20] = 1;
                dr[8] = false;
                // The name and the endpoint rows use the +1 serial, while column 21 keeps the
                // device id without it.
                dr[13] = String.Format("SBS{0}", collectorDeviceId + 1);
                dr[19] = 11;
                dr[21] = collectorDeviceId;    //device id
                dr[22] = parameters.SBSComIpAddress;
                dr[23] = parameters.SBSPort;
                dr[24] = parameters.SBSPort;
                spuSimParametersBulkCopy.AddBulkCopyRow(dr);

                // These go into the endpoint buffers and are written only by FlushEndPtTables.
                GenerateSpuSimEndPtPropertiesCollectorEntry(collectorDeviceId + 1);
                GenerateSpuSimEndPtAllocationCollectorEntry(collectorDeviceId + 1, nextSpuSimulatorId);
                GenerateSpuSimEndPtEncryptionInfoCollectorEntry(collectorDeviceId + 1);
            }
            else
            {
                dr = spuSimParametersBulkCopy.NewBulkCopyTableRow();
                dr[0] = nextSpuSimulatorId;
                dr[1] = nextSpuSimulatorId;
                dr[6] = 1;
                dr[16] = 1800;
                dr[14] = "http://eventhost.example/EventListener/RfService2.ashx";
                dr[15] = "http://eventhost.example/EventListener/RFListener.asmx";
                dr[20] = 1;
                dr[8] = false;
                dr[13] = String.Format("CellTower{0}", nextSpuSimulatorId);
                dr[19] = 11;
                // M2M collectors use their simulator id as the device id.
                dr[21] = nextSpuSimulatorId;    //device id
                dr[22] = parameters.M2MComIpAddress;
                dr[23] = parameters.M2MPort;
                dr[24] = parameters.M2MPort;
                spuSimParametersBulkCopy.AddBulkCopyRow(dr);
            }

        }

        /// <summary>
        /// Date columns are January 1 of the current year and the counters start at zero.
        /// </summary>
        private void GenerateSpuSimRdgLogStatisticsEntry(int spuSimulatorId)
        {
            DataRow dr = spuSimRdgLogStatisticsBulkCopy.NewBulkCopyTableRow();
            dr[0] = nextRdgLogStatisticId;
            dr[6] = spuSimulatorId;
            dr[2] = new DateTime(DateTime.Now.Year, 1, 1);
            dr[3] = new DateTime(DateTime.Now.Year, 1, 1);
            dr[1] = new DateTime(DateTime.Now.Year, 1, 1);
            dr[5] = 0;
            dr[4] = 0;
            dr[7] = 0;
            spuSimRdgLogStatisticsBulkCopy.AddBulkCopyRow(dr);
        }
        /// <summary>
        /// Any exception reaches Execute's handler unchanged.
        /// </summary>
        private void FlushCollectorTables()
        {
            try
            {
                spuSimParametersBulkCopy.Flush();
                spuSimRdgLogStatisticsBulkCopy.Flush();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        private void FlushEndPtTables()
        {
            try
            {
                spuSimDataDfnLatValuesBulkCopy.Flush();
                spuSimEndPtAllocationBulkCopy.Flush();
                spuSimEndPtEncryptInfoBulkCopy.Flush();
                spuSimEndPtPropertiesBulkCopy.Flush();
            }
            catch (Exception ex)
            {
                throw;
            }

        }
        /// <summary>
        /// Writes three rows per endpoint, identical except for column 1, all tied to the given
        /// simulator.
        /// </summary>
        private void GenerateSpuSimDataDfnLatValuesEntry(int serialNumber, int spuSimulatorId)
        {
            DataRow dr = spuSimDataDfnLatValuesBulkCopy.NewBulkCopyTableRow();
            dr[0] = serialNumber;
            dr[1]=1;
            dr[2]=0;
            dr[3] = new DateTime(DateTime.Now.Year, 1, 1);
            dr[6] = spuSimulatorId;
            spuSimDataDfnLatValuesBulkCopy.AddBulkCopyRow(dr);

            dr = spuSimDataDfnLatValuesBulkCopy.NewBulkCopyTableRow();
            dr[0] = serialNumber;
            dr[1] = 304;
            dr[2] = 0;
            dr[3] = new DateTime(DateTime.Now.Year, 1, 1);
            dr[6] = spuSimulatorId;
            spuSimDataDfnLatValuesBulkCopy.AddBulkCopyRow(dr);

            dr = spuSimDataDfnLatValuesBulkCopy.NewBulkCopyTableRow();
            dr[0] = serialNumber;
            dr[1] = 5514;
            dr[2] = 0;
            dr[3] = new DateTime(DateTime.Now.Year, 1, 1);
            dr[6] = spuSimulatorId;
            spuSimDataDfnLatValuesBulkCopy.AddBulkCopyRow(dr);


        }
        /// <summary>
        /// The serial fills columns 0, 1 and 11; column 7 links the endpoint to its simulator.
        /// </summary>
        private void GenerateSpuSimEndPtAllocationEntry(int serialNumber, int spuSimulatorId)
        {
            DataRow dr = spuSimEndPtAllocationBulkCopy.NewBulkCopyTableRow();
            dr[0] = serialNumber;
            dr[1] = serialNumber;
            dr[10] = 9;
            dr[2] = 0;
            dr[3] = 'A';
            dr[4] = new DateTime(DateTime.Now.Year, 1, 1);
            dr[5] = 0;
            dr[6] = 'P';
            dr[7] = spuSimulatorId;
            dr[8] = false;
            dr[9] = 2794;
            dr[11] = serialNumber;
            dr[12] = 6.1;
            spuSimEndPtAllocationBulkCopy.AddBulkCopyRow(dr);


        }

        /// <summary>
        /// Same layout as the endpoint version, but column 10 is 13 instead of 9, column 9 is null
        /// and column 12 holds text.
        /// </summary>
        private void GenerateSpuSimEndPtAllocationCollectorEntry(int serialNumber,int spuSimulatorId)
        {
            DataRow dr = spuSimEndPtAllocationBulkCopy.NewBulkCopyTableRow();
            dr[0] = serialNumber;
            dr[1] = serialNumber;
            dr[10] = 13;
            dr[2] = 0;
            dr[3] = 'A';
            dr[4] = new DateTime(DateTime.Now.Year, 1, 1);
            dr[5] = 0;
            dr[6] = 'P';
            dr[7] = spuSimulatorId;
            dr[8] = false;
            dr[9] = DBNull.Value;
            dr[11] = serialNumber;
            dr[12] = "2.0.0_b15";
            spuSimEndPtAllocationBulkCopy.AddBulkCopyRow(dr);


        }

        /// <summary>
        /// Differs from the collector version only in column 1: 1 here, 0 there.
        /// </summary>
        private void GenerateSpuSimEndPtEncryptionInfoEntry(int serialNumber)
        {
            DataRow dr = spuSimEndPtEncryptInfoBulkCopy.NewBulkCopyTableRow();
            dr[0] = serialNumber;
            dr[1] = 1;
            dr[2] = DBNull.Value;
            dr[6] = DBNull.Value;
            dr[3] = 0;
            dr[7] = 0;
            dr[4] = 8;
            spuSimEndPtEncryptInfoBulkCopy.AddBulkCopyRow(dr);

        }
        private void GenerateSpuSimEndPtEncryptionInfoCollectorEntry(int serialNumber)
        {
            DataRow dr = spuSimEndPtEncryptInfoBulkCopy.NewBulkCopyTableRow();
            dr[0] = serialNumber;
            dr[1] = 0;
            dr[2] = DBNull.Value;
            dr[6] = DBNull.Value;
            dr[3] = 0;
            dr[7] = 0;
            dr[4] = 8;
            spuSimEndPtEncryptInfoBulkCopy.AddBulkCopyRow(dr);

        }
        /// <summary>
        /// Takes hardware and meter model ids from Parameters and stamps column 17 with local time;
        /// column 13 is assigned twice and keeps the later value 1.
        /// </summary>
        private void GenerateSpuSimEndPtPropertiesEntry(int serialNumber)
        {
            DataRow dr = spuSimEndPtPropertiesBulkCopy.NewBulkCopyTableRow();
            dr[0] = serialNumber;
            dr[1] = Parameters.HWModelID;
            dr[2] = Parameters.MeterModelID;
            dr[3] = DBNull.Value;
            dr[4] = 100;
            dr[5] = 7;
            dr[6] = 1;
            dr[7] = 1;
            dr[8] = 0;
            dr[9] = 1;
            dr[10] = 4;
            dr[12] = 1;
            dr[17] = DateTime.Now;
            dr[13] = DBNull.Value;
            dr[15] = 1;
            dr[16] = 111;
            dr[13] = 1;
            dr[14] = 2;
            dr[18] = 1;
            spuSimEndPtPropertiesBulkCopy.AddBulkCopyRow(dr);
        }
        /// <summary>
        /// Fixed model ids in columns 1 and 2, nulls in the other set columns, and a UTC timestamp,
        /// unlike the local time used for endpoints.
        /// </summary>
        private void GenerateSpuSimEndPtPropertiesCollectorEntry(int serialNumber)
        {
            DataRow dr = spuSimEndPtPropertiesBulkCopy.NewBulkCopyTableRow();
            dr[0] = serialNumber;
            dr[1] = 65621;
            dr[2] = 133;
            dr[3] = DBNull.Value;
            dr[4] = DBNull.Value;
            dr[5] = DBNull.Value;
            dr[6] = DBNull.Value;
            dr[7] = DBNull.Value;
            dr[8] = DBNull.Value;
            dr[9] = DBNull.Value;
            dr[10] = DBNull.Value;
            dr[12] = DBNull.Value;
            dr[17] = DateTime.UtcNow;
            dr[13] = DBNull.Value;
            dr[15] = DBNull.Value;
            dr[16] = DBNull.Value;
            dr[13] = DBNull.Value;
            dr[14] = DBNull.Value;
            dr[18] = DBNull.Value;
            spuSimEndPtPropertiesBulkCopy.AddBulkCopyRow(dr);
        }
    }
}
