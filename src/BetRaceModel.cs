/// <summary>
/// A bet race: its prizes come from the chosen difficulty.
/// </summary>
public class BetRaceModel : RaceModel
{
    public DifficultLevel DificultyLevel = new DifficultLevel();
}
