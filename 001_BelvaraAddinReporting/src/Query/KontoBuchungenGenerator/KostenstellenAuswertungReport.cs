/*
 * Cost-centre evaluation report. It runs the base collection with Kostenstellen work data sorted
 * by Gegenkonto, then adds a budget-data pass over the collected accounts.
 */
using Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes;
using Belvara.Business.Domain;
using Belvara.Components.Reporting;
using System.Runtime.CompilerServices;

namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator
{
    internal class KostenstellenAuswertungReport : KontoBuchungenBase
    {
        public static string reportName = KontoBuchungenBase.KontoBuchungenReportKostenstellenAuswertung;

        public KostenstellenAuswertungReport()
          : base(KostenstellenAuswertungReport.reportName, WorkDataTypes.Kostenstellen, SortOrderBuchungen.Gegenkonto)
        { }

        public override IDbReportDataStore CollectData()
        {
            var ds = base.CollectData();
            if (ds == null)
            {
                return null;
            }
            // This runs only after base.CollectData has returned a store. A null budget result
            // fails the whole collection rather than returning a store without
            // KostenstellenBudgetDaten.
            var Collector = new DataCollector(this);
            var collectKostenstellenBudgetDaten = Collector.CollectKostenstellenBudgetDaten(this.DataStore.KontoInfos);
            if (collectKostenstellenBudgetDaten == null) { return null; }
            this.DataStore.KostenstellenBudgetDaten = collectKostenstellenBudgetDaten;
            return ds;
        }
    }
}
