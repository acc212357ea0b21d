using Belvara.Addin.Reporting;
using Belvara.Components.Configuration;
using Belvara.Components.Filter;
using Belvara.Components.Reporting;
using Belvara.DemoMandant;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ReportingExample
{
    /// <summary>
    /// Does the accounting host's part for the reporting add-in: connects it, asks the report factory
    /// registry for reports by name, sets the mandate, options and filter, collects the data and drives
    /// the data store as a report engine does, printing per row every field code the store answers.
    /// </summary>
    public static class Program
    {
        /// <summary>ReportingExample [mandateFolder] [report ...]; without a folder the demo mandate is created in the temp folder.</summary>
        public static int Main(string[] args)
        {
            string ordner = args.Length > 0 && Directory.Exists(args[0])
                ? args[0]
                : DemoMandant.Create(Path.Combine(Path.GetTempPath(), "ReportingExample"), DemoMandant.StandardDataSource, "REPEX");
            var berichte = args.SkipWhile(arg => Directory.Exists(arg)).ToList();
            if (berichte.Count == 0)
            {
                berichte = new List<string> { "Kontoblatt", "Saldoliste", "Probebilanz", "Kontenplan", "Bilanz", "Erfolgsrechnung", "Buchungsliste", "Journal" };
            }

            var mandant = ConfigurationFactoryRegistry.ConfigurationFactory.TryCreateMandateConfiguration(ordner);
            var addin = new ReportingAddin();
            addin.OnConnect(null, 1);
            Console.WriteLine(addin.Name + ": " + addin.Descr);
            try
            {
                foreach (var bericht in berichte)
                {
                    Drucken("Belvara.Addin.Reporting." + bericht, mandant, Console.Out);
                }
            }
            finally
            {
                addin.OnDisconnect();
            }
            return 0;
        }

        /// <summary>Runs one report on the mandate, for the whole fiscal year, and prints its rows; false when it has no data.</summary>
        public static bool Drucken(string reportName, Belvara.Components.Configuration.Mandate.MandateConfiguration mandant, TextWriter ausgabe, IDictionary<string, object> optionen = null)
        {
            ausgabe.WriteLine("=== " + reportName);
            using (var report = ReportFactoryRegistry.CreateDbReport(reportName))
            {
                if (report == null)
                {
                    ausgabe.WriteLine("(unknown report)");
                    return false;
                }
                report.MandateConfiguration = mandant;
                report.Filter = new Filter();
                var von = new DateTime(mandant.MandateFiscalYear, 1, 1, 0, 0, 0, DateTimeKind.Local).ToUniversalTime();
                var bis = new DateTime(mandant.MandateFiscalYear, 12, 31, 0, 0, 0, DateTimeKind.Local).ToUniversalTime();
                // Budgets run to the end of the period, exclusive: the start of the next year.
                var budgetBis = new DateTime(mandant.MandateFiscalYear + 1, 1, 1, 0, 0, 0, DateTimeKind.Local).ToUniversalTime();
                foreach (var option in new Dictionary<string, object>
                {
                    { "DatumVonUTC", von }, { "DatumBisUTC", bis }, { "DatumBisUTCAdjusted", bis },
                    { "BudgetDatumVonUTC", von }, { "BudgetDatumBisUTC", budgetBis }, { "MitKonten", true },
                    { "ApplyKontenplanID", 1 }, { "ApplyBudgetID", 1 }, { "MitBudgetDaten", true },
                    { "Fixpunkt", reportName.EndsWith(".Bilanz") ? 1 : reportName.EndsWith(".Erfolgsrechnung") ? 2 : 0 },
                })
                {
                    report.ReportOptions.SetValue(option.Key, option.Value);
                }
                // The budget reports: budgets 1 and 2 compared, the year's quarters as their periods.
                report.ReportOptions.SetValue("BudgetVergleichBudgetIDPeriode1", 1);
                report.ReportOptions.SetValue("BudgetVergleichBudgetIDPeriode2", 2);
                report.ReportOptions.SetValue("BudgetauszugVergleichsBudgetID", 2);
                for (int quartal = 1; quartal <= 4; quartal++)
                {
                    var quartalVon = new DateTime(mandant.MandateFiscalYear, quartal * 3 - 2, 1, 0, 0, 0, DateTimeKind.Local);
                    report.ReportOptions.SetValue("BudgetPeriode" + quartal + "VonDatumUTC", quartalVon.ToUniversalTime());
                    report.ReportOptions.SetValue("BudgetPeriode" + quartal + "BisDatumUTC", quartalVon.AddMonths(3).ToUniversalTime());
                }
                // The debtor/creditor, liquidity, open-item and turnover reports: the debtors of the year (not the creditors' mode),
                // the payment journal with the payments, cut off at the year's end,
                // the liquidity plan's further columns and the due-date bands 30 and 60 days apart, the quarters as periods.
                var jahresEnde = new DateTime(mandant.MandateFiscalYear, 12, 31);
                foreach (var option in new Dictionary<string, object>
                {
                    { "ZeitraumVon", von }, { "ZeitraumBis", bis }, { "Nebenbuch", 1 }, { "PKIDVon", 1 }, { "PKIDBis", 9999 }, { "Anzeige", 1 },
                    { "IstKrediModus", false }, { "IstZahlungsjournal", reportName.EndsWith(".ZahlungsJournal") },
                    { "Stichdatum", jahresEnde }, { "StichdatumX1Tg", jahresEnde.AddDays(30) }, { "StichdatumX2Tg", jahresEnde.AddDays(60) },
                    { "StichdatumX3Tg", jahresEnde.AddDays(90) }, { "StichdatumX4Tg", jahresEnde.AddDays(120) }, { "DebiKrediDetailliert", true },
                    { "DatumVon", von }, { "DatumBis", bis }, { "OPDateBis", jahresEnde },
                    { "PastFirstCheckDate", jahresEnde.AddDays(-60) }, { "PastSecondCheckDate", jahresEnde.AddDays(-30) },
                    { "InFirstCheckDate", jahresEnde.AddDays(30) }, { "InSecondCheckDate", jahresEnde.AddDays(60) },
                })
                {
                    report.ReportOptions.SetValue(option.Key, option.Value);
                }
                for (int quartal = 1; quartal <= 4; quartal++)
                {
                    var quartalVon = new DateTime(mandant.MandateFiscalYear, quartal * 3 - 2, 1);
                    report.ReportOptions.SetValue("DatumPeriode" + quartal + "Von", quartalVon);
                    report.ReportOptions.SetValue("DatumPeriode" + quartal + "Bis", quartalVon.AddMonths(3).AddDays(-1));
                }
                // The balance sheet and income statement show the previous year beside the current one.
                if (reportName.EndsWith(".Bilanz") || reportName.EndsWith(".Erfolgsrechnung"))
                {
                    report.ReportOptions.SetValue("VorjahresdatenInUse", true);
                    report.ReportOptions.SetValue("VorjahresdatenDatumVonUTC", von.AddYears(-1));
                    report.ReportOptions.SetValue("VorjahresdatenDatumBisUTC", bis.AddYears(-1));
                }
                foreach (var option in optionen ?? new Dictionary<string, object>())
                {
                    report.ReportOptions.SetValue(option.Key, option.Value);
                }

                var dataStore = report.CollectData();
                if (dataStore == null)
                {
                    ausgabe.WriteLine("(no data)");
                    return false;
                }
                var engine = new Engine(dataStore.ToQueryDataStore(), ausgabe);
                engine.Run();
                return true;
            }
        }
    }

    /// <summary>A plain report engine: walks the rows and asks each field code, printing those that send a value.</summary>
    public class Engine : IDbReportDataStoreCallback
    {
        private const int HoechsterCode = 1020;
        private readonly IDbReportQueryDataStore dataStore;
        private readonly TextWriter ausgabe;
        private string wert;

        public Engine(IDbReportQueryDataStore dataStore, TextWriter ausgabe)
        {
            this.dataStore = dataStore;
            this.ausgabe = ausgabe;
            dataStore.DbReportDataStoreCallback = this;
        }

        public void SetValue(string value)
        {
            wert = value;
        }

        public void SetValue(decimal value)
        {
            wert = value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        public void SetValue(DateTime value)
        {
            wert = value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>The rows, each as the field codes and values it answers.</summary>
        public List<Dictionary<int, string>> Run()
        {
            var zeilen = new List<Dictionary<int, string>>();
            dataStore.StartPage();
            for (bool hatDaten = dataStore.FirstData(); hatDaten; hatDaten = dataStore.NextData())
            {
                var zeile = new Dictionary<int, string>();
                for (int code = 1; code <= HoechsterCode; code++)
                {
                    wert = null;
                    try
                    {
                        dataStore.ProcessData(code, null);
                    }
                    catch (Exception)
                    {
                        // A code of another layout part that this row can't answer: the engine skips the field.
                        continue;
                    }
                    if (wert != null)
                    {
                        zeile[code] = wert;
                    }
                }
                ausgabe.WriteLine(string.Join(" | ", zeile.Select(feld => feld.Key + "=" + feld.Value)));
                zeilen.Add(zeile);
            }
            dataStore.EndPage();
            return zeilen;
        }
    }
}
