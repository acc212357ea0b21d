/*
 * Exercises the Belvara.Auftrag record classes against the shared test database. Each test opens
 * its own connection and inserts through the classes, which fill generated keys such as Headnr,
 * Posinr, Historynr or Id into the object. It then checks the stored rows with parameterized
 * queries or reads them back through the classes. All tests share one database and its rows, so
 * each uses document numbers and keys of its own. Later inserts use the keys that earlier ones
 * produced, so the order of steps inside a test matters.
 */
using System;
using System.Data.OleDb;
using System.Linq;
using Belvara.Auftrag;
using Belvara.Auftrag.AboNtData;
using Xunit;
using MandantData = Belvara.Auftrag.MandantData;

namespace Auftrag.Tests
{
    /// <summary>
    /// Binds the class to the one shared AuftragDatabase, which xUnit passes to the constructor.
    /// </summary>
    [Collection("Auftrag")]
    public class AuftragTests
    {
        private readonly AuftragDatabase m_Db;

        public AuftragTests(AuftragDatabase db)
        {
            m_Db = db;
        }

        /// <summary>
        /// Takes IHead so that the same values fill a Head, a VHead or an HHead.
        /// </summary>
        private static void FillHead(IHead head, string doknr)
        {
            head.Doknr = doknr;
            head.Doktyp = "RE";
            head.Dokdat = new DateTime(2024, 3, 1);
            head.Firma = "Muster AG";
            // 107.7 equals the two lines of the first test: 2 × 10.5 + 1 × 86.7 = 21.0 + 86.7.
            head.Totaldok = 107.7m;
            head.Checked = true;
        }

        private static Posi NewPosi(Module module, int headnr, string artnr, decimal anz, decimal vp)
        {
            // Positot is computed here, not by Posi; for example, 2 × 10.5m gives 21.0m.
            return new Posi(module) { Headnr = headnr, Artnr = artnr, Anz = anz, Vp = vp, Positot = anz * vp };
        }

        [Fact]
        public void SalesDocument_WritesHeaderAndLines_WithKeysReadBack()
        {
            using (OleDbConnection conn = m_Db.Open())
            {
                var head = new Head(m_Db.Module);
                FillHead(head, "RE-1001");
                head.Insert(conn);
                // head.Headnr is only known after head.Insert, so the lines must be created after
                // it.
                Posi first = NewPosi(m_Db.Module, head.Headnr, "A-1", 2, 10.5m);
                Posi second = NewPosi(m_Db.Module, head.Headnr, "A-2", 1, 86.7m);
                first.Insert(conn);
                second.Insert(conn);

                Assert.True(head.Headnr > 0);
                Assert.NotEqual(first.Posinr, second.Posinr);
                var row = m_Db.Query("SELECT DokNr, Firma, Totaldok, Checked FROM HEAD WHERE HeadNr = ?", head.Headnr).Single();
                // Assert.Equal compares element by element with Equals, so Totaldok must come back
                // as the double 107.7 and Checked as the bool true; the decimal 107.7m would not
                // be equal.
                Assert.Equal(new object[] { "RE-1001", "Muster AG", 107.7, true }, row);
                var lines = m_Db.Query("SELECT PosiNr, ArtNr, PosiTot FROM POSI WHERE HeadNr = ? ORDER BY PosiNr", head.Headnr);
                // Convert.ToInt32 evens out whatever numeric type the provider gives for PosiNr,
                // so it compares with the int Posinr.
                Assert.Equal(new[] { first.Posinr, second.Posinr }, lines.Select(l => Convert.ToInt32(l[0])));
                Assert.Equal(new object[] { "A-1", "A-2" }, lines.Select(l => l[1]));
            }
        }

