// Stand-in for the Soomla store's events: the ones the game subscribes to. Only SoomlaStore
// raises them (through the Raise helpers below); raising one nobody listens to does nothing.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem> OnMarketRefund;
        /// <summary>
        /// No Raise helper exists for this event or for the equip, upgrade, balance, refund,
        /// deferral, billing, error or verification events, so in this stub they never fire. In
        /// Soomla, the store raises them as purchases and balance changes happen.
        /// </summary>
        public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static event Action<EquippableVG> OnGoodEquipped;
        public static event Action<EquippableVG> OnGoodUnEquipped;
        public static event Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
        public static event Action OnBillingSupported;
        public static event Action OnBillingNotSupported;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static event Action<PurchasableVirtualItem, string> OnMarketPurchaseDeferred;
        public static event Action OnRestoreTransactionsStarted;
        public static event Action<bool> OnRestoreTransactionsFinished;
        public static event Action OnSoomlaStoreInitialized;
        public static event Action<int> OnUnexpectedStoreError;
        public static event Action<PurchasableVirtualItem> OnVerificationStarted;
        public static event Action OnIabServiceStarted;
        public static event Action OnIabServiceStopped;

        internal static void RaiseSoomlaStoreInitialized() => OnSoomlaStoreInitialized?.Invoke();
        internal static void RaiseIabServiceStarted() => OnIabServiceStarted?.Invoke();
        internal static void RaiseIabServiceStopped() => OnIabServiceStopped?.Invoke();
        internal static void RaiseRestoreTransactionsStarted() => OnRestoreTransactionsStarted?.Invoke();
        internal static void RaiseRestoreTransactionsFinished(bool success) => OnRestoreTransactionsFinished?.Invoke(success);
        internal static void RaiseMarketPurchaseStarted(PurchasableVirtualItem item) => OnMarketPurchaseStarted?.Invoke(item);
        internal static void RaiseMarketPurchaseCancelled(PurchasableVirtualItem item) => OnMarketPurchaseCancelled?.Invoke(item);
        internal static void RaiseMarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extras) =>
            OnMarketPurchase?.Invoke(item, payload, extras);
    }
}
