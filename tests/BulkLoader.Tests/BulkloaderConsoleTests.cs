/*
 * Writes the test connection string beside the program folder, then runs the Bulkloader console as
 * a child dotnet process on a generated tab-separated file of id, name and amount. Each test
 * checks the loaded table and the last journal line.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace BulkLoader.Tests
{
    /// <summary>
    /// The Bulkloader console, run as a process on a made tab-separated file.
    /// </summary>
    [Collection("database")]
    public class BulkloaderConsoleTests
    {
        /// <summary>
        /// Trimming the trailing slash makes GetDirectoryName return the parent: "/x/bin/" becomes
        /// "/x/bin", whose parent is "/x" and whose name is "bin".
        /// </summary>
        private static readonly string ProgramFolder = AppContext.BaseDirectory.TrimEnd('/');

        /// <summary>
        /// The program builds its paths as folder + "\" (+ "\connstring.txt"), so here they are
        /// files of the parent folder whose names start with the program folder's name.
        /// </summary>
        private static string Beside(string name)
        {
            return Path.Combine(Path.GetDirectoryName(ProgramFolder), Path.GetFileName(ProgramFolder) + name);
        }

        private static int Run(params string[] arguments)
        {
            File.WriteAllText(Beside(@"\\connstring.txt"), ConfigurationManager.ConnectionStrings["SPUSimDatabaseKey"].ConnectionString);
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(ProgramFolder, "Bulkloader.dll"));
            foreach (string argument in arguments)
            {
                start.ArgumentList.Add(argument);
            }
            using (Process process = Process.Start(start))
            {
                // Draining standard output before WaitForExit keeps the child from blocking on a
                // full pipe.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// With 2 as the third argument, 5 rows end on a lone leftover row and 6 rows split evenly.
        /// </summary>
        [Theory]
        [InlineData(5)]
        [InlineData(6)]
        public void LoadsEveryRowInChunksAndJournalsTheTotal(int rows)
        {
            Db.Execute("spusim", "spusim", "CREATE TABLE IF NOT EXISTS consoleload (id int, name varchar(20), amount numeric(8,2)); TRUNCATE consoleload");
            string input = Path.Combine(TestFolder.Create(), "input.tsv");
            // Row i is i, "name"+i and i+".5", so numeric(8,2) stores 3.5 as 3.50, which the check
            // on id 3 expects.
            File.WriteAllLines(input, Enumerable.Range(1, rows).Select(i => i + "\tname" + i + "\t" + i + ".5"));

            Assert.Equal(0, Run("consoleload", input, "2"));

            Assert.Equal((long)rows, Db.Scalar("spusim", "spusim", "SELECT COUNT(*) FROM consoleload"));
            Assert.Equal("name3 3.50", Db.Scalar("spusim", "spusim", "SELECT name || ' ' || amount FROM consoleload WHERE id = 3"));
            Assert.EndsWith(input + " Total Rows:" + rows + "\"", File.ReadLines(Beside(@"\loadjournal.txt")).Last());
        }
    }
}
