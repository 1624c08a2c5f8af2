using System.Linq;
using UnityEngine;

/// <summary>
/// The rules of a race: its ships, the player, pausing.
/// </summary>
public abstract class ARace
{
    // Set while the respawn panel holds the game paused.
    public static bool KEEP_PAUSING = false;

    public Ship[] Ships = new Ship[0];
    public RaceModel raceModel;
    public int LapPerRace = 3;

    public bool IsPaused { get; private set; }

    public PlayerShip Player
    {
        get { return Ships.OfType<PlayerShip>().FirstOrDefault(); }
    }

    // Switches the race between paused and running.
    public void pause()
    {
        IsPaused = !IsPaused;
        Time.timeScale = IsPaused ? 0f : 1f;
    }
}
