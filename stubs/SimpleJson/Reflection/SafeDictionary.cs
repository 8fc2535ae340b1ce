// Stand-in for SimpleJson's Reflection.SafeDictionary: a dictionary guarded by a lock, named by
// the project's MemberMapLoader delegate.
using System.Collections.Generic;

namespace SimpleJson.Reflection
{
    public class SafeDictionary<TKey, TValue>
    {
        private readonly object _padlock = new object();
        private readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_padlock)
            {
                return _dictionary.TryGetValue(key, out value);
            }
        }

        public void Add(TKey key, TValue value)
        {
            lock (_padlock)
            {
                _dictionary[key] = value;
            }
        }
    }
}
