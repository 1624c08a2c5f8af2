/*
 * Maps an Android gamepad onto IControl, combining Unity named axes, numbered joystick buttons and
 * the HUD's on-screen inputs, with constant forward motion. Sensitivity is stored under the
 * PadControl preference key, the same key that PadControllerControl and PadControllerControlMac
 * read, so changing it here changes what those schemes load in init. setHud must be called before
 * the input methods, since all of them except accelerating and quickRespawn read hud.
 */
using UnityEngine;

public class MogaAndroidControl : IControl
{
    // Pointer to HUD script used for getting response from buttons
    protected HUD          hud = null;
    private SensitivityHandler onSensitivityEvent = null;
    protected float sensitivity = 1.0f;
    
    public void init()
    {
        Sensitivity = PreferencesWrapper.loadFloatPropery("PadControl", 0.75f);
    }

    /// <summary>
    /// Button 10 gives -1 and button 11 gives +1. Button 10 is checked first, so holding both
    /// yields -1, and holding neither yields 0.
    /// </summary>
    float getDPadTurn(){
        if (Input.GetKey (KeyCode.JoystickButton10))
        {
            return -1.0f;
        }
        
        if (Input.GetKey (KeyCode.JoystickButton11))
        {
            return 1.0f;
        }

        return 0.0f;
    }

    // Turning value
    public float turning() 
    {
        // The stick-plus-HUD sum is clamped before scaling, but the D-pad term is added
        // afterwards, so the total can reach twice the sensitivity: full right stick plus button
        // 11 at 0.75 gives 0.75 + 0.75 = 1.5. Max with one argument returns that value unchanged.
        return Mathf.Max(
            Mathf.Clamp(Input.GetAxis("Horizontal") + hud.turning(), -1f, 1f) * sensitivity + getDPadTurn() * sensitivity
            );
    }
    // Accelerating is always true - we automatically moves forward all the time
    public bool accelerating() 
    {
        return true;
    }
    // Braking
    public bool braking()  
    {
        // The axis direction is the opposite of MobaIOsControllerControl: right stick above 0.5
        // brakes and below -0.5 triggers nitro.
        if (hud.braking() || Input.GetAxis("Right Vertical") > 0.5f || Input.GetKey(KeyCode.JoystickButton9))
            return true;
        else
            return false;
    }
    // Using Nitro
    public bool usingNitro() 
    {
        // Button 8 triggers nitro only on its press frame, unlike the stick, which counts while
        // held.
        if(hud.usingNitro() || Input.GetAxis("Right Vertical") < -0.5f || Input.GetKeyDown(KeyCode.JoystickButton8))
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
        // Buttons 0 and 1 also feed usingGun and usingRockets, so a single press is reported to
        // respawn and to a weapon.
        if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton1))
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
        if (hud.usingGun() || Input.GetAxis("Right Trigger") > 0.5f || Input.GetKey(KeyCode.JoystickButton0))
            return true;
        else
            return false;
    }
    public bool usingRockets()
    {
        // Button 1 fires rockets once per press, while the left trigger fires for as long as it
        // stays above 0.5.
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
        // Assignments stack handlers rather than replace them.
        set{ onSensitivityEvent = onSensitivityEvent + value; } 
    }
    public string Name {
        get {
            return "gamepad";
        }
    }
}
