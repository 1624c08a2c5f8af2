/// <summary>
/// Multiplayer race whose final standings are always checked by destruction.
/// </summary>
public class MultiplayerDestructionRace : ARace, IDestructionRace
{
    public PositionChecker FinalPositionchecker
    {
        get { return PositionChecker.ByDestruction; }
    }
}
