// Stand-in for SimpleJson's static SimpleJson class: JSON text to JsonObject/JsonArray/long/
// double/string/bool trees and to plain objects, and back; the parsing is Newtonsoft.Json's.
using System;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace SimpleJson
{
    public static class SimpleJson
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            FloatParseHandling = FloatParseHandling.Double,
            Culture = CultureInfo.InvariantCulture,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        /// <summary>
        /// Objects come back as JsonObject, arrays as JsonArray, integers as long, other numbers as
        /// double; text that is not JSON throws a SerializationException.
        /// </summary>
        public static object DeserializeObject(string json)
        {
            // The tokens come from Newtonsoft.Json's JsonTextReader. So this stub also accepts
            // text that SimpleJson's own parser rejects, such as single-quoted strings and
            // unquoted object keys, and returns them as ordinary strings and JsonObject keys
            // instead of throwing.
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    reader.Culture = CultureInfo.InvariantCulture;
                    if (!reader.Read())
                    {
                        throw new SerializationException("Invalid JSON string");
                    }
                    object value = ReadValue(reader);
                    if (reader.Read())
                    {
                        throw new SerializationException("Invalid JSON string");
                    }
                    return value;
                }
            }
            catch (JsonException e)
            {
                throw new SerializationException("Invalid JSON string", e);
            }
        }

        public static T DeserializeObject<T>(string json)
        {
            return DeserializeObject<T>(json, default(T));
        }

        /// <summary>
        /// For a plain object type, members the text leaves out keep the values of a copy of
        /// defaultValue (when one is given); defaultValue itself is not changed.
        /// </summary>
        public static T DeserializeObject<T>(string json, T defaultValue)
        {
            object tree = DeserializeObject(json);
            if (tree == null)
            {
                return defaultValue;
            }
            if (tree is T)
            {
                return (T)tree;
            }
            try
            {
                if (defaultValue != null && tree is JsonObject)
                {
                    T copy = JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(defaultValue, Settings), Settings);
                    JsonConvert.PopulateObject(json, copy, Settings);
                    return copy;
                }
                return JsonConvert.DeserializeObject<T>(json, Settings);
            }
            catch (JsonException e)
            {
                throw new SerializationException("Cannot turn the JSON value into " + typeof(T), e);
            }
        }

        public static string SerializeObject(object json)
        {
            return JsonConvert.SerializeObject(json, Formatting.None, Settings);
        }

        private static object ReadValue(JsonTextReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    var obj = new JsonObject();
                    while (reader.Read() && reader.TokenType != JsonToken.EndObject)
                    {
                        string key = (string)reader.Value;
                        if (!reader.Read())
                        {
                            throw new SerializationException("Invalid JSON string");
                        }
                        obj[key] = ReadValue(reader);
                    }
                    return obj;
                case JsonToken.StartArray:
                    var array = new JsonArray();
                    while (reader.Read() && reader.TokenType != JsonToken.EndArray)
                    {
                        array.Add(ReadValue(reader));
                    }
                    return array;
                case JsonToken.Integer:
                    if (reader.Value is BigInteger)
                    {
                        return (double)(BigInteger)reader.Value;
                    }
                    return Convert.ToInt64(reader.Value, CultureInfo.InvariantCulture);
                case JsonToken.Float:
                    return Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
                case JsonToken.String:
                case JsonToken.Boolean:
                    return reader.Value;
                case JsonToken.Null:
                case JsonToken.Undefined:
                    return null;
                default:
                    throw new SerializationException("Invalid JSON string");
            }
        }
    }
}
