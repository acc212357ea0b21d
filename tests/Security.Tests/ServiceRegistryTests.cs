using Torrovel.Privolia.Foundation.Service;
using Xunit;

namespace Security.Tests
{
    public class ServiceRegistryTests
    {
        [Fact]
        public void TheRegistryHandsOutSharedServicesFromTheFactory()
        {
            Assert.NotNull(ServiceRegistry.LicenseServiceRewe);
            Assert.Same(ServiceRegistry.LicenseServiceRewe, ServiceRegistry.LicenseServiceRewe);
            Assert.NotNull(ServiceRegistry.LicenseServiceWebApi);
            Assert.NotNull(ServiceRegistry.AuthenticationService);
            Assert.NotNull(ServiceRegistry.AuthorizationService);

            ServiceRegistry.ConfigurationService.SetValue("DbmsConfigurations", new[] { "demo" });

            Assert.Equal(new[] { "demo" }, (string[])ServiceRegistry.ConfigurationService.GetValue("DbmsConfigurations"));
            Assert.Null(ServiceRegistry.ConfigurationService.GetValue("unset"));
        }
    }
}
