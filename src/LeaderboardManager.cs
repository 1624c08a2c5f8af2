using UnityEngine;

/// <summary>
/// The player's leaderboard total, kept in preferences and reported to the platform leaderboard.
/// </summary>
public static class LeaderboardManager
{
    public const string LEADERBOARD_ID = "points";
    private const string SCORE_KEY = "LeaderboardScore";

    public static void AddScore(int points)
    {
        int total = PreferencesWrapper.loadIntPropery(SCORE_KEY) + points;
        PreferencesWrapper.savePropery(SCORE_KEY, total);
        Social.ReportScore(total, LEADERBOARD_ID, success => Debug.Log("Score reported: " + success));
    }
}
