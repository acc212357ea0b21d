/*
 * Cost-centre statement report. It runs the base collection with Kostenstellen work data in
 * standard sort order, then attaches budget data for the collected accounts.
 */
using Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes;
using Belvara.Components.Reporting;
using System.Runtime.CompilerServices;

namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator
{
    internal class KostenstellenAuszugReport : KontoBuchungenBase
    {
        public static string reportName = KontoBuchungenBase.KontoBuchungenReportKostenstellenAuszug;

        public KostenstellenAuszugReport()
          : base(KostenstellenAuszugReport.reportName, WorkDataTypes.Kostenstellen, SortOrderBuchungen.Standard)
        { }

        public override IDbReportDataStore CollectData()
        {
            var ds = base.CollectData();
            if (ds == null)
            {
                return null;
            }
            // This uses the KontoInfos gathered by the base step. A null budget result makes the
            // whole method return null instead of a store without KostenstellenBudgetDaten.
            var Collector = new DataCollector(this);
            var collectKostenstellenBudgetDaten = Collector.CollectKostenstellenBudgetDaten(this.DataStore.KontoInfos);
            if (collectKostenstellenBudgetDaten == null) { return null; }
            this.DataStore.KostenstellenBudgetDaten = collectKostenstellenBudgetDaten;
            return ds;
        }
    }
}
