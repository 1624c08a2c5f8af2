/// <summary>
/// The player's ship: hands its HUD to its control and shows its speed and energy there.
/// </summary>
public class PlayerShip : Ship
{
    public HUD Hud;

    protected override void Start()
    {
        base.Start();
        Control.setHud(Hud);
    }

    protected override void Update()
    {
        base.Update();
        Hud.setSpeed((int)Speed, MaxSpeed);
        Hud.setEnergy(ShipEnergy.Energy);
    }
}