        [Fact]
        public void SalesDocument_InVTables_StaysOutOfHead()
        {
            using (OleDbConnection conn = m_Db.Open())
            {
                var head = new VHead(m_Db.Module);
                FillHead(head, "OF-2001");
                head.Insert(conn);
                // The MandantData record classes take the database object from
                // Module.GetDatabase(), not the module.
                var posi = new MandantData.Vposi(m_Db.Module.GetDatabase()) { Headnr = head.Headnr, Artnr = "V-1", Anz = 3 };
                posi.Insert(conn);

                Assert.Equal("OF-2001", m_Db.Query("SELECT DokNr FROM VHEAD WHERE HeadNr = ?", head.Headnr).Single()[0]);
                Assert.Equal("V-1", m_Db.Query("SELECT ArtNr FROM VPOSI WHERE PosiNr = ?", posi.Posinr).Single()[0]);
                // An offer written through VHead must leave no row in HEAD under its number.
                Assert.Empty(m_Db.Query("SELECT HeadNr FROM HEAD WHERE DokNr = ?", "OF-2001"));
            }
        }

        [Fact]
        public void Archive_WritesLogRowAndHistoryCopies()
        {
            using (OleDbConnection conn = m_Db.Open())
            {
                var head = new Head(m_Db.Module);
                FillHead(head, "RE-3001");
                head.Insert(conn);
                var hist = new MandantData.Hist(m_Db.Module.GetDatabase())
                    { Headnr = head.Headnr, Erstelldat = new DateTime(2024, 4, 2), Benutzer = "anna", Doktyp = "RE", Archivgrund = "bezahlt" };
                // Inserting hist produces Historynr, which both history copies below carry, so it
                // has to come first.
                hist.Insert(conn);
                var hhead = new HHead(m_Db.Module) { Historynr = hist.Historynr, Headnr = head.Headnr };
                FillHead(hhead, "RE-3001");
                hhead.Insert(conn);
                var hposi = new HPosi(m_Db.Module) { Historynr = hist.Historynr, Headnr = head.Headnr, Artnr = "A-1", Anz = 2 };
                hposi.Insert(conn);

                Assert.Equal(new object[] { head.Headnr, "anna", "bezahlt" },
                    m_Db.Query("SELECT HeadNr, Benutzer, ArchivGrund FROM Hist WHERE HistoryNr = ?", hist.Historynr).Single());
                Assert.Equal(new object[] { hist.Historynr, "RE-3001" },
                    m_Db.Query("SELECT HistoryNr, DokNr FROM HHEAD WHERE HeadNr = ?", head.Headnr).Single());
                Assert.Equal(new object[] { hist.Historynr, "A-1" },
                    m_Db.Query("SELECT HistoryNr, ArtNr FROM HPOSI WHERE PosiNr = ?", hposi.Posinr).Single());
            }
        }

        [Fact]
        public void PKInfo_Load_ReadsSupplierForL_CustomerOtherwise_AndKeepsValuesWhenNotFound()
        {
            using (OleDbConnection conn = m_Db.Open())
            {
                var debi = new MandantData.Pkdebi(m_Db.Module.GetDatabase()) { Pknr = 5001, Adressid = "D-5001" };
                debi.Insert(conn);
                var kredi = new MandantData.Pkkredi(m_Db.Module.GetDatabase()) { Pknr = 5001, Adressid = "K-5001" };
                kredi.Insert(conn);
                var info = new PKInfo();

                // " l ", with spaces and in lower case, is expected to pick the supplier record
                // (Pkkredi), so Load must trim and ignore case. "D" picks the customer record,
                // even with the same Pknr 5001.
                info.Load(" l ", 5001, conn);
                Assert.Equal(new object[] { kredi.Id, 5001, "K-5001" }, new object[] { info.ID, info.PKNr, info.AdressID });
                info.Load("D", 5001, conn);
                Assert.Equal(new object[] { debi.Id, 5001, "D-5001" }, new object[] { info.ID, info.PKNr, info.AdressID });
                // With no record for 9999, the values of the previous load must remain.
                info.Load("D", 9999, conn);
                Assert.Equal("D-5001", info.AdressID);
            }
        }

