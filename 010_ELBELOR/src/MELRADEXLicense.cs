namespace ELBELOR
{
    /// <summary>
    /// The negative values are not licence editions; only 1 through 6 name one.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifier("ACAA0076-6CD2-4F1F-A0C1-C6BFAD9E81E6", "ELBELOR.MELRADEXLicense")]
    public enum MELRADEXLicense
    {
        Calculate = -2,
        Fix = -1,
        Unknown = 0,
        Easy = 1,
        Standard = 2,
        Professional = 3,
        Lite = 4,
        Expert = 5,
        ClassRoom = 6,
    }
}
