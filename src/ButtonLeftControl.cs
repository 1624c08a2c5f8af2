using UnityEngine;

// Implementation of the ButtonLeftControl control, so it can be membeer of IControls queue in GameManager
public class ButtonLeftControl : IControl
{
    // Pointer to HUD script used for getting response from buttons
    protected HUD          hud = null;
    /// <summary>
    /// Invoked with the new value each time Sensitivity is set, including the set made by init().
    /// </summary>
    private SensitivityHandler onSensitivityEvent = null;
    protected float sensitivity = 1.0f;

    public void init()
    {
        // Uses the property setter, so the loaded value (0.65 when nothing is stored) is written
        // back to preferences and listeners are notified.
        Sensitivity = PreferencesWrapper.loadFloatPropery("ButtonLeftControl", 0.65f);
    }

    // Turning value
    public float turning() 
    {
        // Use hud button.
        return Mathf.Clamp(hud.turning(), -1f, 1f) * sensitivity;
    }
    // Accelerating is always true - we automatically moves forward all the time
    public bool accelerating() 
    {
        // Forward motion never depends on input in this scheme.
        return true;
    }
    // Braking
    public bool braking()  
    {
        // From hud button.
        if (hud.braking())
            return true;
        else
            return false;
    }
    // Using Nitro
    public bool usingNitro() 
    {
        if (hud.usingNitro())
            return true;
        else
            return false;
    }

    public float Sensitivity {
        get {
            return sensitivity;
        }
        set {
            sensitivity = value;
            // The preference key matches the one read in init(), so the next session restores this
            // value.
            PreferencesWrapper.savePropery("ButtonLeftControl", value);
            if(onSensitivityEvent != null)
                onSensitivityEvent(value);
        }
    }
    // Using shield
    public bool shield()
    {
        // From hud button.
        if (hud.shield())
            return true;
        else
            return false;
    }
    // Quick respawn
    public bool quickRespawn()
    {
        // Respawn comes only from the Return key; the hud provides no respawn button here.
        if (Input.GetKeyDown(KeyCode.Return))
            return true;
        else
            return false;
    }
    // Using mine
    public bool usingMine()
    {
        // From hud button.
        if (hud.usingMine())
            return true;
        else
            return false;
    }
    public bool usingGun()
    {
        // From hud button.
        if(hud.usingGun())
            return true;
        else
            return false;
    }
    public bool usingRockets()
    {
        // From hud button.
        if(hud.usingRockets())
            return true;
        else
            return false;
    }
    // Set hud pointer here. Hud pointer uses to get response from buttons and from hud joystick
    public void setHud(HUD hud)
    {
        // Every input method reads this field, so it must be set before the first turning() or
        // button query, or they throw on a null hud.
        this.hud = hud;
        // Show buttons.
        hud.buttonShow(true);
        // The hud is asked to lay its buttons out on the left side.
        hud.ButtonsOnLeft();
        hud.DisableFloatingJoysticks();
    }
    public SensitivityHandler OnSensitivityEvent 
    { 
        get{ return onSensitivityEvent; }
        // The setter adds to the handlers instead of replacing them, so assigning twice registers
        // both, and assigning null removes nothing.
        set{ onSensitivityEvent += value; } 
    }
    public string Name 
    {
        get
        {
            // This name is returned from Name; renaming it can break whatever looks schemes up by
            // it.
            return "buttonLeftControl";
        }
    }
}
