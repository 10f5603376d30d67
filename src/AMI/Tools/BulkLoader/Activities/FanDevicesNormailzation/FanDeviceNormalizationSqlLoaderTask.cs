/*
 * Runs SQLLDR.exe once for each file in the activity's FilesToBeLoaded, in list order, waiting for
 * each load to finish before the next starts, and reports every completed load as progress.
 * Control and log files are taken from the data file's folder and named after the target table.
 * After all loads succeed, every subdirectory under the working folder is deleted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace PrireVik.AMI.Tools.BulkLoader.Activities.FanDevicesNormailzation
{
    public class FanDeviceNormalizationSqlLoaderTask : IBulkLoaderActivityTask
    {

        public event TaskProgressEventHandler TaskProgress;
        /// <summary>
        /// Must be set, with FilesToBeLoaded filled by the generation task, before Execute.
        /// Otherwise the first loop throws outside any try block.
        /// </summary>
        public FanDeviceNormalizationBulkLoaderActivity Activity { get; set; }
        public long ExpectedExecutionTime
        {
            get { throw new NotImplementedException(); }
        }


        public string Name
        {
            get { return "Load Data into Oracle DB"; }
        }

        private FanDeviceNormalizationBulkLoaderActivityParameters Parameters { get; set; }

        public FanDeviceNormalizationSqlLoaderTask(FanDeviceNormalizationBulkLoaderActivityParameters parameters)
        {
            Parameters = parameters;
        }

        public bool Execute()
        {
            List<string> Arguments = new List<string>();

            string argument = Parameters.LoaderConnectionString + " control = \"{0}\" data = \"{1}\" log = \"{2}\"";
            foreach (SqlLoaderFileCreationEventArgs file in Activity.FilesToBeLoaded)
            {
                Arguments.Add(string.Format(argument,
                                            Path.Combine(file.FilePath, file.TargetTable + ".ctl"),
                                            Path.Combine(file.FilePath, file.FileGenerated),
                                            Path.Combine(file.FilePath, file.TargetTable + ".log"))
                    );
            }


            string sqlLoaderExe = "SQLLDR.exe";
            SqlLoaderFileCreationEventArgs currentFile = null;
            String currentArg = null;
            try
            {
                for (int i = 0; i < Arguments.Count; i++)
                {

                    currentArg = Arguments[i];
                    // Arguments was built from FilesToBeLoaded in the same order, so index i names
                    // the same file in both lists.
                    currentFile = Activity.FilesToBeLoaded[i];
                    // Use ProcessStartInfo class
                    Process sqlLoaderProcess = new Process();
                    sqlLoaderProcess.StartInfo = new ProcessStartInfo(sqlLoaderExe, currentArg);
                    sqlLoaderProcess.StartInfo.UseShellExecute = false;
                    sqlLoaderProcess.StartInfo.RedirectStandardOutput = true;
                    sqlLoaderProcess.StartInfo.CreateNoWindow = true;
                    sqlLoaderProcess.Start();
                    // Output is redirected and read asynchronously, which keeps the pipe drained
                    // while WaitForExit blocks. No OutputDataReceived handler is attached, so the
                    // lines are discarded.
                    sqlLoaderProcess.BeginOutputReadLine();
                    sqlLoaderProcess.WaitForExit();
                    // Exit code 2 only warns of rejected rows, which the log file records; any
                    // other non-zero code is a failed load.
                    int exitCode = sqlLoaderProcess.ExitCode;
                    // ExitCode is read before Close because the Process object no longer exposes
                    // it after Close.
                    sqlLoaderProcess.Close();
                    if (exitCode != 0 && exitCode != 2)
                    {
                        throw new Exception(string.Format("{0} exited with code {1}", sqlLoaderExe, exitCode));
                    }

                    if (TaskProgress != null)
                    {
                        TaskProgress(new TaskProgessEventArgs
                        {
                            TaskName = Name,
                            ProgressMessage =
                                string.Format("Data File - '{0}' loaded into Table '{1}'", currentFile.FileGenerated,
                                              currentFile.TargetTable)
                        });
                    }

                }
            }
            catch (Exception ex)
            {
                // Failures to start the loader and failed loads land here. A load that runs but
                // rejects rows does not raise an exception and is still reported as loaded.
                throw new Exception(string.Format("Error in loading the data into table '{0}' from file '{1}'; Loading Activity Aborted !!", currentFile.TargetTable, currentFile.FileGenerated), ex);
            }
            try
            {
                // Parameters.FolderPath is the FanDevices folder set by the activity. Only its
                // subdirectories are removed, so ProgressTracker.txt and other files directly in
                // it stay. Errors while deleting are ignored, and a failed load throws before
                // reaching this point, so its files remain.
                DirectoryInfo directoryInfoReadJob = new DirectoryInfo(Parameters.FolderPath);
                DirectoryInfo[] directoryPaths = directoryInfoReadJob.GetDirectories();

                foreach (DirectoryInfo directoryPath in directoryPaths)
                {
                    Directory.Delete(directoryPath.FullName, true);

                }
            }
            catch (Exception)
            { }
            return true;
        }
    }

}
