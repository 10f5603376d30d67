using System.Diagnostics;
using System.IO;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.IntervalDataGeneration
{
    /// <summary>
    /// Loads one data file with SQLLDR.exe; several of these run in parallel as Tasks.
    /// </summary>
    public class SqlLoaderTask
    {
        private SqlLoaderTaskParameters Parameters { get; set; }

        public SqlLoaderTask(SqlLoaderTaskParameters parameters)
        {
            Parameters = parameters;
        }

        /// <summary>
        /// Runs the load and waits for it.
        /// </summary>
        public void Execute()
        {
            string arguments = string.Format("userid={0}/\"{1}\"@{2}/{3} control=\"{4}\" data=\"{5}\" log=\"{6}\"",
                Parameters.DatabaseSchemaName, Parameters.Password, Parameters.HostName, Parameters.ServiceName,
                Parameters.ControlFileName, Parameters.DataFileName, Parameters.LogFileName);

            using (Process process = new Process())
            {
                process.StartInfo = new ProcessStartInfo("SQLLDR.exe", arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };
                process.Start();
                process.BeginOutputReadLine();
                process.WaitForExit();
                // Exit code 2 only warns of rejected rows, which the log file records; any other
                // non-zero code is a failed load.
                if (process.ExitCode != 0 && process.ExitCode != 2)
                {
                    throw new System.Exception(string.Format("SQLLDR.exe exited with code {0} loading '{1}'", process.ExitCode, Parameters.DataFileName));
                }
            }

            if (Parameters.DeleteDataFileAfterLoading)
            {
                File.Delete(Parameters.DataFileName);
            }
        }
    }
}
