namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization
{
    /// <summary>
    /// Provides the loading types.
    /// </summary>
    public enum TypeOfLoadingEnum
    {
        /// <summary>
        /// N
        /// </summary>
        N = 0,
        /// <summary>
        /// RF
        /// </summary>
        RF = 1,
        /// <summary>
        /// Network Device
        /// </summary>
        NetworkDevice = 2,
        /// <summary>
        /// Interval Data
        /// </summary>
        IntervalData = 3,
        /// <summary>
        /// HV
        /// </summary>
        HV = 4,
    }
}
