using Belvara.Addin.Reporting.Query.BuchungslisteGenerator.Classes;
using Belvara.Components.Reporting;

namespace Belvara.Addin.Reporting.Query.BuchungslisteGenerator
{
    /// <summary>
    /// report base to load entries by using a temp table.
    /// </summary>
    public class BuchungslisteReport : BuchungslisteReportBase
    {
        //Reportname ist immer der NamensspaceDaten-Reports. wenn der sich ändert muss man auch den iMail Ändern.

        public static string reportName = "Belvara.Addin.Reporting.Buchungsliste";


        public BuchungslisteReport()
            : base(reportName)
        {

        }

        /// <summary>
        /// A null store from the base means the base data failed, and it is passed on unchanged.
        /// Currency codes need the collected records, so they are read after the bookings.
        /// </summary>
        public override IDbReportDataStore CollectData()
        {
            IDbReportDataStore dataStore = base.CollectData();


            if ( dataStore != null )
            {
                dataCollector.CollectBuchungen(DataCollector.SortierenTyp.Buchungsliste);
                dataCollector.CollectFremdwaehrungkuerzel();
            }

            return dataStore;
        }
    }
}
