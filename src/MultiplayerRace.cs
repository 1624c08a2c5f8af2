/// <summary>
/// Multiplayer race whose position checker is always by race, not destruction.
/// </summary>
public class MultiplayerRace : ARace
{
    public PositionChecker PositionChecker
    {
        get { return PositionChecker.ByRace; }
    }
}
