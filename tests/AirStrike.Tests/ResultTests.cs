/*
 * Checks the battle result screen: the win or lose title, the side totals, every pilot's row, the
 * coins, score and achievements paid, and the Restart and Menu buttons. ResultPrefab builds the
 * screen's objects by hand and wires its buttons. ShowResult starts a game with that prefab,
 * records a battle through BattleData and switches to ResultState over the menu. Deaths are given
 * as "killer>victim" strings, so each test describes its battle in one line.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
    /// <summary>The result screen: sides, title, the rows' scroll view and grid, Restart and Menu.</summary>
    internal static GameObject ResultPrefab()
    {
        GameObject root = ScreenPrefab("GameResult");
        GameResult result = root.AddComponent<GameResult>();
        GameObject cam = Find(root, "Camera");
        result.blue_red = Child(cam, "BlueRed");
        Label(result.blue_red, "Blue");
        Label(result.blue_red, "Red");
        result.result_title = Child(cam, "ResultTitle");
        // Both titles start hidden, so the asserts see which one GameResult turns on.
        Child(result.result_title, "Win").SetActive(false);
        Child(result.result_title, "Lose").SetActive(false);
        result.scrollview = Child(cam, "ScrollView");
        result.scrollview.AddComponent<UIScrollView>();
        result.result_record_grid = BattleTests.Grid(result.scrollview, "Grid");
        // Rows are cloned from this prefab into the grid, one per pilot, and are read back by
        // Column.
        GameObject row = result.result_record_bar_prefab = Host.Prefab(new GameObject("ResultRecordBar"));
        ResultRecordBar bar = row.AddComponent<ResultRecordBar>();
        row.AddComponent<UIDragScrollView>();
        (bar.player, bar.number, bar.kill, bar.die) = (Label(row, "Player"), Label(row, "Number"), Label(row, "Kill"), Label(row, "Die"));
        (bar.score, bar.reward_bonus, bar.blue_red) = (Label(row, "Score"), Label(row, "RewardBonus"), Sprite(row, "BlueRed"));
        // The row marker starts hidden; the win test expects only the player's row to show it.
        bar.blue_red.SetActive(false);
        Button(cam, "Restart", result.ButtonMessage);
        Button(cam, "Menu", result.ButtonMessage);
        return root;
    }

    /// <summary>
    /// The result screen of a battle of the player (nickname 0) and friend 1 against enemies 2 and
    /// 3, with those survivors and deaths ("killer>victim", the planes named as in the battle).
    /// </summary>
    static GameObject ShowResult(int plane, ResultInnerState state, int friends, int enemies, params string[] deaths)
    {
        // Starts the game only if none is running, with the hand-built result screen registered.
        if (UIManager.UIManagerScript == null)
        {
            StartGame(ui => ui.gameResultPrefab = ResultPrefab());
        }
        UserData.Instance.addUserPlane(plane);
        // A name containing "Enemy" is tagged Enemy. Every other name, whether User or Player, is
        // tagged Player.
        BattleInfo bi = new BattleInfo
        {
            plane_id = plane,
            friend_survival = friends,
            enemy_survival = enemies,
            origin_friend_nickname_ids = "0,1",
            origin_enemy_nickname_ids = "2,3",
            battle_record_list = deaths.Select(d => d.Split('>')).Select(d => new BattleRecordInfo
            {
                killer_name = d[0],
                killer_tag = d[0].Contains("Enemy") ? "Enemy" : "Player",
                death_name = d[1],
                death_tag = d[1].Contains("Enemy") ? "Enemy" : "Player",
            }).ToList(),
        };
        BattleData.Instance.setCurrentBattleInfo(bi);
        ResultStateParam param = new ResultStateParam(-10, Top()) { battle_info = bi, state = state };
        // CloseUI on this switch replaces the menu with the result screen.
        GameManager.Instance.SwitchTo(new ResultState(EnterExitState.CloseUI), param, EnterExitState.CloseUI);
        Host.Frame();
        return Top();
    }

    static string[] Column(GameObject result, string name)
    {
        // Reads one label from each row, in the grid's order.
        return result.GetComponentsInChildren<ResultRecordBar>().Select(b => Text(b.gameObject, name)).ToArray();
    }

    [Fact]
    public void WinShowsTheTitleSidesSortedRowsPaysThePlayerAndGrantsAchievementThree()
    {
        // The player scores two kills and dies once. Enemy 3 scores the only other kill.
        GameObject result = ShowResult(1, ResultInnerState.Win, 8, 0,
            "Fighter1User0>Fighter3Enemy2", "Fighter3Enemy3>Fighter1User0", "Fighter1User0>Fighter3Enemy3");

        Assert.Equal((true, false), (Find(result, "Win").activeSelf, Find(result, "Lose").activeSelf));
        Assert.Equal(("8", "0"), (Text(result, "Blue"), Text(result, "Red")));
        string me = "[47B5F8]" + UserData.Instance.getPilotName() + "[-]";
        // The player's row comes first, then the enemy with one kill, then the two pilots without
        // kills. Blue marks the player's side and red the enemy's.
        Assert.Equal(new[] { me, "[F68371]Maverick[-]", "[47B5F8]Viper[-]", "[F68371]Ghost[-]" }, Column(result, "Player"));
        // Each kill pays 100, and the winning side's rows add +100.
        Assert.Equal(new[] { "[E8E844]200+100[-]", "[E8E844]100[-]", "[E8E844]0+100[-]", "[E8E844]0[-]" }, Column(result, "RewardBonus"));
        ResultRecordBar[] rows = result.GetComponentsInChildren<ResultRecordBar>();
        Assert.Equal(new[] { true, false, false, false }, rows.Select(r => r.blue_red.activeSelf));
        Assert.Equal("blue_light", rows[0].blue_red.GetComponent<UISprite>().spriteName);
        // The player is paid 200 + 100 = 300 coins over the 16000 start, and the score becomes 20.
        Assert.Equal((16300, 20), (UserData.Instance.getUserCoin(), UserData.Instance.getScore()));
        Assert.Equal((false, true), (UserData.Instance.isUserAchievementUnlocked(2), UserData.Instance.isUserAchievementUnlocked(3)));
        Assert.Contains("ReportProgress YOUR_ACHIEVEMENT_ID_3 100", PlayGamesPlatform.Calls);
    }

    [Fact]
    public void LoseForARussianPlaneSwapsTheSidesPaysNoBonusAndGrantsTwoWhenNeverDown()
    {
        // Plane 4 swaps the colours: the player's side is drawn red, so the two enemy survivors
        // are counted under Blue.
        GameObject result = ShowResult(4, ResultInnerState.Lose, 0, 2, "Fighter4User0>Fighter1Enemy2", "Fighter1Enemy3>Fighter4Player1");

        Assert.Equal((false, true), (Find(result, "Win").activeSelf, Find(result, "Lose").activeSelf));
        Assert.Equal(("2", "0"), (Text(result, "Blue"), Text(result, "Red")));
        string me = "[F68371]" + UserData.Instance.getPilotName() + "[-]";
        // On a loss the player's one kill pays 100 with no bonus (16000 → 16100). Only the friend,
        // Fighter4Player1, is shot down, and achievement 2 is granted.
        Assert.Equal((me, "[E8E844]100[-]"), (Column(result, "Player")[1], Column(result, "RewardBonus")[1]));
        Assert.Equal(16100, UserData.Instance.getUserCoin());
        Assert.Equal((true, false), (UserData.Instance.isUserAchievementUnlocked(2), UserData.Instance.isUserAchievementUnlocked(3)));
        Assert.Contains("ReportProgress YOUR_ACHIEVEMENT_ID_2 100", PlayGamesPlatform.Calls);
    }

    [Fact]
    public void RestartTakesOneFuelAndLoadsTheWar()
    {
        GameObject result = ShowResult(1, ResultInnerState.Win, 1, 0);
        // With one fuel left, Restart spends it and loads the War scene.
        UserData.Instance.setUserFuel(1);

        Tap(result, "Restart");

        Assert.Equal((0, "War"), (UserData.Instance.getUserFuel(), Application.loadedLevelName));
    }

    [Fact]
    public void RestartWithoutFuelOpensTheNoFuelPopupWhoseCloseKeepsOneResultPaidOnce()
    {
        GameObject result = ShowResult(1, ResultInnerState.Win, 1, 0, "Fighter1User0>Fighter3Enemy2");
        UserData.Instance.setUserFuel(0);
        int coins = UserData.Instance.getUserCoin();

        // With no fuel, Restart opens the no-fuel popup over the result screen instead of leaving
        // it.
        Tap(result, "Restart");
        Host.Frame();
        Assert.Equal((State.Popup, true), (GameManager.current_state.state, Find(Top(), "NoFuelPanel").activeSelf));
        Tap(Top(), "Close");
        Host.Frame();

        Assert.Equal((State.Result, result), (GameManager.current_state.state, Top()));
        // After Close, the same result object is back on top and only one GameResult exists. Coins
        // are not paid a second time, and no scene loads.
        Assert.Single(UIManager.UIManagerScript.GetComponentsInChildren<GameResult>());
        Assert.Equal((coins, ""), (UserData.Instance.getUserCoin(), Application.loadedLevelName));
    }

    [Fact]
    public void MenuLeavesTheResultForTheMenuScene()
    {
        GameObject result = ShowResult(1, ResultInnerState.Win, 1, 0);

        Tap(result, "Menu");

        // Compared with == rather than Assert.Null, so UnityEngine.Object's equality decides,
        // under which a destroyed object equals null.
        Assert.True(UIManager.UIManagerScript == null);
        Assert.Equal("Menu", Application.loadedLevelName);
    }
}
