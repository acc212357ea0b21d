using Belvara.Addin.Reporting.Query.BuchungslisteGenerator.Classes;
using Belvara.Components.Reporting;

namespace Belvara.Addin.Reporting.Query.BuchungslisteGenerator
{
    /// <summary>
    /// report base to load entries by using a temp table.
    /// </summary>
    public class BuchungslisteArchivReport : BuchungslisteReportBase
    {
        //Reportname ist immer der NamensspaceDaten-Reports. wenn der sich ändert muss man auch den iMail Ändern.

        public static string reportName = "Belvara.Addin.Reporting.BuchungsListeArchiv";


        /// <summary>
        /// Passes this class's own reportName to the base.
        /// </summary>
        public BuchungslisteArchivReport()
            : base(reportName)
        {

        }

        /// <summary>
        /// Archive bookings are collected only when the base data succeeded. No currency codes are
        /// added here, unlike the other booking list reports.
        /// </summary>
        public override IDbReportDataStore CollectData()
        {
            IDbReportDataStore dataStore = base.CollectData();


            if (dataStore != null)
            {
                dataCollector.CollectBuchungenArchiv();
            }

            return dataStore;
        }
    }
}