        [Fact]
        public void Dokumente_UpdateText_RenamesOnlyThatDocument()
        {
            // Both inserts run as one batch through Query, which then returns no rows.
            m_Db.Query("INSERT INTO Dokumente (Bezeichnung) VALUES (?); INSERT INTO Dokumente (Bezeichnung) VALUES (?)", "Brief", "Offerte");
            // Ordering by ID makes ids[0] the lower ID, which is "Brief" unless a rerun left older
            // rows with these names in a reused database.
            var ids = m_Db.Query("SELECT ID FROM Dokumente WHERE Bezeichnung IN (?, ?) ORDER BY ID", "Brief", "Offerte").Select(r => Convert.ToInt32(r[0])).ToArray();
            using (OleDbConnection conn = m_Db.Open())
                new Dokumente(m_Db.Module).UpdateText(conn, ids[0], "Mahnung");

            Assert.Equal(new object[] { "Mahnung", "Offerte" },
                m_Db.Query("SELECT Bezeichnung FROM Dokumente WHERE ID IN (?, ?) ORDER BY ID", ids[0], ids[1]).Select(r => r[0]));
        }

        [Fact]
        public void FldDef_Insert_RegistersTheDefinition()
        {
            using (OleDbConnection conn = m_Db.Open())
                new FldDef(m_Db.Module).Insert(conn, "Artikel", "Farbe", "LISTE", "rot;gruen");

            Assert.Equal(new object[] { "LISTE", "rot;gruen" },
                m_Db.Query("SELECT DefTyp, Definition FROM FldDef WHERE Tabelle = ? AND Feld = ?", "Artikel", "Farbe").Single());
        }

        [Fact]
        public void PriceBrowser_ReadsInKeyOrder_AndByKey()
        {
            using (OleDbConnection conn = m_Db.Open())
            {
                // The keys go in out of order, and each price is the article number / 10, so (7,
                // 30) gets 3m.
                foreach (var key in new[] { (7, 30), (6, 20), (7, 10) })
                    new MandantData.Preisliste_artikel(m_Db.Module.GetDatabase()) { Pl_id = key.Item1, Autom_artikelnr = key.Item2, Pl_vp1 = key.Item2 / 10m }.Insert(conn);
                var browser = new Preisliste_artikel(m_Db.Module);

                // Open without a key reads every row in key order (Pl_id, then Autom_artikelnr):
                // (6, 20), (7, 10), (7, 30).
                browser.Open(conn);
                var all = new System.Collections.Generic.List<(int, int, decimal)>();
                while (browser.Read())
                    all.Add((browser.m_Data.Pl_id, browser.m_Data.Autom_artikelnr, browser.m_Data.Pl_vp1));
                // The same browser is reopened, filtered to Pl_id 7, after the first read ran to
                // its end; this yields 10 and 30.
                browser.Open(conn, 7);
                var ofSeven = new System.Collections.Generic.List<int>();
                while (browser.Read())
                    ofSeven.Add(browser.m_Data.Autom_artikelnr);
                browser.Close();

                Assert.Equal(new[] { (6, 20, 2m), (7, 10, 1m), (7, 30, 3m) }, all);
                Assert.Equal(new[] { 10, 30 }, ofSeven);
            }
        }

        [Fact]
        public void Record_InsertedAndReadBack_KeepsKeyAndValues()
        {
            using (OleDbConnection conn = m_Db.Open())
            {
                var vertreter = new MandantData.Vertreter(m_Db.Module.GetDatabase())
                    { Name = "Keller", Kürzel = "KE", Provision = 2.5m, Gebdatum = new DateTime(1980, 5, 17) };
                vertreter.Insert(conn);
                var read = new MandantData.Vertreter(m_Db.Module.GetDatabase());
                using (var cmd = new OleDbCommand("SELECT * FROM Vertreter WHERE ID = ?", conn))
                {
                    cmd.Parameters.Add(new OleDbParameter { Value = vertreter.Id });
                    // The row is read by raw SQL and only ReadData fills the object, so this
                    // checks the mapping of each column back to its field.
                    using (OleDbDataReader reader = cmd.ExecuteReader())
                    {
                        Assert.True(reader.Read());
                        read.ReadData(reader);
                    }
                }

                Assert.True(vertreter.Id > 0);
                Assert.Equal((vertreter.Id, "Keller", "KE", 2.5m, new DateTime(1980, 5, 17)), (read.Id, read.Name, read.Kürzel, read.Provision, read.Gebdatum));
            }
        }

