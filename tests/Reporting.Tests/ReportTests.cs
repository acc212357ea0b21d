/*
 * Runs the demo mandate's reports through the shared DemoMandantFixture and checks their rows
 * against sums queried straight from the Konto, Buchung and BudgetEintrag tables. Each test asks
 * Run for a report by name, with an optional option dictionary and the column keys it wants. Rows
 * come back as string-keyed dictionaries, and Zahl parses their amounts. The fixture is shared by
 * every test of the class, so a test that changes the database, as the secret-account test does,
 * puts the old value back in a finally block.
 */
using Belvara.DAL.Database;
using Belvara.DAL.DbAccess;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ReportingPart2.Tests;
using Xunit;

namespace Reporting.Tests
{
    /// <summary>The ledger, chart-of-accounts and booking-list reports on the demo mandate, through the report factory as the host runs them.</summary>
    public class ReportTests : IClassFixture<DemoMandantFixture>
    {
        /// <summary>
        /// Report columns are addressed by these numeric keys; the constants only give them
        /// readable names, and other tests below declare their own for other columns.
        /// </summary>
        private const string KontoID = "50", BuchungBetragSoll = "62", BuchungBetragHaben = "63", KontoStartSaldo = "66", KontoSollTotal = "67", KontoHabenTotal = "68";
        private readonly DemoMandantFixture demo;

        public ReportTests(DemoMandantFixture demo)
        {
            this.demo = demo;
        }

