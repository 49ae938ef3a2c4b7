/*
 * Reacts to events from the Soomla store, mainly by granting goods when a market purchase
 * completes. The constructor subscribes each handler to the static StoreEvents, and
 * IAPManager.Start creates one instance only while its static field is null. onMarketPurchase
 * reads the bought item's id as an item price id and looks it up in IAPConfig. It adds coins,
 * applies the reward for that id, saves user data and sends "Refresh" to the static obj that
 * IAPManager.Purchase set before buying. Most other handlers only log.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Soomla;
using Soomla.Store;

public class IAPEventHandler
{
	/// <summary>
	/// Receives a "Refresh" message after a granted purchase; it is static, so the latest Purchase
	/// call decides the receiver, and when it is null no message is sent.
	/// </summary>
	public static GameObject obj;

	/// <summary>
	/// Subscriptions use += on static events, so every extra instance makes each event run its
	/// handler once more.
	/// </summary>
	public IAPEventHandler()
    {
        StoreEvents.OnMarketPurchase += onMarketPurchase;
        StoreEvents.OnMarketRefund += onMarketRefund;
        StoreEvents.OnItemPurchased += onItemPurchased;
        StoreEvents.OnGoodEquipped += onGoodEquipped;
        StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
        StoreEvents.OnGoodUpgrade += onGoodUpgrade;
        StoreEvents.OnBillingSupported += onBillingSupported;
        StoreEvents.OnBillingNotSupported += onBillingNotSupported;
        StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
        StoreEvents.OnMarketPurchaseDeferred += onMarketPurchaseDeferred;
        StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
        StoreEvents.OnVerificationStarted += onVerificationStarted;
        StoreEvents.OnIabServiceStarted += onIabServiceStarted;
        StoreEvents.OnIabServiceStopped += onIabServiceStopped;
    }

	/// <summary>
	/// The item id must be a decimal integer string, because Int32.Parse throws on anything else
	/// and nothing below runs; an id with no IAPConfig entry grants and saves nothing and only
	/// reaches the final log line.
	/// </summary>
	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload,
                System.Collections.Generic.Dictionary<string, string> extra)
    {
        int item_price_id = Int32.Parse(pvi.ItemId);
        IAPInfo item = IAPConfig.Instance.GetIAPByItemPriceId(item_price_id);
        if (item != null)
        {
            // Coins from the config are added for any "Coin" item, on top of whatever the switch
            // below grants.
            if (item.gold_unit.Equals("Coin"))
            {
                UserData.Instance.AddCoin(item.gold);
            }
            switch (item_price_id) 
            {
                case GameConfig.fill_up_itemprice_id:
                {
                    UserData.Instance.fillUpTankMax();
                    break;
                }
                case GameConfig.cash_15000_and_random_fighter_itemprice_id:
                {
                    // One-time bundle: the user's item record for this price id is the guard, so a
                    // second purchase grants nothing and only logs.
                    if (UserData.Instance.getUserItemInfoByItemId(item_price_id) == null)
                    {
                        // Gathers the configured planes the user does not own yet.
                        List<PlaneInfo> planes = new List<PlaneInfo>();
                        Hashtable all_planes = PlaneConfig.Instance.GetPlanes();
                        foreach (DictionaryEntry entry in all_planes)
                        {
                            PlaneInfo plane = (PlaneInfo)entry.Value;
                            if (UserData.Instance.getUserPlane(plane.id) == null)
                            {
                                planes.Add(plane);
                            }
                        }
                        if (planes.Count > 0)
                        {
                            // After the shuffle, the first entry is a random unowned plane; if
                            // every plane is already owned, only the 15000 coins and the item
                            // record are granted.
                            FXUtils.Shuffle(planes);
                            UserData.Instance.addUserPlane(planes[0].id);
                        }
                        UserData.Instance.AddCoin(15000);
                        // Recording the item is what makes the ownership check above fail on later
                        // purchases.
                        UserData.Instance.AddItem(item_price_id, 1);
                    }
                    else
                    {
                        Debug.Log("Already owned itemprice_id:" + item_price_id);
                    }
                    break;
                }
                case GameConfig.unlock_all_maps_itemprice_id:
                {
                    Hashtable all_levels = LevelConfig.Instance.GetLevels();
                    foreach (DictionaryEntry entry in all_levels)
                    {
                        LevelInfo level = (LevelInfo)entry.Value;
                        // Only levels whose config flag locked equals 1 are unlocked; other levels
                        // are left as they are.
                        if (level.locked == 1)
                        {
                            UserData.Instance.unlockUserLevel(level.id);
                            int level_id = level.id;
                            if(level_id == 3 || level_id == 4)
                            {
                                // The check keeps achievement 5 from being unlocked and reported
                                // twice, e.g. when levels 3 and 4 are both locked it is granted on
                                // whichever comes first and skipped on the other.
                                if (!UserData.Instance.isUserAchievementUnlocked(5))
                                {
                                    UserData.Instance.unlockUserAchievement(5);
                                    SocialManager.Instance.UnlockAchievement(5);
                                    GameData.Instance.WriteUserData();
                                }
                            }
                        }
                    }
                    break;
                }
                case GameConfig.unlock_map_3:
                {
                    // Same level-and-achievement handling as the unlock-all case, for level 3
                    // only; the next case does the same for level 4.
                    UserData.Instance.unlockUserLevel(3);
                    if (!UserData.Instance.isUserAchievementUnlocked(5))
                    {
                        UserData.Instance.unlockUserAchievement(5);
                        SocialManager.Instance.UnlockAchievement(5);
                        GameData.Instance.WriteUserData();
                    }
                    break;
                }
                case GameConfig.unlock_map_4:
                {
                    UserData.Instance.unlockUserLevel(4);
                    if (!UserData.Instance.isUserAchievementUnlocked(5))
                    {
                        UserData.Instance.unlockUserAchievement(5);
                        SocialManager.Instance.UnlockAchievement(5);
                        GameData.Instance.WriteUserData();
                    }
                    break;
                }
                case GameConfig.unlock_all_fighters_itemprice_id:
                {
                    // Adds every plane the user lacks, then unlocks every configured plane,
                    // whether it was owned or just added.
                    Hashtable all_planes = PlaneConfig.Instance.GetPlanes();
                    foreach (DictionaryEntry entry in all_planes)
                    {
                        PlaneInfo plane = (PlaneInfo)entry.Value;
                        if (UserData.Instance.getUserPlane(plane.id) == null)
                        {
                            UserData.Instance.addUserPlane(plane.id);
                        }
                        UserData.Instance.unlockPlane(plane.id);
                    }
                    break;
                }
                case GameConfig.unlock_fighter_1_itemprice_id:
                case GameConfig.unlock_fighter_2_itemprice_id:
                case GameConfig.unlock_fighter_3_itemprice_id:
                case GameConfig.unlock_fighter_4_itemprice_id:
                {
                    // The price id maps to a plane through PlanePriceConfig; when there is no
                    // mapping, nothing is granted.
                    PlanePrice pp = PlanePriceConfig.Instance.getPlanePriceByItemPriceId(item_price_id);
                    if (pp != null)
                    {
                        if (UserData.Instance.getUserPlane(pp.plane_id) == null)
                        {
                            UserData.Instance.addUserPlane(pp.plane_id);
                        }
                        UserData.Instance.unlockPlane(pp.plane_id);
                    }
                    break;
                }
                case GameConfig.buy_missile_1_itemprice_id:
                case GameConfig.buy_missile_2_itemprice_id:
                case GameConfig.buy_missile_3_itemprice_id:
                case GameConfig.buy_missile_4_itemprice_id:
                {
                    MissileInfo missile = MissileConfig.Instance.getMissileInfoByItemPriceId(item_price_id);
                    if (missile != null)
                    {
                        // The number of missiles given is the num field of the missile's price in
                        // the "Money" unit.
                        Price price = MissileConfig.Instance.GetMissilePriceByUnit(missile.id, "Money");
                        UserData.Instance.addUserMissile(missile.id, price.num);
                    }
                    break;
                }
                default:
                {
                    // Unknown price ids still keep any coins from above, and the save and refresh
                    // below still run.
                    Debug.Log("IAPEventHandler itemprice_id:" + item_price_id + " not processed");
                    break;
                }
            }
            // Saved once for every item found in config, whichever branch ran, so the achievement
            // branches write twice.
            GameData.Instance.WriteUserData();
            if (obj != null)
            {
                // DontRequireReceiver keeps SendMessage from raising an error when nothing on obj
                // has a Refresh method.
                obj.SendMessage("Refresh", SendMessageOptions.DontRequireReceiver);
            }
        }
        // Logged for every purchase, whether or not the item was found in config.
        Debug.Log("onMarketPurchase:" + pvi.Description + "|" + pvi.ItemId + "|" + pvi.Name + "|" + pvi.PurchaseType);
    }
    public void onMarketRefund(PurchasableVirtualItem pvi)
    {
        Debug.Log("onMarketRefund");
    }

    public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
    {
        Debug.Log("onItemPurchased");
    }

    public void onGoodEquipped(EquippableVG good)
    {
        Debug.Log("onGoodEquipped");
    }

    public void onGoodUnequipped(EquippableVG good)
    {
        Debug.Log("onGoodUnequipped");
    }

    public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade)
    {
        Debug.Log("onGoodUpgrade");
    }

    public void onBillingSupported()
    {
        Debug.Log("onBillingSupported");
    }

    public void onBillingNotSupported()
    {
        Debug.Log("onBillingNotSupported");
    }
    public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
        Debug.Log("onMarketPurchaseStarted:" + pvi.Description + "|" + pvi.ItemId + "|" + pvi.Name + "|" + pvi.PurchaseType);
    }
    public void onItemPurchaseStarted(PurchasableVirtualItem pvi)
    {
        Debug.Log("onItemPurchaseStarted:" + pvi.Description + "|" + pvi.ItemId + "|" + pvi.Name + "|" + pvi.PurchaseType);
    }

    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        // A cancelled purchase requests an interstitial ad before it is logged.
        AdManager.Instance.CreateAndRequestInterstitial();
        Debug.Log("onMarketPurchaseCancelled:" + pvi.Description + "|" + pvi.ItemId + "|" + pvi.Name + "|" + pvi.PurchaseType);
    }
    public void onMarketPurchaseDeferred(PurchasableVirtualItem pvi, string payload)
    {
        Debug.Log("onMarketPurchaseDeferred:" + pvi.Description + "|" + pvi.ItemId + "|" + pvi.Name + "|" + pvi.PurchaseType);
    }
    /// <summary>
    /// Goes through Soomla's logger rather than Debug.Log, tagged onUnexpectedErrorInStore, with
    /// the numeric code appended.
    /// </summary>
    public void onUnexpectedStoreError(int errorCode)
    {
        SoomlaUtils.LogError("onUnexpectedErrorInStore", "error with code: " + errorCode);
    }
    public void onMarketItemsRefreshStarted()
    {
        Debug.Log("onMarketItemsRefreshStarted:");
    }
    public void onMarketItemsRefreshFinished(List<MarketItem> marketitems)
    {
        Debug.Log("onMarketItemsRefreshFinished:");
    }
    public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
    {
        Debug.Log("onCurrencyBalanceChanged");
    }
    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
        Debug.Log("onGoodBalanceChanged");
    }
    public void onRestoreTransactionsStarted()
    {
        Debug.Log("onRestoreTransactionsStarted");
    }
    public void onRestoreTransactionsFinished(bool success)
    {
        // The success flag is only logged; no purchases are re-granted here.
        Debug.Log("onRestoreTransactionsFinished:" + success);
    }
    public void onVerificationStarted(PurchasableVirtualItem pvi)
    {
        Debug.Log("onVerificationStarted:" + pvi.Description + "|" + pvi.ItemId + "|" + pvi.Name + "|" + pvi.PurchaseType);
    }
    public void onSoomlaStoreInitialized()
    {
        Debug.Log("onSoomlaStoreInitialized");
    }
    public void onIabServiceStarted()
    {
        Debug.Log("onIabServiceStarted");
    }
    public void onIabServiceStopped()
    {
        Debug.Log("onIabServiceStopped");
    }
}
