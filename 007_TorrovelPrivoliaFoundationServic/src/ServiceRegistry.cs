/*
 * Keeps one process-wide instance of each service, filled once from the factory currently held by
 * ServiceFactoryRegistry when this class is first touched. Each property can be replaced later
 * through its setter. Replacing ServiceFactoryRegistry.ServiceFactory after that first access
 * changes none of the instances already stored here. Every accessor is synchronized, but only for
 * the duration of that single call.
 */
#region Using Directives
using System.Runtime.CompilerServices;
#endregion

namespace Torrovel.Privolia.Foundation.Service
{
    /// <summary>
    /// Suiteify services need a common instance, thus we create them in a static class that is shared by all brands.
    /// </summary>
    public static class ServiceRegistry
    {
        #region Static Constructor

        /// <summary>
        /// Fills every service once from ServiceFactoryRegistry.ServiceFactory on the first access
        /// to this class. The parameterless factory methods are used, so the services built here do
        /// not receive MELRADEXSecurityService through the overloads.
        /// </summary>
        static ServiceRegistry()
        {
            // The static fields start null, so on this single run every branch creates its
            // service, in the order listed.
            if (ConfigurationService == null)
            {
                // Reading ServiceFactoryRegistry.ServiceFactory runs that class's static
                // constructor first, so a default ServiceFactory is in place; a factory assigned
                // there before this point is used instead.
                ConfigurationService = ServiceFactoryRegistry.ServiceFactory.CreateConfigurationService();
            }

            if (MELRADEXSecurityService == null)
            {
                MELRADEXSecurityService = ServiceFactoryRegistry.ServiceFactory.CreateMELRADEXSecurityService();
            }

            if (LicenseServiceRewe == null)
            {
                LicenseServiceRewe = ServiceFactoryRegistry.ServiceFactory.CreateLicenseServiceRewe();
            }

            if (LicenseServiceWebApi == null)
            {
                LicenseServiceWebApi = ServiceFactoryRegistry.ServiceFactory.CreateLicenseServiceWebApi();
            }

            if (AuthenticationService == null)
            {
                AuthenticationService = ServiceFactoryRegistry.ServiceFactory.CreateAuthenticationService();
            }

            if (AuthorizationService == null)
            {
                AuthorizationService = ServiceFactoryRegistry.ServiceFactory.CreateAuthorizationService();
            }
        }

        #endregion

        #region Public Static Properties

        /// <summary>
        /// MethodImplOptions.Synchronized on a static accessor locks on the type object, so a get
        /// and a set never interleave. A caller's read followed by a write, however, spans two
        /// separate locks.
        /// </summary>
        public static IConfigurationService ConfigurationService
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return configurationService; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { configurationService = value; }
        }

        /// <summary>
        /// Internal, so only this assembly can read or replace the shared security service, unlike
        /// the public properties beside it.
        /// </summary>
        internal static ISPISecurityService MELRADEXSecurityService
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return melradexSecurityService; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { melradexSecurityService = value; }
        }

        public static ILicenseServiceRewe LicenseServiceRewe
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return licenseServiceRewe; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { licenseServiceRewe = value; }
        }

        public static ILicenseServiceWebApi LicenseServiceWebApi
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return licenseServiceWebApi; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { licenseServiceWebApi = value; }
        }

        public static IAuthenticationService AuthenticationService
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return authenticationService; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { authenticationService = value; }
        }

        public static IAuthorizationService AuthorizationService
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return authorizationService; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { authorizationService = value; }
        }

        #endregion

        #region Private Static Fields

        /// <summary>
        /// Read and written only through the synchronized properties, including from the static
        /// constructor, so the type lock covers every access.
        /// </summary>
        private static IConfigurationService configurationService;
        private static ISPISecurityService melradexSecurityService;
        private static ILicenseServiceRewe licenseServiceRewe;
        private static ILicenseServiceWebApi licenseServiceWebApi;
        private static IAuthenticationService authenticationService;
        private static IAuthorizationService authorizationService;

        #endregion
    }
}
