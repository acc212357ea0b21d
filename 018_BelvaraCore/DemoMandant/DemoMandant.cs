using System;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;

namespace Belvara.DemoMandant
{
    /// <summary>
    /// Creates the demo mandate Demo AG: one database per fiscal year (DEMOAG2025, DEMOAG2026)
    /// from the schema sql/Mandant.sql and the data sql/DemoMandant&lt;Year&gt;.sql, and the mandate
    /// folders &lt;root&gt;/DemoAG&lt;Year&gt; with their Mandant.config pointing at the database server.
    /// </summary>
    public static class DemoMandant
    {
        public static readonly int[] Jahre = { 2025, 2026 };

        /// <summary>The database server of the SQL Server stand-in on this machine (port from SQLSERVER_STANDIN_PORT).</summary>
        public static string StandardDataSource
        {
            get { return "127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PORT") ?? "14330"); }
        }

        /// <summary>Creates both years and returns the folder of the current year (2026); the databases are named &lt;prefix&gt;&lt;Year&gt;.</summary>
        public static string Create(string rootFolder, string dataSource, string datenbankPrefix = "DEMOAG")
        {
            string sqlFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql");
            string ordner = null;
            foreach (var jahr in Jahre)
            {
                string datenbank = datenbankPrefix + jahr;
                using (var master = Open(dataSource, "master"))
                {
                    new SqlCommand("DROP DATABASE IF EXISTS " + datenbank + "; CREATE DATABASE " + datenbank, master).ExecuteNonQuery();
                }
                using (var connection = Open(dataSource, datenbank))
                {
                    RunScript(connection, Path.Combine(sqlFolder, "Mandant.sql"));
                    RunScript(connection, Path.Combine(sqlFolder, "DemoMandant" + jahr + ".sql"));
                    if (ordner != null)
                    {
                        var command = new SqlCommand("INSERT INTO Einstellung (m_Section, m_Key, m_Value) VALUES ('Aktueller_Mandant', 'VorjahresMandantVerzeichnis', @Ordner)", connection);
                        command.Parameters.AddWithValue("@Ordner", ordner);
                        command.ExecuteNonQuery();
                    }
                }
                ordner = Path.Combine(rootFolder, "DemoAG" + jahr);
                Directory.CreateDirectory(ordner);
                File.WriteAllLines(Path.Combine(ordner, "Mandant.config"), new[]
                {
                    "# Demo AG, fiscal year " + jahr,
                    "MandantName=Demo AG",
                    "DataSource=" + dataSource,
                    "Database=" + datenbank,
                    "UserID=sa",
                    "Password=standin",
                    "FiscalYear=" + jahr,
                    "SharedDataTables=false",
                });
            }
            return ordner;
        }

        private static SqlConnection Open(string dataSource, string database)
        {
            var connection = new SqlConnection(new SqlConnectionStringBuilder { DataSource = dataSource, InitialCatalog = database, UserID = "sa", Password = "standin" }.ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>Runs a T-SQL script, split at lines that hold only GO.</summary>
        private static void RunScript(SqlConnection connection, string file)
        {
            foreach (var teil in Regex.Split(File.ReadAllText(file), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (teil.Trim().Length > 0)
                {
                    new SqlCommand(teil, connection).ExecuteNonQuery();
                }
            }
        }
    }

    public static class Program
    {
        /// <summary>CreateDemoMandant &lt;rootFolder&gt; [dataSource]</summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: CreateDemoMandant <rootFolder> [dataSource]");
                return 2;
            }
            string ordner = DemoMandant.Create(Path.GetFullPath(args[0]), args.Length > 1 ? args[1] : DemoMandant.StandardDataSource);
            Console.WriteLine("Demo mandate created: " + ordner);
            return 0;
        }
    }
}
