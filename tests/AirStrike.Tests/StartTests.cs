/*
 * Starts the game from scratch and checks the menu, the save files and the fuel refill on each
 * frame. The restart test saves, resets the scene and replaces the profile with an empty one, so
 * the second start has to read everything from disk.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsTheMenuWithANewProfile()
    {
        UIManager ui = StartGame();

        Assert.Equal(State.Menu, GameManager.current_state.state);
        GameObject menu = Top();
        Assert.Equal("16000", Text(menu, "CashNum"));
        // A new profile gets a generated pilot name beginning with "CODE".
        Assert.StartsWith("CODE", Text(menu, "PilotName"));
    }

    [Fact]
    public void StartSavesTheNewProfileAndTheNextStartReadsIt()
    {
        StartGame();
        Assert.True(File.Exists(Path.Combine(data_path, "UserData.dat")));
        Assert.True(File.Exists(Path.Combine(data_path, "BattleData.dat")));
        UserData.Instance.AddCoin(500);
        UserData.Instance.setPilotName("Maverick");
        GameData.Instance.WriteUserData();

        // The next launch: a new scene and no profile in memory.
        Host.Reset();
        // The non-public constructor gives an empty profile, so any values shown afterwards must
        // come from the saved file.
        UserData.Instance = (UserData)Activator.CreateInstance(typeof(UserData), true);
        StartGame();

        // 16000 starting coins plus the 500 added before saving.
        Assert.Equal("16500", Text(Top(), "CashNum"));
        Assert.Equal("Maverick", Text(Top(), "PilotName"));
    }

    [Fact]
    public void EachFrameRefillsTheFuelThatIsDue()
    {
        StartGame();
        UserData.Instance.SubtractFuel(2);
        // Two refill periods of the small tank (Items.xml: Ratio 300) ago.
        UserData.Instance.last_start_auto_generate_fuel_time -= 2 * 300 + 1;

        Host.Frame();

        Assert.Equal(5, UserData.Instance.getUserFuel());
        Assert.Equal(1f, Find(Top(), "FuelIndicator").GetComponent<UISprite>().fillAmount);
    }
}
