/*
 * Report orientation; Hoch converts to "Portrait", Quer to "Landscape", and Undefiniert throws.
 */
namespace DravaLio.ApplicationInsights
{
    public enum Reportformat
    {
        Undefiniert,
        Hoch,
        Quer
    }
}
