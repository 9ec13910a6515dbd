// Stand-in for the localization plugin: key=value string tables loaded from Languages/<code>.txt.
using System;
using System.Collections.Generic;
using System.IO;

public enum LanguageCode { EN, ES }

public static class LocalizationSettings
{
    // "en"/"es", case-insensitive; anything else falls back to English.
    public static LanguageCode GetLanguageEnum(string code)
    {
        return string.Equals(code, "es", StringComparison.OrdinalIgnoreCase) ? LanguageCode.ES : LanguageCode.EN;
    }
}

public static class Language
{
    private static readonly Dictionary<LanguageCode, Dictionary<string, string>> tables = new Dictionary<LanguageCode, Dictionary<string, string>>();
    private static LanguageCode current = LanguageCode.EN;

    // The current language's value, else the English one, else the key itself.
    public static string Get(string key)
    {
        string v;
        if (key != null && (Table(current).TryGetValue(key, out v) || Table(LanguageCode.EN).TryGetValue(key, out v))) return v;
        return key;
    }

    public static void SwitchLanguage(string code)
    {
        SwitchLanguage(LocalizationSettings.GetLanguageEnum(code));
    }

    public static void SwitchLanguage(LanguageCode code)
    {
        current = code;
    }

    public static string CodeToEnglishName(LanguageCode code)
    {
        return code == LanguageCode.ES ? "Spanish" : "English";
    }

    private static Dictionary<string, string> Table(LanguageCode code)
    {
        lock (tables)
        {
            Dictionary<string, string> t;
            if (tables.TryGetValue(code, out t)) return t;
            t = new Dictionary<string, string>();
            string path = Path.Combine(AppContext.BaseDirectory, "Languages", code.ToString().ToLowerInvariant() + ".txt");
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int i = line.IndexOf('=');
                    if (i > 0) t[line.Substring(0, i).Trim()] = line.Substring(i + 1);
                }
            }
            tables[code] = t;
            return t;
        }
    }
}

public static class LanguageWin
{
    public static string CodeToName(LanguageCode code)
    {
        return code == LanguageCode.ES ? "Español" : "English";
    }
}
