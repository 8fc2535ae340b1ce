// Stand-in for BestHTTP's Authentication.Credentials: the scheme, user name and password a
// request sends. The scheme is the project's AuthenticationTypes value, taken as any enum.
using System;

namespace BestHTTP.Authentication
{
    public class Credentials
    {
        public Credentials(Enum type, string userName, string password)
        {
            Type = type;
            UserName = userName;
            Password = password;
        }

        internal Enum Type { get; private set; }

        internal string UserName { get; private set; }

        internal string Password { get; private set; }
    }
}
