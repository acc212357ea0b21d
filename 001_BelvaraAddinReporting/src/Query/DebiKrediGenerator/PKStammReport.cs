/*
 * Collects data for the PKStamm report: after setting the busy state and processing pending UI
 * messages, the base store is returned only if dataCollector.Collect_PKStammList succeeds with the
 * report options.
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
    class PKStammReport : DebiKrediReportBase
    {
        public static string reportName = "Belvara.Addin.Reporting.PKStamm";

        public PKStammReport()
            : base(reportName)
        {
        }

        public override IDbReportDataStore CollectData()
        {
            BusyStateHelper.SetBusyState();
            Application.DoEvents();

            IDbReportDataStore dataStore = null;
            // Defaults to failure; a null base store or a false from Collect_PKStammList yields
            // null.
            bool collectData = false;
            dataStore = base.CollectData();
            if (dataStore != null)
            {
                 collectData = dataCollector.Collect_PKStammList(this.reportOptions);
            }

            if (!collectData)
            {
                dataStore = null;
            }
            return dataStore;
        }
    }
}
