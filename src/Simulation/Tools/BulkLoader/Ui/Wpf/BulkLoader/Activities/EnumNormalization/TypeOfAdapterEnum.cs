namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.EnumNormalization
{
    /// <summary>
    /// Provides the adapter types.
    /// </summary>
    public enum TypeOfAdapterEnum
    {
        /// <summary>
        /// All
        /// </summary>
        All = 0,
        /// <summary>
        /// SBS
        /// </summary>
        SBS = 1,
        /// <summary>
        /// CC
        /// </summary>
        CC = 2,
        /// <summary>
        /// DLMS
        /// </summary>
        DLMS = 3,
        /// <summary>
        /// M2M
        /// </summary>
        M2M = 4,
    }
}
