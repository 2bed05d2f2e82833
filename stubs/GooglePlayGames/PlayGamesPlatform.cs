// Stand-in for Google Play Games (GooglePlayGames): leaderboards answered from the Social stand-in's kept scores.
using System;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public enum LeaderboardStart { TopScores, PlayerCentered }
    public enum LeaderboardCollection { Public }
    public enum LeaderboardTimeSpan { Weekly, AllTime }

    /// <summary>
    /// Lacks the plugin's PlayerScore, Title and ApproximateCount.
    /// </summary>
    public class LeaderboardScoreData
    {
        public bool Valid { get; internal set; }
        public IScore[] Scores { get; internal set; }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
        public static PlayGamesPlatform Activate() { return Instance; }

        /// <summary>Scores ranked by value, best first; the time span is not told apart (all kept scores are this session's).</summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            if (!Social.localUser.authenticated) { callback(new LeaderboardScoreData { Valid = false, Scores = new IScore[0] }); return; }
            var ranked = Social.RankedScores(leaderboardId);
            // The callback runs inside this call, whereas the plugin calls back once the server
            // has answered.
            int me = Array.FindIndex(ranked, s => s.userID == Social.localUser.id), first = 0;
            if (start == LeaderboardStart.PlayerCentered && me >= 0)
                first = Math.Max(0, Math.Min(me - rowCount / 2, ranked.Length - rowCount));
            callback(new LeaderboardScoreData { Valid = true, Scores = ranked.Skip(first).Take(rowCount).ToArray() });
        }
    }
}
