// Stand-in for the Facebook SDK's MiniJSON (Facebook.MiniJSON): JSON text to plain objects
// (Dictionary<string, object>, List<object>, string, long, double, bool, null), parsed by
// Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON {
  public static class Json {
    // Returns null for null or malformed text.
    public static object Deserialize(string json) {
      if (json == null) {
        return null;
      }
      try {
        return ToPlain(JToken.Parse(json));
      } catch (Newtonsoft.Json.JsonException) {
        return null;
      }
    }

    private static object ToPlain(JToken token) {
      switch (token.Type) {
        case JTokenType.Object:
          var dictionary = new Dictionary<string, object>();
          foreach (var property in ((JObject)token).Properties()) {
            dictionary[property.Name] = ToPlain(property.Value);
          }
          return dictionary;
        case JTokenType.Array:
          var list = new List<object>();
          foreach (var item in (JArray)token) {
            list.Add(ToPlain(item));
          }
          return list;
        case JTokenType.Integer:
          return token.Value<long>();
        case JTokenType.Float:
          return token.Value<double>();
        case JTokenType.Boolean:
          return token.Value<bool>();
        case JTokenType.Null:
        case JTokenType.Undefined:
          return null;
        default:
          return token.ToString();
      }
    }
  }
}
