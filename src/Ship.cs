using UnityEngine;

/// <summary>
/// A racing ship: its control, race statistics and energy. The ship's physics is not in the
/// project; the speed follows the control's throttle, brake and nitro.
/// </summary>
public class Ship : MonoBehaviour
{
    public IControl Control;
    public ShipStats Stats;
    public ShipEnergy ShipEnergy = new ShipEnergy();
    public int SmallPoints;
    public int MaxSpeed = 200;
    public float Acceleration = 60f;
    public float Speed;

    public bool CanRespawn
    {
        get { return ShipEnergy.respawns.Left > 0; }
    }

    public bool isPlayer
    {
        get { return this is PlayerShip; }
    }

    protected virtual void Awake()
    {
        Stats = new ShipStats(this);
    }

    protected virtual void Start()
    {
        Control = ControlFactory.createControlScheme(this);
    }

    protected virtual void Update()
    {
        float top = Control.usingNitro() ? MaxSpeed : MaxSpeed * 0.8f;
        float change = Control.braking() ? -2f * Acceleration : Control.accelerating() ? Acceleration : -Acceleration;
        Speed = Mathf.Clamp(Speed + change * Time.deltaTime, 0f, top);
    }
}
