using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's settings: the platform's input schemes, the chosen one, and the quality level.
/// </summary>
public class GameSettings
{
    private const string CONTROL_KEY = "CurrentControl";

    public List<IControl> controls = new List<IControl>();
    public QualityManager QualityManager = new QualityManager();
    // The Moga SDK is not in the project, so no Android pad is ever reported.
    public bool mogaAndroidPadConnected = false;
    private int currentControl;

    public GameSettings()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                controls.AddRange(new IControl[] { new ButtonLeftControl(), new ButtonRightControl(), new FloatingJoyLeftControl(), new FloatingJoyRightControl(), new MogaAndroidControl() });
                break;
            case RuntimePlatform.IPhonePlayer:
                // The pad scheme is added by MogaIOSControllerListner when a pad connects.
                controls.AddRange(new IControl[] { new ButtonLeftControl(), new ButtonRightControl(), new FloatingJoyLeftControl(), new FloatingJoyRightControl() });
                break;
            default:
                controls.Add(new KeyboardControl());
                bool mac = Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor;
                controls.Add(mac ? (IControl)new PadControllerControlMac() : new PadControllerControl());
                break;
        }
        currentControl = PreferencesWrapper.loadIntPropery(CONTROL_KEY);
        if (currentControl >= controls.Count)
            currentControl = 0;
        CurrentControlScheme.init();
    }

    public int CurrentControl
    {
        get { return currentControl; }
        set
        {
            currentControl = value;
            PreferencesWrapper.savePropery(CONTROL_KEY, value);
        }
    }

    public IControl CurrentControlScheme
    {
        get { return controls[currentControl]; }
    }

    public void nextControl()
    {
        CurrentControl = (currentControl + 1) % controls.Count;
        CurrentControlScheme.init();
    }
}
