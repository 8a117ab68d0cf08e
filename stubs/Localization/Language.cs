// Stands in for the localization library (global Language, LanguageCode): string tables per language,
// loaded from Resources/Localization/<code>.json, with the chosen language kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public enum LanguageCode { EN, TH, DE, PT, FR, ES, RU }

public static partial class Language
{
    const string PrefsKey = "Language";
    const string Undefined = "#!#";
    static readonly Dictionary<LanguageCode, Dictionary<string, string>> tables = new Dictionary<LanguageCode, Dictionary<string, string>>();

    public static LanguageCode CurrentLanguage()
    {
        LanguageCode code;
        return Enum.TryParse(PlayerPrefs.GetString(PrefsKey, string.Empty), out code) ? code : LanguageCode.EN;
    }

    public static void SwitchLanguage(LanguageCode code)
    {
        PlayerPrefs.SetString(PrefsKey, code.ToString());
        PlayerPrefs.Save();
    }

    // A key missing from the current language falls back to English; one missing everywhere
    // returns the undefined marker with the key.
    public static string Get(string key)
    {
        string text;
        if (key != null && (Table(CurrentLanguage()).TryGetValue(key, out text) || Table(LanguageCode.EN).TryGetValue(key, out text)))
            return text;
        return Undefined + key + Undefined;
    }

    static Dictionary<string, string> Table(LanguageCode code)
    {
        Dictionary<string, string> table;
        if (!tables.TryGetValue(code, out table))
        {
            var asset = Resources.Load<TextAsset>("Localization/" + code);
            table = asset == null ? new Dictionary<string, string>()
                : JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text) ?? new Dictionary<string, string>();
            tables[code] = table;
        }
        return table;
    }
}
