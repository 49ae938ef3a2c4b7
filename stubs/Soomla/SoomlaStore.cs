// Stand-in for the Soomla store (in-app billing through the app market). There is no market
// here: it keeps the catalogue it is given and answers every purchase as not paid, unless a test
// turns MarketPays on.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        // Only tests set this. While it is on, the market answers a purchase as paid; off by
        // default, and no setting, environment variable or start-up code turns it on.
        public static bool MarketPays;

        // What the store was asked, for tests: the catalogue it holds and the last product id
        // asked for (kept even when no item matches it).
        public static IStoreAssets Assets { get; private set; }
        public static string LastProductId { get; private set; }

        public static void Initialize(IStoreAssets assets)
        {
            Assets = assets;
            StoreEvents.RaiseSoomlaStoreInitialized();
        }

        public static void StartIabServiceInBg() => StoreEvents.RaiseIabServiceStarted();

        public static void StopIabServiceInBg() => StoreEvents.RaiseIabServiceStopped();

        public static void RestoreTransactions()
        {
            StoreEvents.RaiseRestoreTransactionsStarted();
            StoreEvents.RaiseRestoreTransactionsFinished(true);
        }

        public static void BuyMarketItem(string productId, string payload)
        {
            LastProductId = productId;
            PurchasableVirtualItem item = FindByProductId(productId);
            StoreEvents.RaiseMarketPurchaseStarted(item);
            if (MarketPays)
                StoreEvents.RaiseMarketPurchase(item, payload, new Dictionary<string, string>());
            else
                StoreEvents.RaiseMarketPurchaseCancelled(item);
        }

        // The catalogue's good or currency pack sold on the market under productId.
        private static PurchasableVirtualItem FindByProductId(string productId)
        {
            if (Assets == null)
                throw new InvalidOperationException("SoomlaStore is not initialized");
            var items = new List<PurchasableVirtualItem>(Assets.GetGoods());
            items.AddRange(Assets.GetCurrencyPacks());
            foreach (PurchasableVirtualItem item in items)
                if (item.PurchaseType is PurchaseWithMarket market && market.MarketItem.ProductId == productId)
                    return item;
            throw new InvalidOperationException("No market item with product id " + productId);
        }
    }
}
