/*
 * Runs the licence query through the security service from ServiceFactoryRegistry against a fresh
 * DemoInstallation per test, since xUnit creates the class for each test and disposes it
 * afterwards. The tests check several refusals and failures. A refused query leaves the licence
 * type unknown and invalid, and querying after LoadUserdatabase throws. Product and licence
 * lookups are refused, and a disposed service leaves its security object answering empty or false.
 * A malformed client version or a missing config fails the splash.
 */
using System;
using ELBELOR;
using Torrovel.Privolia.Foundation;
using Torrovel.Privolia.Foundation.Service;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The licence query as a host runs it, against the licence-server stand-in that refuses.
    /// </summary>
    public class LicenceTests : IDisposable
    {
        /// <summary>
        /// Created per test, so each test has its own folder and ProgramData points at it before
        /// any service is created.
        /// </summary>
        private readonly DemoInstallation demo = new DemoInstallation();

        public void Dispose()
        {
            demo.Dispose();
        }

        [Fact]
        public void QueryLicensesGivesTheUnlicensedAnswerWhenTheServerRefuses()
        {
            ISPISecurityService service = ServiceFactoryRegistry.ServiceFactory.CreateMELRADEXSecurityService();
            service.QueryLicenses();

            Assert.Equal(LicenseType.Unbekannt, service.LicenseType);
            Assert.False(service.IsLicenseValid);
            // The info answer for 5 is "0" after a refused query.
            Assert.Equal("0", service.MELRADEXSecurityObject.MELRADEXGetInfo(5, 0, 0));
            ((IDisposable)service).Dispose();
        }

        [Fact]
        public void QueryLicensesAfterLoadingTheUserDatabaseThrows()
        {
            ISPISecurityService service = ServiceFactoryRegistry.ServiceFactory.CreateMELRADEXSecurityService();
            service.LoadUserdatabase();

            // Once LoadUserdatabase has run, QueryLicenses throws InvalidOperationException and
            // the licence type stays unknown.
            Assert.Throws<InvalidOperationException>(() => service.QueryLicenses());
            Assert.Equal(LicenseType.Unbekannt, service.LicenseType);
        }

        [Fact]
        public void ProductsAndLicencesAreRefused()
        {
            ISPISecurityService service = ServiceFactoryRegistry.ServiceFactory.CreateMELRADEXSecurityService();
            service.QueryLicenses();
            ISPISecurity security = service.MELRADEXSecurityObject;

            MELRADEXLicense licence = MELRADEXLicense.Calculate;
            short product = 0;
            // The refused lookup also leaves the ref product at 0.
            Assert.False(security.MELRADEXIsProduct(ref licence, "1/5/9", ref product));
            Assert.Equal(0, product);
            Assert.False(security.MELRADEXLicenseExists(5));
            Assert.Equal("", security.MELRADEXGetInfo(4, 0, 0));
        }

        [Fact]
        public void AfterForceLicReleaseTheComponentAnswersNothing()
        {
            ISPISecurityService service = ServiceFactoryRegistry.ServiceFactory.CreateMELRADEXSecurityService();
            service.QueryLicenses();
            ISPISecurity security = service.MELRADEXSecurityObject;

            ((IDisposable)service).Dispose();

            // The security object was taken before Dispose and can still be called, but each
            // answer is now empty or false.
            Assert.Equal("", security.MELRADEXGetInfo(1, 0, 0));
            Assert.False(security.MELRADEXSplash("2027.0.0.0.S", MELRADEXLicenceMode.FileSharing, MELRADEXSplashMode.Core));
        }

        [Fact]
        public void AnInvalidClientVersionIsRejected()
        {
            var security = new MELRADEXSecurity();

            // No config path is set; the malformed version 2027.x makes the splash return false
            // rather than throw.
            Assert.False(security.MELRADEXSplash("2027.x", MELRADEXLicenceMode.FileSharing, MELRADEXSplashMode.Core));
        }

        [Fact]
        public void AMissingConfigurationFailsTheSplash()
        {
            var security = new MELRADEXSecurity();
            // A path to a file that does not exist makes the splash throw ApplicationException.
            security.MELRADEXSecurityConfigPath = demo.ConfigPath + ".missing";

            Assert.Throws<ApplicationException>(() =>
                security.MELRADEXSplash("2027.0.0.0.S", MELRADEXLicenceMode.FileSharing, MELRADEXSplashMode.Core));
        }
    }
}
