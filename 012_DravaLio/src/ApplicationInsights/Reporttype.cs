/*
 * Report type; each named value converts to its own name, and Undefiniert throws.
 */
namespace DravaLio.ApplicationInsights
{
    public enum Reporttype
    {
        Undefiniert,
        ListLabel,
        Write,
        Papyrus
    }
}
