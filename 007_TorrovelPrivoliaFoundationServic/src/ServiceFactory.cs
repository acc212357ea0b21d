/*
 * Creates a new provider on every call for configuration, security, license, authentication and
 * authorization services, with no caching; keeping one shared instance is left to the caller, such
 * as ServiceRegistry. Overloads that take an ISPISecurityService pass it to the provider's
 * constructor instead of using the parameterless one.
 */
#region Using Directives
#endregion

namespace Torrovel.Privolia.Foundation.Service
{
    internal class ServiceFactory : IServiceFactory
    {
        #region IServiceFactory Members

        public IConfigurationService CreateConfigurationService()
        {
            return (new Configuration.ConfigurationServiceProvider());
        }

        public ISPISecurityService CreateMELRADEXSecurityService()
        {
            return (new MELRADEXSecurityServiceProvider());
        }

        public ILicenseServiceRewe CreateLicenseServiceRewe()
        {
            return (new LicenseServiceReweProvider());
        }

        public ILicenseServiceWebApi CreateLicenseServiceWebApi()
        {
            return (new LicenseServiceWebApiProvider());
        }

        /// <summary>
        /// Lets several providers be built around one ISPISecurityService instance supplied by the
        /// caller.
        /// </summary>
        public ILicenseServiceWebApi CreateLicenseServiceWebApi(ISPISecurityService melradexSecurityService)
        {
            return (new LicenseServiceWebApiProvider(melradexSecurityService));
        }

        public IAuthenticationService CreateAuthenticationService()
        {
            return (new AuthenticationServiceProvider());
        }

        public IAuthenticationService CreateAuthenticationService(ISPISecurityService melradexSecurityService)
        {
            return (new AuthenticationServiceProvider(melradexSecurityService));
        }

        public IAuthorizationService CreateAuthorizationService()
        {
            return (new AuthorizationServiceProvider());
        }

        public IAuthorizationService CreateAuthorizationService(ISPISecurityService melradexSecurityService)
        {
            return (new AuthorizationServiceProvider(melradexSecurityService));
        }

        #endregion
    }
}
