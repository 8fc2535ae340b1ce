using System.Globalization;

namespace BRIBEVEL
{
    /// <summary>
    /// The device's country (two-letter code) and locale (language-country).
    /// </summary>
    public static class Region
    {
        public static string Id
        {
            get { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
        }

        public static string Locale
        {
            get { return CultureInfo.CurrentCulture.Name; }
        }
    }
}
