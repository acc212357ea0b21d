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
using System.Data;
using System.Globalization;
using System.IO;

namespace Reporting.Tests
{
    /// <summary>The demo mandate (Demo AG 2026) with the reporting add-in connected, as the accounting host holds it.</summary>
    public class DemoMandantFixture : IDisposable
    {
        private readonly ReportingAddin addin = new ReportingAddin();

        public DemoMandantFixture()
        {
            string root = Path.Combine(Path.GetTempPath(), "ReportingTests");
            Mandant = ConfigurationFactoryRegistry.ConfigurationFactory.TryCreateMandateConfiguration(
                DemoMandant.Create(root, DemoMandant.StandardDataSource, "RPT"));
            addin.OnConnect(null, 1);
        }

        public MandateConfiguration Mandant { get; private set; }

        /// <summary>Runs a report for the fiscal year as the host does; the rows as field code → value, or null without data.</summary>
        public List<Dictionary<int, string>> Run(string reportName, IDictionary<string, object> optionen = null, params int[] codes)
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
                var bis = new DateTime(Mandant.MandateFiscalYear, 12, 31, 0, 0, 0, DateTimeKind.Local).ToUniversalTime();
                report.ReportOptions.SetValue("DatumVonUTC", von);
                report.ReportOptions.SetValue("DatumBisUTC", bis);
                report.ReportOptions.SetValue("DatumBisUTCAdjusted", bis);
                report.ReportOptions.SetValue("ApplyKontenplanID", 1);
                foreach (var option in optionen ?? new Dictionary<string, object>())
                {
                    report.ReportOptions.SetValue(option.Key, option.Value);
                }
                var dataStore = report.CollectData();
                return dataStore == null ? null : new Engine(dataStore.ToQueryDataStore()).Rows(codes);
            }
        }

        /// <summary>A value read straight from the mandate's database.</summary>
        public decimal Summe(string sql, params object[] parameter)
        {
            using (var dbAccess = DbAccessFactory.CreateDbAccess(Mandant))
            {
                var wert = DatabaseObjectFactory.Fill(dbAccess, sql, parameter).Rows[0][0];
                return wert is DBNull ? 0m : Convert.ToDecimal(wert);
            }
        }

        public void Dispose()
        {
            addin.OnDisconnect();
        }
    }

    /// <summary>Drives a data store as the report engine does and keeps, per row, the values of the asked codes.</summary>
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

        public List<Dictionary<int, string>> Rows(int[] codes)
        {
            var rows = new List<Dictionary<int, string>>();
            dataStore.StartPage();
            for (bool hatDaten = dataStore.FirstData(); hatDaten; hatDaten = dataStore.NextData())
            {
                var row = new Dictionary<int, string>();
                foreach (var code in codes)
                {
                    wert = null;
                    if (dataStore.ProcessData(code, null) == ProcessDataResult.Successful && wert != null)
                    {
                        row[code] = wert;
                    }
                }
                rows.Add(row);
            }
            dataStore.EndPage();
            return rows;
        }
    }
}
