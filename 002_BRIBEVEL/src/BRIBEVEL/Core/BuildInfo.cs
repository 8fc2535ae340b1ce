using UnityEngine;

namespace BRIBEVEL.Core
{
    /// <summary>
    /// The version and build number of this build. The build machine writes the number; a local
    /// build has none, so readers that parse it fall back to their own default.
    /// </summary>
    public static class BuildInfo
    {
        public static string AppVersion
        {
            get { return Application.version; }
        }

        public static string BuildNumber
        {
            get { return string.Empty; }
        }
    }
}
