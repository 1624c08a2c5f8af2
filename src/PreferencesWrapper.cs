using UnityEngine;

/// <summary>
/// The game's preferences, kept in PlayerPrefs.
/// </summary>
public static class PreferencesWrapper
{
    public static float loadFloatPropery(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    // 0 when nothing is stored under the key.
    public static int loadIntPropery(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void savePropery(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static void savePropery(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
}
