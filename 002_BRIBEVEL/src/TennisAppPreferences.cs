using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's saved choices, kept in PlayerPrefs: music and sound effects (on until turned off)
/// and the language.
/// </summary>
public class TennisAppPreferences
{
    private const string MusicKey = "TennisAppPreferences.Music";
    private const string SfxKey = "TennisAppPreferences.Sfx";
    private const string LanguageKey = "TennisAppPreferences.Language";
    private const string DefaultLanguage = "en-US";

    public bool GetMusicEnabled()
    {
        return PlayerPrefs.GetInt(MusicKey, 1) == 1;
    }

    public void EnableMusic()
    {
        PlayerPrefs.SetInt(MusicKey, 1);
        PlayerPrefs.Save();
    }

    public void DisableMusic()
    {
        PlayerPrefs.SetInt(MusicKey, 0);
        PlayerPrefs.Save();
    }

    public bool GetSfxEnabled()
    {
        return PlayerPrefs.GetInt(SfxKey, 1) == 1;
    }

    public void EnableSfx()
    {
        PlayerPrefs.SetInt(SfxKey, 1);
        PlayerPrefs.Save();
    }

    public void DisableSfx()
    {
        PlayerPrefs.SetInt(SfxKey, 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The saved language when it is one of the available ones; otherwise the available language
    /// that matches the device's language, else English.
    /// </summary>
    public string GetLanguage(List<string> availableLanguages)
    {
        string saved = PlayerPrefs.GetString(LanguageKey, string.Empty);
        if (availableLanguages.Contains(saved))
        {
            return saved;
        }
        string device = CultureInfo.CurrentUICulture.Name;
        foreach (string language in availableLanguages)
        {
            if (language == device)
            {
                return language;
            }
        }
        string deviceLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        foreach (string language in availableLanguages)
        {
            if (language.Split('-')[0] == deviceLanguage)
            {
                return language;
            }
        }
        return DefaultLanguage;
    }

    public void SetLanguage(string language)
    {
        PlayerPrefs.SetString(LanguageKey, language);
        PlayerPrefs.Save();
    }
}
