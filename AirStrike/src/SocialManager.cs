/*
 * Wraps Unity's Social API over Google Play Games for sign-in, leaderboards and achievements,
 * through one shared static instance. Each public action checks Authenticated: if signed in, it
 * calls Social directly; otherwise it calls Authenticate with a string naming the action, and the
 * sign-in callback replays that action on success. Values a replay needs are first stored in
 * mScore or mAchievementId and read when the callback runs. Start must run before
 * UnlockAchievement so the id table is filled. Sign-in and sign-out raise OnSignInOutEvent through
 * the game's event manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using AirStrike;

public class SocialManager {
	public static SocialManager Instance = new SocialManager();
	private bool mAuthenticating = false;
	/// <summary>
	/// Score for the PostToLeaderboard replay after sign-in; each PostToLeaderboard call overwrites
	/// it.
	/// </summary>
	private int mScore;
    /// <summary>
    /// Numeric achievement id for the UnlockAchievement replay; each UnlockAchievement call
    /// overwrites it.
    /// </summary>
    private int mAchievementId;

	/// <summary>
	/// Starts as an empty lambda so invoking it with no subscribers does not throw. It is raised
	/// with the numeric id when ReportProgress calls back, whatever success flag is reported.
	/// </summary>
	public static event System.Action<int> onAchievementUnlock = (int a) => {};

    /// <summary>
    /// Maps boxed int ids to the id strings passed to Social.ReportProgress; a missing key reads
    /// back as null, which the unlock paths treat as unknown.
    /// </summary>
    public static  Hashtable ht_achievements = new Hashtable();
		
	#region VARIABLES

    private static System.Action<int> achievementCallback;

    private static Dictionary<string, int> achievementIdsByName;

    private static Dictionary<string, int> achievementIdsByKey;

	#endregion

	#region METHODS

	public void Start() {
        initHT();
	}

    public void initHT()
    {
        // Clearing first lets initHT run more than once; without it, Hashtable.Add would throw on
        // the repeated keys.
        ht_achievements.Clear();
        ht_achievements.Add(1, "YOUR_ACHIEVEMENT_ID_1");
        ht_achievements.Add(2, "YOUR_ACHIEVEMENT_ID_2");
        ht_achievements.Add(3, "YOUR_ACHIEVEMENT_ID_3");
        ht_achievements.Add(4, "YOUR_ACHIEVEMENT_ID_4");
        ht_achievements.Add(5, "YOUR_ACHIEVEMENT_ID_5");
    }


	public void Update() {
	}

	public void Authenticate(string callback = "") {
        
        // Only one sign-in runs at a time; an action requested while one is pending is dropped,
        // not queued.
        if (Authenticated || mAuthenticating) {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }

		// Enable/disable logs on the PlayGamesPlatform
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			// This is the line that enables saving support.
			.EnableSavedGames()
			.Build();
		// Every attempt that passes the guard configures and activates the platform, so the Social
		// calls below go to Google Play Games.
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();

		// Set before the call so a re-entrant Authenticate sees it; the callback clears it first,
		// whether or not sign-in succeeded.
		mAuthenticating = true;
        
		Social.localUser.Authenticate((bool success) => {
            this.mAuthenticating = false;
			if (success) {
                Debug.Log("Social.localUser.Authenticate success");

                // 1 signals signed in; SignOut sends 0.
                Game.Instance.EventMgr.SendEvent(new OnSignInOutEvent(1));

                // Replays the requested action. The default empty string matches no case, so a
                // plain sign-in does nothing more.
                switch(callback)
                {
                    case "ShowLeaderboardUI":
                        Social.ShowLeaderboardUI();
                        break;
                    case "ShowAchievementsUI":
                        Social.ShowAchievementsUI();
                        break;
                    case "PostToLeaderboard":
                        Social.ReportScore(mScore, "YOUR_LEADERBOARD_ID", (bool report_success) => {
                            Debug.Log("ReportScore:" + mScore + " success:" + report_success);
                        });
                        break;
                    case "UnlockAchievement":
                        {
                            string achievement_ID = string.Empty;
                            Debug.Log("UnlockAchievement in Authenticate");

                            // mAchievementId is read when the callback runs, so if
                            // UnlockAchievement was called again meanwhile, the latest id is
                            // reported.
                            if (ht_achievements[mAchievementId] != null)
                            {
                                Debug.Log("ht_achievements[" + mAchievementId + "] is not null : " + ht_achievements [mAchievementId]);
                                achievement_ID = (string)ht_achievements [mAchievementId];

                                Social.ReportProgress(achievement_ID, 100.0f, ( bool report_success) => {
                                    onAchievementUnlock(mAchievementId);
                                    Debug.Log("ReportProgress:" + mAchievementId + " success:" + report_success);
                                });
                            }
                        }
                        break;
                }
			}
			else {
				Debug.LogWarning("Failed to sign in with Google Play Games.");
			}
		});
	}

	public bool Authenticating {
        get { return mAuthenticating; }
	}

	public bool Authenticated {
        // Reads the active platform's local user rather than a cached flag.
        get { return Social.Active.localUser.authenticated; }
	}

	/// <summary>
	/// Authenticate must have activated Play Games first; otherwise the cast throws
	/// InvalidCastException.
	/// </summary>
	public void SignOut() {
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
        Game.Instance.EventMgr.SendEvent(new OnSignInOutEvent(0));
	}

	public void ShowLeaderboardUI() {
        Debug.Log("ShowLeaderboardUI");
        Debug.Log("Authenticated:" + Authenticated);

        if (Authenticated) {
            Social.ShowLeaderboardUI();
        } else {
			Authenticate("ShowLeaderboardUI");
		}
	}

	public void ShowAchievementsUI() {
		if (Authenticated) {
			Social.ShowAchievementsUI();
		} else {
			Authenticate("ShowAchievementsUI");
		}
	}

	public void PostToLeaderboard(int score) {
		// Stored before the check so the replay in Authenticate posts this score.
		mScore = score;

		if (Authenticated) {
            Social.ReportScore(mScore, "YOUR_LEADERBOARD_ID", (bool success) => {
                Debug.Log ("report score:" + mScore +  " success");
            });
		} else {
			Authenticate("PostToLeaderboard");
		}
	}

     public void UnlockAchievement(int id) {
         // Example: UnlockAchievement(3) while signed out stores 3, starts sign-in, and on success
         // reports the string under key 3 at 100 percent.
         mAchievementId = id;
         string achievement_ID = string.Empty;

        if (ht_achievements == null) {
            Debug.Log("ht_achievements is null");
            return;
        }

        // Unknown ids, including any id requested before Start fills the table, are only logged,
        // and no sign-in is started.
        if (ht_achievements[mAchievementId] != null)
        {
            Debug.Log("UnlockAchievement ht_achievements[" + mAchievementId + "] is not null : " + ht_achievements [mAchievementId]);
            achievement_ID = (string)ht_achievements [mAchievementId];

            if (Authenticated)
            {
                // 100.0f marks the achievement fully unlocked.
                Social.ReportProgress(achievement_ID, 100.0f, (bool success) => {
                    onAchievementUnlock(id);
                    Debug.Log("ReportProgress:" + id + " success");
                });
            }
            else
            {
                Authenticate("UnlockAchievement");
            }
        }
        else
        {
            Debug.Log("UnlockAchievement ht_achievements[" + mAchievementId + "] is null");
        }
	}

	#endregion
}
