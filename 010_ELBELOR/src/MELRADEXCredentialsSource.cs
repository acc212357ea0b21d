/*
 * Credential sources with implicit values Unknown 0, AutoLogin 1 and LoginDialog 2; reordering the
 * members changes these values.
 */
namespace ELBELOR
{
    public enum MELRADEXCredentialsSource
    {
        Unknown,
        AutoLogin,
        LoginDialog,
    }
}
