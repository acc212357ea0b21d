/*
 * Checks the calculation and parsing rules under the reports on hand-built objects, without the
 * demo database: comparison values against a budget, aggregation of bookings into an account's
 * opening balance and totals, fall-backs of options read from a KeyValueStore, how
 * KontenplanParser cuts and orders the chart of accounts, the Buchungsliste's time formats, and
 * the List & Label processor's export and mail steps. The constructor sets the invariant culture,
 * so strings such as "150.0" and the export's FIELDS lines compare the same on every machine. The
 * two processor tests write into a ReportingTests folder under the temp path.
 */
using Addin.Reporting.ListLabelDotNet;
using Belvara.Addin.Reporting;
using Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes;
using Belvara.Business.Domain;
using Belvara.Business.Kontenplan;
using Belvara.Components.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using KontoBuchungenOptions = Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes.ReportOptions;
using KontenRaffen = Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes.KontenRaffen;
using BuchungslisteDataStore = Belvara.Addin.Reporting.Query.BuchungslisteGenerator.Classes.DataStore;
using BuchungslisteOptions = Belvara.Addin.Reporting.Query.BuchungslisteGenerator.Classes.ReportOptions;
using BuchungslisteReportData = Belvara.Addin.Reporting.Query.BuchungslisteGenerator.Classes.ReportData;

