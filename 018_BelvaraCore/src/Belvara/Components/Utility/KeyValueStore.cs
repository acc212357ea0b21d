using System;
using System.Collections.Generic;

namespace Belvara.Components.Utility
{
    /// <summary>Named values, e.g. the options a report is run with.</summary>
    public interface IKeyValueStore
    {
        /// <summary>True when the key is stored; value is the stored value converted to T, or T's default.</summary>
        bool GetValue<T>(string key, out T value);

        bool HasValue(string key);

        object GetRawValue(string key);

        void SetValue(string key, object value);
    }

    public class KeyValueStore : IKeyValueStore
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public bool GetValue<T>(string key, out T value)
        {
            value = default(T);
            object rawValue;
            if (!values.TryGetValue(key, out rawValue))
            {
                return false;
            }
            if (rawValue is T typedValue)
            {
                value = typedValue;
            }
            else if (rawValue != null)
            {
                try
                {
                    var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                    value = (T)(targetType.IsEnum ? Enum.ToObject(targetType, rawValue) : Convert.ChangeType(rawValue, targetType, System.Globalization.CultureInfo.InvariantCulture));
                }
                catch (System.Exception exception) when (exception is InvalidCastException || exception is FormatException || exception is OverflowException || exception is ArgumentException)
                {
                }
            }
            return true;
        }

        public bool HasValue(string key)
        {
            return values.ContainsKey(key);
        }

        public object GetRawValue(string key)
        {
            object rawValue;
            return values.TryGetValue(key, out rawValue) ? rawValue : null;
        }

        public void SetValue(string key, object value)
        {
            values[key] = value;
        }
    }

    /// <summary>Typed reads of a key-value store, with a default for a missing or unreadable value.</summary>
    public class KeyValueStoreGetter
    {
        private readonly IKeyValueStore keyValueStore;

        public KeyValueStoreGetter(IKeyValueStore keyValueStore)
        {
            this.keyValueStore = keyValueStore;
        }

        public T GetValue<T>(string key, T defaultValue)
        {
            T value;
            if (keyValueStore == null || !keyValueStore.HasValue(key) || keyValueStore.GetRawValue(key) == null)
            {
                return defaultValue;
            }
            object rawValue = keyValueStore.GetRawValue(key);
            var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (!(rawValue is T) && !(rawValue is IConvertible) && !targetType.IsEnum)
            {
                return defaultValue;
            }
            try
            {
                keyValueStore.GetValue(key, out value);
                return rawValue is T || targetType.IsEnum ? value : (T)Convert.ChangeType(rawValue, targetType, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (System.Exception exception) when (exception is InvalidCastException || exception is FormatException || exception is OverflowException || exception is ArgumentException)
            {
                return defaultValue;
            }
        }

        /// <summary>True when the key holds a value of the type.</summary>
        public bool HasValue(string key, Type type)
        {
            return keyValueStore != null && type.IsInstanceOfType(keyValueStore.GetRawValue(key));
        }
    }
}
