/*
 * Singleton entry point to the Soomla store. Start creates the shared event handler once and
 * initializes the store, and Purchase starts a market purchase for a configured item. Exceptions
 * in both are only logged.
 */
using System;
using UnityEngine;
using Soomla;
using Soomla.Store;

public class IAPManager
{
    public static IAPManager Instance = new IAPManager();
	public static IAPEventHandler iap_event_handler;

	public void Start () {
        try
        {
            if (iap_event_handler == null) iap_event_handler = new IAPEventHandler();
            SoomlaStore.Initialize(new IAPAsset());
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    public void Update()
    {
    }
    public void StoreOpening()
    {
        SoomlaStore.StartIabServiceInBg ();
    }
    public void StoreClosing()
    {
        SoomlaStore.StopIabServiceInBg ();
    }

    /// <param name="itemprice_id">should from IAPConfig</param>
    public void Purchase(int itemprice_id, GameObject obj)
    {
        // Set before buying so the purchase handler knows which object to refresh.
        IAPEventHandler.obj = obj;
        try
        {
            IAPInfo item = IAPConfig.Instance.GetIAPByItemPriceId(itemprice_id);
            SoomlaStore.BuyMarketItem(item.product_id, String.Empty);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    public void RestoreTransactions()
    {
        SoomlaStore.RestoreTransactions();
    }
}
