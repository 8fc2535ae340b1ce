// Stand-in for Facebook.MiniJSON.Json: JSON text to Dictionary<string, object> / List<object> /
// long / double / string / bool trees; the parsing is Newtonsoft.Json's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Returns null for null or malformed text.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    reader.Culture = CultureInfo.InvariantCulture;
                    return reader.Read() ? ReadValue(reader) : null;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ReadValue(JsonTextReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    var obj = new Dictionary<string, object>();
                    while (reader.Read() && reader.TokenType != JsonToken.EndObject)
                    {
                        string key = (string)reader.Value;
                        if (!reader.Read())
                        {
                            throw new JsonReaderException("Unexpected end of JSON text");
                        }
                        obj[key] = ReadValue(reader);
                    }
                    return obj;
                case JsonToken.StartArray:
                    var list = new List<object>();
                    while (reader.Read() && reader.TokenType != JsonToken.EndArray)
                    {
                        list.Add(ReadValue(reader));
                    }
                    return list;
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
                    throw new JsonReaderException("Unexpected JSON token " + reader.TokenType);
            }
        }
    }
}
