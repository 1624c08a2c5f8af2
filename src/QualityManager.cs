using System;
using UnityEngine;

/// <summary>
/// The graphics quality level, kept in preferences. At the lowest level the HUD's renderers
/// (the hit splashes) are turned off.
/// </summary>
public class QualityManager
{
    public const int LOWEST = 0;
    public const int HIGHEST = 2;
    private const string QUALITY_KEY = "QualityLevel";

    public event EventHandler QualityLevelChanged;

    public int QualityLevel
    {
        get { return PlayerPrefs.GetInt(QUALITY_KEY, HIGHEST); }
        set
        {
            PreferencesWrapper.savePropery(QUALITY_KEY, value);
            if (QualityLevelChanged != null)
                QualityLevelChanged(this, EventArgs.Empty);
        }
    }

    public void SetQualityOfHierarchy(GameObject root)
    {
        foreach (Renderer renderer in root.GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = QualityLevel > LOWEST;
        }
    }
}
