using UnityEngine;

// Implementation of the KeyboardControl control, so it can be membeer of IControls queue in GameManager
public class KeyboardControl : IControl
{
    // Pointer to HUD script used for getting response from buttons
    protected  HUD          hud = null;
    /// <summary>
    /// Invoked with the new value each time Sensitivity is set, including the set made by init().
    /// </summary>
    private SensitivityHandler onSensitivityEvent = null;
    protected float sensitivity = 1.0f;

    public void init()
    {
        // Uses the property setter, so the loaded value (0.65 when nothing is stored) is saved
        // again and listeners are notified.
        Sensitivity = PreferencesWrapper.loadFloatPropery("KeyboardControl", 0.65f);
    }
    // Turning value
    public float turning() 
    {
        // Combine with keyboard input, use hud button.
        return Mathf.Clamp(Input.GetAxis("Horizontal") + hud.turning(), -1f, 1f) * sensitivity;
    }
    // Accelerating
    public bool accelerating() 
    {
        // A dead zone of 0.1 keeps small axis drift from counting as throttle.
        return Input.GetAxis("Vertical") > 0.1f;
    }
    // Braking
    public bool braking()  
    {
        // Any axis value below -0.1 brakes, so reverse on the vertical axis is braking.
        if(Input.GetAxis("Vertical") < -0.1f || hud.braking())
            return true;
        else
            return false;
    }
    // Using Nitro
    public bool usingNitro() 
    {
        if(Input.GetButton("Nitro") || hud.usingNitro())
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
            PreferencesWrapper.savePropery("KeyboardControl", value);
            if(onSensitivityEvent != null)
                onSensitivityEvent(value);
        }
    }
    // Using shield
    public bool shield()
    {
        if(Input.GetButton("Shield") || hud.shield())
            return true;
        else
            return false;
    }
    // Quick respawn
    public bool quickRespawn()
    {
        if (Input.GetKeyDown(KeyCode.Return))
            return true;
        else
            return false;
    } 
    // Using mine
    public bool usingMine()
    {
        if(Input.GetButton("Fire3") || hud.usingMine())
            return true;
        else
            return false;
    }
    public bool usingGun()
    {
        if(Input.GetButton("Fire1") || hud.usingGun())
            return true;
        else
            return false;
    }
    public bool usingRockets()
    {
        if(Input.GetButton("Fire2") || hud.usingRockets())
            return true;
        else
            return false;
    }
    // Set hud pointer here. Hud pointer uses to get response from buttons and from hud joystick
    public void setHud(HUD hud)
    {
        this.hud = hud;
        // In this scheme, keyboard keys are combined with any hud input that still arrives.
        hud.buttonShow(false);
        hud.ButtonsOnCenter();
        hud.DisableFloatingJoysticks();
    }
    public  SensitivityHandler OnSensitivityEvent 
    { 
        get{ return onSensitivityEvent; }  
        set{ onSensitivityEvent = onSensitivityEvent + value; } 
    }
    public string Name {
        get {
            return "keyboard";
        }
    }
}
