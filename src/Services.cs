using UnityEngine;

/// <summary>
/// The leaderboard of best distances, through the platform's social service.
/// </summary>
public static class Services
{
    const string LEADERBOARD_DISTANCE = "leaderboard_distance";

    public static void PostScore(int _score)
    {
        Social.ReportScore(_score, LEADERBOARD_DISTANCE, (bool _success) =>
        {
            Debug.Log("PostScore " + _score + ": " + _success);
        });
    }

    public static void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }
}
