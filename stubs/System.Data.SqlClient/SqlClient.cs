// Stand-in for SQL Server's System.Data.SqlClient. Only the members that BulkLoader calls are
// here; each hands on to PostgreSQL through Npgsql. "Data Source" is the host ("." is this
// machine, "host,port" names a port), "Initial Catalog" the database, "User ID" and "Pwd" the
// role. SqlBulkCopy really writes every row, with PostgreSQL's COPY.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text;
using Npgsql;

namespace System.Data.SqlClient
{
    /// <summary>
    /// SqlConnection translates its SQL Server connection string and holds one NpgsqlConnection.
    /// SqlCommand and SqlDataAdapter build their Npgsql commands on that connection through
    /// Prepare, which copies each @-parameter under its name without the @. SqlBulkCopy opens its
    /// own SqlConnection for each WriteToServer and streams the rows as COPY text, matching columns
    /// by mapping or by the destination table's attribute order.
    /// </summary>
    public enum SqlBulkCopyOptions
    {
        Default = 0,
        KeepIdentity = 1
    }

    public class SqlConnection : IDisposable
    {
        private NpgsqlConnection connection;

        public SqlConnection()
        {
        }

        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        internal NpgsqlConnection Inner
        {
            get { return connection; }
        }

        public void Open()
        {
            // Opening a connection that is already open disposes it and reconnects, whereas
            // SqlClient throws InvalidOperationException.
            Close();
            connection = new NpgsqlConnection(ToNpgsql(ConnectionString));
            connection.Open();
        }

        public void Close()
        {
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        internal static string ToNpgsql(string sqlServerConnectionString)
        {
            var source = new DbConnectionStringBuilder { ConnectionString = sqlServerConnectionString };
            var builder = new NpgsqlConnectionStringBuilder
            {
                Database = Value(source, "initial catalog", "database"),
                Username = Value(source, "user id", "uid"),
                Password = Value(source, "password", "pwd")
            };
            string[] server = (Value(source, "data source", "server") ?? ".").Split(',');
            builder.Host = server[0] == "." || server[0] == "(local)" ? "127.0.0.1" : server[0];
            if (server.Length > 1)
            {
                builder.Port = int.Parse(server[1], CultureInfo.InvariantCulture);
            }
            return builder.ConnectionString;
        }

        private static string Value(DbConnectionStringBuilder source, params string[] keys)
        {
            foreach (string key in keys)
            {
                object value;
                if (source.TryGetValue(key, out value))
                {
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
                }
            }
            return null;
        }
    }

    public class SqlParameterCollection
    {
        private readonly List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

        public void AddWithValue(string parameterName, object value)
        {
            // A null value becomes DBNull and is sent as SQL NULL, whereas in SqlClient a
            // parameter whose value is null counts as not supplied.
            parameters.Add(new KeyValuePair<string, object>(parameterName, value ?? DBNull.Value));
        }

        internal IEnumerable<KeyValuePair<string, object>> Items
        {
            get { return parameters; }
        }
    }

    public class SqlCommand : IDisposable
    {
        public SqlCommand()
        {
            Parameters = new SqlParameterCollection();
        }

        public SqlCommand(string commandText, SqlConnection connection) : this()
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        /// <summary>
        /// CommandType is stored but never read, so StoredProcedure still runs CommandText as plain
        /// SQL rather than calling the procedure by name as SqlClient does.
        /// </summary>
        public CommandType CommandType { get; set; }

        public SqlConnection Connection { get; set; }

        public SqlParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            using (NpgsqlCommand command = Prepare())
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar()
        {
            using (NpgsqlCommand command = Prepare())
            {
                // An empty result also comes back as DBNull, whereas SqlClient returns null when
                // there is no row.
                return command.ExecuteScalar() ?? DBNull.Value;
            }
        }

        public void Dispose()
        {
        }

        internal NpgsqlCommand Prepare()
        {
            NpgsqlCommand command = new NpgsqlCommand(CommandText, Connection.Inner);
            foreach (KeyValuePair<string, object> parameter in Parameters.Items)
            {
                command.Parameters.AddWithValue(parameter.Key.TrimStart('@'), parameter.Value);
            }
            return command;
        }
    }

    public class SqlDataAdapter : IDisposable
    {
        public SqlDataAdapter(string selectCommandText, SqlConnection connection)
        {
            SelectCommand = new SqlCommand(selectCommandText, connection);
        }

