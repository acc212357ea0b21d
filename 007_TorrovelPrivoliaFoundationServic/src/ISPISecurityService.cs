#region Using Directives
using Torrovel.Privolia.Foundation;
using ELBELOR;
#endregion

namespace Torrovel.Privolia.Foundation.Service
{
    /// <summary>
    /// The COM security component as a service: either query the licences or load the user
    /// database, then log in and check rights on MELRADEXSecurityObject.
    /// </summary>
    public interface ISPISecurityService
    {
        ISPISecurity MELRADEXSecurityObject { get; }

        string MELRADEXSecurityClientVersion { get; }

        void QueryLicenses();

        LicenseType LicenseType { get; }

        bool IsLicenseValid { get; }

        void LoadUserdatabase();
    }
}
