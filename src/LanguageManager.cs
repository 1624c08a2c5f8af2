using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current language's texts, read from Resources/Languages/&lt;language&gt;.txt ("key=text"
/// lines). A key with no text gives the key itself.
/// </summary>
public class LanguageManager
{
    private static LanguageManager instance;
    private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

    // The language's own font; null where the labels' font serves (English).
    public UIFont Font;

    public static LanguageManager Instance
    {
        get { return instance ?? (instance = new LanguageManager("English")); }
    }

    public LanguageManager(string language)
    {
        var asset = Resources.Load("Languages/" + language) as TextAsset;
        foreach (string line in asset.text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split > 0)
                texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
        }
    }

    public string getValue(string key)
    {
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
