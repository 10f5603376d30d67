/*
 * Builds a SQL script that deletes a simulation load's rows from six simulation tables, and writes
 * it to a .sql file in the parameters' folder. Execute calls GenerateCleanupScripts, which derives
 * endpoint and collector id ranges from the shared parameters. It places the deletes between
 * statements that disable and then re-enable constraints on every table, and saves the text. The
 * script is only written to the file, not run by this code.
 */
namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.SPUSIMInsertion
{
    using System;
    using System.IO;
    using System.Text;
    using PrireVik.AMI.Tools.BulkLoader;

    public class CleanupScriptsGenerationTask : IBulkLoaderActivityTask
    {
        #region Event

        public event TaskProgressEventHandler TaskProgress;

        #endregion Event

        #region Properties

        public string Name
        {
            get
            {
                return "Cleanup Scripts Generation";
            }
        }

        public long ExpectedExecutionTime
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// This object is shared with the activity and its other task, and its FolderPath already
        /// points at the SPUSim subfolder when the activity builds this task.
        /// </summary>
        private SpuSimNormalizationBulkLoaderActivityParameters Parameters { get; set; }

        #endregion Properties

        #region Constructors

        public CleanupScriptsGenerationTask(SpuSimNormalizationBulkLoaderActivityParameters parameters)
        {
            Parameters = parameters;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// A failed script write aborts the activity before the later tasks.
        /// </summary>
        public bool Execute()
        {
            try
            {
                GenerateCleanupScripts();
            }
            catch (Exception)
            {
                throw;
            }

            // Only a normal return gives true, and any failure leaves as an exception rather than
            // as a false result.
            return true;
        }

        private void GenerateCleanupScripts()
        {
            var script = new StringBuilder();

            // The ranges are the ones the file creation task writes. For example,
            // StartingEndPointID 1000 with 2 SBS collectors, 50 M2M and 30 SBS endpoints gives the
            // range 996 to 1079: the SBS collectors' endpoint rows come just before the starting
            // id, and HV endpoints follow the M2M ones.
            var minimumEndPointId = Parameters.StartingEndPointID - 2 * Parameters.SBSCollectorsCount;

            // With no endpoints and no SBS collectors, the maximum falls one below
            // StartingEndPointID, so the endpoint deletes' between range is empty and they match
            // no rows.
            var maximumEndPointId = Parameters.StartingEndPointID + Parameters.M2MEndpointsCount + Parameters.SBSEndpointsCount + Parameters.HVEndpointsCount - 1;

            var minimumCollectorId = Parameters.StartingCollectorID;

            // Collector ids are contiguous from StartingCollectorID, so with StartingCollectorID
            // 500 and 2 SBS and 3 M2M collectors the range is 500 to 504.
            var maximumCollectorId = Parameters.StartingCollectorID + Parameters.SBSCollectorsCount + Parameters.M2MCollectorsCount - 1;

            #region Disable Constraint

            // Turning off constraint checks on every table lets the deletes below run without
            // foreign-key failures between these tables, and the last statement turns the checks
            // back on.
            script.AppendFormat("EXEC sp_MSForEachTable 'ALTER TABLE ? NOCHECK CONSTRAINT ALL' ;");
            script.AppendLine();

            #endregion Disable Constraint

            #region SPUSimulationRdgLogStatistics

            // This delete must come before the SPUSimulationParameters delete, because its
            // subquery finds the simulator ids through those rows, and run afterwards it would
            // match nothing.
            script.AppendFormat("delete from SPUSimulationRdgLogStatistics where spuSimulatorId in (Select spuSimulatorId from SPUSimulationParameters where  spuid between {0} and {1});", minimumCollectorId, maximumCollectorId);
            script.AppendLine();

            #endregion SPUSimulationRdgLogStatistics

            #region SPUSimulationParameters

            // Collector rows are selected by spuid, while the endpoint tables below use endPointId
            // and the endpoint range.
            script.AppendFormat("delete from SPUSimulationParameters where spuid between {0} and {1};", minimumCollectorId, maximumCollectorId);
            script.AppendLine();

            #endregion SPUSimulationParameters

            #region SPUSimulationDataDfnLatValues

            script.AppendFormat("delete from SPUSimulationDataDfnLatValues where endPointId between {0} and {1};", minimumEndPointId, maximumEndPointId);
            script.AppendLine();

            #endregion SPUSimulationDataDfnLatValues

            #region SPUSIMULATIONENDPTPROPERTIES

            script.AppendFormat("delete from SPUSIMULATIONENDPTPROPERTIES where endPointId between {0} and {1};", minimumEndPointId, maximumEndPointId);
            script.AppendLine();

            #endregion SPUSIMULATIONENDPTPROPERTIES

            #region SPUSIMULATIONENDPTENCRYPTIONINFO

            script.AppendFormat("delete from SPUSIMULATIONENDPTENCRYPTIONINFO where endPointId between {0} and {1};", minimumEndPointId, maximumEndPointId);
            script.AppendLine();

            #endregion SPUSIMULATIONENDPTENCRYPTIONINFO

            #region SPUSimulationEndptAllocation

            script.AppendFormat("delete from SPUSimulationEndptAllocation where endPointId between {0} and {1};", minimumEndPointId, maximumEndPointId);
            script.AppendLine();

            #endregion SPUSimulationEndptAllocation

            #region Enable Constraint

            script.AppendFormat("EXEC sp_MSForEachTable 'ALTER TABLE ? CHECK CONSTRAINT ALL' ;");
            script.AppendLine();

            #endregion Enable Constraint

            // The file name carries the starting id and the last endpoint id; for the example
            // above it is DeleteScripts_1000_1079.sql. An existing file with that name is overwritten.
            TextWriter writer = new StreamWriter(Path.Combine(Parameters.FolderPath, string.Format("DeleteScripts_{0}_{1}.sql", Parameters.StartingEndPointID, maximumEndPointId)));
            writer.Write(script.ToString());
            writer.Close();
        }

        #endregion Methods
    }
}
