/*
 * Runs the SQLLDR.exe loader once for each entry of Activity.FilesToBeLoaded, in list order, so
 * that list must be filled before Execute is called. Each command line joins the loader connection
 * string with control, data, log and bad file paths placed beside the data file. Each run is
 * awaited before the next one starts, and a failing exit code stops the loop. Progress goes out
 * through TaskProgress after each file, and a failure is appended to ProgressTracker.txt in the
 * parameters' folder and rethrown with the table and file names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PrireVik.AMI.Tools.BulkLoader.Activities
{
    public class NormalizationSqlLoaderTask : IBulkLoaderActivityTask
    {
        public BulkLoaderActivity Activity { get; set; }

        public long ExpectedExecutionTime
        {
            // Reading this property always throws, so callers must not rely on it for this task.
            get { throw new NotSupportedException(); }
        }

        public string Name
        {
            get { return "Load Data into Oracle DB"; }
        }

        protected BulkLoaderActivityParameters Parameters { get; set; }

        public event TaskProgressEventHandler TaskProgress;

        public NormalizationSqlLoaderTask(BulkLoaderActivityParameters parameters)
        {
            this.Parameters = parameters;
        }

        public bool Execute()
        {
            List<string> parametersList = new List<string>();
            // The connection string comes first, and the four quoted placeholders are filled per
            // file.
            string parameters = this.Parameters.LoaderConnectionString + " control = \"{0}\" data = \"{1}\" log = \"{2}\" BAD = \"{3}\"";
            foreach (var file in this.Activity.FilesToBeLoaded)
            {
                // The .ctl, .log and .bad names depend only on the target table. Several data
                // files of one table, such as Meter_1_1000000.dat and Meter_1000001_2000000.dat,
                // therefore share Meter.ctl, Meter.log and Meter.bad in one folder.
                parametersList.Add(string.Format(parameters, Path.Combine(file.FilePath, file.TargetTable + ".ctl"),
                    Path.Combine(file.FilePath, file.FileGenerated),
                    Path.Combine(file.FilePath, file.TargetTable + ".log"),
                    Path.Combine(file.FilePath, file.TargetTable + ".bad")));                
            }
            string sqlLoaderFileName = "SQLLDR.exe";
            SqlLoaderFileCreationEventArgs currItem=null;
            string regParam = null;

            try
            {                
                for (int i = 0; i < parametersList.Count; i++)
                {                                                            
                    regParam = parametersList[i];
                    // Index i pairs each command line with its file entry. This holds because both
                    // lists come from FilesToBeLoaded in the same order.
                    currItem = this.Activity.FilesToBeLoaded[i];

                    System.Diagnostics.Process proc = new Process();
                    // Only the executable name is given, so the usual executable search must find
                    // it when the process starts.
                    proc.StartInfo = new System.Diagnostics.ProcessStartInfo(sqlLoaderFileName, regParam);
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.CreateNoWindow = true;                    
                    proc.Start();
                    // Standard output is redirected and read asynchronously so the child process
                    // cannot block on a full pipe.
                    proc.BeginOutputReadLine();

                    proc.WaitForExit();                    
                    // Exit code 2 only warns of rejected rows, which the .log and .bad files
                    // record; any other non-zero code is a failed load.
                    int exitCode = proc.ExitCode;
                    proc.Close();
                    if (exitCode != 0 && exitCode != 2)
                    {
                        throw new Exception(String.Format("{0} exited with code {1}", sqlLoaderFileName, exitCode));
                    }

                    if (null != TaskProgress)
                    {
                        TaskProgress(new TaskProgessEventArgs()
                        {
                            TaskName = this.Name,
                            ProgressMessage = String.Format("Data File - '{0}' loaded into Table '{1}'", currItem.FileGenerated, currItem.TargetTable)
                        });
                    }
                }               

            }
            catch (Exception ex)
            {
                TextWriter writer = new StreamWriter(Parameters.FolderPath + "\\ProgressTracker.txt", true);
                writer.Write(String.Format("Task- {0} Progress [Error] : {1} - \n'{2}", Name, ex.Message, ex.StackTrace));
                writer.WriteLine();
                writer.Close();

                // The inner exception keeps the original cause, and currItem names the file whose
                // load was running.
                throw new Exception(String.Format("Error in loading the data into table '{0}' from file '{1}'; Loading Activity Aborted !!", currItem.TargetTable, currItem.FileGenerated), ex);
            }

            // Failures throw rather than return false, so true means every file was loaded.
            return true;
        }

       
    }
}
