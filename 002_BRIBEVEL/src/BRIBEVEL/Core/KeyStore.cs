using System.Collections.Generic;

namespace BRIBEVEL.Core
{
    /// <summary>
    /// Gives each key written to a binary save a number, so a key is written once and read back
    /// by its number.
    /// </summary>
    public class KeyStore
    {
        private readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        private readonly List<string> _keys = new List<string>();

        public int GetId(string key)
        {
            int id;
            if (!_ids.TryGetValue(key, out id))
            {
                id = _keys.Count;
                _ids.Add(key, id);
                _keys.Add(key);
            }
            return id;
        }

        public string GetKey(int id)
        {
            return _keys[id];
        }
    }
}
