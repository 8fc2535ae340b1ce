// Stand-in for SimpleJson's Reflection.CacheResolver: only its MemberMap, which the project's
// MemberMapLoader delegate names.
using System;
using System.Reflection;

namespace SimpleJson.Reflection
{
    public class CacheResolver
    {
        public class MemberMap
        {
            public readonly MemberInfo MemberInfo;
            public readonly Type Type;

            public MemberMap(MemberInfo memberInfo, Type type)
            {
                MemberInfo = memberInfo;
                Type = type;
            }
        }
    }
}
