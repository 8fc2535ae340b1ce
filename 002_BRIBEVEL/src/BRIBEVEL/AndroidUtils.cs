using System.Collections.Generic;
using UnityEngine;

namespace BRIBEVEL
{
    /// <summary>
    /// Hands C# values to the Java side.
    /// </summary>
    public static class AndroidUtils
    {
        /// <summary>
        /// A java.util.HashMap holding the dictionary's entries.
        /// </summary>
        public static AndroidJavaObject HashMapFromDictionary(this IDictionary<string, object> dictionary)
        {
            var hashMap = new AndroidJavaObject("java.util.HashMap");
            foreach (var pair in dictionary)
            {
                hashMap.Call("put", pair.Key, pair.Value);
            }
            return hashMap;
        }
    }
}
