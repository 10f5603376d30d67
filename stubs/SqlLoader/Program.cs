// Stand-in for Oracle's SQL*Loader (SQLLDR.exe), loading into PostgreSQL through Npgsql.
// Command line: userid='user/"password"@(DESCRIPTION=...(HOST=h)(PORT=n)...(SERVICE_NAME=s))' or
// userid=user/password@host[:port]/service, then control=, data=, log= and BAD= (spaces around "="
// and double quotes around a value allowed). The control file's "APPEND INTO TABLE schema.table"
// names the target; its column list takes plain delimited fields (FIELDS TERMINATED BY),
// POSITION(a:b) fields, DATE 'mask' and CONSTANT v. Records the table refuses go to the bad file;
// the log file gets the counts. Exit code 0 when every record loaded, 2 when some were rejected, 1
// when the load could not run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlLoader
{
    /// <summary>
    /// Reads the control file for the target table, the delimiter and the column specifications,
    /// and turns each non-blank data line into a tab-separated COPY row. It streams all the rows
    /// through one COPY on a single connection. If PostgreSQL refuses that batch, it replays the
    /// rows one COPY each, so only the refused lines join the bad file, and then it writes the
    /// counts to the log.
    /// </summary>
    internal class Column
    {
        public string Name;
        public int Start;
        public int End;
        public string DateFormat;
        public string Constant;
    }

    internal static class Program
    {
        private static int Main(string[] args)
        {
            // An argument with a space was a quoted path (or key=path) on the command line: its path
            // is quoted again to stay one value.
            Dictionary<string, string> options = ParseCommandLine(string.Join(" ", args.Select(a => Regex.Replace(a, @"^(\w+\s*=\s*)?(.*\s.*)$", "$1\"$2\""))));
            // The default log name comes from the data file here, whereas SQL*Loader names its
            // default log after the control file.
            string log = options.ContainsKey("log") ? options["log"] : Path.ChangeExtension(options["data"], ".log");
            string bad = options.ContainsKey("bad") ? options["bad"] : Path.ChangeExtension(options["data"], ".bad");
            var report = new StringBuilder();
            try
            {
                string control = File.ReadAllText(options["control"]);
                // Only the table name is read, so APPEND, REPLACE and TRUNCATE all append here,
                // whereas SQL*Loader empties the table first for REPLACE and TRUNCATE.
                string table = Regex.Match(control, @"INTO\s+TABLE\s+([\w.$#]+)", RegexOptions.IgnoreCase).Groups[1].Value;
                string delimiter = Regex.Match(control, @"TERMINATED\s+BY\s+'([^']*)'", RegexOptions.IgnoreCase).Groups[1].Value;
                List<Column> columns = ParseColumns(control);
                var rows = new List<string>();
                var lines = new List<string>();
                var rejected = new List<string>();
                foreach (string line in File.ReadLines(options["data"]))
                {
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }
                    // There is no error limit: every bad record is rejected and the load goes on,
                    // while SQL*Loader stops once errors exceed its ERRORS setting, 50 by default.
                    try
                    {
                        rows.Add(ToCopyRow(line, delimiter.Length == 0 ? "," : delimiter, columns));
                        lines.Add(line);
                    }
                    catch (FormatException ex)
                    {
                        report.AppendLine("Record rejected: " + ex.Message);
                        rejected.Add(line);
                    }
                }

                string copy = string.Format("COPY {0} ({1}) FROM STDIN", table, string.Join(", ", columns.Select(c => c.Name)));
                int loaded = rows.Count;
                using (var connection = new NpgsqlConnection(ConnectionString(options["userid"])))
                {
                    connection.Open();
                    if (!TryCopy(connection, copy, rows, report))
                    {
                        report.AppendLine("Loading record by record:");
                        // One record at a time, so that only the refused ones are rejected.
                        for (int i = 0; i < rows.Count; i++)
                        {
                            if (!TryCopy(connection, copy, new List<string> { rows[i] }, report))
                            {
                                rejected.Add(lines[i]);
                                loaded--;
                            }
                        }
                    }
                }

                if (rejected.Count > 0)
                {
                    File.WriteAllLines(bad, rejected);
                }
                report.AppendLine(string.Format("Table {0}:", table));
                report.AppendLine(string.Format("  {0} Rows successfully loaded.", loaded));
                report.AppendLine(string.Format("  {0} Rows not loaded due to data errors.", rejected.Count));
                File.WriteAllText(log, report.ToString());
                Console.WriteLine(report.ToString());
                return rejected.Count == 0 ? 0 : 2;
            }
            catch (Exception ex)
            {
                report.AppendLine("SQL*Loader stand-in: " + ex.Message);
                File.WriteAllText(log, report.ToString());
                Console.Error.WriteLine(report.ToString());
                return 1;
            }
        }

        private static Dictionary<string, string> ParseCommandLine(string commandLine)
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match match in Regex.Matches(commandLine, @"(\w+)\s*=\s*('[^']*'|""[^""]*""|\S+)"))
            {
                if (!options.ContainsKey(match.Groups[1].Value))
                {
                    options[match.Groups[1].Value] = match.Groups[2].Value.Trim('\'', '"');
                }
            }
            return options;
        }

        /// <summary>
        /// user/password@connect, where connect is an Oracle DESCRIPTION or host[:port]/service.
        /// </summary>
        private static string ConnectionString(string userid)
        {
            Match login = Regex.Match(userid, @"^([^/]+)/(.*?)@(.+)$");
            string connect = login.Groups[3].Value;
            var builder = new NpgsqlConnectionStringBuilder
            {
                Username = login.Groups[1].Value.Trim('"'),
                Password = login.Groups[2].Value.Trim('"')
            };
            if (connect.StartsWith("("))
            {
                builder.Host = Regex.Match(connect, @"\(HOST\s*=\s*([^)]+)\)", RegexOptions.IgnoreCase).Groups[1].Value;
                builder.Port = int.Parse(Regex.Match(connect, @"\(PORT\s*=\s*(\d+)\)", RegexOptions.IgnoreCase).Groups[1].Value);
                builder.Database = Regex.Match(connect, @"\(SERVICE_NAME\s*=\s*([^)]+)\)", RegexOptions.IgnoreCase).Groups[1].Value;
            }
            else
            {
                Match easy = Regex.Match(connect.TrimStart('/'), @"^([^:/]+)(?::(\d+))?/(.+)$");
                builder.Host = easy.Groups[1].Value;
                if (easy.Groups[2].Success)
                {
                    builder.Port = int.Parse(easy.Groups[2].Value);
                }
                builder.Database = easy.Groups[3].Value;
            }
            return builder.ConnectionString;
        }

        private static List<Column> ParseColumns(string control)
        {
            int open = control.IndexOf('(', Regex.Match(control, @"TRAILING\s+NULLCOLS|TERMINATED\s+BY\s+'[^']*'", RegexOptions.IgnoreCase).Index);
            string list = control.Substring(open + 1, control.LastIndexOf(')') - open - 1);
            var columns = new List<Column>();
            foreach (string spec in SplitTopLevel(list))
            {
                string text = spec.Trim();
                if (text.Length == 0)
                {
                    continue;
                }
                var column = new Column { Name = Regex.Match(text, @"^[\w$#]+").Value };
                Match position = Regex.Match(text, @"POSITION\s*\(\s*(\d+)\s*:\s*(\d+)\s*\)", RegexOptions.IgnoreCase);
                if (position.Success)
                {
                    column.Start = int.Parse(position.Groups[1].Value);
                    column.End = int.Parse(position.Groups[2].Value);
                }
                Match date = Regex.Match(text, @"DATE\s*'([^']*)'", RegexOptions.IgnoreCase);
                if (date.Success)
                {
                    column.DateFormat = NetDateFormat(date.Groups[1].Value);
                }
                Match constant = Regex.Match(text, @"CONSTANT\s+('[^']*'|""[^""]*""|\S+)", RegexOptions.IgnoreCase);
                if (constant.Success)
                {
                    column.Constant = constant.Groups[1].Value.Trim('\'', '"');
                }
                columns.Add(column);
            }
            return columns;
        }

        private static IEnumerable<string> SplitTopLevel(string list)
        {
            int depth = 0;
            bool quoted = false;
            var current = new StringBuilder();
            foreach (char c in list)
            {
                if (c == '\'')
                {
                    quoted = !quoted;
                }
                else if (!quoted && c == '(')
                {
                    depth++;
                }
                else if (!quoted && c == ')')
                {
                    depth--;
                }
                if (c == ',' && depth == 0 && !quoted)
                {
                    yield return current.ToString();
                    current.Clear();
                }
                else
                {
                    current.Append(c);
                }
            }
            yield return current.ToString();
        }

        /// <summary>
        /// Oracle date mask to a .NET parse format that, like Oracle, also takes values without
        /// leading zeros: 'MM/DD/YYYY HH24:MI' becomes "M/d/yyyy H:m".
        /// </summary>
        private static string NetDateFormat(string mask)
        {
            // Only these tokens are translated, so masks with tokens that Oracle accepts, such as
            // MON, YY or RR, reach ParseExact with those letters untranslated.
            return Regex.Replace(mask, "YYYY|HH24|HH|MI|SS|DD|MM|AM|PM", m =>
            {
                switch (m.Value.ToUpperInvariant())
                {
                    case "YYYY": return "yyyy";
                    case "HH24": return "H";
                    case "HH": return "h";
                    case "MI": return "m";
                    case "SS": return "s";
                    case "DD": return "d";
                    case "AM":
                    case "PM": return "tt";
                    default: return "M";
                }
            }, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// One record as a line of PostgreSQL's COPY text format. Missing trailing fields and empty
        /// fields are null, as with TRAILING NULLCOLS.
        /// </summary>
        private static string ToCopyRow(string line, string delimiter, List<Column> columns)
        {
            string[] fields = line.Split(new[] { delimiter }, StringSplitOptions.None);
            int next = 0;
            var values = new List<string>();
            foreach (Column column in columns)
            {
                string value;
                if (column.Constant != null)
                {
                    value = column.Constant;
                }
                else if (column.Start > 0)
                {
                    value = column.Start <= line.Length ? line.Substring(column.Start - 1, Math.Min(column.End, line.Length) - column.Start + 1) : null;
                }
                else
                {
                    value = next < fields.Length ? fields[next] : null;
                    next++;
                }
                value = value == null ? null : value.Trim();
                if (string.IsNullOrEmpty(value))
                {
                    values.Add(@"\N");
                    continue;
                }
                if (column.DateFormat != null)
                {
                    value = DateTime.ParseExact(value, column.DateFormat, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                values.Add(value.Replace(@"\", @"\\").Replace("\t", @"\t"));
            }
            return string.Join("\t", values);
        }

        private static bool TryCopy(NpgsqlConnection connection, string copy, List<string> rows, StringBuilder report)
        {
            try
            {
                using (TextWriter writer = connection.BeginTextImport(copy))
                {
                    foreach (string row in rows)
                    {
                        writer.Write(row);
                        writer.Write("\n");
                    }
                }
                return true;
            }
            catch (PostgresException ex)
            {
                report.AppendLine("Record rejected: " + ex.MessageText);
                return false;
            }
        }
    }
}
