// Stand-in for ODP.NET's Oracle.DataAccess.Client, which no package registry serves. Only the
// members that BulkLoader calls are here; each hands on to PostgreSQL through Npgsql. The Oracle
// connection string names the PostgreSQL server (HOST, PORT), the database (SERVICE_NAME) and the
// role (user id, password). The SQL runs as written, except for the two forms PostgreSQL cannot
// run: "seq.NEXTVAL" becomes "nextval('seq')", "NOCACHE" becomes "CACHE 1", and the subquery of
// "MERGE INTO t USING (SELECT ...) ON (...)" gets the alias that PostgreSQL requires.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    public enum OracleDbType
    {
        Blob,
        Int16,
        Int32,
        TimeStamp,
        Varchar2
    }

    public class OracleConnection : IDisposable
    {
        private NpgsqlConnection connection;

        public OracleConnection(string connectionString)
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

        public OracleCommand CreateCommand()
        {
            return new OracleCommand(null, this);
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// "user id=u;password=p;data source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST=h)(PORT=n))(CONNECT_DATA=(SERVICE_NAME=s)))"
        /// becomes the Npgsql connection string of database s on h:n as role u.
        /// </summary>
        internal static string ToNpgsql(string oracleConnectionString)
        {
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = Find(oracleConnectionString, @"\(HOST\s*=\s*([^)]+)\)"),
                Port = int.Parse(Find(oracleConnectionString, @"\(PORT\s*=\s*(\d+)\)")),
                Database = Find(oracleConnectionString, @"\(SERVICE_NAME\s*=\s*([^)]+)\)"),
                Username = Find(oracleConnectionString, @"user id\s*=\s*([^;]+)"),
                Password = Find(oracleConnectionString, @"password\s*=\s*([^;]*)")
            };
            return builder.ConnectionString;
        }

        private static string Find(string text, string pattern)
        {
            Match match = Regex.Match(text, pattern, RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                throw new ArgumentException("The connection string has no value for " + pattern);
            }
            return match.Groups[1].Value.Trim();
        }
    }

    public class OracleParameter
    {
        public OracleParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }
    }

    public class OracleParameterCollection
    {
        private readonly List<OracleParameter> parameters = new List<OracleParameter>();

        public OracleParameter Add(OracleParameter parameter)
        {
            parameters.Add(parameter);
            return parameter;
        }

        /// <summary>
        /// This stub ignores dbType and direction and binds every parameter as input with an
        /// inferred type. ODP.NET applies the given type and direction.
        /// </summary>
        public OracleParameter Add(string parameterName, OracleDbType dbType, object value, ParameterDirection direction)
        {
            return Add(new OracleParameter(parameterName, value));
        }

        public void Clear()
        {
            parameters.Clear();
        }

        internal IEnumerable<OracleParameter> Items
        {
            get { return parameters; }
        }
    }

    public class OracleCommand : IDisposable
    {
        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
            Parameters = new OracleParameterCollection();
        }

        public string CommandText { get; set; }

        public OracleConnection Connection { get; set; }

        public OracleParameterCollection Parameters { get; private set; }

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
                // When the query returns no row, this stub gives DBNull. ODP.NET's ExecuteScalar
                // returns null in that case.
                return command.ExecuteScalar() ?? DBNull.Value;
            }
        }

        public void Dispose()
        {
        }

        private NpgsqlCommand Prepare()
        {
            NpgsqlCommand command = new NpgsqlCommand(Rewrite(CommandText), Connection.Inner);
            foreach (OracleParameter parameter in Parameters.Items)
            {
                // This stub matches parameters to the SQL by name. ODP.NET binds them by position
                // unless BindByName is set.
                command.Parameters.AddWithValue(parameter.ParameterName, parameter.Value ?? DBNull.Value);
            }
            return command;
        }

        internal static string Rewrite(string sql)
        {
            sql = Regex.Replace(sql, @"\b([A-Za-z_][A-Za-z0-9_$#]*)\.NEXTVAL\b", "nextval('$1')", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"(\bMERGE\s+INTO\b[\s\S]*?\bUSING\s*\([\s\S]*\))(\s*ON\s*\()", "$1 merge_source$2", RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"\bNOCACHE\b", "CACHE 1", RegexOptions.IgnoreCase);
        }
    }
}