namespace Reporting.Tests
{
    /// <summary>The rules the reports rest on: comparison values, booking aggregation, option parsing, the chart's parts, the List &amp; Label processor.</summary>
    public class RuleTests
    {
        public RuleTests()
        {
            // xUnit creates a new instance of the class for each test, so every test runs with the
            // invariant culture already set on its thread.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void BudgetComparisonGivesDeviationAndPercentagesAndBlankWithoutBudget()
        {
            // An expense account with 150 actual debit against a budget of 100.
            var konto = new KontenplanEintrag { Typ = KontenplanEintragTyp.Ausgabe, BetragSollLeitwaehrung = 150m, BudgetTerminiert = 100m };

            // Deviation as an amount: 150 - 100 = 50.
            Assert.Equal(50m, HorizontalVergleichswertRechner.Rechne(konto, null, HorizontalVergleichswertRechner.ResultType.AlsBetragAbweichung, HorizontalVergleichswertRechner.ReferenzDaten.Budget, false).ResultZahl);
            // As a percentage of the budget: 150 / 100 gives 150.0.
            Assert.Equal("150.0", HorizontalVergleichswertRechner.Rechne(konto, null, HorizontalVergleichswertRechner.ResultType.InProzent, HorizontalVergleichswertRechner.ReferenzDaten.Budget, false).ResultString);
            // As a percentage deviation: (150 - 100) / 100 gives 50.0.
            Assert.Equal("50.0", HorizontalVergleichswertRechner.Rechne(konto, null, HorizontalVergleichswertRechner.ResultType.AlsProzentAbweichung, HorizontalVergleichswertRechner.ReferenzDaten.Budget, false).ResultString);
            konto.BudgetTerminiert = 0m;
            // With a budget of zero no percentage is formed; the result is a single blank instead
            // of a division by zero.
            Assert.Equal(" ", HorizontalVergleichswertRechner.Rechne(konto, null, HorizontalVergleichswertRechner.ResultType.InProzent, HorizontalVergleichswertRechner.ReferenzDaten.Budget, false).ResultString);
        }

        [Fact]
        public void BookingsBeforeThePeriodOnlyMoveTheOpeningBalanceAndOppositeSidePostingsReduceIt()
        {
            var konto = new Konto { KontoID = "1020", KontoTyp = KontoTyp.Aktiven };
            var aggregat = BuchungAggregator.CreateAggregate(konto);

            // A 100 debit passed with this combination of flags counts toward the opening balance
            // only, as the assertions below show.
            BuchungAggregator.Aggregate(aggregat, new Buchung { SollHaben = SollHaben.Soll, NettoBetragLeitwaehrung = 100m }, konto, string.Empty, true, false, false, true, "Belvara.Addin.Reporting.Kontoblatt", false);
            // A 30 credit inside the period adds to the credit total.
            BuchungAggregator.Aggregate(aggregat, new Buchung { SollHaben = SollHaben.Haben, NettoBetragLeitwaehrung = 30m }, konto, string.Empty, false, true, true, true, "Belvara.Addin.Reporting.Kontoblatt", false);

            Assert.Equal(100m, aggregat.startSaldoLeitwaehrung);
            Assert.Equal(0m, aggregat.kontoTotalSollLeitwaehrung);
            Assert.Equal(30m, aggregat.kontoTotalHabenLeitwaehrung);
            // Net balance: opening 100 minus the 30 credit gives 70, while the debit total stays 0
            // because the earlier booking never reached it.
            Assert.Equal(70m, aggregat.nettoSaldoLeitwaehrung);
        }

        [Fact]
        public void ReportOptionsFallBackOnUnknownOrMissingValues()
        {
            var store = new KeyValueStore();
            var optionen = new KontoBuchungenOptions(store);
            // An empty store gives the defaults: secret accounts included, no lower date bound.
            Assert.True(optionen.MitGeheimSaldoKontiKST);
            Assert.Equal(DateTime.MinValue, optionen.DatumVonUTC);

            store.SetValue(KontoBuchungenOptions._KontenRaffen, 7);
            store.SetValue(KontoBuchungenOptions._KontoVon, 1000);
            // 7 is not a member of KontenRaffen, so the option falls back to NichtRaffen.
            Assert.Equal(KontenRaffen.NichtRaffen, optionen.KontenRaffen);
            // KontoVon reads back as the text "1000", yet IstKontoVonGesetzt stays false for a
            // value stored as a number.
            Assert.False(optionen.IstKontoVonGesetzt);
            Assert.Equal("1000", optionen.KontoVon);

            store.SetValue(KontoBuchungenOptions._KontenRaffen, (int)KontenRaffen.AlleKontenRaffen);
            // The options object reads the store on each access, so a value set after construction
            // shows at once.
            Assert.Equal(KontenRaffen.AlleKontenRaffen, optionen.KontenRaffen);
        }

        [Fact]
        public void TheBalanceSheetPartOfTheChartEndsAtTheNextFixpointAndGroupsSumTheirAccounts()
        {
            var kontenplan = new Kontenplan { KontenplanID = 1 };
            var bilanz = new KontenplanEintrag { Typ = KontenplanEintragTyp.Fixpunkt, FixpunktTyp = FixpunktTyp.Bilanz, Bezeichnung = "Bilanz" };
            var aktiven = new KontenplanEintrag { Typ = KontenplanEintragTyp.Gruppe, ID = "A", Stufe = 1 };
            aktiven.Children.Add(new KontenplanEintrag { Typ = KontenplanEintragTyp.AktiveBilanzkonto, ID = "1020", BetragSollLeitwaehrung = 80m, ParentEintrag = aktiven });
            aktiven.Children.Add(new KontenplanEintrag { Typ = KontenplanEintragTyp.AktiverDebitor, ID = "1100", BetragSollLeitwaehrung = 50m, BetragHabenLeitwaehrung = 20m, ParentEintrag = aktiven });
            var erfolg = new KontenplanEintrag { Typ = KontenplanEintragTyp.Fixpunkt, FixpunktTyp = FixpunktTyp.Erfolgsrechnung };
            kontenplan.Eintraege.AddRange(new[] { bilanz, aktiven, erfolg, new KontenplanEintrag { Typ = KontenplanEintragTyp.Einnahme, ID = "3200" } });

            kontenplan.FixpunktFilter = FixpunktTyp.Bilanz;
            var parser = new KontenplanParser(kontenplan);

            // With the Bilanz filter, the parser keeps the Bilanz fixpoint (empty ID) and the
            // entries up to the next fixpoint; the Erfolgsrechnung fixpoint and account 3200 are
            // cut off.
            Assert.Equal(new[] { "", "A", "1020", "1100" }, parser.KontenplanEintragListe.Select(e => e.ID));
            // The group's balance sums its accounts: 80 + (50 - 20) = 110.
            Assert.Equal(110m, KontenplanProvider.SaldoLeitwaehrungOhneSaldovortrag(aktiven).ResultZahl);
            Assert.False(kontenplan.HasErfolgsrechnungFixpunktEintrag && !kontenplan.HasBilanzFixpunktEintrag);
        }

        [Fact]
        public void AnEmptyGroupClosesBeforeItsSiblingAndASubgroupAfterAnAccountOpensWithItsTitle()
        {
            var kontenplan = new Kontenplan { KontenplanID = 1 };
            kontenplan.Eintraege.AddRange(new[]
            {
                new KontenplanEintrag { Typ = KontenplanEintragTyp.Gruppe, ID = "A", Stufe = 1 },
                new KontenplanEintrag { Typ = KontenplanEintragTyp.Gruppe, ID = "AL", Stufe = 2 },
                new KontenplanEintrag { Typ = KontenplanEintragTyp.Gruppe, ID = "AU", Stufe = 2 },
                new KontenplanEintrag { Typ = KontenplanEintragTyp.AktiveBilanzkonto, ID = "1020", Stufe = 3 },
                new KontenplanEintrag { Typ = KontenplanEintragTyp.Gruppe, ID = "AF", Stufe = 3 },
                new KontenplanEintrag { Typ = KontenplanEintragTyp.AktiverDebitor, ID = "1100", Stufe = 4 },
            });
            // Stufe gives each entry's level; ReportData walks the flat list and adds the group
            // totals itself.
            var daten = new ReportData { KontenplanParser = new KontenplanParser(kontenplan), KontenPlanReportOptions = new ReportOptions(new KeyValueStore()) };

            var zeilen = new List<string>();
            // First moves to the first record and Next to the following one; each returns false
            // once no record is left.
            for (bool weiter = daten.First(); weiter; weiter = daten.Next())
            {
                zeilen.Add(daten.CurrentRecord.ID + " " + daten.CurrentRecordPrintTyp);
            }
            // AL holds nothing, so its total comes before its sibling AU opens; AF follows account
            // 1020 at a deeper level and opens with its title; the totals then close innermost
            // first.
            Assert.Equal(new[] { "A GruppenTitel", "AL GruppenTitel", "AL GruppenTotal", "AU GruppenTitel", "1020 Konto", "AF GruppenTitel", "1100 Konto",
                "AF GruppenTotal", "AU GruppenTotal", "A GruppenTotal" }, zeilen);
        }

        [Fact]
        public void BuchungslisteGivesTheTimestampWithItsUserAndTheExactTimeOnTheTwentyFourHourClock()
        {
            // A local afternoon time converted to UTC; the report is expected to show it in local
            // time again.
            var stempel = new DateTime(2026, 3, 2, 15, 4, 5, DateTimeKind.Local).ToUniversalTime();
            var daten = new BuchungslisteReportData { ReportOptions = new BuchungslisteOptions(new KeyValueStore()),
                Records = new List<Buchung> { new Buchung { Benutzername = "anna", TimestampDatumZeitUTC = stempel, BuchungsDatumZeitUTC = stempel } } };

            // The Engine drives the data store and returns only the requested fields of each
            // record.
            var zeile = new ReportingPart2.Tests.Engine(new BuchungslisteDataStore(null) { ReportData = daten }).Rows(new[] { "51:1", "51:4" }).Single();
            // Field 51:1 joins the user to the month-first date and the minutes, while 51:4 gives
            // day-first date with seconds, both on the 24-hour clock.
            Assert.Equal(new[] { "anna 03/02/2026 15:04", "02.03.26 15:04:05" }, new[] { zeile["51:1"], zeile["51:4"] });
        }

        [Fact]
        public void ListLabelProcessorExportsEveryRowOfItsGroup()
        {
            // The processor hands the control's window handle to the engine, so the test needs a
            // display.
            Assert.False(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")), "The processor hands a window handle to the engine: run the tests with a display (xvfb-run -a).");
            var zeilen = new DataTable();
            zeilen.Columns.Add("KontoID");
            zeilen.Columns.Add("Saldo", typeof(decimal));
            zeilen.Rows.Add("1020", 48500m);
            zeilen.Rows.Add("1100", 1826.70m);
            string datei;

            using (var control = new Control())
            using (var processor = new ListLabelReportProcessor { TopLevelControl = control, PrintMode = PrintMode.Export })
            {
                processor.Path = Path.Combine(Path.GetTempPath(), "ReportingTests");
                datei = Path.Combine(processor.Path, "Saldo") + ".txt";
                // Removing an earlier export first keeps a stale file from passing the test.
                File.Delete(datei);
                // Once PrintEnd is set, no rows are reported, which ends the print loop.
                processor.AskForRowCount += e => { if (!e.PrintEnd) e.RowCount = zeilen.Rows.Count; };
                processor.AskForProjectName += e => e.ProjectName = "Saldo";
                processor.GroupChangeCondition += e => e.GroupChangeCondition = true;
                // Fields are defined only for lines inside the table, one call per row.
                processor.DefineFields += e => { if (e.Line < zeilen.Rows.Count) processor.AddFieldsFromDataRow(zeilen.Rows[e.Line]); };
                // Marks the print as ended and reports zero rows, so the processor stops after the
                // group.
                processor.PrintDone += e => { e.PrintEnd = true; e.RowCount = 0; };
                processor.Process();
            }

            var felder = File.ReadAllLines(datei).Where(zeile => zeile.StartsWith("FIELDS")).ToList();
            // Each exported row is one tab-separated FIELDS line; a decimal keeps its scale, so
            // 1826.70 is not written as 1826.7.
            Assert.Equal(new[] { "FIELDS\tKontoID=1020\tSaldo=48500", "FIELDS\tKontoID=1100\tSaldo=1826.70" }, felder);
        }

        [Fact]
        public void ListLabelProcessorSendsTheMailOnlyWhenThePdfWasWritten()
        {
            // Runs a one-row print in send mode with the given PDF path and counts how often
            // SendMail fires.
            Func<string, int> mails = pdf =>
            {
                int gesendet = 0;
                using (var control = new Control())
                using (var processor = new ListLabelReportProcessor { TopLevelControl = control, PrintMode = PrintMode.Send })
                {
                    processor.Path = Path.Combine(Path.GetTempPath(), "ReportingTests");
                    processor.AskForRowCount += e => { if (!e.PrintEnd) e.RowCount = 1; };
                    processor.AskForProjectName += e => e.ProjectName = "Saldo";
                    processor.GroupChangeCondition += e => e.GroupChangeCondition = true;
                    processor.AskForCurrentPdfFilePath += e => e.CurrentPdfFilePath = pdf;
                    processor.SendMail += e => gesendet++;
                    processor.PrintDone += e => { e.PrintEnd = true; e.RowCount = 0; };
                    processor.Process();
                }
                return gesendet;
            };

            Assert.Equal(1, mails(Path.Combine(Path.GetTempPath(), "Saldo.pdf")));
            // A path in a folder that does not exist cannot be written, so no mail goes out.
            Assert.Equal(0, mails(Path.Combine(Path.GetTempPath(), "ReportingTests", "fehlt", "Saldo.pdf")));
        }
    }
}
