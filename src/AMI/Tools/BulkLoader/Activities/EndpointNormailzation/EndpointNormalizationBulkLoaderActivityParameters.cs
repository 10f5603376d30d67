namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
    using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EndpointNormailzation;

    /// <summary>
	/// This class defines the parameters required for the endpoint normalization activity.
	/// </summary>
	public class EndpointNormalizationBulkLoaderActivityParameters : BulkLoaderActivityParameters
	{
		#region Accessors

		/// <summary>
		/// Gets or sets the EndpointID for the first endpoint that will be generated.
		/// The generated endpoints will have consecutive values for the EndpointID starting from the value specified by this parameter.
		/// </summary>
		public int StartingEndPointID { get; set; }

		/// <summary>
		/// Gets or sets the number of endpoints to generate.
		/// </summary>
		public int EndpointsCount { get; set; }

		/// <summary>
		/// Gets or sets the security configuration group ID that the endpoints will use.
		/// </summary>
		public int SecurityConfigurationGroupID { get; set; }

		/// <summary>
		/// Gets or sets the encryption mode that endpoints will use.
		/// </summary>
		public int EncryptionMode { get; set; }

		/// <summary>
		/// Gets or sets the unique identifier for minimum set of configuration data.
		/// </summary>
		public int ConfigurationGroupID { get; set; }

		/// <summary>
		/// Gets or sets the model family group.
		/// </summary>
		public int ModelFamilyGroupID { get; set; }

		/// <summary>
		/// Gets or sets the endpoints model.
		/// </summary>
		public int EndpointModelID { get; set; }

		/// <summary>
		/// Gets or sets the unique identifier for the hardware model.
		/// </summary>
		public int HWModelID { get; set; }

		/// <summary>
		/// Gets or sets the unique identifier for the type of device program used by the endpoints. 
		/// </summary>
		public int MeterProgramID { get; set; }

		/// <summary>
		/// Gets or sets the unique identifier for the meter program. 
		/// </summary>
		public int MeterProgramFactorID { get; set; }

		/// <summary>
		/// Gets or sets the unique identifier for the meter configuration.
		/// </summary>
		public int MeterConfigurationID { get; set; }

		/// <summary>
		/// Gets or sets the IP Address of the endpoints.
		/// </summary>
		public string IPAddress { get; set; }

		/// <summary>
		/// Gets or sets the minimum event id of the event log associated with the endpoints that will be generated. 
		/// </summary>
		public int MinimumEventID { get; set; }

		/// <summary>
		/// Gets or sets the unique identifier for LoadControlBasicSettings table.
		/// </summary>
		public int LoadControlBasicSettingsID { get; set; }

		/// <summary>
		/// Gets or sets the unique identifier for LoadControlTemporarySettings table.
		/// </summary>
		public int LoadControlTemporarySettingsID { get; set; }

		/// <summary>
		/// Gets or sets the unique identifier for EnergizationStartTimeSettings table.
		/// </summary>
		public int EnergizationStartTimeSettingsID { get; set; }

		/// <summary>
		/// Gets or sets the meter model for the endpoints.
		/// </summary>
		public int MeterModelID { get; set; }

		/// <summary>
		/// Gets or sets the DCW Version.
		/// </summary>
		public string DcwVersion { get; set; }

		/// <summary>
		/// Gets or sets the minimum collector id.
		/// </summary>
		public int MinimumCollectorID { get; set; }

		/// <summary>
		/// Gets or sets the maximum collector id.
		/// </summary>
		public int MaximumCollectorID { get; set; }

		/// <summary>
		/// Gets or sets the collector type id.
		/// </summary>
		public int CollectorTypeID { get; set; }

		/// <summary>
		/// Gets or sets the default service location id.
		/// </summary>
		public int DefaultServiceLocationID { get; set; }

		/// <summary>
		/// Gets or sets the Installation Parameters.
		/// </summary>
		public List<InstallationDetails> InstallationDetails { get; set; }

		/// <summary>
		/// Gets or sets the connection string to the data store.
		/// </summary>
		public string ConnectionString { get; set; }

		/// <summary>
		/// Gets or sets the service type of endpoints
		/// </summary>
		public int EndpointTypeID { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether or not to generate collectors
		/// </summary>
		public bool GenerateCollectors { get; set; }

		/// <summary>
        /// Gets or sets a value indicating whether or not interval data is generated
		/// </summary>
		public bool GenerateIntervalData { get; set; }
        /// <summary>
        /// Gets or sets a value for endpoint network type
        /// </summary>
        public EndpointNPLType EndpointNPLType { get; set; }

        /// <summary>
        /// Gets or sets the starting serial number
        /// </summary>
        public int StartingSerialNumber { get; set; }

		#endregion Accessors
	}
}
