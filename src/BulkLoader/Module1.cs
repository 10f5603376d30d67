/*
 * Loads a tab-separated text file into a SQL Server table in batches. Main reads the table name,
 * input file and batch size from the command line and the connection string from connstring.txt
 * beside the executable. Load_data copies the input, line by line, into a ".tmp" file and passes
 * each full batch to Bulkloader. Bulkloader parses that file into the shared DataSet, renames its
 * columns to the table's own and bulk-copies it. File number 5, the journal loadjournal.txt, stays
 * open from Main until loading ends, so Load_data can append its total line.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using Microsoft.VisualBasic;

namespace Bulkloader
{
    static class Module1
    {
        static string tablename = "";
        static string inputfile = "";
        static int Lines = 0;
        static int totallc = 0;
        static DataSet dt = new DataSet();
        static string CONNSTRING = "";

        /// <summary>
        /// Element 0 is the program path, so the three expected arguments sit at indexes 1 to 3.
        /// </summary>
        static string[] arg = Environment.GetCommandLineArgs();
        [STAThread]
        public static void Main()
        {
            FileSystem.FileOpen(5, ApplicationPath() + "loadjournal.txt", OpenMode.Append, OpenAccess.Write);

            tablename = arg[1];
            inputfile = arg[2];
            // Batch size in lines, for example 1000 rows per bulk copy.
            Lines = Convert.ToInt32(arg[3]);
            Console.WriteLine("Tabelle: " + tablename);
            Console.WriteLine("Inputfi: " + inputfile);
            FileSystem.FileOpen(1, ApplicationPath() + @"\connstring.txt", OpenMode.Input, OpenAccess.Read);
            // The connection text is the first value read from connstring.txt.
            FileSystem.Input(1, ref CONNSTRING);
            FileSystem.FileClose(1);
            Load_data();
            FileSystem.FileClose(5);
        }
        public static string ApplicationPath()
        {
            return Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location) + @"\";
        }
        private static void Load_data()
        {
            int counter = 0;
            string line;
            using StreamReader file = new StreamReader(inputfile, Encoding.Default);
            StreamWriter fo = new StreamWriter(inputfile + ".tmp", false, Encoding.Unicode);

            while (!file.EndOfStream)
            {
                line = file.ReadLine();
                fo.WriteLine(line);
                counter++;
                totallc++;
                // True once counter reaches Lines. With Lines = 1000, the 1000th line triggers a
                // load and the counter restarts at 0.
                if (counter > (Lines - 1))
                {
                    Console.WriteLine(DateAndTime.Now.ToString() + ": Rows G: " + counter.ToString());
                    counter = 0;
                    fo.Flush();
                    // The writer is closed before Bulkloader so the adapter reads a complete file.
                    fo.Close();
                    Bulkloader(inputfile + ".tmp");
                    fo.Dispose();
                    fo = new StreamWriter(inputfile + ".tmp");
                }
            }
            fo.Flush();
            fo.Close();
            // Loads the lines left after the last full batch.
            Bulkloader(inputfile + ".tmp");
            Console.WriteLine("Ende");
            FileSystem.WriteLine(5, DateAndTime.Now.ToString() + " " + inputfile + " Total Rows:" + totallc.ToString());
            Console.WriteLine();
        }

        public static void Bulkloader(string filename)
        {
            CSVDataAdapter cd = new CSVDataAdapter(filename, false, '\t');
            using (SqlBulkCopy b = new SqlBulkCopy(CONNSTRING))
            {
                // Cleared so that Tables[0] holds only the batch just parsed and never an earlier
                // one.
                dt.Tables.Clear();
                cd.Fill(dt, "Daten");
                Console.WriteLine(DateAndTime.Now.ToString() + ": Rows I: " + dt.Tables[0].Rows.Count.ToString());
                b.DestinationTableName = tablename;
                // Must run after Fill, which creates the columns, and before WriteToServer.
                SET_COLUMNAMES(tablename);
                b.WriteToServer(dt.Tables[0]);
            }
        }
        private static void SET_COLUMNAMES(string TABLENAME)
        {
                SqlConnection cn = new SqlConnection();
                SqlDataAdapter da = new SqlDataAdapter("", cn);
                DataSet ds;
                 SqlCommand cmd = new SqlCommand();
                 ds = new DataSet();
                
                // column_id order gives the table's column positions.
                cmd.CommandText = "Select name from sys.columns where object_id = OBJECT_ID(@table) order by column_id";
                cmd.Parameters.AddWithValue("@table", TABLENAME);
                cmd.CommandType = CommandType.Text;
                cmd.Connection = cn;
                try
                {
                    cn.ConnectionString = Module1.CONNSTRING;
                    cn.Open();
                    da.SelectCommand = cmd;
                    da.Fill(ds, "Datatable1");
                    // Renaming is positional: the name of the i-th table column, in column_id
                    // order, goes to the i-th parsed column.
                    for (int i = 0; i <= (ds.Tables[0].Rows.Count - 1); ++i)
                        dt.Tables[0].Columns[i].ColumnName = Convert.ToString(ds.Tables[0].Rows[i][0]);
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    cn.Close();
                    da.Dispose();
                    cmd.Dispose();
                }
        }
    }
}
