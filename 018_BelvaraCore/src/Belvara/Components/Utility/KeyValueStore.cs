using System;
using System.Collections.Generic;
using System.Globalization;

namespace Belvara.Components.Utility
{
    /// <summary>Named values, e.g. the options a report is run with.</summary>
    public interface IKeyValueStore
    {
        /// <summary>True when the key is stored; value is the stored value converted to T, or T's default when it can't be.</summary>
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
            object rawValue;
            bool stored = values.TryGetValue(key, out rawValue);
            if (!TryConvert(rawValue, out value))
            {
                value = default(T);
            }
            return stored;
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

        /// <summary>The value as T: itself, an enum from its number, or converted (invariant culture); false for null or an unconvertible value.</summary>
        public static bool TryConvert<T>(object rawValue, out T value)
        {
            value = default(T);
            if (rawValue is T typedValue)
            {
                value = typedValue;
                return true;
            }
            if (rawValue == null)
            {
                return false;
            }
            var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                value = (T)(targetType.IsEnum ? Enum.ToObject(targetType, rawValue) : Convert.ChangeType(rawValue, targetType, CultureInfo.InvariantCulture));
                return true;
            }
            catch (System.Exception exception) when (exception is InvalidCastException || exception is FormatException || exception is OverflowException || exception is ArgumentException)
            {
                return false;
            }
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
            return keyValueStore != null && KeyValueStore.TryConvert(keyValueStore.GetRawValue(key), out value) ? value : defaultValue;
        }

        /// <summary>True when the key holds a value of the type.</summary>
        public bool HasValue(string key, Type type)
        {
            return keyValueStore != null && type.IsInstanceOfType(keyValueStore.GetRawValue(key));
        }
    }
}
