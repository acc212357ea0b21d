/*
 * Keeps configuration values in memory by key, with reads and writes serialized.
 */
#region Using Directives
using System.Collections.Generic;
using System.Runtime.CompilerServices;
#endregion

namespace Torrovel.Privolia.Foundation.Service.Configuration
{
    internal class ConfigurationServiceProvider : IConfigurationService
    {
        #region IConfigurationService Members

        /// <summary>
        /// Synchronized locks on this instance, so GetValue and SetValue never run at the same time
        /// on one provider.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public object GetValue(string key)
        {
            object value;
            // A key set to null and a key never set both read back as null.
            return values.TryGetValue(key, out value) ? value : null;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SetValue(string key, object value)
        {
            // The indexer adds or overwrites, so setting a key twice keeps the last value.
            values[key] = value;
        }

        #endregion

        #region Private Fields

        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        #endregion
    }
}
