/*
 * Three trend values whose numbers -1, 0 and 1 carry their sign.
 */
namespace Belvara.Addin.Reporting.ReportData
{
    public enum ZahldauerTrend
    {
        Negative = -1,
        Neutral  = 0,
        Positive = 1
    }
}
