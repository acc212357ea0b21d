namespace ELBELOR
{
    /// <summary>
    /// TypeIdentifier joins this enum to the type library by scope and name, so the numbers must
    /// match it.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifier("ACAA0076-6CD2-4F1F-A0C1-C6BFAD9E81E6", "ELBELOR.MELRADEXApplication")]
    public enum MELRADEXApplication
    {
        Rewe = 1000,
        Auftrag = 2000,
        Lohn = 3000,
    }
}
