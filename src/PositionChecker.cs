using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Gives the ships their places, 1 for the first, in the order of its rule.
/// </summary>
public class PositionChecker
{
    // Ships that can still respawn first, then the destroyed ones; each by kills, most first.
    public static readonly PositionChecker ByDestruction = new PositionChecker(ships =>
        ships.OrderByDescending(s => s.CanRespawn).ThenByDescending(s => s.Stats.Frag));

    // Finished ships by total time, then the others by lap, highest first.
    public static readonly PositionChecker ByRace = new PositionChecker(ships =>
        ships.OrderByDescending(s => s.Stats.IsRaceCompleted)
             .ThenBy(s => s.Stats.IsRaceCompleted ? s.Stats.TotalTime : 0f)
             .ThenByDescending(s => s.Stats.Lap));

    private readonly Func<IEnumerable<Ship>, IEnumerable<Ship>> order;

    public PositionChecker(Func<IEnumerable<Ship>, IEnumerable<Ship>> order)
    {
        this.order = order;
    }

    public void checkPlace(Ship[] ships)
    {
        int place = 1;
        foreach (Ship ship in order(ships).ToList())
        {
            ship.Stats.Place = place++;
        }
    }
}
