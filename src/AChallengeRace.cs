/// <summary>
/// The rules of a challenge, told to the player by its description.
/// </summary>
public abstract class AChallengeRace : ARace
{
    public abstract string Description { get; }
}
