// Stand-in for the licence-server wrapper (the Sentinel RMS client behind ElbeLorToolsWrapper):
// it ALWAYS REFUSES. No server is contacted; there is no connection handle, no feature can be
// acquired or found, the licence type is unknown with an error status and no days remain.
// Compiled into ELBELOR (010_ELBELOR/ELBELOR.csproj), because it answers in ELBELOR's own enums.
namespace ELBELOR
{
    internal static class ElbeLorToolsWrapper
    {
        public static int ConnectToServer(string featureGroup, string serverName, string options) => 0;

        public static void DisconnectFromServer(int serverHandle)
        {
        }

        public static SENTINEL_STATUS_CODE GetFeatureLicenceType(out FeatureLicenceType licenceType)
        {
            licenceType = FeatureLicenceType.Unknown;
            return SENTINEL_STATUS_CODE.MELRADEX_ERROR;
        }

        public static int AcquireLicence(string feature) => 0;

        public static void RefreshLicence(int licenceId)
        {
        }

        public static void ReleaseLicence(int licenceId)
        {
        }

        public static bool LicenseExists(string feature) => false;

        public static bool FeatureWithUnknownPurposeExists() => false;

        public static int GetNumberOfRemainingTrialCalendarDays() => 0;

        public static int GetNumberOfRemainingGraceCalendarDays() => 0;

        public static int GetNumberOfRemainingRentDays() => 0;

        public static string GetLicenceVendorInfo() => string.Empty;

        public static string GetLicenceServerLockingInfo() => string.Empty;

        public static bool IsVirtualEnvironment() => false;

        public static bool HasLicenceForVirtualEnvironment() => false;

        public static bool HasLicenceForRemoteEnvironment() => false;
    }
}
