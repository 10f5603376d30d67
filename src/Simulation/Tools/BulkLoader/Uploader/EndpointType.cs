namespace PrireVik.Simulation.Tools.BulkLoader.Uploader
{

    /// <summary>
    /// Provides the type for each NetworkDevice.
    /// </summary>
    public enum EndpointType
    {
        /// <summary>
        /// Radio frequency type
        /// </summary>
        RF = 0,

        /// <summary>
        /// Cellular type
        /// </summary>
        Cellular = 1,
    }

}
