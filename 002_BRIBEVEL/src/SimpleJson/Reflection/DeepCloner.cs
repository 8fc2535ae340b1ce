/*
 * Declares delegates that fill a type's MemberMap dictionary, set a value on a source object, and
 * read a value from one.
 */
using System;
using UnityEngine;

namespace SimpleJson.Reflection
{
    public delegate void MemberMapLoader(Type type, SafeDictionary<string, CacheResolver.MemberMap> memberMaps);
    public delegate void SetHandler(object source, object value);
    public delegate object GetHandler(object source);
}
