// Stand-in for the Unity engine's social API (Social, UnityEngine.SocialPlatforms.ILocalUser/ISocialPlatform): a
// local user who signs in at once; reported scores and achievements print a line and succeed; the leaderboard and
// achievement screens print that they opened.
using System;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Empty here; Unity's ISocialPlatform declares the local user along with the score,
    /// achievement and leaderboard calls.
    /// </summary>
    public interface ISocialPlatform { }

    /// <summary>
    /// Only these four members; Unity's ILocalUser also extends IUserProfile and adds friends,
    /// underage and LoadFriends.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalPlatform : ISocialPlatform { }

        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get { return "Player"; } }
            public string id { get { return "local"; } }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.Out.WriteLine("Social: local user signed in");
                callback?.Invoke(true);
            }
        }

        static readonly LocalUser user = new LocalUser();
        static ISocialPlatform active = new LocalPlatform();

        public static ISocialPlatform Active { get { return active; } set { active = value ?? new LocalPlatform(); } }
        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.Out.WriteLine("ReportScore " + board + " " + score.ToString(CultureInfo.InvariantCulture));
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Console.Out.WriteLine("ReportProgress " + achievementId + " " + progress.ToString("R", CultureInfo.InvariantCulture));
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI() { Console.Out.WriteLine("Social: leaderboard UI opened"); }
        public static void ShowAchievementsUI() { Console.Out.WriteLine("Social: achievements UI opened"); }

        internal static void Clear() { user.authenticated = false; active = new LocalPlatform(); }
    }
}
