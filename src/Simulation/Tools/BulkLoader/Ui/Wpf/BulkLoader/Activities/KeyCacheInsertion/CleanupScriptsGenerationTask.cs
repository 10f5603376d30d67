using System;
using System.IO;
using System.Text;
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.AMI.Tools.BulkLoader.Activities;
using PrireVik.AMI.Tools.BulkLoader.Activities.EndpointNormailzation;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.BulkLoader.Activities.KeyCacheInsertion
{
    /// <summary>
    /// Represents a Bulkloader Task which generates the scripts to delete the loaded keys again.
    /// </summary>
    public class CleanupScriptsGenerationTask : IBulkLoaderActivityTask
    {
        #region Data members

        /// <summary>
        /// Represents a Task progress event handler.
        /// </summary>
        public event TaskProgressEventHandler TaskProgress;

        #endregion

        #region Properties

        /// <summary>
        /// Gets name of the Task. 
        /// </summary>
        public string Name
        {

            get { return "Cleanup Scripts Generation"; }
        }

        /// <summary>
        /// Indicates the ExpectedExecution time for the Task. So, by this the <see cref="BulkLoaderActivity"/> 
        /// is instructed to indicate the progress percentage. 
        /// </summary>
        public long ExpectedExecutionTime
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Task specific Parameters
        /// </summary>
        private KeyCacheNormalizationBulkLoaderActivityParameters Parameters { get; set; }

        #endregion

        #region Constructors

        public CleanupScriptsGenerationTask(KeyCacheNormalizationBulkLoaderActivityParameters parameters)
        {
            Parameters = parameters;
        }

        #endregion

        #region Methods

        public bool Execute()
        {
            try
            {

                GenerateCleanupScripts();

            }
            catch (Exception ex)
            {
                string message = "Error in generating the Clean up scripts; Loading Activity Aborted !!";
                throw new Exception(message, ex);
            }
            return true;
        }

        private void GenerateCleanupScripts()
        {
            StringBuilder cleanupScriptContent = new StringBuilder();

            int startingRange = Parameters.StartingSerialNumber;
            // The range is inclusive. For example, a start of 1000 and a count of 10 deletes 1000
            // through 1009.
            int endRange = Parameters.StartingSerialNumber + Parameters.EndpointsCount - 1;

            cleanupScriptContent.AppendFormat("delete from KEYS where SerialNumber between {0} and {1};", startingRange, endRange);
            cleanupScriptContent.AppendLine();
            cleanupScriptContent.AppendFormat("delete from keydrvtnkeys where SerialNumber between {0} and {1};", startingRange, endRange);
            cleanupScriptContent.AppendLine();
            cleanupScriptContent.AppendFormat("commit;");


            // The range in the file name lets scripts from different runs sit side by side in the
            // same folder.
            TextWriter cleanupScriptFile = new StreamWriter(Path.Combine(Parameters.FolderPath, string.Format("DeleteScripts_{0}_{1}.sql", startingRange, endRange)));

            cleanupScriptFile.Write(cleanupScriptContent.ToString());
            cleanupScriptFile.Close();
        }

        #endregion
    }

}
