/*
 * Maps a gamepad onto IControl by ORing Unity named axes and numbered joystick buttons with the
 * HUD's on-screen inputs, while forward motion stays constant. Turning is scaled by a sensitivity
 * saved under its own preference key. setHud must run before any input query, since every method
 * except accelerating and quickRespawn reads the hud field.
 */
using UnityEngine;

public class MobaIOsControllerControl : IControl
{
    // Pointer to HUD script used for getting response from buttons
    protected HUD          hud = null;
    private SensitivityHandler onSensitivityEvent = null;
    protected float sensitivity = 1.0f;

    public void init()
    {
        // Goes through the Sensitivity setter, so the loaded value (default 0.75) is also written
        // back and any listener already attached is notified.
        Sensitivity = PreferencesWrapper.loadFloatPropery("MobaIOsPadControl", 0.75f);
    }

    // Turning value
    public float turning() 
    {
        // Keyboard axis, D-pad axis and HUD turn are summed, clamped, then scaled; for example 0.6
        // + 1 + 0 clamps to 1, and times 0.75 gives 0.75.
        return Mathf.Clamp(Input.GetAxis("Horizontal") + Input.GetAxis("Moga D-Pad Horizontal") + hud.turning(), -1f, 1f) * sensitivity;
    }
    // Accelerating is always true - we automatically moves forward all the time
    public bool accelerating() 
    {
        return true;
    }
    // Braking
    public bool braking()  
    {
        // Braking happens with the right stick below -0.5, with button 6 held, or with the HUD
        // button alone.
        if (hud.braking() || Input.GetAxis("Right Vertical Moga") < -0.5f || Input.GetKey(KeyCode.JoystickButton6))
            return true;
        else 
            return false;
    }
    // Using Nitro
    public bool usingNitro() 
    {
        // This mirrors braking: the stick above 0.5 or button 4 held triggers nitro.
        if(hud.usingNitro() || Input.GetAxis("Right Vertical Moga") > 0.5f || Input.GetKey(KeyCode.JoystickButton4))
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
            PreferencesWrapper.savePropery("MobaIOsPadControl", value);
            if(onSensitivityEvent != null)
                onSensitivityEvent(value);
        }
    }
    // Using shield
    public bool shield()
    {
        // Button 8 counts only on the frame it goes down, while button 12 counts for as long as it
        // is held.
        if (hud.shield() || Input.GetKeyDown(KeyCode.JoystickButton8) || Input.GetKey(KeyCode.JoystickButton12))
            return true;
        else
            return false;
    }
    // Quick respawn
    public bool quickRespawn()
    {
        // Any of the four buttons 0 to 3 respawns, reported only on the press frame.
        if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.JoystickButton2) || Input.GetKeyDown(KeyCode.JoystickButton3))
            return true;
        else
            return false;
    } 
    // Using mine
    public bool usingMine()
    {
        if(hud.usingMine() || Input.GetKeyDown(KeyCode.JoystickButton9) || Input.GetKey(KeyCode.JoystickButton15))
            return true;
        else
            return false;
    }

    public bool usingGun()
    {
        if (hud.usingGun() || Input.GetKey(KeyCode.JoystickButton11)  || Input.GetKey(KeyCode.JoystickButton14))
            return true;
        else
            return false;
    }
    public bool usingRockets()
    {
        // Button 10 fires rockets once per press, while button 13 fires on every frame it is held.
        if (hud.usingRockets() || Input.GetKeyDown(KeyCode.JoystickButton10) || Input.GetKey(KeyCode.JoystickButton13))
            return true;
        else
            return false;
    }
    // Set hud pointer here. Hud pointer uses to get response from buttons and from hud joystick
    public void setHud(HUD hud)
    {
        // The HUD is stored first, since every input query reads it; then the layout is set for a
        // pad with buttonShow(false), centred buttons and no floating joysticks.
        this.hud = hud;
        hud.buttonShow(false);
        hud.ButtonsOnCenter();
        hud.DisableFloatingJoysticks();
    }
    public  SensitivityHandler OnSensitivityEvent 
    { 
        get{ return onSensitivityEvent; }  
        // Assigning adds a handler instead of replacing one, so each assignment stacks another
        // subscriber on the delegate.
        set{ onSensitivityEvent = onSensitivityEvent + value; } 
    }
    public string Name {
        get {
            return "gamepad";
        }
    }
}
