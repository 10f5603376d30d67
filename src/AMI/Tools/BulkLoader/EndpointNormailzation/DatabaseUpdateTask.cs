/*
 * Adjusts the meter, endpoint, collector, meter configuration, event log and RSS device sequences
 * in the data store. Each adjustment is sized from the meter, fan device and collector counts that
 * the activity computed. Execute makes the six ConfigIdentifier.AlterSequence calls in turn and
 * returns true once all of them finish.
 */
namespace PrireVik.AMI.Tools.BulkLoader.EndpointNormailzation
{
	using System;
	using System.Collections.Generic;
    using global::BulkLoader;
	/// <summary>
	/// These counts are filled in by the endpoint normalization activity: meters from
	/// EndpointsCount, collectors from the collector ID range, and fan devices as twice the
	/// collectors, or zero for M2M.
	/// </summary>
	public class DatabaseUpdateTaskParameters
	{
		#region properties

		public int MeterCount { get; set; }
		public int FanDeviceCount { get; set; }
		public int CollectorCount { get; set; }
		#endregion properties
	}
	
	public class DatabaseUpdateTask : IBulkLoaderActivityTask
	{
		private event TaskProgressEventHandler taskProgress;
		

		public string Name
		{
			get { return "Update Database"; }
		}

		public long ExpectedExecutionTime
		{
			get { return 0; }
		}

		#region protected properties
		protected string ConnectionString { get; private set; }
		protected DatabaseUpdateTaskParameters Parameters { get; private set; }
		#endregion protected properties

		#region Protected Fields
		private Dictionary<string, long> lastSequenceValuesDict = new Dictionary<string, long>();
		#endregion Protected Fields

        #region Constructor

		public DatabaseUpdateTask(string connectionString, DatabaseUpdateTaskParameters parameters)
		{
			this.ConnectionString = connectionString;
			this.Parameters = parameters;
		}

		#endregion Constructor

		public event TaskProgressEventHandler TaskProgress
		{
			add
			{
				this.taskProgress += value;
			}
			remove
			{
				this.taskProgress -= value;
			}
		}

		/// <summary>
		/// Meter and endpoint sequences get meters plus fan devices, the event log gets twice the
		/// meters plus fan devices, and RSS devices get meters only. For 1000 meters, 20 fan
		/// devices and 10 collectors, that is 1020, 1020, 10, 2020 and 1000.
		/// </summary>
		public bool Execute()
		{
			try
			{
				//MeterIDSequence
				ConfigIdentifier.AlterSequence("METERS_METERID_SEQ", this.ConnectionString, this.Parameters.MeterCount + this.Parameters.FanDeviceCount, false, 0);
               
				//EndpointIDSequence
                ConfigIdentifier.AlterSequence("ENDPOINTS_ENDPOINTID_SEQ", this.ConnectionString, Parameters.MeterCount + this.Parameters.FanDeviceCount, false, 0);

				//CollectorIDSequence
                ConfigIdentifier.AlterSequence("COLLECTORS_COLLECTORID_SEQ", this.ConnectionString, this.Parameters.CollectorCount, false, 0);

				//MeterConfigurationSequence
                ConfigIdentifier.AlterSequence("METERCONFIGURATION_METERCONFIG", "meterconfigurationID", "METERCONFIGURATION", this.ConnectionString, false, 0);

				//EventLogIdSequence                
                ConfigIdentifier.AlterSequence("EVENTLOG_EVENTLOGID_SEQ", this.ConnectionString, this.Parameters.MeterCount * 2 + Parameters.FanDeviceCount, true, 1000);

				//RSSDEVICESSequence
                ConfigIdentifier.AlterSequence("RSSDEVICES_RSSDEVICEID_SEQ", this.ConnectionString, Parameters.MeterCount, false, 0);
			}
			catch (Exception)
			{
				// A failure in any AlterSequence call propagates with its original stack trace, so
				// the sequences after it in the list are not adjusted.
				throw;
			}
			return true;
		}
	}
}
