// Plain stand-in for the game's leaderboard service (Google Play Games / Game Center): keeps the best
// reported score of each board in memory and prints them when the leaderboard is shown.
using System.Collections.Generic;
using UnityEngine;

public class SocialPlatformManager
{
    private static SocialPlatformManager instance;

    public static SocialPlatformManager Instance => instance ?? (instance = new SocialPlatformManager());

    private readonly SortedDictionary<int, int> best = new SortedDictionary<int, int>();

    public void LeaderBoardReport(int score, int board)
    {
        Debug.Log("leaderboard " + board + ": reported " + score);
        if (!best.TryGetValue(board, out int old) || score > old)
            best[board] = score;
    }

    public void ShowLeaderBoard()
    {
        if (best.Count == 0)
            Debug.Log("leaderboard: no scores yet");
        foreach (KeyValuePair<int, int> kv in best)
            Debug.Log("leaderboard " + kv.Key + ": best " + kv.Value);
    }
}
