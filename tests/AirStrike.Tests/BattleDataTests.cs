/*
 * Tests BattleData's bookkeeping for the current battle, reached through the shared Instance and
 * its current BattleInfo. They cover surviving-plane counts and the winner check, when the
 * player's plane may be shot, and the nickname pools kept as comma-separated id strings. They also
 * cover the per-pilot summary with its ordering and payout, and the capped battle history. Kill
 * writes a record whose side tags come from the pilot names alone.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class BattleDataTests : GameTest
{
    private static BattleData Data => BattleData.Instance;
    private static BattleInfo Battle => BattleData.Instance.getCurrentBattleInfo();

    private static void Kill(string killer, string death)
    {
        // Names follow Fighter{plane}{side}{nickname id}. For example, Fighter1User0 is plane 1
        // flown by nickname 0, the player. Only the presence of Enemy decides the tag.
        string Tag(string name) => name.Contains("Enemy") ? "Enemy" : "Player";
        Data.addBattleRecordInfo(new BattleRecordInfo { killer_name = killer, killer_tag = Tag(killer), death_name = death, death_tag = Tag(death) });
    }

    [Fact]
    public void TheSideWithNoPlanesLeftLoses()
    {
        // With 2 friends and 1 enemy, a friend loss returns the 1 left. Neither side is at 0, so
        // the winner is the empty string. The enemy loss then reaches 0 and Player wins. With
        // enemies reset to 3, the next friend loss empties the friends and Enemy wins.
        Battle.friend_survival = 2;
        Battle.enemy_survival = 1;
        Assert.Equal(1, Data.subtractFriendEnemy("Player"));
        Assert.Equal(string.Empty, Data.checkWhoWin());
        Data.subtractFriendEnemy("Enemy");
        Assert.Equal("Player", Data.checkWhoWin());

        Battle.enemy_survival = 3;
        Data.subtractFriendEnemy("Player");
        Assert.Equal("Enemy", Data.checkWhoWin());
    }

    [Fact]
    public void ThePlayersPlaneIsSparedWhileManyPlanesAreLeft()
    {
        // 6 + 5 = 11 planes left spares the player's plane (User0) but not an enemy. One enemy
        // loss leaves 10, and then the player's plane may be shot too.
        Battle.friend_survival = 6;
        Battle.enemy_survival = 5;
        Assert.False(Data.shouldPlaneBeShoot("Fighter1User0"));
        Assert.True(Data.shouldPlaneBeShoot("Fighter3Enemy2"));

        Data.subtractFriendEnemy("Enemy");
        Assert.True(Data.shouldPlaneBeShoot("Fighter1User0"));
    }

    [Fact]
    public void NicknamesAreTakenFromThePoolAndPutBack()
    {
        // A draw removes a random id from the side's pool string and returns it. Putting it back
        // restores the set but not necessarily the order, hence the sorting. A one-id pool empties
        // to an empty string and refills to just that id.
        Battle.enemy_nickname_ids = "3,7,9";
        int id = Data.GetAndRemoveRandomNickname("Enemy");
        List<int> pool = NicknameConfig.Instance.StringToList(Battle.enemy_nickname_ids, ",");
        Assert.Contains(id, new[] { 3, 7, 9 });
        Assert.Equal(new[] { 3, 7, 9 }.Except(new[] { id }), pool.OrderBy(i => i));

        Data.InsertNickname(id, "Enemy");
        Assert.Equal(new[] { 3, 7, 9 }, NicknameConfig.Instance.StringToList(Battle.enemy_nickname_ids, ",").OrderBy(i => i));

        Battle.friend_nickname_ids = "5";
        Assert.Equal(5, Data.GetAndRemoveRandomNickname("Player"));
        Assert.Equal(string.Empty, Battle.friend_nickname_ids);
        Data.InsertNickname(5, "Player");
        Assert.Equal("5", Battle.friend_nickname_ids);
    }

    [Fact]
    public void TheSummaryCountsEachPilotAndSortsByKillsDeathsAndWin()
    {
        // Plane 1 and friend ids 0,1 against enemy ids 2 to 5 give six rows. The expected order is
        // kills descending, then deaths ascending, then win: 0 (2 kills, 1 death), 3 (1, 0), then
        // 1 and 4 (1, 1 each, with 1 ahead on its win), 5 (0, 0) and 2 (0, 2). The player's score
        // of 20 matches 10 per kill.
        Battle.plane_id = 1;
        Battle.origin_friend_nickname_ids = "0,1";
        Battle.origin_enemy_nickname_ids = "2,3,4,5";
        Kill("Fighter1User0", "Fighter3Enemy2");
        Kill("Fighter1User0", "Fighter3Enemy2");
        Kill("Fighter4Enemy3", "Fighter1User0");
        Kill("Fighter2Friend1", "Fighter4Enemy4");
        Kill("Fighter4Enemy4", "Fighter2Friend1");

        List<BattleResultInfo> rows = Data.getSummaryResult("US");

        Assert.Equal(new[] { 0, 3, 1, 4, 5, 2 }, rows.Select(r => r.nickname_id));
        BattleResultInfo me = rows[0];
        Assert.Equal((2, 1, "US", 1), (me.kill, me.die, me.country, me.win));
        Assert.Equal((20, 200, 100), (me.score, me.reward, me.bonus));
        // Pilot 5 is in no record: the country comes from the side.
        Assert.Equal(("RU", 0, 0), (rows[4].country, rows[4].win, rows[4].bonus));
        Assert.Equal(("US", 1), (rows[2].country, rows[2].win));
    }

    [Fact]
    public void PayoutCreditsOnlyThePlayerAndSaves()
    {
        GameData.Instance.CreateUserData();
        BattleResultInfo other = new BattleResultInfo { nickname_id = 3, reward = 500, bonus = 100, score = 50 };
        BattleResultInfo me = new BattleResultInfo { nickname_id = 0, reward = 200, bonus = 100, score = 20 };

        // A list without nickname 0, the player's row, pays nothing and returns false. With it,
        // only that row is credited and saved; the other row's 500 reward does not count.
        // ReadUserData reads the saved values back.
        Assert.False(Data.payoutResult(new List<BattleResultInfo> { other }));
        Assert.True(Data.payoutResult(new List<BattleResultInfo> { other, me }));
        GameData.Instance.ReadUserData();
        Assert.Equal((16300, 20), (UserData.Instance.getUserCoin(), UserData.Instance.getScore()));
    }

    [Fact]
    public void HistoryKeepsTheLatestBattles()
    {
        // Thirty-three pushes into a history capped at 32 drop the oldest entry (kills 1), leaving
        // kills 2 to 33. Each push also resets the current battle, so its kills read 0.
        for (int i = 1; i <= 33; i++)
        {
            Battle.kills = i;
            Data.pushCurrentToHistory();
        }

        Assert.Equal(32, Data.battle_history_list.Count);
        Assert.Equal((2, 33), (Data.battle_history_list[0].kills, Data.battle_history_list[31].kills));
        Assert.Equal(0, Battle.kills);
    }
}
