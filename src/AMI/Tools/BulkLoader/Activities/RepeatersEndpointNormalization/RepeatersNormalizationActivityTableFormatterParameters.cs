namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    /// <summary>
    /// Represents Standard Activity Table Formatter Parameters
    /// </summary>
    public class RepeatersNormalizationActivityTableFormatterParameters : TableFormatterParameters
    {
        /// <summary>
        /// Starting Collector Id
        /// </summary>
        private int startingCollectorID;

        /// <summary>
        /// Number of Collector, N
        /// </summary>
        private int numberOfCollectors;

        /// <summary>
        /// Property indicates starting Collector Id
        /// </summary>
        public int StartingCollectorID
        {
            get { return this.startingCollectorID; }
            set { this.startingCollectorID = value; }
        }

        /// <summary>
        /// Property indicates number of Collector , N
        /// </summary>
        public int NumberOfCollectors
        {
            get { return this.numberOfCollectors; }
            set { this.numberOfCollectors = value; }
        }
    }
}