        [Fact]
        public void NullStringsAndOldDates_AreStoredAsNull_AndReadBackEmpty()
        {
            using (OleDbConnection conn = m_Db.Open())
            {
                // Firma is left null, and 1800-12-31 is an old date that the test expects to be
                // stored as NULL.
                var head = new MandantData.Head(m_Db.Module.GetDatabase()) { Doknr = "RE-4001", Dokdat = new DateTime(1800, 12, 31) };
                head.Insert(conn);
                var read = new MandantData.Head(m_Db.Module.GetDatabase());
                using (var cmd = new OleDbCommand("SELECT * FROM HEAD WHERE HeadNr = ?", conn))
                {
                    cmd.Parameters.Add(new OleDbParameter { Value = head.Headnr });
                    using (OleDbDataReader reader = cmd.ExecuteReader())
                    {
                        // The result of Read is not checked here; the query by the new HeadNr is
                        // expected to find the row.
                        reader.Read();
                        read.ReadData(reader);
                    }
                }

                Assert.Equal(new object[] { DBNull.Value, DBNull.Value },
                    m_Db.Query("SELECT Firma, DokDat FROM HEAD WHERE HeadNr = ?", head.Headnr).Single());
                // A NULL column is expected to read back as null for strings, DateTime.MinValue
                // for dates and 0 for Totaldok, which was never set.
                Assert.Equal(("RE-4001", null, DateTime.MinValue, 0m), (read.Doknr, read.Firma, read.Dokdat, read.Totaldok));
            }
        }

        [Fact]
        public void NewNumber_FromAutoid_IsFreshEachTime()
        {
            using (OleDbConnection conn = m_Db.Open())
            {
                var autoid = new MandantData.Autoid(m_Db.Module.GetDatabase());
                // The same object is inserted twice; each Insert must store a new number in
                // _Autoid.
                autoid.Insert(conn);
                int first = autoid._Autoid;
                autoid.Insert(conn);

                // This only checks that the second number is higher, not that it is exactly the
                // next one.
                Assert.True(autoid._Autoid > first);
            }
        }

        [Fact]
        public void NewNumber_FromHilfstabs_IsFreshEachTime()
        {
            using (OleDbConnection conn = m_Db.Open())
            {
                var hilfstabs = new MandantData.Hilfstabs(m_Db.Module.GetDatabase());
                hilfstabs.Insert(conn);
                int first = hilfstabs.Id;
                hilfstabs.Insert(conn);

                Assert.True(hilfstabs.Id > first);
            }
        }

        [Fact]
        public void SubscriptionRun_IsBookedUnderItsRunNumber()
        {
            using (OleDbConnection conn = m_Db.Open())
            {
                var lauf = new Abo_produktionslauf(m_Db.Module.GetDatabase()) { Datum = new DateTime(2024, 6, 30), Uzeichen = "AB", Abotyp = "J" };
                // Insert fills Auto_laufnr, which the commission row below refers to.
                lauf.Insert(conn);
                new Abo_provlauf(m_Db.Module.GetDatabase()) { Auto_laufnr = lauf.Auto_laufnr, Abonr = "ABO-1", Neuwert = 120, Altwert = 100, Menge = 1 }.Insert(conn);
                new Abo_resultat(m_Db.Module.GetDatabase())
                    { Abonr = "ABO-1", Begin = new DateTime(2024, 1, 1), Kdnr = "K-1", Abc_kunde = "A" }.Insert(conn);

                Assert.True(lauf.Auto_laufnr > 0);
                // NeuWert is expected back as the double 120.0, not the int 120 that was set.
                Assert.Equal(new object[] { "ABO-1", 120.0 },
                    m_Db.Query("SELECT AboNr, NeuWert FROM Abo_Provlauf WHERE Auto_LaufNr = ?", lauf.Auto_laufnr).Single());
                Assert.Equal(new object[] { new DateTime(2024, 1, 1), "A" },
                    m_Db.Query("SELECT [Begin], [ABC-Kunde] FROM Abo_Resultat WHERE AboNr = ?", "ABO-1").Single());
            }
        }
    }
}
