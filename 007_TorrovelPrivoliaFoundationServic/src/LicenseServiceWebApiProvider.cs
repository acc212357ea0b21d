namespace Torrovel.Privolia.Foundation.Service
{
    /// <summary>
    /// Keeps the security service it was built with; the parameterless form has none.
    /// </summary>
    internal class LicenseServiceWebApiProvider : ILicenseServiceWebApi
    {
        public LicenseServiceWebApiProvider()
        {
        }

        public LicenseServiceWebApiProvider(ISPISecurityService melradexSecurityService)
        {
            this.melradexSecurityService = melradexSecurityService;
        }

        private readonly ISPISecurityService melradexSecurityService;
    }
}
