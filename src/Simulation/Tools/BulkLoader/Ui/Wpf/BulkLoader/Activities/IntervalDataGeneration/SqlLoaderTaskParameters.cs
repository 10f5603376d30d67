/*
 * Carries what SqlLoaderTask puts on the SQLLDR.exe command line: the control, data and log files,
 * the login parts and the database.
 */
namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration
{
    /// <summary>
    /// The files and the database of one SQL*Loader run.
    /// </summary>
    public class SqlLoaderTaskParameters
    {
        public string ControlFileName { get; set; }

        public string DataFileName { get; set; }

        public string LogFileName { get; set; }

        public string DatabaseSchemaName { get; set; }

        public string Password { get; set; }

        public string HostName { get; set; }

        public string ServiceName { get; set; }

        /// <summary>
        /// Deletion happens only after an exit code of 0 or 2, because any other code throws first.
        /// </summary>
        public bool DeleteDataFileAfterLoading { get; set; }
    }
}
