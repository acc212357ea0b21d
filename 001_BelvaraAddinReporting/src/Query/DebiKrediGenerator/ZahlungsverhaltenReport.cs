/*
 * Collects data for the Zahlungsverhalten report: the busy state is set, the base CollectData
 * supplies the store, and that store is kept only if dataCollector.CollectZahlungsverhalten
 * succeeds with the report options.
 */
using Belvara.Components.Reporting;
using Belvara.DataModel;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using Belvara.Components.UI;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator
{
    public class ZahlungsverhaltenReport : DebiKrediReportBase
    {
        public static string reportName = "Belvara.Addin.Reporting.Zahlungsverhalten";

        public ZahlungsverhaltenReport()
            : base(reportName)
        {
        }

        public override IDbReportDataStore CollectData()
        {
            BusyStateHelper.SetBusyState();

            IDbReportDataStore dataStore = base.CollectData();
            if (dataStore != null)
            {
                // Only reached with a non-null base store; a false return discards it so the
                // caller receives null.
                if (!dataCollector.CollectZahlungsverhalten(reportOptions))
                {
                    dataStore = null;
                }
            }
            return dataStore;
        }
    }
}