        public SqlCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet, string srcTable)
        {
            DataTable table = dataSet.Tables.Contains(srcTable) ? dataSet.Tables[srcTable] : dataSet.Tables.Add(srcTable);
            using (NpgsqlCommand command = SelectCommand.Prepare())
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                int before = table.Rows.Count;
                table.Load(reader);
                return table.Rows.Count - before;
            }
        }

        public void Dispose()
        {
        }
    }

    public class SqlBulkCopyColumnMappingCollection
    {
        private readonly List<KeyValuePair<string, string>> mappings = new List<KeyValuePair<string, string>>();

        public void Add(string sourceColumn, string destinationColumn)
        {
            mappings.Add(new KeyValuePair<string, string>(sourceColumn, destinationColumn));
        }

        public void Clear()
        {
            mappings.Clear();
        }

        internal List<KeyValuePair<string, string>> Items
        {
            get { return mappings; }
        }
    }

    public class SqlBulkCopy : IDisposable
    {
        private readonly string connectionString;

        public SqlBulkCopy(string connectionString) : this(connectionString, SqlBulkCopyOptions.Default)
        {
        }

        /// <summary>
        /// copyOptions is ignored, KeepIdentity included, whereas SqlClient keeps the source
        /// identity values under KeepIdentity.
        /// </summary>
        public SqlBulkCopy(string connectionString, SqlBulkCopyOptions copyOptions)
        {
            this.connectionString = connectionString;
            ColumnMappings = new SqlBulkCopyColumnMappingCollection();
            // The timeout is stored but never applied to the COPY, whereas SqlClient ends a bulk
            // copy after this many seconds.
            BulkCopyTimeout = 30;
        }

        public string DestinationTableName { get; set; }

        public int BulkCopyTimeout { get; set; }

        public SqlBulkCopyColumnMappingCollection ColumnMappings { get; private set; }

        /// <summary>
        /// Copies every row of the table. With mappings, each source column goes to its named
        /// destination column; without, the columns are matched by position, as SQL Server does.
        /// </summary>
        public void WriteToServer(DataTable table)
        {
            if (table.Rows.Count == 0)
            {
                return;
            }
            string destination = DestinationTableName.Replace("[", "").Replace("]", "");
            using (var connection = new SqlConnection(connectionString))
            {
                connection.Open();
                var sources = new List<DataColumn>();
                var targets = new List<string>();
                if (ColumnMappings.Items.Count > 0)
                {
                    foreach (KeyValuePair<string, string> mapping in ColumnMappings.Items)
                    {
                        sources.Add(table.Columns[mapping.Key]);
                        targets.Add(mapping.Value);
                    }
                }
                else
                {
                    List<string> columns = DestinationColumns(connection.Inner, destination);
                    for (int i = 0; i < table.Columns.Count && i < columns.Count; i++)
                    {
                        sources.Add(table.Columns[i]);
                        targets.Add(columns[i]);
                    }
                }

                string copy = string.Format("COPY {0} ({1}) FROM STDIN", destination, string.Join(", ", targets));
                using (TextWriter writer = connection.Inner.BeginTextImport(copy))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        var fields = new List<string>();
                        foreach (DataColumn column in sources)
                        {
                            fields.Add(CopyText(row[column]));
                        }
                        writer.Write(string.Join("\t", fields));
                        writer.Write("\n");
                    }
                }
            }
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }

        private static List<string> DestinationColumns(NpgsqlConnection connection, string table)
        {
            var columns = new List<string>();
            using (var command = new NpgsqlCommand("SELECT attname FROM pg_attribute WHERE attrelid = to_regclass(@table) AND attnum > 0 AND NOT attisdropped ORDER BY attnum", connection))
            {
                command.Parameters.AddWithValue("table", table);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        columns.Add(reader.GetString(0));
                    }
                }
            }
            return columns;
        }

        private static string CopyText(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return @"\N";
            }
            string text;
            if (value is DateTime)
            {
                text = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
            }
            else if (value is byte[])
            {
                text = @"\x" + Convert.ToHexString((byte[])value);
            }
            else
            {
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return text.Replace(@"\", @"\\").Replace("\t", @"\t").Replace("\n", @"\n").Replace("\r", @"\r");
        }
    }
}
