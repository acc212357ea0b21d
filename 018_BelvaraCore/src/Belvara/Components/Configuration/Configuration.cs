using Belvara.Components.Configuration.Mandate;

namespace Belvara.Components.Configuration
{
    /// <summary>Creates the configurations of the program and of its mandates.</summary>
    public interface IConfigurationFactory
    {
        /// <summary>The configuration of the mandate in the folder, or null when the folder holds none.</summary>
        MandateConfiguration TryCreateMandateConfiguration(string mandateFolder);
    }

    /// <summary>The configuration factory the program registers at its start; the mandate-folder file reader unless one is registered.</summary>
    public static class ConfigurationFactoryRegistry
    {
        private static IConfigurationFactory configurationFactory;

        public static IConfigurationFactory ConfigurationFactory
        {
            get { return configurationFactory ?? (configurationFactory = new MandateConfigurationFactory()); }
            set { configurationFactory = value; }
        }
    }
}
