/*
 * Module reported as ApplicationModul; converting Undefiniert to a telemetry string throws
 * ArgumentOutOfRangeException.
 */
namespace DravaLio.ApplicationInsights
{
    public enum Applicationmodul
    {
        Undefiniert,
        Rewe,
        Lohn, 
        Auftrag
    }
}
