using UnityEngine;

public class PadControllerControl : IControl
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
        // Shares the "PadControl" key with the other pad schemes, with a default of 0.75.
        Sensitivity = PreferencesWrapper.loadFloatPropery("PadControl", 0.75f);
    }

    // Turning value
    public float turning() 
    {
         // Stick (with the hud) and D-pad are each clamped separately and then added, so the
         // result can reach 2 × sensitivity. For example, (1 + 1) × 0.75 = 1.5. Max with a
         // single argument returns it unchanged.
         return Mathf.Max(
            Mathf.Clamp(Input.GetAxis("Horizontal") + hud.turning(), -1f, 1f) * sensitivity +
            Mathf.Clamp(Input.GetAxis("D-Pad Horizontal"), -1f, 1f) * sensitivity             
        );
    }
    // Accelerating
    public bool accelerating() 
    {
        // Throttle comes from the right stick pushed up past the 0.1 dead zone.
        return Input.GetAxis("Right Vertical") > 0.1f;
    }
    // Braking
    public bool braking()  
    {
        if (hud.braking() || Input.GetAxis("Right Vertical") < -0.5f || Input.GetAxis("D-Pad Vertical") < -0.5f)
            return true;
        else
            return false;
    }
    // Using Nitro
    public bool usingNitro() 
    {
        // Nitro reads the left "Vertical" axis, while braking reads "Right Vertical".
        if(hud.usingNitro() || Input.GetAxis("Vertical") > 0.5f || Input.GetAxis("D-Pad Vertical") > 0.5f)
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
            PreferencesWrapper.savePropery("PadControl", value);
            if(onSensitivityEvent != null)
                onSensitivityEvent(value);
        }
    }
    // Using shield
    public bool shield()
    {
        if (hud.shield() || Input.GetKeyDown(KeyCode.JoystickButton3) || Input.GetKeyDown(KeyCode.JoystickButton4))
            return true;
        else
            return false;
    }
    // Quick respawn
    public bool quickRespawn()
    {
        if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.JoystickButton0))
            return true;
        else
            return false;
    } 
    // Using mine
    public bool usingMine()
    {
        if (hud.usingMine() || Input.GetKeyDown(KeyCode.JoystickButton2) || Input.GetKeyDown(KeyCode.JoystickButton5))
            return true;
        else
            return false;
    }

    public bool usingGun()
    {
        // JoystickButton0 and JoystickButton1 are also respawn buttons, so firing can trigger a
        // respawn on the same frame.
        if (hud.usingGun() || Input.GetAxis("Right Trigger") > 0.5f || Input.GetKey(KeyCode.JoystickButton0))
            return true;
        else
            return false;
    }
    public bool usingRockets()
    {
        if (hud.usingRockets() || Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetAxis("Left Trigger") > 0.5f)
            return true;
        else
            return false;
    }
    // Set hud pointer here. Hud pointer uses to get response from buttons and from hud joystick
    public void setHud(HUD hud)
    {
        this.hud = hud;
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
            return "gamepad";
        }
    }
}
