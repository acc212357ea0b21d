/*
 * Event scope; each report, Mandant-open or command setter sets it, and each matching clear resets
 * it to Undefiniert.
 */
namespace DravaLio.ApplicationInsights
{
    public enum ScopeType
    {
        Undefiniert,
        Report,
        Mandant,
        Command
    }
}
