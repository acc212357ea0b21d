namespace Torrovel.Privolia.Foundation.Service
{
    /// <summary>
    /// Application-wide settings by key. The host stores a value once, and every part reads it
    /// through ServiceRegistry.ConfigurationService.
    /// </summary>
    public interface IConfigurationService
    {
        /// <summary>
        /// Returns null for a key that was never set.
        /// </summary>
        object GetValue(string key);

        void SetValue(string key, object value);
    }
}
