/// <summary>
/// A racer in a league, named like its ship.
/// </summary>
public class LeagueProfile
{
    private readonly string profileName;
    public int LeaguePoints;

    public LeagueProfile(string profileName)
    {
        this.profileName = profileName;
    }

    public string getProfileName()
    {
        return profileName;
    }
}
