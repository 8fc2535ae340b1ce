// Stand-in for SimpleJson's JsonObject: an insertion-ordered string-to-object dictionary whose
// ToString gives its JSON text.
using System.Collections;
using System.Collections.Generic;

namespace SimpleJson
{
    public class JsonObject : IDictionary<string, object>
    {
        private readonly Dictionary<string, object> _members = new Dictionary<string, object>();
        private readonly List<string> _order = new List<string>();

        public object this[string key]
        {
            get { return _members[key]; }
            set
            {
                if (!_members.ContainsKey(key))
                {
                    _order.Add(key);
                }
                _members[key] = value;
            }
        }

        public ICollection<string> Keys
        {
            get { return _order.AsReadOnly(); }
        }

        public ICollection<object> Values
        {
            get
            {
                var values = new List<object>(_order.Count);
                foreach (string key in _order)
                {
                    values.Add(_members[key]);
                }
                return values;
            }
        }

        public int Count
        {
            get { return _order.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(string key, object value)
        {
            _members.Add(key, value);
            _order.Add(key);
        }

        public void Add(KeyValuePair<string, object> item)
        {
            Add(item.Key, item.Value);
        }

        public bool ContainsKey(string key)
        {
            return _members.ContainsKey(key);
        }

        public bool Contains(KeyValuePair<string, object> item)
        {
            object value;
            return _members.TryGetValue(item.Key, out value) && Equals(value, item.Value);
        }

        public bool TryGetValue(string key, out object value)
        {
            return _members.TryGetValue(key, out value);
        }

        public bool Remove(string key)
        {
            if (!_members.Remove(key))
            {
                return false;
            }
            _order.Remove(key);
            return true;
        }

        public bool Remove(KeyValuePair<string, object> item)
        {
            return Contains(item) && Remove(item.Key);
        }

        public void Clear()
        {
            _members.Clear();
            _order.Clear();
        }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            foreach (KeyValuePair<string, object> pair in this)
            {
                array[arrayIndex++] = pair;
            }
        }

        /// <summary>
        /// Enumerates a snapshot of the keys in insertion order, so adding or removing members
        /// inside a foreach does not throw in this stub. SimpleJson's JsonObject returns its inner
        /// Dictionary's enumerator, which throws InvalidOperationException.
        /// </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            foreach (string key in _order.ToArray())
            {
                yield return new KeyValuePair<string, object>(key, _members[key]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return SimpleJson.SerializeObject(this);
        }
    }
}
