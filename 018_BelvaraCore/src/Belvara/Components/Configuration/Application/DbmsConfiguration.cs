namespace Belvara.Components.Configuration.Application
{
    /// <summary>One configured database server.</summary>
    public class DbmsConfiguration
    {
        public string ConnectionString { get; set; }
    }

    /// <summary>Keys of the program configuration values.</summary>
    public static class ConfigurationConstants
    {
        /// <summary>The configured database servers (DbmsConfiguration[]).</summary>
        public const string DbmsConfigurations = "DbmsConfigurations";
    }
}
