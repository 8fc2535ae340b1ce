using System.Globalization;
using System.Text;

/// <summary>
/// Cleans names taken from the device or a sign-in provider before they become player names.
/// </summary>
public static class StringFormatter
{
    /// <summary>
    /// Keeps letters, digits and the characters ' ', '-', '_' and '.', with runs of spaces made one
    /// and the ends trimmed; null gives an empty name.
    /// </summary>
    public static string SanitizeDeviceName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return string.Empty;
        }
        var result = new StringBuilder(name.Length);
        foreach (char c in name)
        {
            bool kept = char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.';
            if (kept)
            {
                result.Append(c);
            }
            else if (char.IsWhiteSpace(c) && result.Length > 0 && result[result.Length - 1] != ' ')
            {
                result.Append(' ');
            }
        }
        return result.ToString().Trim();
    }

    /// <summary>
    /// Drops emoji: characters outside the basic plane, symbols, and the joiners and variation
    /// selectors that combine them.
    /// </summary>
    public static string WithoutEmojis(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        var result = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            UnicodeCategory category = char.GetUnicodeCategory(c);
            if (category == UnicodeCategory.Surrogate || category == UnicodeCategory.OtherSymbol ||
                c == '\u200D' || (c >= '\uFE00' && c <= '\uFE0F'))
            {
                continue;
            }
            result.Append(c);
        }
        return result.ToString();
    }
}
