/*
 * Lets a ListLabelReportProcessor be handed to report data through a write-only property.
 */
namespace Addin.Reporting.ListLabelDotNet.Interface
{
    public interface IReportData
    {
        ListLabelReportProcessor ReportProcessor { set; }
    }
}
