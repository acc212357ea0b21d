/*
 * Integration tests that run SQL through System.Data.SqlClient against a SQL Server compatible
 * server on the local machine and check results, types, transactions, error numbers and
 * identities. The Database field creates the database and its two tables on first use, and every
 * test opens its own connection through Open. Rows are never deleted between tests, so each test
 * uses its own KtoId values (1020, 2000, 300x, 4000, 500x, 600x), because KtoId has a unique
 * index. The identity and stored procedure checks also depend on the database having been newly
 * created for this run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using SqlDbManagement;
using Xunit;

namespace SqlServerStandIn.Tests
{
    // Talks to the SQL Server stand-in (started by stubs/SqlServer/setup.sh) through Mono's
    // System.Data.SqlClient, as the product code does.
    public class StandInTests
    {
        /// <summary>
        /// The port comes from SQLSERVER_STANDIN_PORT, with 14330 as the fallback. The trailing ';'
        /// lets callers append "Initial Catalog=...".
        /// </summary>
        private static readonly string Server = "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PORT") ?? "14330") + ";User ID=sa;Password=standin;";

        /// <summary>
        /// Lazy runs the drop and create only once, on the first access of Value, and every later
        /// test gets the same connection string.
        /// </summary>
        private static readonly Lazy<string> Database = new Lazy<string>(() =>
        {
            // The connection goes to master because the test database may not exist yet. DROP ...
            // IF EXISTS clears one left over from an earlier run.
            using (var c = new SqlConnection(Server + "Initial Catalog=master"))
            {
                c.Open();
                new SqlCommand("DROP DATABASE IF EXISTS StandInTests; CREATE DATABASE StandInTests", c).ExecuteNonQuery();
            }
            using (var c = new SqlConnection(Server + "Initial Catalog=StandInTests"))
            {
                c.Open();
                // There is one column for each type the round trip test checks. Aktiv is NOT NULL
                // DEFAULT (0), so rows inserted without it read back false. The unique index makes
                // a second insert of the same KtoId fail.
                new SqlCommand(@"
CREATE TABLE [dbo].[Konto] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY CLUSTERED,
    [KtoId] nvarchar(13) NOT NULL,
    Bezeichnung nvarchar(max) NULL, Kurz varchar(10) NULL, Saldo money NULL, Kurs decimal(12,6) NULL,
    Anzahl bigint NULL, Stufe smallint NULL, Code tinyint NULL, Aktiv bit NOT NULL DEFAULT (0),
    Faktor float NULL, Anteil real NULL, Datum datetime NULL, Tag date NULL, Guid uniqueidentifier NULL, Daten varbinary(max) NULL
) ON [PRIMARY]
CREATE UNIQUE INDEX IX_Konto_KtoId ON Konto (KtoId)
CREATE TABLE HilfsTabs (ID int IDENTITY(1,1) PRIMARY KEY)", c).ExecuteNonQuery();
            }
            return Server + "Initial Catalog=StandInTests";
        });

        /// <summary>
        /// The caller owns the returned open connection and disposes it.
        /// </summary>
        private static SqlConnection Open()
        {
            var c = new SqlConnection(Database.Value);
            c.Open();
            return c;
        }

        /// <summary>
        /// SCOPE_IDENTITY() returns a numeric value, so Convert.ToInt32 is used rather than a cast.
        /// While a transaction is open on the connection, SqlClient requires each command to carry
        /// that transaction, which is why tx is passed through.
        /// </summary>
        private static int Insert(SqlConnection c, string ktoId, bool aktiv, SqlTransaction tx = null)
        {
            var cmd = new SqlCommand("INSERT INTO Konto (KtoId, Aktiv) VALUES (@k, @a) SELECT SCOPE_IDENTITY()", c, tx);
            cmd.Parameters.AddWithValue("@k", ktoId);
            cmd.Parameters.AddWithValue("@a", aktiv);
            return Convert.ToInt32(cmd.ExecuteScalar());
        }

        [Fact]
        public void ParametersOfEachTypeRoundTrip()
        {
            var guid = Guid.NewGuid();
            // 9000 characters is more than an nvarchar(n) parameter can hold (4000), so the value
            // must travel as nvarchar(max).
            string text = new string('ä', 9000);
            using (var c = Open())
            {
                var ins = new SqlCommand(@"INSERT INTO Konto (KtoId, Bezeichnung, Kurz, Saldo, Kurs, Anzahl, Stufe, Code, Aktiv, Faktor, Anteil, Datum, Tag, Guid, Daten)
                    VALUES (@k, @b, @kurz, @s, @kurs, @n, @st, @code, @a, @f, @ant, @d, @tag, @g, @daten)", c);
                ins.Parameters.AddWithValue("@k", "1020");
                // A size of -1 declares the parameter as nvarchar(max).
                ins.Parameters.Add("@b", SqlDbType.NVarChar, -1).Value = text;
                ins.Parameters.Add("@kurz", SqlDbType.VarChar, 10).Value = "Bank";
                ins.Parameters.Add("@s", SqlDbType.Money).Value = -1234.5m;
                ins.Parameters.AddWithValue("@kurs", 1.082345m);
                // 5000000000 is larger than int.MaxValue, so AddWithValue infers bigint.
                ins.Parameters.AddWithValue("@n", 5000000000L);
                ins.Parameters.AddWithValue("@st", (short)-3);
                ins.Parameters.AddWithValue("@code", (byte)200);
                ins.Parameters.AddWithValue("@a", true);
                ins.Parameters.AddWithValue("@f", 0.125);
                ins.Parameters.AddWithValue("@ant", 2.5f);
                ins.Parameters.AddWithValue("@d", new DateTime(2024, 12, 31, 23, 59, 58));
                // The Date type keeps only the day, which is why the time-free DateTime is
                // compared at column 12.
                ins.Parameters.Add("@tag", SqlDbType.Date).Value = new DateTime(2025, 1, 2);
                ins.Parameters.AddWithValue("@g", guid);
                ins.Parameters.AddWithValue("@daten", new byte[] { 1, 2, 255 });
                Assert.Equal(1, ins.ExecuteNonQuery());

                // The second row sends typed DBNull values and leaves Aktiv out, so the reads
                // below should see NULLs and the default false.
                var nulls = new SqlCommand("INSERT INTO Konto (KtoId, Bezeichnung, Saldo, Datum, Guid) VALUES (@k, @b, @s, @d, @g)", c);
                nulls.Parameters.AddWithValue("@k", "1021");
                nulls.Parameters.Add("@b", SqlDbType.NVarChar, 40).Value = DBNull.Value;
                nulls.Parameters.Add("@s", SqlDbType.Money).Value = DBNull.Value;
                nulls.Parameters.Add("@d", SqlDbType.DateTime).Value = DBNull.Value;
                nulls.Parameters.Add("@g", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
                Assert.Equal(1, nulls.ExecuteNonQuery());

                var sel = new SqlCommand("SELECT KtoId, Bezeichnung, Kurz, Saldo, Kurs, Anzahl, Stufe, Code, Aktiv, Faktor, Anteil, Datum, Tag, Guid, Daten FROM Konto WHERE KtoId = @k", c);
                sel.Parameters.AddWithValue("@k", "1020");
                using (var r = sel.ExecuteReader())
                {
                    Assert.True(r.Read());
                    Assert.Equal("1020", r.GetString(0));
                    Assert.Equal(text, r.GetString(1));
                    Assert.Equal("Bank", r.GetString(2));
                    Assert.Equal(-1234.5m, r.GetDecimal(3));
                    Assert.Equal(1.082345m, r.GetDecimal(4));
                    Assert.Equal(5000000000L, r.GetInt64(5));
                    Assert.Equal((short)-3, r.GetInt16(6));
                    Assert.Equal((short)200, r.GetInt16(7));
                    Assert.True(r.GetBoolean(8));
                    Assert.Equal(0.125, r.GetDouble(9));
                    Assert.Equal(2.5f, r.GetFloat(10));
                    Assert.Equal(new DateTime(2024, 12, 31, 23, 59, 58), r.GetDateTime(11));
                    Assert.Equal(new DateTime(2025, 1, 2), r.GetDateTime(12));
                    Assert.Equal(guid, r.GetGuid(13));
                    Assert.Equal(new byte[] { 1, 2, 255 }, (byte[])r[14]);
                    Assert.False(r.Read());
                }
                // The same command is reused with only the parameter value changed.
                sel.Parameters["@k"].Value = "1021";
                using (var r = sel.ExecuteReader())
                {
                    Assert.True(r.Read());
                    Assert.True(r.IsDBNull(1) && r.IsDBNull(3) && r.IsDBNull(11) && r.IsDBNull(13));
                    Assert.False(r.GetBoolean(8));
                }
            }
        }

        [Fact]
        public void DataAdapterFillsEachResultSetWithTheColumnNamesOfTheSql()
        {
            using (var c = Open())
            {
                Insert(c, "2000", true);
                var ds = new DataSet();
                // The three statements in one batch become three tables in the DataSet. Each
                // column is named as written in the SQL: the alias "KontoNr", and "ktoid" in lower
                // case instead of the table's "KtoId".
                new SqlDataAdapter("SELECT KtoId AS KontoNr, Aktiv FROM Konto WHERE KtoId = '2000'; SELECT COUNT(*) AS Anzahl FROM Konto; SELECT ktoid FROM Konto", c).Fill(ds);
                Assert.Equal(3, ds.Tables.Count);
                Assert.Equal("ktoid", ds.Tables[2].Columns[0].ColumnName);
                Assert.Equal(new[] { "KontoNr", "Aktiv" }, ds.Tables[0].Columns.Cast<DataColumn>().Select(col => col.ColumnName));
                Assert.Equal(typeof(bool), ds.Tables[0].Columns["Aktiv"].DataType);
                Assert.Equal("2000", ds.Tables[0].Rows[0]["KontoNr"]);
                // COUNT(*) comes back as an int, not a long. The test checks only the type,
                // because the count depends on rows left by other tests.
                Assert.IsType<int>(ds.Tables[1].Rows[0]["Anzahl"]);
            }
        }

        [Fact]
        public void RolledBackWorkIsGoneCommittedWorkStaysAndAFailedStatementKeepsTheTransaction()
        {
            using (var c = Open())
            {
                // The rolled-back insert of 3000 must vanish. In the second transaction the
                // duplicate 3001 fails, yet the transaction stays usable, so 3002 and the first
                // 3001 are both committed.
                var tx = c.BeginTransaction();
                Insert(c, "3000", false, tx);
                tx.Rollback();
                tx = c.BeginTransaction();
                Insert(c, "3001", false, tx);
                Assert.Throws<SqlException>(() => Insert(c, "3001", false, tx));
                Insert(c, "3002", false, tx);
                tx.Commit();
                var cmd = new SqlCommand("SELECT KtoId FROM Konto WHERE KtoId LIKE '300%' ORDER BY KtoId", c);
                var found = new List<string>();
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) found.Add(r.GetString(0));
                Assert.Equal(new[] { "3001", "3002" }, found);
            }
        }

        [Fact]
        public void FaultsComeBackAsSqlExceptionsWithSqlServerNumbers()
        {
            using (var c = Open())
            {
                // A misspelled keyword, a missing table, a duplicate key and an unknown catalog
                // must each raise SqlException carrying the asserted SQL Server error number.
                Assert.Equal(102, Assert.Throws<SqlException>(() => new SqlCommand("SELEC KtoId FROM Konto", c).ExecuteNonQuery()).Number);
                Assert.Equal(208, Assert.Throws<SqlException>(() => new SqlCommand("SELECT * FROM Fehlt", c).ExecuteNonQuery()).Number);
                Insert(c, "4000", false);
                Assert.Equal(2627, Assert.Throws<SqlException>(() => Insert(c, "4000", false)).Number);
                // The failed duplicate insert must leave exactly one row for 4000.
                Assert.Equal(1L, Convert.ToInt64(new SqlCommand("SELECT COUNT(*) FROM Konto WHERE KtoId = '4000'", c).ExecuteScalar()));
            }
            // This connection is opened on its own, outside the using block, because Open itself
            // is expected to throw.
            var unknown = new SqlConnection(Server + "Initial Catalog=Fehlt;ConnectRetryCount=0");
            Assert.Equal(4060, Assert.Throws<SqlException>(() => unknown.Open()).Number);
        }

        [Fact]
        public void TSqlIsNullBitComparisonsTopStringConcatenationAndCaseInsensitiveComparison()
        {
            using (var c = Open())
            {
                Insert(c, "5001", true);
                Insert(c, "5002", false);
                new SqlCommand("UPDATE Konto SET Bezeichnung = 'Kasse' WHERE KtoId = '5001'", c).ExecuteNonQuery();
                // For 5002, Bezeichnung is NULL and isnull turns it into '', so Text is " 5002".
                // Aktiv <> 1 excludes 5001. No other KtoId written by these tests contains "500",
                // so TOP 1 returns exactly that one row.
                var cmd = new SqlCommand(@"SELECT TOP 1 isnull(Bezeichnung, '') + ' ' + KtoId AS Text, isnull(Aktiv, 0) AS Aktiv
                    FROM Konto WHERE KtoId LIKE '%' + @k + '%' AND Aktiv <> 1 ORDER BY KtoId", c);
                cmd.Parameters.AddWithValue("@k", "500");
                using (var r = cmd.ExecuteReader())
                {
                    Assert.True(r.Read());
                    Assert.Equal(" 5002", r["Text"]);
                    Assert.False((bool)r["Aktiv"]);
                    Assert.False(r.Read());
                }
                // ExecuteScalar returns a boxed int, which must equal the int 1. The second query
                // needs 'KASSE' = 'Kasse' and LIKE 'kas%' to match, which holds only under
                // case-insensitive comparison.
                Assert.Equal(1, new SqlCommand("SELECT COUNT(*) FROM Konto WHERE Aktiv = 1 AND KtoId LIKE '500%'", c).ExecuteScalar());
                Assert.Equal(1, new SqlCommand("SELECT COUNT(*) FROM Konto WHERE Bezeichnung = 'KASSE' AND Bezeichnung LIKE 'kas%'", c).ExecuteScalar());
            }
        }

        [Fact]
        public void IdentityIsReadBackAfterTheInsert()
        {
            using (var c = Open())
            {
                // With no other insert in between, @@IDENTITY and IDENT_CURRENT must both report
                // the next identity, first + 1.
                int first = Insert(c, "6001", false);
                var cmd = new SqlCommand("INSERT INTO Konto (KtoId) VALUES ('6002')", c);
                cmd.ExecuteNonQuery();
                cmd.CommandText = "SELECT @@IDENTITY";
                Assert.Equal(first + 1, Convert.ToInt32(cmd.ExecuteScalar()));
                cmd.CommandText = "SELECT IDENT_CURRENT('Konto')";
                Assert.Equal(first + 1, Convert.ToInt32(cmd.ExecuteScalar()));
                // The OLE DB layer of the order records sends an insert without columns.
                cmd.CommandText = "INSERT INTO HilfsTabs () VALUES ()";
                // HilfsTabs has only its identity column and is used only here, so in the fresh
                // database the empty insert creates ID 1 and the next one, with no spaces before
                // the parentheses, returns 2.
                Assert.Equal(1, cmd.ExecuteNonQuery());
                cmd.CommandText = "INSERT INTO HilfsTabs() VALUES() SELECT @@IDENTITY";
                Assert.Equal(2, Convert.ToInt32(cmd.ExecuteScalar()));
            }
        }

        [Fact]
        public void GetStoredProcedureListListsTheProceduresOfTheDatabase()
        {
            // CREATE PROCEDURE must be the only statement in its batch, so it is sent as a command
            // of its own. The connection is closed before GetStoredProcedureList opens its own
            // connection.
            using (var c = Open())
                new SqlCommand("CREATE PROCEDURE [dbo].[KontenListe] AS\nSELECT KtoId FROM Konto", c).ExecuteNonQuery();
            var list = ServerExtensions.GetStoredProcedureList(Database.Value);
            // The fresh database has only this procedure, so the list is exactly one (schema,
            // name) pair.
            Assert.Equal(new[] { new KeyValuePair<string, string>("dbo", "KontenListe") }, list);
        }
    }
}
