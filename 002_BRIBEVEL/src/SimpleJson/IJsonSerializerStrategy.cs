/*
 * Converts non-primitive objects to a serializable form through an out value, and converts parsed
 * values to a requested type with a default.
 */
using System;

namespace SimpleJson
{
    public interface IJsonSerializerStrategy
    {
        bool SerializeNonPrimitiveObject(object input, out object output);
        object DeserializeObject(object value, Type type, object defaultValue = null);
    }
}
