/// <summary>
/// An ARace given its lap count and difficulty level at construction.
/// </summary>
public class BetRace : ARace
{
    public DifficultLevel Level;

    public BetRace(int laps, DifficultLevel level)
    {
        LapPerRace = laps;
        Level = level;
    }
}
