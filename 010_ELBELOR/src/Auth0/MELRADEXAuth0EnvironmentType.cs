/*
 * Three environments numbered 0 to 2; the default value of the enum is Test, because Test is zero.
 */
namespace ELBELOR.Auth0
{
    public enum MELRADEXAuth0EnvironmentType
    {
        Test = 0,
        Production = 1,
        QS = 2,
    }
}
