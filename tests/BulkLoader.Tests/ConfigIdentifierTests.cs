/*
 * Exercises the named ConfigIdentifier and LoadSettings queries and checks what they did with
 * direct SQL through Db. Each test calls the query under test and then reads tables back with
 * Db.Scalar. Db.Scalar opens its own connection as the schema's owning role, so the checks do not
 * pass through the code being checked. Tests that depend on existing rows first delete or add the
 * rows they need. xUnit runs the classes of the "database" collection one after another, so these
 * tests never share the tables with another test at the same time.
 */
using System;
using System.Configuration;
using Npgsql;
using Xunit;

namespace BulkLoader.Tests
{
    /// <summary>
    /// The named queries as the wizard's Summary page and Start call them, on the stand-in
    /// databases of stubs/db.
    /// </summary>
    [Collection("database")]
    public class ConfigIdentifierTests
    {
        /// <summary>
        /// Connection string under the CCCSDatabaseKey entry of the test configuration; it is
        /// passed to the queries that take a connection string argument.
        /// </summary>
        private static string Cc
        {
            get { return ConfigurationManager.ConnectionStrings["CCCSDatabaseKey"].ConnectionString; }
        }

        [Fact]
        public void InsertThenReadMaxReturnsTheNewRow()
        {
            // Two calls in a row must hand out consecutive IDs: if the first returns 12, the
            // second must return 13.
            int program = ConfigIdentifier.InsMeterProgram();
            Assert.Equal(program + 1, ConfigIdentifier.InsMeterProgram());

            // The new configuration must be the highest meter configuration ID, and the highest
            // lpsetid must own exactly three lpchannels rows.
            int configuration = ConfigIdentifier.InsertMeterConfiguration(Cc);
            Assert.Equal(configuration, ConfigIdentifier.GetMaxMeterConfigId());
            Assert.Equal(3L, Db.Scalar("bulkloader", "cc", "SELECT COUNT(*) FROM lpchannels WHERE lpsetid = " + ConfigIdentifier.GetMaxLpsetId()));
        }

        [Fact]
        public void SettingsRowsAreInsertedOnlyIntoAnEmptyTable()
        {
            int first = LoadSettings.InsertLcsBasicSetting();
            Assert.True(first > 0);
            // A second call on a table that already has a row inserts nothing and returns the
            // existing ID, as the count of 1 confirms.
            Assert.Equal(first, LoadSettings.InsertLcsBasicSetting());
            Assert.Equal(1L, Db.Scalar("bulkloader", "cc", "SELECT COUNT(*) FROM lcsbasicsetting"));

            // IDs past the 16-bit range.
            Db.Execute("bulkloader", "cc", "INSERT INTO lcsbasicsetting VALUES (40000)");
            // With a row of 40000 added, the call must return 40000, which is past the signed
            // 16-bit maximum of 32767. The finally block removes that row even when the assertion
            // fails, which leaves the single row for later tests.
            try
            {
                Assert.Equal(40000, LoadSettings.InsertLcsBasicSetting());
            }
            finally
            {
                Db.Execute("bulkloader", "cc", "DELETE FROM lcsbasicsetting WHERE lcsbasicsettingid = 40000");
            }
        }

        [Fact]
        public void SequencesMoveSoTheNextValueFollowsTheTarget()
        {
            // A sequence as stubs/db sets them up: nothing handed out yet.
            Db.Execute("bulkloader", "cc", "DROP SEQUENCE IF EXISTS test_seq; CREATE SEQUENCE test_seq MINVALUE 0 START 0; SELECT nextval('test_seq')");
            // The sequence's last value is 0, and moving it to 500 makes the next value 501.
            ConfigIdentifier.UpdateSequence(500, "TEST_SEQ", Cc, false, 0);
            Assert.Equal(501L, Db.Scalar("bulkloader", "cc", "SELECT nextval('test_seq')"));

            // A load of 40 records reserves the next 40 values.
            ConfigIdentifier.AlterSequence("TEST_SEQ", Cc, 40, true, 1);
            // After 501 was taken, reserving 40 values (502 to 541) leaves 542 as the next one.
            Assert.Equal(542L, Db.Scalar("bulkloader", "cc", "SELECT nextval('test_seq')"));

            // Aligned to the table's highest ID.
            int highest = ConfigIdentifier.InsMeterProgram() + 700;
            // The inserted ID lies 700 past the program ID just handed out. After alignment the
            // next value must be one above it, for example 1212 after 1211 was inserted.
            Db.Execute("bulkloader", "cc", "INSERT INTO meterprogram VALUES (" + highest + ", 'test')");
            ConfigIdentifier.AlterSequence("TEST_SEQ", "meterprogramid", "meterprogram", Cc, false, 0);
            Assert.Equal(highest + 1L, Db.Scalar("bulkloader", "cc", "SELECT nextval('test_seq')"));
        }

