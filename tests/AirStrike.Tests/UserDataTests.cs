/*
 * Checks UserData's bookkeeping rules on a freshly created profile. Shortfalls in coins, gold,
 * fuel and missiles are refused and leave the stock unchanged. Items of one type have a single
 * active entry. Planes bring missiles and only owned planes can be selected. Scores unlock maps,
 * and volumes feed the audio categories.
 */
using System;
using AirStrike;
using Xunit;

public class UserDataTests : GameTest
{
    private static UserData NewProfile()
    {
        // Creates and stores a new profile; UserData.Instance then holds it.
        GameData.Instance.CreateUserData();
        return UserData.Instance;
    }

    [Fact]
    public void CoinAndGoldShortfallsAreRefusedWithoutAnEvent()
    {
        UserData user = NewProfile();
        user.AddGold(30);
        int events = 0;
        Action<AirStrike.Event> count = e => events++;
        Game.Instance.EventMgr.RegisterHandler("change_coin_event", count);
        Game.Instance.EventMgr.RegisterHandler("change_gold_event", count);
        int gold_left = user.SubtractGold(50);
        int coins_left = user.SubtractCoin(16001);
        Game.Instance.EventMgr.UnRegisterHandler("change_coin_event", count);
        Game.Instance.EventMgr.UnRegisterHandler("change_gold_event", count);

        // A refused subtraction returns the negative shortfall for gold (30 minus 50 gives -20)
        // but -1 for coins, and raises no change event.
        Assert.Equal((-20, -1, 0), (gold_left, coins_left, events));
        Assert.Equal((30, 16000), (user.getUserGold(), user.getUserCoin()));
        // The refused calls left 16000 coins, so subtracting 10000 succeeds and returns 6000.
        Assert.Equal(6000, user.SubtractCoin(10000));
    }

    [Fact]
    public void OneItemOfATypeIsActiveAndUseTogglesIt()
    {
        UserData user = NewProfile();
        user.AddItem(4, 1);
        Assert.Equal(4, user.getActiveItemByType(3).item_id);
        // Item 3 is the starting tank of type 3; adding item 4 makes it the active one and sets
        // item 3 to status 0.
        Assert.Equal(0, user.getUserItemInfoByItemId(3).status);

        user.UseItem(4);
        Assert.Null(user.getActiveItemByType(3));
        user.UseItem(3);
        Assert.Equal(3, user.getActiveItemByType(3).item_id);

        // A tank can only be held once, so adding three more leaves the count at 1, and item 4 is
        // active again.
        user.AddItem(4, 3);
        Assert.Equal(4, user.getActiveItemByType(3).item_id);
        Assert.Equal(1, user.getUserItemInfoByItemId(4).num);
    }

    [Fact]
    public void RepeatableItemsStackAndAreRemovedWhenUsedUp()
    {
        UserData user = NewProfile();
        user.AddItem(2, 100);
        user.AddItem(2, 50);
        Assert.Equal(150, user.getUserItemInfoByItemId(2).num);
        // Adding this item also raises the coin balance by the same 150, from 16000 to 16150.
        Assert.Equal(16150, user.getUserCoin());

        // Asking for 200 of 150 returns the shortfall of 50 as -50 and uses nothing.
        Assert.Equal(-50, user.UseItem(2, 200));
        Assert.Equal(150, user.getUserItemInfoByItemId(2).num);
        Assert.Equal(0, user.UseItem(2, 150));
        Assert.Null(user.getUserItemInfoByItemId(2));
    }

    [Fact]
    public void FuelStaysWithinTheTank()
    {
        UserData user = NewProfile();
        // The tank is already full at 5, so adding 3 is capped at 5.
        Assert.Equal(5, user.AddFuel(3));
        Assert.Equal(0, user.SubtractFuel(5));
        Assert.Equal(-1, user.SubtractFuel(1));
        Assert.Equal(0, user.getUserFuel());
    }

    [Fact]
    public void AddingFuelWithoutATankGrantsTheStartingTank()
    {
        // No profile is created here, so no tank is held before AddFuel.
        UserData user = UserData.Instance;
        user.AddFuel(2);

        Assert.Equal(3, user.getActiveItemByType(3).item_id);
        Assert.Equal((5, 5), (user.getUserFuel(), user.getMaxFuel()));
    }

    [Fact]
    public void PlanesComeWithMissilesAndOnlyOwnedOnesAreSelected()
    {
        UserData user = NewProfile();
        user.addUserPlane(1);
        user.addUserPlane(4);
        // Each plane brings 4 of its own missile type, and the plane added last becomes the
        // selected one.
        Assert.Equal((4, 4, 4), (user.getSelectedPlaneId(), user.getUserMissileNum(1), user.getUserMissileNum(3)));
        Assert.Equal(UserPlaneStatus.UnEquipped, user.getUserPlane(1).status);

        // Adding a plane already owned selects it again but does not grant its missiles a second
        // time.
        user.addUserPlane(1);
        Assert.Equal((1, 4), (user.getSelectedPlaneId(), user.getUserMissileNum(1)));
        user.equipUserPlane(4);
        Assert.Equal((UserPlaneStatus.UnEquipped, UserPlaneStatus.Equipped), (user.getUserPlane(1).status, user.getUserPlane(4).status));
        // Plane 2 is not owned, so it cannot be selected and plane 4 stays selected.
        Assert.False(user.setSelectedPlaneId(2));
        Assert.Equal(4, user.getSelectedPlaneId());

        user.unlockPlane(2);
        // Unlocking the same plane twice keeps one entry in the list.
        Assert.True(user.unlockPlane(2));
        Assert.Equal(2, Assert.Single(user.unlocked_plane_list));
    }

    [Fact]
    public void MissilesAreSubtractedOnlyWhenEnoughAreLeft()
    {
        UserData user = NewProfile();
        user.addUserMissile(1, 4);
        Assert.Equal(1, user.subUserMissile(1, 3));
        // Two of the one remaining are refused with -1 and the count stays at 1.
        Assert.Equal(-1, user.subUserMissile(1, 2));
        Assert.Equal(1, user.getUserMissileNum(1));
        Assert.Equal(0, user.subUserMissile(1, 1));
        // Spending the last missile removes the entry instead of keeping a zero count.
        Assert.Null(user.getUserMissile(1));
        // A missile type that is not held returns -2.
        Assert.Equal(-2, user.subUserMissile(2, 2));
    }

    [Fact]
    public void LockedMapsOpenWhenTheScoreReachesTheirScore()
    {
        UserData user = NewProfile();
        user.setScore(499);
        // isUserLevelLocked returns 0 for open and 1 for locked; a score of 499 opens map 2 but
        // not map 3.
        Assert.Equal((0, 1), (user.isUserLevelLocked(2), user.isUserLevelLocked(3)));

        user.setScore(500);
        Assert.Equal((0, 1), (user.isUserLevelLocked(3), user.isUserLevelLocked(4)));
    }

    [Fact]
    public void VolumesSetTheAudioCategories()
    {
        UserData user = NewProfile();
        user.setMusicVolume(0.2f);
        user.setSoundVolume(0.7f);

        Assert.Equal(0.2f, AudioController.GetCategoryVolume("Music"));
        Assert.Equal(0.7f, AudioController.GetCategoryVolume("SFX"));
        Assert.Equal((0.2f, 0.7f), (user.getMusicVolume(), user.getSoundVolume()));
    }
}
