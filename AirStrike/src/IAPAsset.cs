using Soomla.Store;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using AirStrike;

/// <summary>
/// Builds the shop catalogue from IAPConfig entries each time it is created.
/// </summary>
public class IAPAsset : IStoreAssets {
	public const string GOLD_CURRENCY_ITEM_ID = "currency_gold";
	public const string GOLD_ITEM_ID = "golds";
	public const string NO_ADS_LIFETIME_PRODUCT_ID = "no_ads";

	public List<VirtualCurrencyPack> vcp_list ;
	public List<VirtualGood> vg_list;
	public List<VirtualGood> ltvg_list;

	public IAPAsset(){
		vcp_list = new List<VirtualCurrencyPack>();
		vg_list = new List<VirtualGood>();
		// Entries with consumable flag 1 each become a gold pack and a single-use good, both using
		// the entry's price id as item id.
		Hashtable cp_data = IAPConfig.Instance.GetIAPByConsumable(1);

		foreach(DictionaryEntry entry in cp_data){
			IAPInfo info = (IAPInfo) entry.Value;
			// Packs credit info.gold of the currency id, which must stay equal to the item id of
			// GOLD_CURRENCY.
			vcp_list.Add(new VirtualCurrencyPack(info.name,info.desc,info.itemprice_id.ToString(), info.gold, GOLD_CURRENCY_ITEM_ID, new PurchaseWithMarket(info.product_id,info.usd)));
			vg_list.Add(new SingleUseVG(info.name,info.desc,info.itemprice_id.ToString(), new PurchaseWithMarket(info.product_id,info.usd)));
		}

		ltvg_list = new List<VirtualGood>();
		// Entries with consumable flag 0 become lifetime goods.
		Hashtable ltvg_data = IAPConfig.Instance.GetIAPByConsumable(0);
		
		foreach(DictionaryEntry entry in ltvg_data){
			IAPInfo info = (IAPInfo) entry.Value;
			ltvg_list.Add(new LifetimeVG(info.name,info.desc,info.itemprice_id.ToString(), new PurchaseWithMarket(info.product_id,info.usd)));
		}
	}


	/** Static Data **/
	
	/// Currency
	public static VirtualCurrency GOLD_CURRENCY = new VirtualCurrency(
		"Golds", 																			// name
		"golds", 		// description
		"currency_gold"																		// item id
		);
	
	
	
	/// Category
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
		"General", new List<string>(new string[]{GOLD_ITEM_ID})
	);
	
	
	/// Purchasable
	public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
		"No Ads", 															// name
		"No More Ads!", 													// description
		"no_ads", 															// item id
		new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID,  1.99));		// the way this virtual good is purchased


	
	/// <summary>
	/// Retrieves the version of the economy.
	/// </summary>
	public int GetVersion() { 
		// Soomla uses this number to tell catalogue versions apart, so change it when the
		// catalogue changes.
		return -4;
	}

	/// <summary>
	/// Retrieves the currencies defined in the game economy.
	/// </summary>
	/// <returns>
	/// The virtual currencies.
	/// </returns>
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{GOLD_CURRENCY};
	}
	
	/// <summary>
	/// Retrieves the virtual goods defined in the game economy.
	/// </summary>
	/// <returns>
	/// The virtual goods.
	/// </returns>
	public VirtualGood[] GetGoods() {
		return vg_list.Concat(ltvg_list).ToArray();
	}
	
	/// <summary>
	/// Retrieves the virtual currency packs defined in the game economy.
	/// </summary>
	/// <returns>
	/// The virtual currency packs.
	/// </returns>
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return vcp_list.ToArray();
	}
	
	/// <summary>
	/// Retrieves the virtual categories defined in the game economy.
	/// </summary>
	/// <returns>
	/// The virtual goods categories.
	/// </returns>
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{GENERAL_CATEGORY};
	}
}
