/*
 * Manager states spaced by 100, so the values 0, 100, 200 and 300 keep their step order
 * numerically; TypeIdentifier ties this enum to the type library scope.
 */
namespace ELBELOR
{
    [global::System.Runtime.InteropServices.TypeIdentifier("ACAA0076-6CD2-4F1F-A0C1-C6BFAD9E81E6", "ELBELOR.MELRADEXSecurityManagerState")]
    public enum MELRADEXSecurityManagerState
    {
        MELRADEXSecurityManagerStateUninitialized = 0,
        MELRADEXSecurityManagerStateInitialized = 100,
        MELRADEXSecurityManagerStateConnected = 200,
        MELRADEXSecurityManagerStateAuthenticated = 300,
    }
}