        [Fact]
        public void SpuIdRangeMustBeFreeAndFullyRecorded()
        {
            // Clears IDs 7001 to 7004 from both tables first, so rows left by earlier runs cannot
            // change the outcome.
            Db.Execute("spusim", "spusim", "DELETE FROM SPUSimulationParameters WHERE spuId BETWEEN 7001 AND 7004; DELETE FROM SPUSerialNumbers WHERE spuId BETWEEN 7001 AND 7004");
            Db.Execute("spusim", "spusim", "INSERT INTO SPUSerialNumbers VALUES (7001, 'S7001'), (7002, 'S7002'), (7003, 'S7003')");
            Assert.True(ConfigIdentifier.ValidateSpuIdRange(7001, 7003));
            // 7004 has no serial-number row, so a range that reaches it fails.
            Assert.False(ConfigIdentifier.ValidateSpuIdRange(7001, 7004));

            Db.Execute("spusim", "spusim", "INSERT INTO SPUSimulationParameters (spuSimulatorId, spuId) VALUES (97002, 7002)");
            // Once 7002 appears in the simulation parameters, the range that passed before fails,
            // so an ID already in use there is rejected.
            Assert.False(ConfigIdentifier.ValidateSpuIdRange(7001, 7003));
        }

        [Fact]
        public void ConnectionTestsReturnTheServersMessage()
        {
            // An empty string means the connection opened; with a wrong password the returned text
            // must contain the server's authentication error. The two connection strings spell the
            // password key differently, hence the two Replace patterns.
            Assert.Equal(string.Empty, ConfigIdentifier.TestConnection(Cc));
            Assert.Contains("password authentication failed", ConfigIdentifier.TestConnection(Cc.Replace("password=cc", "password=wrong")));
            string spu = ConfigurationManager.ConnectionStrings["SPUSimDatabaseKey"].ConnectionString;
            Assert.Equal(string.Empty, ConfigIdentifier.TestSqlConnection(spu));
            Assert.Contains("password authentication failed", ConfigIdentifier.TestSqlConnection(spu.Replace("Pwd=spusim", "Pwd=wrong")));
        }

        [Fact]
        public void DlmsPackageIsInsertedOnFirstCallOnly()
        {
            string dlms = ConfigurationManager.ConnectionStrings["DLMSDatabaseKey"].ConnectionString;
            // Emptying package first makes the first call the one that inserts; both calls must
            // then report packageid 1 and leave one row.
            Db.Execute("bulkloader", "dlms", "DELETE FROM package");

            var first = ConfigIdentifier.GetDLMSConfiguration(dlms);
            var second = ConfigIdentifier.GetDLMSConfiguration(dlms);

            Assert.Equal(1, Convert.ToInt32(first.Rows[0]["packageid"]));
            Assert.Equal(1, Convert.ToInt32(second.Rows[0]["packageid"]));
            Assert.Equal(1L, Db.Scalar("bulkloader", "dlms", "SELECT COUNT(*) FROM package"));
        }
    }

    /// <summary>
    /// Reads and writes the stand-in databases directly, as the role that owns the schema.
    /// </summary>
    internal static class Db
    {
        /// <summary>
        /// Opens a new connection per call, logging in with the role name as both user and
        /// password. It returns the first column of the first row, or null when no row comes back.
        /// The using blocks close the connection on return or on exception.
        /// </summary>
        public static object Scalar(string database, string role, string sql)
        {
            using (var connection = new NpgsqlConnection(string.Format("Host=127.0.0.1;Database={0};Username={1};Password={1}", database, role)))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Runs the SQL only for its side effects and drops the result; a string of several
        /// statements is sent as one command.
        /// </summary>
        public static void Execute(string database, string role, string sql)
        {
            Scalar(database, role, sql);
        }

        /// <summary>
        /// The number of rows of each table of the role's schema.
        /// </summary>
        public static System.Collections.Generic.SortedDictionary<string, long> RowCounts(string database, string role)
        {
            // SortedDictionary keeps the tables in name order, so snapshots taken before and after
            // an activity list them the same way.
            var counts = new System.Collections.Generic.SortedDictionary<string, long>();
            // Collects the names of the base tables in the role's current schema as one
            // comma-separated string, then counts each table with its own query.
            string tables = (string)Scalar(database, role, "SELECT string_agg(table_name, ',') FROM information_schema.tables WHERE table_schema = current_schema() AND table_type = 'BASE TABLE'");
            foreach (string table in tables.Split(','))
            {
                counts[table] = (long)Scalar(database, role, "SELECT COUNT(*) FROM " + table);
            }
            return counts;
        }
    }
}
