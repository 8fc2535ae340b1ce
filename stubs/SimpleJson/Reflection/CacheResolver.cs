// Stand-in for SimpleJson's Reflection.CacheResolver: only the type of its MemberMap, which the
// project's MemberMapLoader delegate names.
namespace SimpleJson.Reflection
{
    public class CacheResolver
    {
        public class MemberMap
        {
        }
    }
}
