/*
 * Covers how the user and battle profiles are saved to and loaded from disk. The stored form is an
 * encoded .dat file. A plain .xml profile is converted and deleted, and a damaged file of either
 * kind is replaced by a new default profile. Relaunch replaces the singletons with fresh objects
 * and then runs create and read in the same order as a game start, so after a write each test sees
 * only what a new run would load.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Xunit;

public class GameDataTests : GameTest
{
    private string Dat => Path.Combine(data_path, "UserData.dat");
    private string Xml => Path.Combine(data_path, "UserData.xml");

    // What UIManager's start does with the saved files, in a new run of the game.
    private static UserData Relaunch()
    {
        // Passing true lets Activator use the non-public constructor, which drops all in-memory
        // state so the values can only come from disk.
        UserData.Instance = (UserData)Activator.CreateInstance(typeof(UserData), true);
        BattleData.Instance = (BattleData)Activator.CreateInstance(typeof(BattleData), true);
        GameData.Instance.CreateUserData();
        GameData.Instance.ReadUserData();
        GameData.Instance.CreateBattleData();
        GameData.Instance.ReadBattleData();
        return UserData.Instance;
    }

    [Fact]
    public void AFirstStartSavesANewEncodedProfile()
    {
        UserData user = Relaunch();

        string saved = File.ReadAllText(Dat);
        // The saved file must not show the XML tag in plain form, but it must decode to it.
        Assert.DoesNotContain("UserData", saved);
        Assert.Contains("<UserData", FXUtils.Decrypt(saved));
        // A new profile is expected to start with 16000 coins, item 3 active for type 3, a full
        // tank of 5 and a pilot name beginning with "CODE".
        Assert.Equal(16000, user.getUserCoin());
        Assert.Equal(3, user.getActiveItemByType(3).item_id);
        Assert.Equal((5, 5), (user.getUserFuel(), user.getMaxFuel()));
        Assert.StartsWith("CODE", user.getPilotName());
    }

    [Fact]
    public void APlainXmlProfileIsConvertedToDat()
    {
        UserData.Instance.AddCoin(1234);
        using (FileStream xml = File.Create(Xml))
        {
            new XmlSerializer(typeof(UserData)).Serialize(xml, UserData.Instance);
        }

        // The first relaunch reads the XML and deletes it, and the second relaunch shows the coins
        // now come from the .dat.
        Assert.Equal(1234, Relaunch().getUserCoin());
        Assert.False(File.Exists(Xml));
        Assert.Equal(1234, Relaunch().getUserCoin());
    }

    [Fact]
    public void ChangesSurviveWriteAndRead()
    {
        UserData user = Relaunch();
        user.AddCoin(500);
        user.addUserPlane(3);
        user.setJoystick(false);
        user.unlockUserAchievement(4);
        // Unlocking the same achievement twice must still leave a single entry.
        user.unlockUserAchievement(4);
        GameData.Instance.WriteUserData();

        user = Relaunch();
        Assert.Equal(16500, user.getUserCoin());
        // Adding plane 3 also selects it and grants 4 of missile 4.
        Assert.Equal((3, 4), (user.getSelectedPlaneId(), user.getUserMissileNum(4)));
        Assert.False(user.isJoystick());
        Assert.True(Assert.Single(user.user_achievement_list).isUnlocked);
    }

    [Theory]
    [InlineData("UserData.dat")]
    [InlineData("UserData.xml")]
    public void ADamagedProfileIsReplacedByANewOne(string file)
    {
        // Truncated XML can't be parsed, so both cases must end with a fresh default profile, an
        // encoded .dat file and no .xml left.
        File.WriteAllText(Path.Combine(data_path, file), "<UserData><user_coin>77");

        Assert.Equal(16000, Relaunch().getUserCoin());
        Assert.Contains("<UserData", FXUtils.Decrypt(File.ReadAllText(Dat)));
        Assert.False(File.Exists(Xml));
    }

    [Fact]
    public void ADatBesideALeftoverXmlIsTheProfileRead()
    {
        // The empty leftover XML must be ignored, because the written .dat is what gets read.
        File.WriteAllText(Xml, "<UserData />");
        UserData.Instance.AddCoin(777);
        UserData.Instance.setPilotName("OldPilot");
        GameData.Instance.WriteUserData();

        UserData user = Relaunch();

        Assert.Equal((777, "OldPilot"), (user.getUserCoin(), user.getPilotName()));
    }

    [Fact]
    public void BattleHistorySurvivesASave()
    {
        Relaunch();
        // The first start creates the battle data file.
        Assert.True(File.Exists(Path.Combine(data_path, "BattleData.dat")));
        BattleData.Instance.getCurrentBattleInfo().kills = 7;
        // Pushing the current battle into history before writing is what lets its kills survive
        // the relaunch.
        BattleData.Instance.pushCurrentToHistory();
        GameData.Instance.WriteBattleData();

        Relaunch();
        Assert.Equal(7, Assert.Single(BattleData.Instance.battle_history_list).kills);
    }
}
