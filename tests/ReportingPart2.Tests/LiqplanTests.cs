/*
 * Checks the liquidity plan on the shared demo mandate fixture against direct SQL on the same
 * database, and checks how a standing order whose text holds a brace is labelled. The report test
 * runs Liqplan with four cut-off dates 30 to 120 days after the fiscal year end and with
 * debtor/creditor detail on. It keeps the first non-blank amount for each label and compares lines
 * with values read from Konto, Buchung, OffenerPostenDebitor, OffenerPostenKreditor and
 * Dauerauftrag.
 */
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag;
using Belvara.Components.Utility;
using Belvara.DAL.DbAccess;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

namespace ReportingPart2.Tests
{
    /// <summary>The liquidity plan on the demo mandate: money account, debtor/creditor detail, payment run, standing orders.</summary>
    [Collection("Demo mandate")]
    public class LiqplanTests
    {
        /// <summary>
        /// Report codes whose sent values are read as each row's label and amount.
        /// </summary>
        private const string Bezeichnung = "702", Betrag = "710";
        private readonly DemoMandantFixture demo;

        public LiqplanTests(DemoMandantFixture demo)
        {
            this.demo = demo;
        }

        [Fact]
        public void TheFirstColumnAddsOpenItemsPaymentRunsAndStandingOrdersToTheBanksBalance()
        {
            var rows = demo.Run("Liqplan", new Dictionary<string, object>
            {
                { "StichdatumX1Tg", demo.JahresEnde.AddDays(30) }, { "StichdatumX2Tg", demo.JahresEnde.AddDays(60) },
                { "StichdatumX3Tg", demo.JahresEnde.AddDays(90) }, { "StichdatumX4Tg", demo.JahresEnde.AddDays(120) }, { "DebiKrediDetailliert", true },
            }, Bezeichnung, Betrag);
            // Rows without both codes, or with a blank or "-" amount, are dropped; a label that
            // repeats keeps only its first amount.
            var betrag = rows.Where(row => row.ContainsKey(Bezeichnung) && row.ContainsKey(Betrag) && row[Betrag].Trim().Length > 0 && row[Betrag].Trim() != "-")
                .GroupBy(row => row[Bezeichnung]).ToDictionary(g => g.Key, g => decimal.Parse(g.First()[Betrag], CultureInfo.InvariantCulture));

            // Opening balance is the account's carried-forward value plus its bookings, with
            // amounts added where fhaben is 0 and subtracted otherwise.
            Assert.Equal(demo.Summe("select m_Vortrag from Konto where m_KtoId = '1020'")
                + demo.Summe("select sum(case when fhaben = 0 then amount else -amount end) from Buchung where konto = '1020'"), betrag["Anfangsbestand"]);
            Assert.Equal(demo.Summe("select sum(m_Saldo) from OffenerPostenDebitor where m_Faellig <= '2026-12-31'"), betrag["Offene Posten Debitoren"]);
            Assert.Equal(demo.Summe("select sum(m_Saldo) from OffenerPostenKreditor where m_LaufNr = 1"), betrag["Total offene Zahlungsläufe Kreditoren"]);
            // Rent from 31 January, monthly without end (28th after February): 12 payments; insurance every 90 days from 1 March: 4.
            Assert.Equal(12 * demo.Summe("select m_Betrag from Dauerauftrag where m_AuftragsNr = 1"), betrag["1: Miete"]);
            Assert.Equal(4 * demo.Summe("select m_Betrag from Dauerauftrag where m_AuftragsNr = 2"), betrag["2: Versicherung"]);
            // The closing balance must equal opening balance plus debtor inflow minus creditor
            // outflow.
            Assert.Equal(betrag["Anfangsbestand"] + betrag["Liquiditätszufluss Debitoren"] - betrag["Liquiditätsabfluss Kreditoren"], betrag["Schlussbestand"]);
        }

        [Fact]
        public void AStandingOrderWhoseTextHoldsABraceIsNamedByItsNumberAndText()
        {
            var optionen = new KeyValueStore();
            // Every cut-off date is set to the fiscal year end, so the container needs nothing
            // beyond the year.
            foreach (var stichdatum in new[] { "Stichdatum", "StichdatumX1Tg", "StichdatumX2Tg", "StichdatumX3Tg", "StichdatumX4Tg" })
            {
                optionen.SetValue(stichdatum, demo.JahresEnde);
            }
            using (var dbAccess = DbAccessFactory.CreateDbAccess(demo.Mandant))
            {
                var container = new DauerauftragContainer(dbAccess, new ReportOptions(optionen));
                // The text is changed only in memory, and before the lines are collected, so the
                // label is built from the brace text.
                container.DauerauftragWithRepetitions[0].Dauerauftrag.Text = "Miete {Lager}";
                container.CollectDauerauftraegZeilen();

                Assert.Equal("1: Miete {Lager}", container.DauerauftragZeilenKredi[0].Bezeichnung);
            }
        }
    }
}
