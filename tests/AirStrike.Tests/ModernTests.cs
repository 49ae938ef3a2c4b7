/*
 * Checks what the Modern battle script does on entry: the achievement it reports, the screen it
 * shows, and how it sets up the touch controls from the player's options. EnterModern starts a
 * game with a GameModern screen and lets a test change options before the script exists. It then
 * builds the joystick and fire button and runs one frame, so the script's startup runs against
 * them.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ModernTests : GameTest
{
    // The battle scene's Modern object, with the touch controls it sets up.
    private static Modern EnterModern(System.Action<UserData> options = null)
    {
        StartGame(ui => ui.gameModernPrefab = ScreenPrefab("GameModern"));
        // Options must be set before the frame below, because Modern reads them when it starts.
        options?.Invoke(UserData.Instance);
        Modern modern = new GameObject("Modern").AddComponent<Modern>();
        GameObject joystick = new GameObject("MoveJoystick");
        joystick.AddComponent<EasyJoystick>();
        modern.easy_touch_objects = new[] { joystick, new GameObject("FireButton") };
        // They start the other way, so the asserts see what Modern set.
        System.Array.ForEach(modern.easy_touch_objects, go => go.SetActive(!UserData.Instance.isJoystick()));
        // The tests expect index 1 on the joystick with default options, and index 0 with joystick
        // and inverse turned off.
        modern.area_textures = new[] { new Texture(), new Texture() };
        Host.Frame();
        return modern;
    }

    [Fact]
    public void ModernUnlocksAchievementOneAndShowsTheJoystick()
    {
        Modern modern = EnterModern();

        Assert.True(UserData.Instance.isUserAchievementUnlocked(1));
        Assert.Contains("ReportProgress YOUR_ACHIEVEMENT_ID_1 100", PlayGamesPlatform.Calls);
        Assert.Equal(State.Modern, GameManager.current_state.state);
        Assert.Equal("GameModern(Clone)", Top().name);
        Assert.All(modern.easy_touch_objects, go => Assert.True(go.activeSelf));
        EasyJoystick joystick = modern.easy_touch_objects[0].GetComponent<EasyJoystick>();
        Assert.Same(modern.area_textures[1], joystick.areaTexture);
        // With default options the joystick's Y axis is not inverted. The second test expects it
        // inverted once inverse is turned off.
        Assert.False(joystick.inverseYAxis);
    }

    [Fact]
    public void ModernWithControlsOffHidesThemAndKeepsAnUnlockedAchievementQuiet()
    {
        Modern modern = EnterModern(user =>
        {
            user.setJoystick(false);
            user.setInverse(false);
            // Achievement 1 is already unlocked here, so Modern must not report it again and no
            // Play Games call is recorded.
            user.unlockUserAchievement(1);
        });

        Assert.Empty(PlayGamesPlatform.Calls);
        Assert.All(modern.easy_touch_objects, go => Assert.False(go.activeSelf));
        EasyJoystick joystick = modern.easy_touch_objects[0].GetComponent<EasyJoystick>();
        Assert.Same(modern.area_textures[0], joystick.areaTexture);
        Assert.True(joystick.inverseYAxis);
    }
}
