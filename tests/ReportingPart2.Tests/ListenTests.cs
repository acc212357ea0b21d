/*
 * Runs the open-item and turnover lists of the shared demo mandate through the fixture's Run. Each
 * item's amounts are checked against OffenerPostenDebitor or OffenerPostenKreditor, read with
 * direct SQL. Rows are grouped by the item id because one item may span several rows. The due-date
 * bands are computed from today's date, while the turnover periods use fixed 2026 dates.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

namespace ReportingPart2.Tests
{
    /// <summary>The open-item and turnover lists on the demo mandate, their given T-SQL through the SQL Server stand-in.</summary>
    [Collection("Demo mandate")]
    public class ListenTests
    {
        private const string OPID = "400", PKID = "300";
        private readonly DemoMandantFixture demo;

        public ListenTests(DemoMandantFixture demo)
        {
            this.demo = demo;
        }

        /// <summary>
        /// Parses values as Engine writes them, with the invariant culture.
        /// </summary>
        private static decimal Zahl(string text)
        {
            return decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void OPListeListsTheOpenItemsOutsidePaymentRunsWithTheirTotal()
        {
            const string Total = "100", OffenerBetrag = "412";
            // OPDateBis at the fiscal year end takes in items up to that day.
            var rows = demo.Run("OPListe", new Dictionary<string, object> { { "OPDateBis", demo.JahresEnde } }, OPID, OffenerBetrag, Total);

            var posten = rows.Where(row => row.ContainsKey(OPID)).GroupBy(row => row[OPID]).ToDictionary(g => g.Key, g => Zahl(g.First()[OffenerBetrag]));
            // The expected count takes items with a non-zero balance and m_LaufNr = 0, so items
            // carrying a payment-run number must be left out.
            Assert.Equal(demo.Summe("select count(*) from OffenerPostenDebitor where m_Saldo <> 0 and m_LaufNr = 0"), posten.Count);
            Assert.Equal(demo.Summe("select m_Saldo from OffenerPostenDebitor where m_OpId = 'R-1003'"), posten["R-1003"]);
            // The total row must equal the sum of the per-item open amounts just collected, not a
            // separate database figure.
            Assert.Equal(posten.Values.Sum(), Zahl(rows.First(row => row.ContainsKey(Total))[Total]));
        }

        [Fact]
        public void OPListeNachFaelligkeitPutsEachItemIntoTheBandOfItsDueDate()
        {
            var heute = System.DateTime.Today;
            // Five boundaries around today: 60 and 30 days back, today, and 30 and 60 days ahead.
            // Today itself is not passed as an option; the expected bands use it as the middle
            // border.
            var grenzen = new[] { heute.AddDays(-60), heute.AddDays(-30), heute, heute.AddDays(30), heute.AddDays(60) };
            // Six band codes, "108:0" to "108:5", one for each interval the five boundaries make.
            var baender = Enumerable.Range(0, 6).Select(band => "108:" + band).ToArray();
            var rows = demo.Run("OPListeNachFaelligkeit", new Dictionary<string, object>
            {
                { "OPDateBis", demo.JahresEnde }, { "PastFirstCheckDate", grenzen[0] }, { "PastSecondCheckDate", grenzen[1] },
                { "InFirstCheckDate", grenzen[3] }, { "InSecondCheckDate", grenzen[4] },
            }, new[] { OPID }.Concat(baender).ToArray());

            // One row per item, the first on which its id appears.
            var alle = rows.Where(row => row.ContainsKey(OPID)).GroupBy(row => row[OPID]).Select(g => g.First()).ToList();
            Assert.Equal(demo.Summe("select count(*) from OffenerPostenDebitor where m_Saldo <> 0 and m_LaufNr = 0"), alle.Count);
            foreach (var posten in alle)
            {
                var faellig = (System.DateTime)demo.Wert("select m_Faellig from OffenerPostenDebitor where m_OpId = '" + posten[OPID] + "'");
                // Bands: before the first past date, up to the second, up to today, up to the first and second future dates, later.
                int erwartet = faellig < grenzen[0] ? 0 : faellig <= grenzen[1] ? 1 : faellig <= grenzen[2] ? 2 : faellig <= grenzen[3] ? 3 : faellig <= grenzen[4] ? 4 : 5;
                // Exactly the expected band must carry a non-empty value, and no other band.
                Assert.Equal(new[] { baender[erwartet] }, baender.Where(band => posten.ContainsKey(band) && posten[band].Length > 0));
                // The value in that band must be the item's open balance.
                Assert.Equal(demo.Summe("select m_Saldo from OffenerPostenDebitor where m_OpId = '" + posten[OPID] + "'"), Zahl(posten[baender[erwartet]]));
            }
        }

        [Fact]
        public void OPListenWithTheCutOffDateShowTheOpenAmountOfAReceivableAndOfAPayable()
        {
            // With the cut-off at the year end no booking lies after it: each item's amount by date is its open amount.
            foreach (var liste in new[] { new[] { "OPListe", "412:1" }, new[] { "OPListeNachFaelligkeit", "412:1" }, new[] { "OPListeNachPK", "407:2" } })
            {
                // Each list runs with UseStichDatum and is checked on the code named beside it,
                // "412:1" or "407:2".
                var rows = demo.Run(liste[0], new Dictionary<string, object> { { "OPDateBis", demo.JahresEnde }, { "UseStichDatum", true } }, OPID, liste[1]);
                Assert.Equal(demo.Summe("select m_Saldo from OffenerPostenDebitor where m_OpId = 'R-1003'"), Zahl(rows.First(row => row.ContainsKey(OPID) && row[OPID] == "R-1003")[liste[1]]));
            }
            // The creditor run overrides Nebenbuch with 2 and sets IsKredi and
            // MitOPInZahlungslauf; E-2001 is then expected and compared with
            // OffenerPostenKreditor.
            var kreditoren = demo.Run("OPListeNachFaelligkeit", new Dictionary<string, object>
            {
                { "OPDateBis", demo.JahresEnde }, { "UseStichDatum", true }, { "IsKredi", true }, { "Nebenbuch", 2 }, { "MitOPInZahlungslauf", true },
            }, OPID, "412:1");
            Assert.Equal(demo.Summe("select m_Saldo from OffenerPostenKreditor where m_OpId = 'E-2001'"), Zahl(kreditoren.First(row => row.ContainsKey(OPID) && row[OPID] == "E-2001")["412:1"]));
        }


        [Fact]
        public void UmsatzlistenSumTheRevenueOfEachDebtorsInvoicesPerPeriod()
        {
            // "310:0" is checked against the first period, "310:4" against the invoice revenue of
            // all periods.
            const string Umsatz = "310:0", Jahr = "310:4";
            // Four periods: January, February, March, and April up to the fiscal year end.
            var rows = demo.Run("Umsatzlisten", new Dictionary<string, object>
            {
                { "DatumPeriode1Von", new System.DateTime(2026, 1, 1) }, { "DatumPeriode1Bis", new System.DateTime(2026, 1, 31) },
                { "DatumPeriode2Von", new System.DateTime(2026, 2, 1) }, { "DatumPeriode2Bis", new System.DateTime(2026, 2, 28) },
                { "DatumPeriode3Von", new System.DateTime(2026, 3, 1) }, { "DatumPeriode3Bis", new System.DateTime(2026, 3, 31) },
                { "DatumPeriode4Von", new System.DateTime(2026, 4, 1) }, { "DatumPeriode4Bis", demo.JahresEnde },
            }, PKID, Umsatz, Jahr);

            var muster = rows.Single(row => row[PKID] == "1001");
            // Joins the first booking of each of account 1001's invoices to the other bookings of
            // the same voucher, keeping booking type 0 on accounts of type 2 or 3.
            const string Erloese = " from Buchung op inner join Buchung b on b.beleg = op.beleg inner join Konto k on k.m_KtoId = b.konto"
                + " where op.PkKey = 1001 and op.firstBOP = 1 and b.firstBOP <> 1 and b.buchtype = 0 and k.ktype in (2, 3)";
            // Credit amounts count positive and debit amounts negative; the date filter keeps only
            // January, the first period.
            Assert.Equal(demo.Summe("select sum(case when b.fhaben = 1 then b.amount else -b.amount end)" + Erloese + " and b.[date] < '2026-02-01'"), Zahl(muster[Umsatz]));
            // Without the date filter the sum spans every period, which the year value must match.
            Assert.Equal(demo.Summe("select sum(case when b.fhaben = 1 then b.amount else -b.amount end)" + Erloese), Zahl(muster[Jahr]));
        }

        [Fact]
        public void ZahlungsverhaltenAveragesTheDunningLevelsOfTheAccountsItems()
        {
            const string Mahnstufe = "1002:5";
            // With the window at 365 days, the per-account average dunning level is read from
            // "1002:5".
            var rows = demo.Run("Zahlungsverhalten", new Dictionary<string, object> { { "ZeitraumTrendberechnung", 365 } }, PKID, Mahnstufe);

            // Account 1003 holds one item, R-1003.
            Assert.Equal(demo.Summe("select m_MtId from OffenerPostenDebitor where m_OpId = 'R-1003'").ToString("N1"), rows.First(row => row[PKID] == "1003")[Mahnstufe]);
        }
    }
}
