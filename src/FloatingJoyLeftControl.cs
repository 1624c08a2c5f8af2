using UnityEngine;

// Implementation of the FloatingJoyLeftControl control, so it can be membeer of IControls queue in GameManager
public class FloatingJoyLeftControl : IControl
{
    // Pointer to HUD script used for getting response from joystick running on 
    protected HUD          hud = null;
    /// <summary>
    /// Invoked with the new value each time Sensitivity is set, including the set made by init().
    /// </summary>
    private  SensitivityHandler onSensitivityEvent = null;
    protected float sensitivity = 1.0f;

    public void init()
    {
        // Uses the property setter, so the loaded value (0.65 when nothing is stored) is saved
        // again and listeners are notified.
        Sensitivity = PreferencesWrapper.loadFloatPropery("FloatingJoyLeftControl", 0.65f);
    }

    // Turning value
    public float turning() 
    {
        // Use hud joystick
        return hud.CurrentJoystick.Horizontal * sensitivity;
    }
    // Accelerating is always true - we automatically moves forward all the time
    public bool accelerating() 
    {
        return true;
    }
    // Braking
    public bool braking()  
    {
        // Use buttons on hud to apply brake
        if(hud.braking())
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
            PreferencesWrapper.savePropery("FloatingJoyLeftControl", value);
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
        if (Input.GetKeyDown(KeyCode.Return))
            return true;
        else
            return false;
    }
    // Using mine
    public bool usingMine()
    {
        // Use buttons on hud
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
        this.hud = hud;
        // On-screen buttons are turned off while the left floating joystick is enabled;
        // CurrentJoystick must be valid before turning() runs.
        hud.buttonShow(false);
        hud.ButtonsOnLeft();
        hud.EnableLeftFloatingJoystick();
    }
    public  SensitivityHandler OnSensitivityEvent 
    { 
        get{ return onSensitivityEvent; }  
        // Same as +=, so handlers build up across assignments.
        set{ onSensitivityEvent = onSensitivityEvent + value; } 
    }
    public string Name {
        get {
            // This name is returned from Name; renaming it can break whatever looks schemes up by
            // it.
            return "joyLeft";
        }
    }
}
