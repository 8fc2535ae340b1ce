// Stand-in for DesperateDevs.Utils (shipped with Entitas): the string helpers the project calls.
namespace DesperateDevs.Utils
{
    public static class StringExtension
    {
        /// <summary>The string with its first letter in upper case.</summary>
        public static string UppercaseFirst(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            return char.ToUpper(str[0]) + str.Substring(1);
        }
    }
}
