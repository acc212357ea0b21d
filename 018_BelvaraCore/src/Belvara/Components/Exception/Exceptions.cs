namespace Belvara.Components.Exception
{
    /// <summary>Data that breaks a business rule.</summary>
    public class InvalidDataException : System.Exception
    {
        public InvalidDataException(string message) : base(message)
        {
        }
    }

    /// <summary>A reference to an object that does not exist.</summary>
    public class InvalidReferenceException : System.Exception
    {
        public InvalidReferenceException(string message) : base(message)
        {
        }
    }

    public enum ConfigurationErrorTyp
    {
        /// <summary>The configuration file cannot be read or holds invalid values.</summary>
        DateiUngueltig,
    }

    public class InvalidConfigurationException : System.Exception
    {
        public InvalidConfigurationException(ConfigurationErrorTyp configurationErrorTyp, string message) : base(message)
        {
            ConfigurationErrorTyp = configurationErrorTyp;
        }

        public ConfigurationErrorTyp ConfigurationErrorTyp { get; private set; }
    }
}
