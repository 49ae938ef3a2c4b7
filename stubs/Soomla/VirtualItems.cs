// Stand-in for the Soomla store's catalogue items: plain data holders, no balances or storage.
using System.Collections.Generic;

namespace Soomla.Store
{
    public abstract class VirtualItem
    {
        public string Name { get; }
        public string Description { get; }
        public string ItemId { get; }

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType { get; }

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount { get; }
        public string CurrencyItemId { get; }

        public VirtualCurrencyPack(string name, string description, string itemId, int amount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = amount;
            CurrencyItemId = currencyItemId;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    // The game only names these two in event handlers; they take the same form as the other goods.
    public class EquippableVG : LifetimeVG
    {
        /// <summary>
        /// This stub takes no equipping model. Soomla's EquippableVG constructor also takes one,
        /// which sets how equipping one good affects the others.
        /// </summary>
        public EquippableVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class UpgradeVG : LifetimeVG
    {
        /// <summary>
        /// This stub holds no link to the upgraded good or to the previous and next upgrade levels.
        /// Soomla's UpgradeVG constructor takes those item ids.
        /// </summary>
        public UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCategory
    {
        public string Name { get; }
        public List<string> GoodItemIds { get; }

        public VirtualCategory(string name, List<string> goodItemIds)
        {
            Name = name;
            GoodItemIds = goodItemIds;
        }
    }
}
