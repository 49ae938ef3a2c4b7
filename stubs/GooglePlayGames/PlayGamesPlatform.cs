// Stand-in for the Google Play Games plug-in (sign-in, leaderboards, achievements). There is no
// account or server here: sign-in always succeeds, and every report or UI request is logged,
// recorded in Calls and answered with success.
using System;
using System.Collections.Generic;
using System.Globalization;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesClientConfiguration Configuration { get; private set; }
        public static PlayGamesPlatform Instance { get; private set; }

        // For tests: each report or UI request, as e.g. "ReportProgress YOUR_ACHIEVEMENT_ID_4 100".
        public static readonly List<string> Calls = new List<string>();

        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            Configuration = config;
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Instance ??= new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;

        public void SignOut() => user.SignOut();

        public void ReportScore(long score, string board, Action<bool> callback) =>
            Answer("ReportScore " + score + " " + board, callback);

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Answer("ReportProgress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture), callback);

        public void ShowLeaderboardUI() => Answer("ShowLeaderboardUI", null);

        public void ShowAchievementsUI() => Answer("ShowAchievementsUI", null);

        private static void Answer(string call, Action<bool> callback)
        {
            Calls.Add(call);
            Debug.Log("PlayGamesPlatform " + call);
            callback?.Invoke(true);
        }
    }

    // The signed-in player: signs in whenever asked, until SignOut.
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }

        internal void SignOut() => authenticated = false;
    }
}
