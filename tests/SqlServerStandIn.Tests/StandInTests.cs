using System;
using System.Data;
using System.Data.SqlClient;
using Xunit;

namespace SqlServerStandIn.Tests
{
    // Runs against the SQL Server stand-in started by stubs/SqlServer/setup.sh.
    public class StandInTests
    {
        private static readonly string Server = "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PORT") ?? "14330") + ";User ID=sa;Password=standin;";
        private static readonly Lazy<string> Database = new Lazy<string>(() =>
        {
            using (var c = new SqlConnection(Server + "Initial Catalog=master"))
            {
                c.Open();
                new SqlCommand("DROP DATABASE IF EXISTS StandInTests; CREATE DATABASE StandInTests", c).ExecuteNonQuery();
            }
            return Server + "Initial Catalog=StandInTests";
        });

        private static SqlConnection Open()
        {
            var c = new SqlConnection(Database.Value);
            c.Open();
            return c;
        }

        [Fact]
        public void Smoke()
        {
            using (var c = Open())
            {
                new SqlCommand("CREATE TABLE [dbo].[Smoke] ([ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY, [Name] nvarchar(50) NULL, Aktiv bit NOT NULL DEFAULT 0, Betrag money NULL, Datum datetime NULL)", c).ExecuteNonQuery();
                var ins = new SqlCommand("INSERT INTO Smoke (Name, Aktiv, Betrag, Datum) VALUES (@n, @a, @b, @d) SELECT SCOPE_IDENTITY()", c);
                ins.Parameters.AddWithValue("@n", "Müller");
                ins.Parameters.AddWithValue("@a", true);
                ins.Parameters.AddWithValue("@b", 12.5m);
                ins.Parameters.AddWithValue("@d", new DateTime(2024, 3, 1, 10, 20, 30));
                Assert.Equal(1m, ins.ExecuteScalar());
                var dt = new DataTable();
                new SqlDataAdapter("SELECT TOP 1 ID, Name, isnull(Aktiv, 0) AS Aktiv, Betrag, Datum FROM Smoke WHERE Aktiv = 1", c).Fill(dt);
                Assert.Equal("Müller", dt.Rows[0]["Name"]);
                Assert.Equal(true, dt.Rows[0]["Aktiv"]);
                Assert.Equal(12.5m, dt.Rows[0]["Betrag"]);
                Assert.Equal(new DateTime(2024, 3, 1, 10, 20, 30), dt.Rows[0]["Datum"]);
                Assert.Equal("Name", dt.Columns[1].ColumnName);
            }
        }
    }
}
