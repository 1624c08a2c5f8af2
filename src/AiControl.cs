/// <summary>
/// A computer ship's control: it keeps the throttle open and steers straight (the racing line is
/// not in the project); it uses no brake, nitro, weapons or respawn.
/// </summary>
public class AiControl : IControl
{
    private SensitivityHandler onSensitivityEvent = null;
    private float sensitivity = 1.0f;

    // Each computer ship gets its own control; steering it along the track would need the ship.
    public AiControl(Ship ship)
    {
    }

    public void init() { }
    public float turning() { return 0f; }
    public bool accelerating() { return true; }
    public bool braking() { return false; }
    public bool usingNitro() { return false; }
    public bool shield() { return false; }
    public bool quickRespawn() { return false; }
    public bool usingMine() { return false; }
    public bool usingGun() { return false; }
    public bool usingRockets() { return false; }
    public void setHud(HUD hud) { }

    public float Sensitivity
    {
        get { return sensitivity; }
        set
        {
            sensitivity = value;
            if (onSensitivityEvent != null)
                onSensitivityEvent(value);
        }
    }

    public SensitivityHandler OnSensitivityEvent
    {
        get { return onSensitivityEvent; }
        set { onSensitivityEvent += value; }
    }

    public string Name
    {
        get { return "ai"; }
    }
}
