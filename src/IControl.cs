/// <summary>
/// Called with the new sensitivity each time a scheme's Sensitivity is set.
/// </summary>
public delegate void SensitivityHandler(float sensitivity);

/// <summary>
/// An input scheme: turns the player's input into the ship's steering, throttle and actions.
/// </summary>
public interface IControl
{
    void init();
    float turning();
    bool accelerating();
    bool braking();
    bool usingNitro();
    float Sensitivity { get; set; }
    bool shield();
    bool quickRespawn();
    bool usingMine();
    bool usingGun();
    bool usingRockets();
    void setHud(HUD hud);
    SensitivityHandler OnSensitivityEvent { get; set; }
    string Name { get; }
}
