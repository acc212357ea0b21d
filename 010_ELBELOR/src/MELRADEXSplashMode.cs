namespace ELBELOR
{
    /// <summary>
    /// Negative values are commands; the positive values are a separate kind.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifier("ACAA0076-6CD2-4F1F-A0C1-C6BFAD9E81E6", "ELBELOR.MELRADEXSplashMode")]
    public enum MELRADEXSplashMode
    {
        Show = -1,
        Hide = -2,
        Core = -3,
        Sage = 1000,
        Timed = 2000,
    }
}
