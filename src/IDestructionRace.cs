/// <summary>
/// Races implementing this pick the PositionChecker for their final standings.
/// </summary>
public interface IDestructionRace
{
    PositionChecker FinalPositionchecker { get; }
}
