namespace PrireVik.AMI.Tools.BulkLoader.Activities
{
    /// <summary>
    /// Limits shared by the table data formatters.
    /// </summary>
    public static class EndpointConstants
    {
        /// <summary>
        /// Most records one data file of a table holds.
        /// </summary>
        public const int TABLE_THRESHOLD_500k = 500000;

        public const int TABLE_THRESHOLD_2500k = 2500000;
    }
}
