// Stand-in for Unity's engine API: Social, the front of the active social platform, and the
// platform interfaces (UnityEngine.SocialPlatforms) another plug-in implements.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform s_Active;

        /// <summary>The platform in use; until one is set, a local one whose user is not signed in.</summary>
        public static ISocialPlatform Active
        {
            get { return s_Active ??= new LocalPlatform(); }
            set { s_Active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        /// <summary>The default platform: no service behind it, so its user never signs in and
        /// nothing is reported.</summary>
        private sealed class LocalPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser
            {
                get { return this; }
            }

            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                callback?.Invoke(false);
            }

            public void ReportScore(long score, string board, Action<bool> callback)
            {
                callback?.Invoke(false);
            }

            public void ReportProgress(string achievementID, double progress, Action<bool> callback)
            {
                callback?.Invoke(false);
            }

            public void ShowAchievementsUI()
            {
                Debug.Log("ShowAchievementsUI: no social platform is signed in.");
            }

            public void ShowLeaderboardUI()
            {
                Debug.Log("ShowLeaderboardUI: no social platform is signed in.");
            }
        }
    }
}
