/*
 * Account-sheet report: a KontoBuchungenBase configured with its report name, account work data
 * and the standard posting sort order, with no behaviour of its own.
 */
using Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes;
using Belvara.Components.Reporting;
using System.Runtime.CompilerServices;

namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator
{
  public class KontoblattReport : KontoBuchungenBase
  {
    public static string reportName = KontoBuchungenBase.KontoBuchungenReportKontoblatt;

    public KontoblattReport()
      : base(KontoblattReport.reportName, WorkDataTypes.Konten, SortOrderBuchungen.Standard) { }
  }
}
