namespace ELBELOR
{
    /// <summary>
    /// Zero means no external identity is linked.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifier("ACAA0076-6CD2-4F1F-A0C1-C6BFAD9E81E6", "ELBELOR.MELRADEXExternalIdentityType")]
    public enum MELRADEXExternalIdentityType
    {
        MELRADEXExternalIdentityTypeNone = 0,
        MELRADEXExternalIdentitySageCloudIdentity = 1,
        MELRADEXExternalIdentityJalnevelCloudIdentity = 2,
    }
}
