/*
 * Checks the debtor and creditor reports of the shared demo mandate. Each report runs through the
 * fixture's Run, which yields one dictionary per data row keyed by the asked codes. The tests
 * compare those values with sums and counts read straight from the mandate's tables through Summe.
 * All tests share one fixture instance through the "Demo mandate" collection, so they read the
 * same database. The options a test passes are applied after Run's defaults and override them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

namespace ReportingPart2.Tests
{
    /// <summary>The debtor/creditor reports on the demo mandate, through the report factory as the host runs them.</summary>
    [Collection("Demo mandate")]
    public class DebiKrediTests
    {
        /// <summary>
        /// Report codes as strings for Run; a code becomes a row key only when the data store
        /// handles it for that row.
        /// </summary>
        private const string OPID = "400", OPBetrag = "407", RechnungenTotal = "100", RechnungenAnzahl = "101", PKID = "300", Saldo = "78";
        private readonly DemoMandantFixture demo;

        public DebiKrediTests(DemoMandantFixture demo)
        {
            this.demo = demo;
        }

        /// <summary>
        /// Engine writes decimals with the invariant culture, so reading them back uses it too.
        /// </summary>
        private static decimal Zahl(string text)
        {
            return decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        private static bool Hat(Dictionary<string, string> row, string code)
        {
            // A code whose ProcessData succeeded but sent no value is stored as an empty string,
            // so ContainsKey alone would also match rows that carry nothing for it.
            return row.ContainsKey(code) && row[code].Length > 0;
        }

        [Fact]
        public void FakturaJournalListsEachInvoiceWithItsAmountAndRecapsTheirTotal()
        {
            var rows = demo.Run("FakturaJournal", null, OPID, OPBetrag, RechnungenTotal, RechnungenAnzahl);

            // An invoice may appear on several rows; grouping by its id keeps one entry per
            // invoice, with the amount from its first row.
            var posten = rows.Where(row => Hat(row, OPID)).GroupBy(row => row[OPID]).ToDictionary(g => g.Key, g => Zahl(g.First()[OPBetrag]));
            Assert.Equal(demo.Summe("select m_Betrag from OffenerPostenDebitor where m_OpId = 'R-1002'"), posten["R-1002"]);
            // Single fails unless exactly one row carries the recap total.
            var recap = rows.Single(row => Hat(row, RechnungenTotal));
            Assert.Equal(demo.Summe("select sum(m_Betrag) from OffenerPostenDebitor where m_Betrag > 0"), Zahl(recap[RechnungenTotal]));
            Assert.Equal(demo.Summe("select count(*) from OffenerPostenDebitor where m_Betrag > 0"), Zahl(recap[RechnungenAnzahl]));
        }

        [Fact]
        public void PKAuszugEndsEachAccountWithItsOpenBalance()
        {
            var rows = demo.Run("PKAuszug", null, PKID, Saldo);

            // GroupBy keeps the rows' order within each account, so Last picks the balance sent on
            // the account's final row.
            var saldoJePK = rows.Where(row => Hat(row, Saldo)).GroupBy(row => row[PKID]).ToDictionary(g => g.Key, g => Zahl(g.Last()[Saldo]));
            Assert.Equal(demo.Summe("select sum(m_Saldo) from OffenerPostenDebitor where m_PkKey = 1001"), saldoJePK["1001"]);
            Assert.Equal(demo.Summe("select sum(m_Saldo) from OffenerPostenDebitor where m_PkKey = 1003"), saldoJePK["1003"]);
        }

        [Fact]
        public void PKAuszugMarksTheFirstRowOfEveryAccountButTheFirstOfTheRun()
        {
            const string ErsteZeileDesKontos = "85", ErsteZeileAusserAmAnfang = "86";
            var rows = demo.Run("PKAuszug", null, PKID, ErsteZeileDesKontos, ErsteZeileAusserAmAnfang);

            // Collects the indices of rows on which the first-row code was handled at all, empty
            // or not.
            var ersteZeilen = Enumerable.Range(0, rows.Count).Where(i => rows[i].ContainsKey(ErsteZeileDesKontos)).ToList();
            Assert.True(ersteZeilen.Count > 1 && ersteZeilen[0] == 0);
            // The second code must appear on exactly those rows but the run's first: first rows at
            // 0, 4 and 9 expect the second code at 4 and 9 only.
            Assert.Equal(ersteZeilen.Skip(1), Enumerable.Range(0, rows.Count).Where(i => rows[i].ContainsKey(ErsteZeileAusserAmAnfang)));
        }

        [Fact]
        public void PKSaldoKeepsAnAccountWhosePostingsAllLieBeforeThePeriod()
        {
            const string Saldo = "304:1";
            // Built like Run's own period start, local time converted to UTC, so ZeitraumVon moves
            // to 1 December of the fiscal year and earlier postings fall before the period.
            var dezember = new DateTime(demo.JahresEnde.Year, 12, 1, 0, 0, 0, DateTimeKind.Local).ToUniversalTime();
            var rows = demo.Run("PKSaldo", new Dictionary<string, object> { { "ZeitraumVon", dezember } }, PKID, Saldo);

            var muster = rows.Single(row => Hat(row, PKID) && row[PKID] == "1001");
            // The account's value must still be its full open balance, the sum over all its items.
            Assert.Equal(demo.Summe("select sum(m_Saldo) from OffenerPostenDebitor where m_PkKey = 1001"), Zahl(muster[Saldo]));
        }

        [Fact]
        public void PKAdressGivesTheAddressStreetAndPlace()
        {
            const string Zusatz = "600:3", Strasse = "600:5", Ort = "600:6";
            var muster = demo.Run("PKAdress", null, PKID, Zusatz, Strasse, Ort).Single(row => row[PKID] == "1001");

            // The empty first value accepts a handled code that sent nothing as well as an empty
            // string.
            Assert.Equal(new[] { "", "Bahnhofstrasse 1", "8001 Zuerich" }, new[] { muster[Zusatz], muster[Strasse], muster[Ort] });
        }

        [Fact]
        public void BetreibungslisteListsTheItemsFromTheAskedDunningLevelWithTheirTotal()
        {
            const string Total = "100";
            var rows = demo.Run("Betreibungsliste", new Dictionary<string, object> { { "Anzeige", 1 } }, OPID, Total);

            // Distinct and OrderBy make the check independent of how many rows each item spans and
            // of their order.
            Assert.Equal(new[] { "R-1002", "R-1003" }, rows.Where(row => Hat(row, OPID)).Select(row => row[OPID]).Distinct().OrderBy(id => id));
            // m_MtId >= 1 pairs with the asked level Anzeige = 1.
            Assert.Equal(demo.Summe("select sum(m_Saldo) from OffenerPostenDebitor where m_MtId >= 1"), Zahl(rows.First(row => Hat(row, Total))[Total]));
        }

        [Fact]
        public void ZahlungsverhaltenAveragesTheDaysFromInvoiceToPaymentOverTheWindowNotYetDueItemsAsZero()
        {
            const string Dauer = "1002:2";
            // The expected "10" in the assertion is the average of the two items: (20 + 0) / 2 =
            // 10.
            var rows = demo.Run("Zahlungsverhalten", new Dictionary<string, object> { { "ZeitraumTrendberechnung", 365 } }, PKID, Dauer);

            // Muster AG: R-1000 invoiced on 5 January (voucher 6), paid on 25 January (voucher 7): 20 days;
            // R-1001 still open and due only in 2027: 0 days.
            Assert.Contains(rows, row => Hat(row, PKID) && row[PKID] == "1001" && Hat(row, Dauer) && row[Dauer] == "10");
        }

        [Fact]
        public void ADebtorRangeWithoutOpenItemsGivesNoData()
        {
            // Overriding PKIDVon and PKIDBis with 5000 to 5999 selects an account range without
            // open items.
            var rows = demo.Run("PKAuszug", new Dictionary<string, object> { { "PKIDVon", 5000 }, { "PKIDBis", 5999 } }, PKID);

            // Run gives null when no report is created or it collects no data, so both null and
            // rows without an account id count as no data.
            Assert.True(rows == null || rows.All(row => !Hat(row, PKID)));
        }
    }
}
