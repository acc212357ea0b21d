/*
 * Target telemetry resource; Undefiniert is the default and the value restored when application
 * data is cleared.
 */
namespace DravaLio.ApplicationInsights
{
    public enum AIRessource
    {
        Undefiniert,
        Development,
        Testing,
        Production
    }
}
