/*
 * License types with fixed numeric values; Undefiniert (-1) converts to "Unknown" instead of
 * throwing.
 */
namespace DravaLio.ApplicationInsights
{
    public enum Licencetype
    {
        Undefiniert = -1,
        Demo = 0,
        Normal = 1,
        Grace = 2,
        Rent = 3
    }
}
