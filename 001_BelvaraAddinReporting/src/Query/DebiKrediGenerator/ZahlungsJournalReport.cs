/*
 * Collects data for the ZahlungsJournal report by taking the store from the base CollectData and
 * running the dataCollector chain of OPEntstehungs and OPGegen bookings, Kostenstelle and Steuer
 * bookings, then OP, PK, Adresse and Konto data. Each step runs only while all earlier steps
 * returned true, and the store is dropped if any step fails.
 */
using Belvara.Components.Reporting;
using Belvara.DataModel;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using Belvara.Components.UI;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator
{
    public class ZahlungsJournalReport : DebiKrediReportBase
    {
        public static string reportName = "Belvara.Addin.Reporting.ZahlungsJournal";

        public ZahlungsJournalReport()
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
                // The false argument passed to both OP booking steps is what separates this chain
                // from FakturaJournalReport, which runs the same steps with true.
                bool collectData = dataCollector.CollectOPEntstehungsBuchungen(false);

	            if (collectData)
	            {
		            collectData = dataCollector.CollectOPGegenBuchungen(false);
	            }

	            if (collectData)
	            {
		            collectData = dataCollector.CollectKostenstelleBuchungen();
	            }

	            if (collectData)
	            {
		            collectData = dataCollector.CollectSteuerBuchungen();
	            }

	            if (collectData)
	            {
		            collectData = dataCollector.CollectOP();
	            }

	            if (collectData)
	            {
		            collectData = dataCollector.CollectPK();
	            }

	            if (collectData)
	            {
		            collectData = dataCollector.CollectAdresse();
	            }

	            if (collectData)
	            {
		            collectData = dataCollector.CollectKonto();
	            }

	            // The first failing step skips all later ones, and the store is then discarded so
	            // that callers receive null.
	            if (!collectData)
	            {
		            dataStore = null;
	            }
            }
            return dataStore;
        }
        
    }
}
