using System;
using System.Collections.Generic;
using System.Globalization;

namespace CustomExtensions
{
    /// <summary>
    /// Typed reads of the values in a server answer. Parsed JSON keeps integers as long and other
    /// numbers as double, so numbers are converted to the asked type.
    /// </summary>
    public static class JsonObjectExtensions
    {
        /// <summary>
        /// The value under key as a T; default(T) when the key is absent, the value is null or it
        /// does not convert to T.
        /// </summary>
        public static T Get<T>(this IDictionary<string, object> json, string key)
        {
            return json.GetWithDefault(key, default(T));
        }

        /// <summary>
        /// The value under key as a T; defaultValue when the key is absent, the value is null or it
        /// does not convert to T.
        /// </summary>
        public static T GetWithDefault<T>(this IDictionary<string, object> json, string key, T defaultValue)
        {
            object value;
            if (json == null || !json.TryGetValue(key, out value) || value == null)
            {
                return defaultValue;
            }
            if (value is T)
            {
                return (T)value;
            }
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                {
                    return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                }
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }
            catch (OverflowException)
            {
            }
            return defaultValue;
        }
    }
}
