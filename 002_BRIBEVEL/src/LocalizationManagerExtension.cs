/*
 * Gives LocalizationManager a fixed list of two selectable languages: US English and Brazilian
 * Portuguese.
 */
using System.Collections.Generic;
using BRIBEVEL.Modules;

public static class LocalizationManagerExtension {

    public static List<string> GetAvailableLanguages(this LocalizationManager manager) {
        return new List<string>(){"en-US", "pt-BR"};
    }
}
