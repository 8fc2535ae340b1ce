/*
 * Pairs a language id with its display name; both are set only by the constructor and cannot
 * change afterwards.
 */
namespace BRIBEVEL.Modules
{
    public class LocalizationLanguage
    {
        public string Id { get; private set; }
        public string DisplayName { get; private set; }

        public LocalizationLanguage(string id, string displayName)
        {
            Id = id;
            DisplayName = displayName;
        }
    }
}
