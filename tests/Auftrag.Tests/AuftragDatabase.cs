/*
 * Makes a throwaway company database for the tests on a SQL Server reached through OLE DB, builds
 * it from two schema scripts, and drops it again. Through the xUnit collection fixture below, one
 * instance serves all tests of the "Auftrag" collection. They connect through Open or query rows
 * directly through Query.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using Belvara.Auftrag;
using TorroVel.Data;
using Xunit;

namespace Auftrag.Tests
{
    /// <summary>
    /// A new company database on the SQL Server stand-in (port from SQLSERVER_STANDIN_PORT), made
    /// from the schema files of 011, and dropped at the end.
    /// </summary>
    public sealed class AuftragDatabase : IDisposable
    {
        /// <summary>
        /// Without SQLSERVER_STANDIN_PORT the port 14330 is used, written after a comma in the SQL
        /// Server "host,port" form.
        /// </summary>
        private readonly string m_Server = "127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PORT") ?? "14330");
        /// <summary>
        /// The tick count makes each run's database name new, so it does not collide with a
        /// database left behind by an earlier run.
        /// </summary>
        private readonly string m_Name = "auftrag_tests_" + DateTime.UtcNow.Ticks;
        public readonly Module Module = new Module(new SqlServerDatabase());

        public AuftragDatabase()
        {
            Execute("master", "CREATE DATABASE " + m_Name);
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The scripts run in this order, each as a single command, against the new database.
            foreach (string file in new[] { "MandantData.sql", "AboNtData.sql" })
                Execute(m_Name, File.ReadAllText(Path.Combine(dir, "sql", file)));
        }

        private string ConnectionString(string database) =>
            "Provider=SQLOLEDB;Data Source=" + m_Server + ";Initial Catalog=" + database + ";User ID=sa;Password=standin;Encrypt=false";

        private void Execute(string database, string sql)
        {
            using (var conn = new OleDbConnection(ConnectionString(database)))
            {
                conn.Open();
                new OleDbCommand(sql, conn).ExecuteNonQuery();
            }
        }

        public OleDbConnection Open()
        {
            // The caller owns the open connection and must dispose it.
            var conn = new OleDbConnection(ConnectionString(m_Name));
            conn.Open();
            return conn;
        }

        /// <summary>
        /// The rows of a direct query; ? take the values in order.
        /// </summary>
        public List<object[]> Query(string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (OleDbConnection conn = Open())
            using (var cmd = new OleDbCommand(sql, conn))
            {
                // OLE DB parameters are positional: the first value fills the first ?, and so on.
                foreach (object value in values)
                    cmd.Parameters.Add(new OleDbParameter { Value = value });
                using (OleDbDataReader reader = cmd.ExecuteReader())
                    while (reader.Read())
                    {
                        // Each row is copied into its own array, because the reader is gone once
                        // the method returns.
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
            }
            return rows;
        }

        public void Dispose()
        {
            Execute("master", "DROP DATABASE " + m_Name);
        }
    }

    /// <summary>
    /// xUnit creates one AuftragDatabase for all classes marked [Collection("Auftrag")] and
    /// disposes it, dropping the database, after the last of them.
    /// </summary>
    [CollectionDefinition("Auftrag")]
    public class AuftragCollection : ICollectionFixture<AuftragDatabase> { }
}
