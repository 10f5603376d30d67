namespace PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation
{
	using System;

	/// <summary>
	/// Models the Installation Details which includes service location and install date.
	/// </summary>
	public class InstallationDetails
	{
		/// <summary>
		/// Gets or sets the endpoints Count.
		/// </summary>
		public int EndpointsCount { get; set; }

		/// <summary>
		/// Gets or sets the install date.
		/// </summary>
		public DateTime InstallDate { get; set; }

		/// <summary>
		/// Gets or sets the service location id.
		/// </summary>
		public int ServiceLocationID { get; set; }
	}
}
