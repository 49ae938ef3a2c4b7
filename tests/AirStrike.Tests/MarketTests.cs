/*
 * Drives in-app purchases straight through IAPManager.Instance.Purchase and checks what each item
 * id credits to the UserData singleton: coins, fuel, missiles, maps, fighters and achievements.
 * The constructor starts a game and makes the market pay, so every test begins from the same
 * profile (16000 coins, as the asserts show) and a purchase completes unless a test turns
 * MarketPays off. Unpaid purchases are checked through the market's last product id and the
 * interstitial counter. The store-service test subscribes to StoreEvents and removes its handlers
 * before asserting.
 */
using System;
using Soomla.Store;
using Xunit;

public class MarketTests : GameTest
{
    /// <summary>
    /// Purchases the ids in the order given and returns the profile, so a test can chain buys and
    /// read the outcome from one object.
    /// </summary>
    private static UserData Buy(params int[] itemprice_ids)
    {
        foreach (int id in itemprice_ids)
        {
            IAPManager.Instance.Purchase(id, null);
        }
        return UserData.Instance;
    }

    public MarketTests()
    {
        StartGame();
        SoomlaStore.MarketPays = true;
    }

    [Fact]
    public void PaidConsumablesCreditCoinsFuelAndMissilesOnceAndAreSaved()
    {
        // Fuel drops from 5 to 2 first, so the later assert of 5 shows that a purchase refilled
        // the tank.
        UserData.Instance.SubtractFuel(3);

        // Together the three purchases must add 5000 coins to the 16000 start, giving the 21000
        // checked below.
        Buy(1, 11, 31);

        // Reading the data file back checks that the credits were saved and not only held in
        // memory.
        GameData.Instance.ReadUserData();
        Assert.Equal(21000, UserData.Instance.getUserCoin());
        Assert.Equal(5, UserData.Instance.getUserFuel());
        Assert.Equal(30, UserData.Instance.getUserMissileNum(1));
    }

    [Fact]
    public void PaidMapUnlocksOpenTheirMapsAndGrantAchievementFive()
    {
        UserData user = Buy(13);
        // isUserLevelLocked returns 0 for open and 1 for locked. Item 13 opens map 3 only, and
        // item 10 is still needed for map 4.
        Assert.Equal(0, user.isUserLevelLocked(3));
        Assert.Equal(1, user.isUserLevelLocked(4));
        Assert.True(user.isUserAchievementUnlocked(5));
        Assert.Contains("ReportProgress YOUR_ACHIEVEMENT_ID_5 100", GooglePlayGames.PlayGamesPlatform.Calls);

        Buy(10);
        Assert.Equal(0, user.isUserLevelLocked(4));
    }

    [Fact]
    public void PaidFightersAreOwnedUnlockedAndSelected()
    {
        UserData user = Buy(22);
        Assert.False(user.isUserPlaneLocked(2));
        Assert.True(user.isPlaneUnLocked(2));
        Assert.Equal(2, user.getSelectedPlaneId());

        // Item 20 unlocks all four planes, and the coin total stays at the 16000 start.
        Buy(20);
        Assert.All(new[] { 1, 2, 3, 4 }, id => Assert.True(user.isPlaneUnLocked(id) && !user.isUserPlaneLocked(id)));
        Assert.Equal(16000, user.getUserCoin());
    }

    [Fact]
    public void SpecialOfferGivesTheFighterNotOwnedAndCoinsOnlyOnce()
    {
        // Item 12 is bought twice after all three fighters. The expected 31000 is 15000 over the
        // start, and the item stays recorded under its id.
        UserData user = Buy(21, 22, 23, 12, 12);

        Assert.False(user.isUserPlaneLocked(4));
        Assert.Equal(31000, user.getUserCoin());
        Assert.NotNull(user.getUserItemInfoByItemId(12));
    }

    [Fact]
    public void UnpaidPurchaseCreditsNothingAndRequestsAnInterstitial()
    {
        // With the market not paying, each purchase still names its product and requests one
        // interstitial, hence the +2 for two buys.
        SoomlaStore.MarketPays = false;
        int ads = AdManager.InterstitialRequests;

        UserData user = Buy(3, 21);

        Assert.Equal("com.example.airstrike.fighter1", SoomlaStore.LastProductId);
        Assert.Equal(16000, user.getUserCoin());
        Assert.True(user.isUserPlaneLocked(1));
        Assert.Equal(ads + 2, AdManager.InterstitialRequests);
    }

    [Fact]
    public void StoreServiceStartStopAndRestoreRaiseTheirEvents()
    {
        int started = 0, stopped = 0;
        bool? restored = null;
        Action on_start = () => started++, on_stop = () => stopped++;
        Action<bool> on_restore = ok => restored = ok;
        StoreEvents.OnIabServiceStarted += on_start;
        StoreEvents.OnIabServiceStopped += on_stop;
        StoreEvents.OnRestoreTransactionsFinished += on_restore;

        IAPManager.Instance.StoreOpening();
        IAPManager.Instance.StoreClosing();
        IAPManager.Instance.RestoreTransactions();

        // The handlers come off before the assert, so a failing check cannot leave them on the
        // static events for later tests.
        StoreEvents.OnIabServiceStarted -= on_start;
        StoreEvents.OnIabServiceStopped -= on_stop;
        StoreEvents.OnRestoreTransactionsFinished -= on_restore;
        Assert.Equal((1, 1, true), (started, stopped, restored));
    }
}
