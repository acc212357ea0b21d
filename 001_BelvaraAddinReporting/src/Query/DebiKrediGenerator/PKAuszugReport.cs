/*
 * Collects data for the PKAuszug report: once the busy state is set and pending UI messages are
 * processed, the base store is returned only if dataCollector.Collect_PKAuszugList succeeds with
 * the report options.
 */
using Belvara.Components.Reporting;
using Belvara.DataModel;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using Belvara.Components.UI;
using System.Windows.Forms;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator
{
    public class PKAuszugReport : DebiKrediReportBase
    {
        public static string reportName = "Belvara.Addin.Reporting.PKAuszug";

        public PKAuszugReport()
            : base(reportName)
        {
        }

        public override IDbReportDataStore CollectData()
        {
            BusyStateHelper.SetBusyState();
            Application.DoEvents();

            IDbReportDataStore dataStore = null;
            // Stays false when the base returns null, which makes the final check drop the store.
            bool collectData = false;
            dataStore = base.CollectData();
            if (dataStore != null)
            {
                collectData = dataCollector.Collect_PKAuszugList(this.reportOptions);
            }

            if (!collectData)
            {
                dataStore = null;
            }
            return dataStore;
        }

    }
}
