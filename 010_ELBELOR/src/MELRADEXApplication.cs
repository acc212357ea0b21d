namespace ELBELOR
{
    /// <summary>
    /// The numbers must match the type library.
    /// </summary>
    public enum MELRADEXApplication
    {
        Rewe = 1000,
        Auftrag = 2000,
        Lohn = 3000,
    }
}
