/// <summary>
/// A race whose final standings are always checked by destruction, via IDestructionRace.
/// </summary>
public class DestructionRace : ARace, IDestructionRace
{
    public PositionChecker FinalPositionchecker
    {
        get { return PositionChecker.ByDestruction; }
    }
}
