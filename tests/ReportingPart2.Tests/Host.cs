using Belvara.Addin.Reporting;
using Belvara.Components.Configuration;
using Belvara.Components.Configuration.Mandate;
using Belvara.Components.Filter;
using Belvara.Components.Reporting;
using Belvara.DAL.Database;
using Belvara.DAL.DbAccess;
using Belvara.DemoMandant;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Xunit;

namespace ReportingPart2.Tests
{
    [CollectionDefinition("Demo mandate")]
    public class DemoMandantCollection : ICollectionFixture<DemoMandantFixture>
    {
    }

    /// <summary>The demo mandate (Demo AG 2026) with the reporting add-in connected, as the accounting host holds it.</summary>
    public class DemoMandantFixture : IDisposable
    {
        private readonly ReportingAddin addin = new ReportingAddin();

        public DemoMandantFixture()
        {
            // Each test project has its own folder and databases (ReportingTests, ReportingPart2Tests): they may run at once.
            string name = GetType().Assembly.GetName().Name.Replace(".", string.Empty);
            Mandant = ConfigurationFactoryRegistry.ConfigurationFactory.TryCreateMandateConfiguration(
                DemoMandant.Create(Path.Combine(Path.GetTempPath(), name), DemoMandant.StandardDataSource, name));
            addin.OnConnect(null, 1);
        }

        public MandateConfiguration Mandant { get; private set; }

        public DateTime JahresEnde { get { return new DateTime(Mandant.MandateFiscalYear, 12, 31); } }

        /// <summary>
        /// Runs a report over the fiscal year as the host does, the debtors' subledger unless the options say otherwise;
        /// per row the values of the asked codes (a code with a parameter as "code:parameter"); null without data or report.
        /// </summary>
        public List<Dictionary<string, string>> Run(string reportName, IDictionary<string, object> optionen, params string[] codes)
        {
            using (var report = ReportFactoryRegistry.CreateDbReport("Belvara.Addin.Reporting." + reportName))
            {
                if (report == null)
                {
                    return null;
                }
                report.MandateConfiguration = Mandant;
                report.Filter = new Filter();
                var von = new DateTime(Mandant.MandateFiscalYear, 1, 1, 0, 0, 0, DateTimeKind.Local).ToUniversalTime();
                var bis = JahresEnde.ToUniversalTime();
                foreach (var option in new Dictionary<string, object>
                {
                    { "ZeitraumVon", von }, { "ZeitraumBis", bis }, { "Nebenbuch", 1 }, { "PKIDVon", 1 }, { "PKIDBis", 9999 },
                    { "Stichdatum", JahresEnde }, { "DatumVon", von }, { "DatumBis", bis }, { "DatumVonUTC", von }, { "DatumBisUTC", bis },
                    { "DatumBisUTCAdjusted", bis }, { "ApplyKontenplanID", 1 },
                })
                {
                    report.ReportOptions.SetValue(option.Key, option.Value);
                }
                foreach (var option in optionen ?? new Dictionary<string, object>())
                {
                    report.ReportOptions.SetValue(option.Key, option.Value);
                }
                var dataStore = report.CollectData();
                return dataStore == null ? null : new Engine(dataStore.ToQueryDataStore()).Rows(codes);
            }
        }

        /// <summary>A number read straight from the mandate's database.</summary>
        public decimal Summe(string sql)
        {
            var wert = Wert(sql);
            return wert is DBNull ? 0m : Convert.ToDecimal(wert);
        }

        /// <summary>A value read straight from the mandate's database.</summary>
        public object Wert(string sql)
        {
            using (var dbAccess = DbAccessFactory.CreateDbAccess(Mandant))
            {
                return DatabaseObjectFactory.Fill(dbAccess, sql).Rows[0][0];
            }
        }

        public void Dispose()
        {
            addin.OnDisconnect();
        }
    }

    /// <summary>Drives a data store as the report engine does and keeps, per row, the values the asked codes send.</summary>
    public class Engine : IDbReportDataStoreCallback
    {
        private readonly IDbReportQueryDataStore dataStore;
        private string wert;

        public Engine(IDbReportQueryDataStore dataStore)
        {
            this.dataStore = dataStore;
            dataStore.DbReportDataStoreCallback = this;
        }

        public void SetValue(string value) { wert = value; }
        public void SetValue(decimal value) { wert = value.ToString(CultureInfo.InvariantCulture); }
        public void SetValue(DateTime value) { wert = value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }

        public List<Dictionary<string, string>> Rows(string[] codes)
        {
            var rows = new List<Dictionary<string, string>>();
            dataStore.StartPage();
            for (bool hatDaten = dataStore.FirstData(); hatDaten; hatDaten = dataStore.NextData())
            {
                var row = new Dictionary<string, string>();
                foreach (var code in codes)
                {
                    var teile = code.Split(':');
                    wert = null;
                    if (dataStore.ProcessData(int.Parse(teile[0]), teile.Length > 1 ? teile[1] : null) == ProcessDataResult.Successful)
                    {
                        row[code] = wert ?? string.Empty;
                    }
                }
                rows.Add(row);
            }
            dataStore.EndPage();
            return rows;
        }
    }
}
