using System.Collections.Generic;

/// <summary>
/// A league of cup races: its profiles and their points.
/// </summary>
public class CupLeague
{
    public List<LeagueProfile> Scoreboard = new List<LeagueProfile>();
}
