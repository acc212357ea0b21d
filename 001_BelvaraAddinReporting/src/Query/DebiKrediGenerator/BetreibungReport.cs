/*
 * Builds the Betreibungsliste data: the store from the base CollectData is returned only when
 * dataCollector.Collect_BetreibungsList succeeds with the report options, otherwise null.
 */
using Belvara.Components.Reporting;
using Belvara.DataModel;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator
{
    public class BetreibungReport : DebiKrediReportBase
    {
        public static string reportName = "Belvara.Addin.Reporting.Betreibungsliste";

        public BetreibungReport()
            : base(reportName)
        {
        }

        public override IDbReportDataStore CollectData()
        {
            // Unlike most sibling reports, no busy state is set before collecting.
            IDbReportDataStore dataStore = null;
            dataStore = base.CollectData();
            if (dataStore != null)
            {
                if (!dataCollector.Collect_BetreibungsList(this.reportOptions))
                {
                    dataStore = null;
                }
            }
            return dataStore;
        }
    }
}
