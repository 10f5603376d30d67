using System.Data;
using System.IO;

namespace Bulkloader
{
    /// <summary>
    /// Reads a delimited text file into a DataSet: one row per line and one text column per field.
    /// With hasHeader the first line names the columns; otherwise they are Column1, Column2, ...
    /// </summary>
    public class CSVDataAdapter
    {
        private readonly string fileName;
        private readonly bool hasHeader;
        private readonly char separator;

        public CSVDataAdapter(string fileName, bool hasHeader, char separator)
        {
            this.fileName = fileName;
            this.hasHeader = hasHeader;
            this.separator = separator;
        }

        /// <summary>
        /// Adds the table to the data set and returns the number of rows read.
        /// </summary>
        public int Fill(DataSet dataSet, string tableName)
        {
            DataTable table = dataSet.Tables.Add(tableName);
            using (StreamReader reader = new StreamReader(fileName, true))
            {
                string line;
                bool first = true;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0)
                    {
                        continue;
                    }
                    string[] fields = line.Split(separator);
                    for (int i = table.Columns.Count; i < fields.Length; i++)
                    {
                        table.Columns.Add(first && hasHeader ? fields[i] : "Column" + (i + 1));
                    }
                    if (!(first && hasHeader))
                    {
                        table.Rows.Add(fields);
                    }
                    first = false;
                }
            }
            return table.Rows.Count;
        }
    }
}
