/*
 * Exercises SocialManager's sign-in handling against the stubbed Play Games platform. Each call
 * that needs a signed-in user signs in first. The stub records every platform call in
 * PlayGamesPlatform.Calls, so the tests compare the exact call sequence.
 */
using System;
using System.Collections.Generic;
using AirStrike;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
    private readonly SocialManager social = SocialManager.Instance;

    public SocialTests()
    {
        // Start is called for each test so every test begins with a started manager.
        social.Start();
    }

    [Fact]
    public void SignInAndOutSendTheirEvents()
    {
        List<int> statuses = new List<int>();
        Action<AirStrike.Event> on_sign = e => statuses.Add(((OnSignInOutEvent)e).status);
        Game.Instance.EventMgr.RegisterHandler(EventName.SIGN_INOUT_EVENT, on_sign);

        social.Authenticate();
        bool signed_in = Social.localUser.authenticated;
        social.SignOut();

        Game.Instance.EventMgr.UnRegisterHandler(EventName.SIGN_INOUT_EVENT, on_sign);
        Assert.True(signed_in);
        Assert.False(Social.localUser.authenticated);
        // Sign-in raises status 1 and sign-out raises status 0, in that order.
        Assert.Equal(new[] { 1, 0 }, statuses);
    }

    [Fact]
    public void ScreensAndScoresSignInFirstWhenNeeded()
    {
        social.ShowLeaderboardUI();
        social.SignOut();
        // Each screen call after a sign-out signs in again, so all four calls reach the platform.
        social.ShowAchievementsUI();
        social.SignOut();
        social.PostToLeaderboard(1234);
        social.ShowLeaderboardUI();

        Assert.True(social.Authenticated);
        Assert.Equal(new[] { "ShowLeaderboardUI", "ShowAchievementsUI", "ReportScore 1234 YOUR_LEADERBOARD_ID", "ShowLeaderboardUI" }, PlayGamesPlatform.Calls);
    }

    [Fact]
    public void UnlockAchievementReportsKnownIdsSigningInFirst()
    {
        List<int> unlocked = new List<int>();
        Action<int> on_unlock = unlocked.Add;
        SocialManager.onAchievementUnlock += on_unlock;

        // Achievement 9 is not a known id: nothing is reported, no event is raised and it does not
        // even sign in.
        social.UnlockAchievement(9);
        bool signed_in_for_unknown = social.Authenticated;
        social.UnlockAchievement(4);
        social.UnlockAchievement(2);

        SocialManager.onAchievementUnlock -= on_unlock;
        Assert.False(signed_in_for_unknown);
        Assert.Equal(new[] { "ReportProgress YOUR_ACHIEVEMENT_ID_4 100", "ReportProgress YOUR_ACHIEVEMENT_ID_2 100" }, PlayGamesPlatform.Calls);
        // Only the known ids reach the listeners, in the order they were unlocked.
        Assert.Equal(new[] { 4, 2 }, unlocked);
    }
}
