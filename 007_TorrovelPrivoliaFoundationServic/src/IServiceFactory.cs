/*
 * Declares the factory methods for the shared services; three services come in two forms, with or
 * without an ISPISecurityService to build on.
 */
namespace Torrovel.Privolia.Foundation.Service
{
    /// <summary>
    /// Builds the services that ServiceRegistry shares; ServiceFactoryRegistry holds the instance.
    /// </summary>
    public interface IServiceFactory
    {
        IConfigurationService CreateConfigurationService();

        ISPISecurityService CreateMELRADEXSecurityService();

        ILicenseServiceRewe CreateLicenseServiceRewe();

        ILicenseServiceWebApi CreateLicenseServiceWebApi();

        /// <summary>
        /// An overload with a security service lets several services be built on one instance,
        /// since the providers keep the one passed in.
        /// </summary>
        ILicenseServiceWebApi CreateLicenseServiceWebApi(ISPISecurityService melradexSecurityService);

        IAuthenticationService CreateAuthenticationService();

        IAuthenticationService CreateAuthenticationService(ISPISecurityService melradexSecurityService);

        IAuthorizationService CreateAuthorizationService();

        IAuthorizationService CreateAuthorizationService(ISPISecurityService melradexSecurityService);
    }
}
