/*
 * Action on a Mandant; only Open converts to a telemetry string, Undefiniert throws.
 */
namespace DravaLio.ApplicationInsights
{
    public enum MandantActionType
    {
        Undefiniert,
        Open
    }
}
