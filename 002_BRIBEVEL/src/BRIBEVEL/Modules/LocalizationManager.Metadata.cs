using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace BRIBEVEL.Modules
{
    public partial class LocalizationManager
    {
        private const string LocalizationKeepFile = ".localization.keep";

        /// <summary>
        /// The build-time languages are the string files "&lt;language id&gt;.json" in StringsPath,
        /// each shown by its own name for itself; a ".localization.keep" file there marks strings
        /// that are kept up to date from the server, which are then always downloaded.
        /// </summary>
        private void ReadLocalizationMetadata(out List<LocalizationLanguage> languages, out bool isUsingLocalizationKeep)
        {
            languages = new List<LocalizationLanguage>();
            isUsingLocalizationKeep = File.Exists(Path.Combine(StringsPath, LocalizationKeepFile));
            if (!Directory.Exists(StringsPath))
            {
                DLogWarn("No build-time strings in " + StringsPath);
                return;
            }
            var files = Directory.GetFiles(StringsPath, "*.json");
            System.Array.Sort(files, System.StringComparer.Ordinal);
            foreach (string file in files)
            {
                string id = Path.GetFileNameWithoutExtension(file);
                string displayName = id;
                try
                {
                    displayName = CultureInfo.GetCultureInfo(id).NativeName;
                }
                catch (CultureNotFoundException)
                {
                }
                languages.Add(new LocalizationLanguage(id, displayName));
            }
        }
    }
}
