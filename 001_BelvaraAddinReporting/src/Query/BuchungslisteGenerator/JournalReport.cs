using Belvara.Addin.Reporting.Query.BuchungslisteGenerator.Classes;
using Belvara.Components.Filter;
using Belvara.Components.Reporting;
using Belvara.Business.Domain;

namespace Belvara.Addin.Reporting.Query.BuchungslisteGenerator
{
    /// <summary>
    /// report base to load entries by using a temp table.
    /// </summary>
    public class JournalReport : BuchungslisteReportBase
    {
        //Reportname ist immer der NamensspaceDaten-Reports. wenn der sich ändert muss man auch den iMail Ändern.

        public static string reportName = "Belvara.Addin.Reporting.Journal";


        public JournalReport()
            : base(reportName)
        {

        }

        public override IDbReportDataStore CollectData()
        {
            // Adds a journal number filter of 1 to int.MaxValue before the base collects data, so
            // only bookings with a positive journal number are loaded.
            Filter.MergeCriteriaList(
                FilterFactory.CreateBuchungFilter(FilterBuchungCriteriaID.JournalNummer, 1, int.MaxValue)
                );

            IDbReportDataStore dataStore = base.CollectData();


            if ( dataStore != null )
            {
                // Journal order is by journal line number. The currency codes must follow because
                // they read the records set here.
                dataCollector.CollectBuchungen(DataCollector.SortierenTyp.Journal);
                dataCollector.CollectFremdwaehrungkuerzel();
            }

            return dataStore;
        }
    }
}
