using System.Collections.Generic;
using UnityEngine;
using Assets.SimpleLocalization;

/// <summary>
/// The game's texts, read from Resources/Localization.csv: a header row "Key,English,..." and one
/// row per key. An empty text falls back to English, and a missing key returns the key itself.
/// </summary>
public static class Localization
{
    const string DEFAULT_LANGUAGE = "English";

    // Language, then key, then text.
    static Dictionary<string, Dictionary<string, string>> dictionary;

    public static void Initialize()
    {
        dictionary = new Dictionary<string, Dictionary<string, string>>();

        TextAsset textAsset = Resources.Load<TextAsset>("Localization");
        List<string[]> rows = LocalizationReader.ReadCsv(textAsset.text);
        string[] languages = rows[0];

        for (int i = 1; i < languages.Length; i++)
        {
            dictionary[languages[i]] = new Dictionary<string, string>();
        }

        for (int r = 1; r < rows.Count; r++)
        {
            string[] row = rows[r];
            for (int i = 1; i < languages.Length && i < row.Length; i++)
            {
                if (row[i] != string.Empty)
                {
                    dictionary[languages[i]][row[0]] = row[i];
                }
            }
        }
    }

    public static string GetString(string language, string key)
    {
        string text;

        if (dictionary.ContainsKey(language) && dictionary[language].TryGetValue(key, out text))
        {
            return text;
        }

        if (dictionary[DEFAULT_LANGUAGE].TryGetValue(key, out text))
        {
            return text;
        }

        return key;
    }
}
