namespace ELBELOR
{
    /// <summary>
    /// Values go to MELRADEXSplash as integers.
    /// </summary>
    public enum MELRADEXLicenceMode
    {
        FileSharing = 0,
        Service = 1,
    }
}
