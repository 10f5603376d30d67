namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration
{
    /// <summary>
    /// The endpoint range that the interval data file creation splits into chunks.
    /// </summary>
    public class IntervalDataGenerationTaskParameters
    {
        public int StartingEndpointID { get; set; }

        public int EndpointsCount { get; set; }

        public IntervalDataGenerationBulkLoaderActivityParameters ActivityParameters { get; set; }
    }
}
