/*
 * Collects data for the PKSaldo report in the same way as its siblings: the base store survives
 * only if dataCollector.Collect_PKSaldoList succeeds with the report options, otherwise null is
 * returned.
 */
using Belvara.Components.Reporting;
using Belvara.DataModel;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using Belvara.Components.UI;
using System.Windows.Forms;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly.
    /// </summary>
    class PKSaldoReport : DebiKrediReportBase
    {
        public static string reportName = "Belvara.Addin.Reporting.PKSaldo";

        public PKSaldoReport()
            : base(reportName)
        {
        }

        public override IDbReportDataStore CollectData()
        {
            BusyStateHelper.SetBusyState();
            Application.DoEvents();

            IDbReportDataStore dataStore = null;
            // Defaults to failure; only a successful Collect_PKSaldoList call sets it to true.
            bool collectData = false;
            dataStore = base.CollectData();
            if (dataStore != null)
            {
                collectData = dataCollector.Collect_PKSaldoList(this.reportOptions);
            }

            if (!collectData)
            {
                dataStore = null;
            }
            return dataStore;
        }
    }
}
