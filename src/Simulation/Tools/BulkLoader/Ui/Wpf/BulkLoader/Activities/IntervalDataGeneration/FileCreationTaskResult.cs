namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration
{
    /// <summary>
    /// The data file that a formatter has written.
    /// </summary>
    public class FileCreationTaskResult
    {
        /// <summary>
        /// Name of the file created.
        /// </summary>
        public string FileCreated { get; set; }

        /// <summary>
        /// Folder the file was created in.
        /// </summary>
        public string Folder { get; set; }

        /// <summary>
        /// Full path of the file created.
        /// </summary>
        public string FileFullName { get; set; }
    }
}
