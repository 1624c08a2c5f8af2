/// <summary>
/// Holds a ship's race record: place, total time, frags and flags, plus a lap counter. Setting Lap
/// raises LapChangeEvent with the new lap and the ship only when the value actually changes, so
/// setting the same lap twice fires once.
/// </summary>
public delegate void LapChangeHandler(int lap, Ship ship);

/// <summary>
/// A ship's standing in the race.
/// </summary>
public class ShipStats
{
    private readonly Ship ship;
    private int lap;

    public int Place;
    public float TotalTime;
    public bool IsRaceCompleted;
    public int Frag;
    public bool IsTimeForced;
    public bool WasPlayerDisconnected;

    public event LapChangeHandler LapChangeEvent;

    public ShipStats(Ship ship)
    {
        this.ship = ship;
    }

    public int Lap
    {
        get { return lap; }
        set
        {
            if (lap == value)
                return;
            lap = value;
            if (LapChangeEvent != null)
                LapChangeEvent(value, ship);
        }
    }

    public string FormatTime(float time)
    {
        return RuntimeUtils.FormatTime(time);
    }
}
