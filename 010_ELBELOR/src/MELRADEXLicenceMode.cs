namespace ELBELOR
{
    /// <summary>
    /// Values go to MELRADEXSplash as integers.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifier("ACAA0076-6CD2-4F1F-A0C1-C6BFAD9E81E6", "ELBELOR.MELRADEXLicenceMode")]
    public enum MELRADEXLicenceMode
    {
        FileSharing = 0,
        Service = 1,
    }
}
