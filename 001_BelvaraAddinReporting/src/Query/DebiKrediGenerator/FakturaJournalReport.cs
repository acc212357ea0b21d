/*
 * Collects data for the FakturaJournal report by taking the store from the base CollectData and
 * then running a fixed chain of dataCollector steps: OPEntstehungs and OPGegen bookings,
 * Kostenstelle and Steuer bookings, then OP, PK, Adresse and Konto data. Each step runs only if
 * every earlier one returned true, and any false turns the result into null.
 */
using Belvara.Components.Reporting;
using Belvara.DataModel;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using Belvara.Components.UI;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator
{
    public class FakturaJournalReport : DebiKrediReportBase
    {
        public static string reportName = "Belvara.Addin.Reporting.FakturaJournal";

        public FakturaJournalReport()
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
                // The true argument passed to both OP booking steps is the only thing separating
                // this chain from ZahlungsJournalReport, which runs the same steps with false.
                bool collectData = dataCollector.CollectOPEntstehungsBuchungen(true);

                if (collectData)
                {
                    collectData = dataCollector.CollectOPGegenBuchungen(true);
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

                // A false from any step, including the last, discards the store even though the
                // earlier steps have already run.
                if (!collectData)
                {
                    dataStore = null;
                }
            }
            return dataStore;
        }
        
    }
}
