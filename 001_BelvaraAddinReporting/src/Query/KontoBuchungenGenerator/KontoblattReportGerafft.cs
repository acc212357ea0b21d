/*
 * Condensed account-sheet report, set up like the account sheet but with the KontenGerafft work
 * data type.
 */
using Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes;
using Belvara.Components.Reporting;
using System.Runtime.CompilerServices;

namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator
{
    internal class KontoblattReportGerafft : KontoBuchungenBase
    {
        public static string reportName = KontoBuchungenBase.KontoBuchungenReportKontoblattGerafft;

        public KontoblattReportGerafft()
          : base(KontoblattReportGerafft.reportName, WorkDataTypes.KontenGerafft, SortOrderBuchungen.Standard)
        { }

        /// <summary>
        /// Passes the base result through unchanged, including a null result.
        /// </summary>
        public override IDbReportDataStore CollectData()
        {
            var ds = base.CollectData();
            if (ds == null)
            {
                return null;
            }
            return ds;
        }
    }
}
