// Stand-in for SimpleJson's JsonArray: a list of JSON values whose ToString gives its JSON text.
using System.Collections.Generic;

namespace SimpleJson
{
    public class JsonArray : List<object>
    {
        public override string ToString()
        {
            return SimpleJson.SerializeObject(this);
        }
    }
}
