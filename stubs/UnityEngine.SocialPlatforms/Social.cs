// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a sign-in stand-in, signed out by
// default (SignInLocalUser offers an account); scores are kept in memory per player until
// EngineHost.Reset.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Declares only userName, id and image, unlike Unity's IUserProfile, which also has isFriend
    /// and state.
    /// </summary>
    public interface IUserProfile { string userName { get; } string id { get; } Texture2D image { get; } }

    /// <summary>
    /// Has only authenticated and the one-callback Authenticate, unlike Unity's ILocalUser, which
    /// also offers friends, underage and LoadFriends.
    /// </summary>
    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Declares only userID, value and rank, unlike Unity's IScore, which also has leaderboardID,
    /// date, formattedValue and ReportScore.
    /// </summary>
    public interface IScore { string userID { get; } long value { get; } int rank { get; } }
}

namespace UnityEngine
{
    public static class Social
    {
        class Profile : IUserProfile
        {
            public string userName { get; set; }
            public string id { get; set; }
            public Texture2D image { get; set; }
        }

        class LocalUser : ILocalUser
        {
            internal Profile account, signedIn;
            public bool authenticated { get { return signedIn != null; } }
            public string userName { get { return signedIn?.userName ?? ""; } }
            public string id { get { return signedIn?.id ?? ""; } }
            public Texture2D image { get { return signedIn?.image; } }

            public void Authenticate(Action<bool> callback)
            {
                signedIn = account;
                callback(authenticated);
            }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public int rank { get; set; }
        }

        static LocalUser local = new LocalUser();
        static readonly Dictionary<string, Profile> users = new Dictionary<string, Profile>();
        static readonly Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();

        static Social() { EngineHost.OnReset += Reset; }

        public static ILocalUser localUser { get { return local; } }

        /// <summary>Stand-in control: the device now offers this account; the game is signed out until it authenticates.</summary>
        public static void SignInLocalUser(string name, Texture2D image = null)
        {
            var profile = users.Values.FirstOrDefault(p => p.userName == name);
            if (profile == null)
            {
                profile = new Profile { userName = name, id = "g" + (1000 + users.Count) };
                users[profile.id] = profile;
            }
            profile.image = image;
            local.account = profile;
            local.signedIn = null;
        }

        static void Reset()
        {
            local = new LocalUser();
            users.Clear();
            scores.Clear();
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!local.authenticated) { callback(false); return; }
            if (!scores.TryGetValue(board, out var byUser)) scores[board] = byUser = new Dictionary<string, long>();
            byUser[local.id] = byUser.TryGetValue(local.id, out var best) ? Math.Max(best, score) : score;
            callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback(local.authenticated);
        }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback(userIDs.Where(users.ContainsKey).Select(id => (IUserProfile)users[id]).ToArray());
        }

        internal static IScore[] RankedScores(string board)
        {
            if (!scores.TryGetValue(board, out var byUser)) return new IScore[0];
            return byUser.OrderByDescending(s => s.Value)
                .Select(s => (IScore)new Score { userID = s.Key, value = s.Value, rank = 1 + byUser.Values.Count(v => v > s.Value) })
                .ToArray();
        }
    }
}
