/*
 * Trial-balance report built on the base with undefined work data and standard sort. After a
 * successful collection it flags the data store to show no details.
 */
using Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes;
using Belvara.Components.Reporting;
using System.Runtime.CompilerServices;

namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator
{
    public class ProbebilanzReport : KontoBuchungenBase
    {
        public static string reportName = KontoBuchungenBase.KontoBuchungenReportProbebilanz;

        public ProbebilanzReport()
          : base(ProbebilanzReport.reportName, WorkDataTypes.Undefined, SortOrderBuchungen.Standard) { }

        public override IDbReportDataStore CollectData()
        {
            var ds = base.CollectData();
            if (ds == null)
                return null;
            // Reached only when the base returned a store; a null result is passed on unchanged.
            this.DataStore.ShowNoDetails = true;
            return ds;
        }
    }
}
