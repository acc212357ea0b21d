/*
 * Builds a fresh company database and fills it through the data-layer row classes, strictly in key
 * order. Server and Database come from the app settings, and the two schema scripts are read from
 * the sql folder beside the executable. Each row object is built with the Module or with
 * module.GetDatabase(), inserted on one open connection, and its keys are read only after Insert,
 * so rows that depend on it copy whatever key the Insert left. Every table is printed at the end
 * through Print.
 */
using System;
using System.Configuration;
using System.Data.OleDb;
using System.IO;
using Belvara.Auftrag;
using TorroVel.Data;
using MandantData = Belvara.Auftrag.MandantData;

namespace AuftragExample
{
    /// <summary>
    /// The host's part for the order data layer: makes a company database from the schema files,
    /// writes an order with two lines, archives it, looks up its customer and prints the keys and
    /// the rows read back.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            string server = ConfigurationManager.AppSettings["Server"];
            string database = ConfigurationManager.AppSettings["Database"];
            using (var master = new OleDbConnection(server + ";Initial Catalog=master"))
            {
                master.Open();
                // Run through master so that the target database can be dropped; each run
                // therefore starts from an empty database, and any earlier data is lost.
                new OleDbCommand("DROP DATABASE IF EXISTS " + database + "; CREATE DATABASE " + database, master).ExecuteNonQuery();
            }

            // Head, Posi, HHead and HPosi take this module, while the MandantData rows take
            // module.GetDatabase().
            var module = new Module(new SqlServerDatabase());
            using (var conn = new OleDbConnection(server + ";Initial Catalog=" + database))
            {
                conn.Open();
                // MandantData.sql runs before AboNtData.sql, and each file is sent as one command,
                // so a script has to be a single batch: a GO separator line is not T-SQL and would
                // fail.
                foreach (string file in new[] { "MandantData.sql", "AboNtData.sql" })
                    new OleDbCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql", file)), conn).ExecuteNonQuery();

                // Inserted first so that the PKInfo lookup further down finds Pknr 1002.
                var customer = new MandantData.Pkdebi(module.GetDatabase()) { Pknr = 1002, Adressid = "ADR-1002", Bezeichnung = "Muster AG" };
                customer.Insert(conn);

                // Totaldok 107.70 equals the two line totals below: 2 × 10.50 = 21.00 and 1 ×
                // 86.70 = 86.70.
                var head = new Head(module) { Doknr = "RE-1001", Doktyp = "RE", Dokdat = new DateTime(2024, 3, 1), Kdnr = "1002", Firma = "Muster AG", Totaldok = 107.70m };
                head.Insert(conn);
                // The lines are built after head.Insert, so each one copies the HeadNr that Insert
                // left in head.
                var lines = new[]
                {
                    new Posi(module) { Headnr = head.Headnr, Headposnr = 1, Artnr = "A-100", Artbez = "Schraube", Anz = 2, Vp = 10.50m, Positot = 21.00m },
                    new Posi(module) { Headnr = head.Headnr, Headposnr = 2, Artnr = "A-200", Artbez = "Mutter", Anz = 1, Vp = 86.70m, Positot = 86.70m },
                };
                foreach (Posi line in lines)
                    line.Insert(conn);
                // PosiNr is printed after the inserts, so it shows whatever key each Insert
                // assigned.
                Console.WriteLine("Order:   HeadNr {0}, PosiNr {1} and {2}", head.Headnr, lines[0].Posinr, lines[1].Posinr);

                // The Hist row is inserted before HHEAD and HPOSI, because both copy its
                // HistoryNr.
                var hist = new MandantData.Hist(module.GetDatabase()) { Headnr = head.Headnr, Erstelldat = new DateTime(2024, 4, 2), Benutzer = "anna", Doktyp = "RE", Archivgrund = "bezahlt" };
                hist.Insert(conn);
                // Copies each field of the live head, so the archived head matches it apart from
                // HistoryNr.
                var hhead = new HHead(module) { Historynr = hist.Historynr, Headnr = head.Headnr, Doknr = head.Doknr, Doktyp = head.Doktyp, Dokdat = head.Dokdat, Kdnr = head.Kdnr, Firma = head.Firma, Totaldok = head.Totaldok };
                hhead.Insert(conn);
                foreach (Posi line in lines)
                {
                    // One archived line per order line, with the same HeadNr and line data under
                    // the new HistoryNr; PosiNr is read back from the archive row, not copied.
                    var hposi = new HPosi(module) { Historynr = hist.Historynr, Headnr = line.Headnr, Headposnr = line.Headposnr, Artnr = line.Artnr, Artbez = line.Artbez, Anz = line.Anz, Vp = line.Vp, Positot = line.Positot };
                    hposi.Insert(conn);
                    Console.WriteLine("Archive: HistoryNr {0}, HPOSI PosiNr {1}", hist.Historynr, hposi.Posinr);
                }

                var info = new PKInfo();
                // Looks up the customer inserted above by the same number, 1002.
                info.Load("D", 1002, conn);
                Console.WriteLine("Customer: ID {0}, PKNr {1}, AdressID {2}", info.ID, info.PKNr, info.AdressID);

                // ORDER BY keeps the output in key order from run to run.
                Print(conn, "SELECT HeadNr, DokNr, DokTyp, DokDat, Kdnr, Firma, Totaldok FROM HEAD ORDER BY HeadNr");
                Print(conn, "SELECT PosiNr, HeadNr, HeadPosNr, ArtNr, ArtBez, Anz, VP, PosiTot FROM POSI ORDER BY PosiNr");
                Print(conn, "SELECT HistoryNr, HeadNr, Benutzer, DokTyp, ArchivGrund FROM Hist ORDER BY HistoryNr");
                Print(conn, "SELECT HistoryNr, HeadNr, DokNr, Firma, Totaldok FROM HHEAD ORDER BY HistoryNr");
                Print(conn, "SELECT PosiNr, HistoryNr, HeadNr, ArtNr, Anz, PosiTot FROM HPOSI ORDER BY PosiNr");
                Print(conn, "SELECT ID, PKNr, AdressID, Bezeichnung FROM PKDebi ORDER BY ID");
            }
        }

        /// <summary>
        /// Prints the query and then one line per row as name=value pairs.
        /// </summary>
        private static void Print(OleDbConnection conn, string sql)
        {
            Console.WriteLine();
            Console.WriteLine(sql);
            using (var cmd = new OleDbCommand(sql, conn))
            using (OleDbDataReader reader = cmd.ExecuteReader())
                while (reader.Read())
                {
                    var values = new string[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                        values[i] = reader.GetName(i) + "=" + Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
                    Console.WriteLine("  " + string.Join(", ", values));
                }
        }
    }
}
