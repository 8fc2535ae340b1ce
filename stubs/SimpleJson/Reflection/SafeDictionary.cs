// Stand-in for SimpleJson's Reflection.SafeDictionary: only the type, which the project's
// MemberMapLoader delegate names.
namespace SimpleJson.Reflection
{
    public class SafeDictionary<TKey, TValue>
    {
    }
}
