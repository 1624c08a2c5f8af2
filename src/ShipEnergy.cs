using System;

/// <summary>
/// A ship's energy. Each hit takes its damage and is told to the listeners of its kind; a ship
/// whose energy runs out is destroyed.
/// </summary>
public class ShipEnergy
{
    public int Energy = 100;
    public Respawns respawns = new Respawns();

    public event EventHandler WasHitByGun;
    public event EventHandler WasHitByRocket;
    public event EventHandler WasHitByMine;

    public void HitByGun(int damage)
    {
        TakeHit(damage, WasHitByGun);
    }

    public void HitByRocket(int damage)
    {
        TakeHit(damage, WasHitByRocket);
    }

    public void HitByMine(int damage)
    {
        TakeHit(damage, WasHitByMine);
    }

    private void TakeHit(int damage, EventHandler hit)
    {
        Energy = Math.Max(0, Energy - damage);
        respawns.IsDestroyed = Energy == 0;
        if (hit != null)
            hit(this, EventArgs.Empty);
    }
}
