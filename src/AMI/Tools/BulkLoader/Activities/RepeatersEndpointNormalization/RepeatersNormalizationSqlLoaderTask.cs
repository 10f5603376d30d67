namespace PrireVik.AMI.Tools.BulkLoader.Activities.RepeatersEndpointNormalization
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;


    public class RepeatersNormalizationSqlLoaderTask : IBulkLoaderActivityTask
    {
        /// <summary>
        /// Reference to the task progress event
        /// </summary>
        private TaskProgressEventHandler taskProgressEvent;

        /// <summary>
        /// Refernce to the Activity Instance
        /// </summary>
        private RepeatersNormalizationBulkLoaderActivity repeatersNormalizationBulkLoaderActivity;

        /// <summary>
        /// Reference to the activity parameters
        /// </summary>
        private RepeatersNormalizationBulkLoaderActivityParameters parameters;

        /// <summary>
        /// Task progress event
        /// </summary>
        public event TaskProgressEventHandler TaskProgress
        {
            add { this.taskProgressEvent += value; }
            remove { this.taskProgressEvent -= value; }
        }

        /// <summary>
        /// Refernce to the BulkLoader Activity instance
        /// </summary>
        public RepeatersNormalizationBulkLoaderActivity Activity
        {
            get { return this.repeatersNormalizationBulkLoaderActivity; }
            set { this.repeatersNormalizationBulkLoaderActivity = value; }
        }

        /// <summary>
        /// Expected Execution time
        /// </summary>
        public long ExpectedExecutionTime
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Task Name
        /// </summary>
        public string Name
        {
            get { return "Load Data into Oracle DB"; }
        }

        /// <summary>
        /// Refernce to the BulkLoader Activity Parameters
        /// </summary>
        private RepeatersNormalizationBulkLoaderActivityParameters Parameters
        {
            get { return this.parameters; }
            set { this.parameters = value; }
        }

        /// <summary>
        /// Constructor, Sets its reference variable, repeaters Normalization Activity Parameters
        /// </summary>
        /// <param name="parameters"></param>
        public RepeatersNormalizationSqlLoaderTask(RepeatersNormalizationBulkLoaderActivityParameters parameters)
        {
            this.Parameters = parameters;
        }

        /// <summary>
        /// Executes the logic of this task
        /// </summary>
        /// <returns></returns>
        public bool Execute()
        {
            List<string> listOfLdrCommands = new List<string>();
            // LoaderConnectionString comes first, followed by the control, data and log files. The
            // control and log files are named after the target table and sit in the same folder as
            // the data file.
            string loaderCommandFormat = this.Parameters.LoaderConnectionString + " control = \"{0}\" data = \"{1}\" log = \"{2}\"";
            foreach (SqlLoaderFileCreationEventArgs fileArgs in this.Activity.FilesToBeLoaded)
            {
                listOfLdrCommands.Add(string.Format(loaderCommandFormat, Path.Combine(fileArgs.FilePath, fileArgs.TargetTable + ".ctl"), Path.Combine(fileArgs.FilePath, fileArgs.FileGenerated), Path.Combine(fileArgs.FilePath, fileArgs.TargetTable + ".log")));
            }

            string loaderCommand = "SQLLDR.exe";

            SqlLoaderFileCreationEventArgs currentFileArgs = null;
            string currentLoaderCommand = null;

            try
            {
                for (int index = 0; index < listOfLdrCommands.Count; index++)
                {
                    currentLoaderCommand = listOfLdrCommands[index];
                    // The index matches FilesToBeLoaded because listOfLdrCommands was built from
                    // that list in the same order.
                    currentFileArgs = this.Activity.FilesToBeLoaded[index];

                    Process process = new Process();
                    process.StartInfo = new ProcessStartInfo(loaderCommand, currentLoaderCommand);
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.CreateNoWindow = true;
                    // Files are loaded one after another, and each SQLLDR run finishes before the
                    // next one starts.
                    process.Start();

                    // Standard output is read asynchronously so the child process does not block
                    // on a full pipe. No handler is attached, so the output is thrown away.
                    process.BeginOutputReadLine();
                    process.WaitForExit();
                    // Exit code 2 only warns of rejected rows, which the log file records; any
                    // other non-zero code is a failed load.
                    int exitCode = process.ExitCode;
                    process.Close();
                    if (exitCode != 0 && exitCode != 2)
                    {
                        throw new Exception(string.Format("{0} exited with code {1}", loaderCommand, exitCode));
                    }

                    if (this.taskProgressEvent != null)
                    {
                        this.taskProgressEvent(new TaskProgessEventArgs
                        {
                            TaskName = this.Name,
                            ProgressMessage = string.Format("Data File - '{0}' loaded into Table '{1}'", currentFileArgs.FileGenerated, currentFileArgs.TargetTable)
                        });
                    }
                }
            }
            catch (Exception e)
            {
                // If an exception comes before the first file is picked, currentFileArgs is still
                // null at this point.
                throw new Exception(string.Format("Error in loading the data into table '{0}' from file '{1}'; Loading Activity Aborted !!", currentFileArgs.TargetTable, currentFileArgs.FileGenerated), e);
            }

            try
            {
                // After loading, every subfolder of FolderPath is deleted. Files directly in
                // FolderPath, such as ProgressTracker.txt, are kept.
                DirectoryInfo directory = new DirectoryInfo(this.Parameters.FolderPath);
                DirectoryInfo[] directories = directory.GetDirectories();
                foreach (DirectoryInfo dir in directories)
                {
                    Directory.Delete(dir.FullName, true);
                }
            }
            catch (Exception)
            {
            }

            return true;
        }
    }
}
