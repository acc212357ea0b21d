/*
 * Builds the Avis report data: the store from the base CollectData is kept only if the shared
 * dataCollector then succeeds with CollectAvis on the report options, and a null return signals
 * that either step failed.
 */
using Belvara.Components.Reporting;
using Belvara.DataModel;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using Belvara.Components.UI;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator
{
    public class AvisReport : DebiKrediReportBase
    {
        /// <summary>
        /// Handed to the base constructor by every new instance of this report.
        /// </summary>
        public static string reportName = "Belvara.Addin.Reporting.Avis";

        public AvisReport()
            : base(reportName)
        {
        }

        public override IDbReportDataStore CollectData()
        {
            BusyStateHelper.SetBusyState();

            IDbReportDataStore dataStore = null;
            dataStore = base.CollectData();
            if (dataStore != null)
            {
                if (!dataCollector.CollectAvis(this.reportOptions))
                {
                    dataStore = null;
                }
            }
            return dataStore;
        }
    }
}
