/*
 * Foreign-currency balancing list. It uses the standard base setup plus an extra account
 * condition, and sets the no-details flag on the collected store.
 */
using Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes;
using Belvara.Business.Domain;
using Belvara.Components.Reporting;
using System.Runtime.CompilerServices;

namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator
{
    public class ValutaAusgleichslisteReport : KontoBuchungenBase
    {
        public static string reportName = KontoBuchungenBase.KontoBuchungenReportValutaAusgleichsliste;

        public ValutaAusgleichslisteReport()
          : base(ValutaAusgleichslisteReport.reportName, WorkDataTypes.Undefined, SortOrderBuchungen.Standard)
        {
            // The condition is true for accounts whose FremdwaehrungKuerzel is null or empty, that
            // is, accounts without a foreign-currency code.
            this.additionalShouldSkipKontoCondition =
              konto => string.IsNullOrEmpty(konto.FremdwaehrungKuerzel);
        }

        public override IDbReportDataStore CollectData()
        {
            var ds = base.CollectData();
            if (ds == null)
                return null;
            // Set only after a non-null base result.
            this.DataStore.ShowNoDetails = true;
            return ds;
        }
    }
}
