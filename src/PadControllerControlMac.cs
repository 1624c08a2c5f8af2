/*
 * Maps a gamepad with the Mac button layout onto IControl by ORing Unity axes and numbered
 * joystick buttons with the HUD's on-screen inputs; unlike the constant-forward schemes, it
 * accelerates only while the right vertical axis is pushed up. It shares the PadControl
 * sensitivity key with PadControllerControl and MogaAndroidControl. setHud must run before any
 * input method that reads hud.
 */
using UnityEngine;

public class PadControllerControlMac : IControl
{
    // Pointer to HUD script used for getting response from buttons
    protected HUD          hud = null;
    private SensitivityHandler onSensitivityEvent = null;
    protected float sensitivity = 1.0f;
    
    public void init()
    {
        Sensitivity = PreferencesWrapper.loadFloatPropery("PadControl", 0.75f);
    }

    // Turning value
    public float turning() 
    {
        // Only the stick-plus-HUD part is clamped and scaled; buttons 8 and 7 add +1 and -1
        // unscaled and cancel when both are held. For example, full stick at 0.75 plus button 8
        // gives 0.75 + 1 = 1.75.
        return Mathf.Max (
            Mathf.Clamp(Input.GetAxis("Horizontal") + hud.turning(), -1f, 1f) * sensitivity + (Input.GetKey( KeyCode.JoystickButton8) ? 1.0f : 0.0f) - (Input.GetKey( KeyCode.JoystickButton7) ? 1.0f : 0.0f)
        );
    }
    // Accelerating
    public bool accelerating() 
    {
        // Acceleration needs a push above 0.1, so values near rest do not accelerate.
        return Input.GetAxis("Right Vertical Moga") > 0.1f;
    }
    // Braking
    public bool braking()  
    {
        if (hud.braking() || Input.GetAxis("Right Vertical Moga") < -0.5f || Input.GetKey(KeyCode.JoystickButton6))
            return true;
        else
            return false;
    }
    // Using Nitro
    public bool usingNitro() 
    {
        // Button 5 triggers nitro only on the frame it goes down, while the Vertical axis works as
        // long as it is held above 0.5.
        if(hud.usingNitro() || Input.GetAxis("Vertical") > 0.5f || Input.GetKeyDown(KeyCode.JoystickButton5))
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
        if (hud.shield() || Input.GetKeyDown(KeyCode.JoystickButton13) || Input.GetKeyDown(KeyCode.JoystickButton19))
            return true;
        else
            return false;
    }
    // Quick respawn
    public bool quickRespawn()
    {
        // Buttons 16 and 17 also feed usingGun and usingRockets, so a single press reaches respawn
        // and a weapon.
        if (Input.GetKeyDown(KeyCode.JoystickButton16) || Input.GetKeyDown(KeyCode.JoystickButton17))
            return true;
        else
            return false;
    } 
    // Using mine
    public bool usingMine()
    {
        if (hud.usingMine() || Input.GetKeyDown(KeyCode.JoystickButton18) || Input.GetKeyDown(KeyCode.JoystickButton14))
            return true;
        else
            return false;
    }

    public bool usingGun()
    {
        if (hud.usingGun() || Input.GetAxis("6-AXIS") > 0.5f || Input.GetKey(KeyCode.JoystickButton16))
            return true;
        else
            return false;
    }
    public bool usingRockets()
    {
        if (hud.usingRockets() || Input.GetKeyDown(KeyCode.JoystickButton17) || Input.GetAxis("5-AXIS") > 0.5f)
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
        // Assignments stack handlers rather than replace them.
        set{ onSensitivityEvent = onSensitivityEvent + value; } 
    }
    public string Name {
        get {
            return "gamepad";
        }
    }
}
