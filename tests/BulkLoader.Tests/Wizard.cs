using System;
using System.IO;
using System.Linq;
using PrireVik.AMI.Tools.BulkLoader;
using PrireVik.Simulation.Tools.BulkLoader.Uploader;

namespace BulkLoader.Tests
{
    /// <summary>
    /// What the wizard's Settings page holds for the stand-in databases, and how its Start runs an
    /// activity: the activity's events subscribed, Perform(). The SQL*Loader stand-in is on PATH
    /// (build-and-test.sh).
    /// </summary>
    internal static class Wizard
    {
        public static DbSettings Oracle(string user)
        {
            return new DbSettings { UserName = user, Password = user, HostName = "127.0.0.1", Port = 5432, ServiceName = "bulkloader" };
        }

        /// <summary>
        /// Settings whose password the server refuses.
        /// </summary>
        public static DbSettings Refused(string user)
        {
            DbSettings settings = Oracle(user);
            settings.Password = "wrong";
            return settings;
        }

        public static string DateTimeFormat = "MM/dd/yyyy HH:mm";

        public static string DateFormat = "MM/dd/yyyy";

        /// <summary>
        /// Runs the activity and returns the task messages it reported.
        /// </summary>
        public static string Perform(IBulkLoaderActivity activity)
        {
            var log = new System.Text.StringBuilder();
            activity.TaskStart += e => log.AppendLine("start " + e.TaskName);
            activity.TaskProgress += e => log.AppendLine("progress " + e.TaskName + ": " + e.ProgressMessage);
            activity.TaskEnd += e => log.AppendLine("end " + e.TaskName);
            Xunit.Assert.True(activity.Perform(), log.ToString());
            return log.ToString();
        }

        /// <summary>
        /// The activities write their progress to FolderPath + "\ProgressTracker.txt": on Linux a
        /// file beside their folder.
        /// </summary>
        public static bool ProgressTracked(string activityFolder)
        {
            return new FileInfo(activityFolder + @"\ProgressTracker.txt").Length > 0;
        }

        /// <summary>
        /// Runs each statement of every DeleteScripts_*.sql under the storage folder as the
        /// schema's role, and checks that they leave every table as it was before the job.
        /// </summary>
        public static void AssertCleanupRestores(string storage, string database, string role, System.Collections.Generic.SortedDictionary<string, long> before)
        {
            string[] scripts = Directory.GetFiles(storage, "DeleteScripts_*.sql", SearchOption.AllDirectories);
            Xunit.Assert.NotEmpty(scripts);
            foreach (string script in scripts)
            {
                RunCleanupScript(script, database, role);
            }
            var after = Db.RowCounts(database, role);
            Xunit.Assert.Empty(after.Where(table => table.Value != before[table.Key]).Select(table => table.Key + ": " + before[table.Key] + " -> " + table.Value));
        }

        private static void RunCleanupScript(string path, string database, string role)
        {
            foreach (string statement in File.ReadAllText(path).Split(';'))
            {
                string sql = statement.Trim();
                // SQL Server's constraint switches (EXEC sp_MSForEachTable) have nothing to
                // switch in the stand-in database, which has no constraints between the tables.
                if (sql.Length > 0 && !sql.Equals("commit", StringComparison.OrdinalIgnoreCase) && !sql.StartsWith("EXEC sp_MSForEachTable", StringComparison.OrdinalIgnoreCase))
                {
                    Db.Execute(database, role, sql);
                }
            }
        }
    }
}
