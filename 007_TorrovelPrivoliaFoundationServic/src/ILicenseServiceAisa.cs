/*
 * Carries the licence mode; ILicenseServiceRewe extends this interface.
 */
#region Using Directives
using Torrovel.Privolia.Foundation;
#endregion

namespace Torrovel.Privolia.Foundation.Service
{
    public interface ILicenseServiceAisa
    {
        LicenseMode LicenseMode { get; set; }
    }
}