        /// <summary>
        /// Parses with the invariant culture, so the point in a value such as "1826.70" reads as
        /// the decimal separator whatever culture the test thread has.
        /// </summary>
        private static decimal Zahl(string text)
        {
            return decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void KontoblattTotalsAndOpeningBalanceAgreeWithTheBookings()
        {
            // Only the listed columns are asked for; an account's opening balance is its
            // m_Vortrag, and its totals are sums of its bookings split by fhaben (1 for credit, 0
            // for debit).
            var rows = demo.Run("Kontoblatt", null, KontoID, KontoStartSaldo, KontoSollTotal, KontoHabenTotal);

            // Last takes the final row the report gives for the account, and the assertions read
            // its balance and totals from that row.
            var bank = rows.Last(row => row[KontoID] == "1020");
            Assert.Equal(demo.Summe("select m_Vortrag from Konto where m_KtoId = '1020'"), Zahl(bank[KontoStartSaldo]));
            Assert.Equal(demo.Summe("select sum(amount) from Buchung where konto = '1020' and fhaben = 1"), Zahl(bank[KontoHabenTotal]));
            var debitoren = rows.Last(row => row[KontoID] == "1100");
            Assert.Equal(demo.Summe("select sum(amount) from Buchung where konto = '1100' and fhaben = 0"), Zahl(debitoren[KontoSollTotal]));
        }

        [Fact]
        public void AnAccountRangeWithoutBookingsGivesNoData()
        {
            // No bookings fall in 8000 to 8999, so the report still runs but yields an empty list,
            // unlike an unknown report name, which yields null.
            Assert.Empty(demo.Run("Kontoblatt", new Dictionary<string, object> { { "KontoVon", "8000" }, { "KontoBis", "8999" } }, KontoID));
        }

        [Fact]
        public void AnUnknownReportNameGivesNoReport()
        {
            Assert.Null(demo.Run("Kassabuch", null, KontoID));
        }

        [Fact]
        public void ValutaAusgleichslisteLeavesOutASecretForeignCurrencyAccountWhenSecretAccountsAreNotAsked()
        {
            var ohneGeheime = new Dictionary<string, object> { { "MitGeheimSaldoKontiKST", false } };
            // Null from Run is turned into an empty list, so the lambda answers false rather than
            // throwing.
            System.Func<IDictionary<string, object>, bool> zeigtBankEur = optionen =>
                (demo.Run("ValutaAusgleichsliste", optionen, KontoID) ?? new List<Dictionary<string, string>>()).Any(row => row.ContainsKey(KontoID) && row[KontoID] == "1025");
            // Sets m_Secret for account 1025 directly in the database, through a DbAccess opened
            // for the fixture's mandate and disposed after the update.
            System.Action<int> geheim = wert =>
            {
                using (var dbAccess = DbAccessFactory.CreateDbAccess(demo.Mandant))
                {
                    DatabaseObjectFactory.Execute(dbAccess, "update Konto set m_Secret = @Geheim where m_KtoId = '1025'", "@Geheim", wert);
                }
            };

            Assert.True(zeigtBankEur(ohneGeheime));
            geheim(1);
            try
            {
                // With MitGeheimSaldoKontiKST false the secret account drops out; with no options
                // at all it is still listed, so the default includes secret accounts.
                Assert.False(zeigtBankEur(ohneGeheime));
                Assert.True(zeigtBankEur(null));
            }
            finally
            {
                // Restores the flag even when an assertion fails, so the other tests sharing the
                // fixture see account 1025 as not secret.
                geheim(0);
            }
        }

        [Fact]
        public void BilanzGroupTotalsAreTheBalancesOfTheirAccounts()
        {
            const string ID = "50", Saldo = "60", Zeilenart = "53";
            var rows = demo.Run("Bilanz", new Dictionary<string, object> { { "Fixpunkt", 1 } }, ID, Saldo, Zeilenart);

            // Only rows whose Zeilenart is "Konto" go into the dictionary; group titles and totals
            // share the same columns and are left out.
            var konten = rows.Where(row => row[Zeilenart] == "Konto").ToDictionary(row => row[ID], row => Zahl(row[Saldo]));
            // An account's balance is its opening balance plus its debits minus its credits.
            Assert.Equal(demo.Summe("select m_Vortrag from Konto where m_KtoId = '1020'")
                + demo.Summe("select sum(case when fhaben = 0 then amount else -amount end) from Buchung where konto = '1020'"), konten["1020"]);
            Assert.DoesNotContain("3200", konten.Keys);
            // The first group total sums the accounts listed above it (the assets).
            int aktivenTotal = rows.FindIndex(row => row[Zeilenart] == "GruppenTotal");
            // The total is compared with the sum of every account row above it, group rows
            // excluded.
            Assert.Equal(rows.Take(aktivenTotal).Where(row => row[Zeilenart] == "Konto").Sum(row => Zahl(row[Saldo])), Zahl(rows[aktivenTotal][Saldo]));
        }

        [Fact]
        public void ErfolgsrechnungShowsRevenueNetOfItsTax()
        {
            const string ID = "50", Saldo = "60";
            var rows = demo.Run("Erfolgsrechnung", new Dictionary<string, object> { { "Fixpunkt", 2 } }, ID, Saldo);

            // Account 3200 shows the negated sum of its credits, so revenue appears as a negative
            // balance.
            Assert.Equal(-demo.Summe("select sum(amount) from Buchung where konto = '3200' and fhaben = 1"),
                Zahl(rows.First(row => row.ContainsKey(ID) && row[ID] == "3200")[Saldo]));
            Assert.DoesNotContain(rows, row => row.ContainsKey(ID) && row[ID] == "1020");
        }

        [Fact]
        public void KontenplanClosesTheBalanceSheetBeforeTheIncomeStatement()
        {
            const string Bezeichnung = "51", Zeilenart = "53";
            // Each row becomes "description rowtype", so the order of the chart can be compared as
            // plain strings.
            var rows = demo.Run("Kontenplan", null, Bezeichnung, Zeilenart).Select(row => row[Bezeichnung] + " " + row[Zeilenart]).ToList();

            int bilanzTotal = rows.IndexOf("Bilanz GruppenTotal");
            Assert.Equal(new[] { "Passiven GruppenTotal", "Bilanz GruppenTotal", "Erfolgsrechnung GruppenTitel" }, rows.Skip(bilanzTotal - 1).Take(3));
            Assert.Equal("Erfolgsrechnung GruppenTotal", rows.Last());
        }

        [Fact]
        public void BudgetVergleichEvaluatesEachPeriodsBudgetOverItsOwnDatesTheLaterPeriodAsMain()
        {
            const string ID = "50", Budget = "65", VergleichsBudget = "70";
            // Local midnight on the first of a month in the demo year, converted to UTC to match
            // the UTC date options; each period ends one second before the next month begins.
            System.Func<int, System.DateTime> monat = m => new System.DateTime(demo.JahresEnde.Year, m, 1, 0, 0, 0, System.DateTimeKind.Local).ToUniversalTime();
            var rows = demo.Run("BudgetVergleich", new Dictionary<string, object>
            {
                { "Fixpunkt", 2 }, { "BudgetVergleichBudgetIDPeriode1", 1 }, { "BudgetVergleichBudgetIDPeriode2", 2 },
                { "BudgetPeriode1VonDatumUTC", monat(1) }, { "BudgetPeriode1BisDatumUTC", monat(2).AddSeconds(-1) },
                { "BudgetPeriode2VonDatumUTC", monat(2) }, { "BudgetPeriode2BisDatumUTC", monat(3).AddSeconds(-1) },
            }, ID, Budget, VergleichsBudget);

            // Period 2 (February, budget 2) is the later one and drives the main columns; period 1 (January, budget 1) is the comparison.
            var warenertrag = rows.First(row => row.ContainsKey(ID) && row[ID] == "3200");
            Assert.Equal(demo.Summe("select sum(m_M02) from BudgetEintrag where m_BudgetId = 2 and m_KtoId = '3200'"), Zahl(warenertrag[Budget]));
            Assert.Equal(demo.Summe("select sum(m_M01) from BudgetEintrag where m_BudgetId = 1 and m_KtoId = '3200'"), Zahl(warenertrag[VergleichsBudget]));
        }

        [Fact]
        public void JournalListsTheBookingsInJournalLineOrderMarkedAsJournalised()
        {
            const string Beleg = "52", Journalisiert = "53";
            var rows = demo.Run("Journal", null, Beleg, Journalisiert);

            // The demo journalises each voucher as one journal line (m_JourNr = beleg).
            var belege = rows.Select(row => int.Parse(row[Beleg])).ToList();
            // The list must already be in ascending voucher order.
            Assert.Equal(belege.OrderBy(beleg => beleg), belege);
            // Journalised rows carry "." in this column, and their count must match the bookings
            // with a journal number above zero.
            Assert.Equal(demo.Summe("select count(*) from Buchung where m_JourNr > 0"), rows.Count(row => row[Journalisiert] == "."));
        }

        [Fact]
        public void BuchungslisteListsEveryBookingWithItsAmount()
        {
            var rows = demo.Run("Buchungsliste", null, KontoID, BuchungBetragSoll, BuchungBetragHaben);

            Assert.Equal((int)demo.Summe("select count(*) from Buchung"), rows.Count);
            // Rows without a debit value are skipped; the debit column must add up to all bookings
            // with fhaben = 0.
            Assert.Equal(demo.Summe("select sum(amount) from Buchung where fhaben = 0"),
                rows.Where(row => row.ContainsKey(BuchungBetragSoll)).Sum(row => Zahl(row[BuchungBetragSoll])));
        }
    }
}
