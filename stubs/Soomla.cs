// Plain stand-in for the Soomla store SDK (Soomla.Store): the catalog types that ShopAssets builds, and
// the store calls that ShopManager makes. No market is reached: a market purchase answers unpaid, unless
// a test's own call sets paidForTest, when the purchase completes and OnMarketPurchase is raised.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store {
	public interface IStoreAssets {
		int GetVersion ();
		VirtualCurrency[] GetCurrencies ();
		VirtualGood[] GetGoods ();
		VirtualCurrencyPack[] GetCurrencyPacks ();
		VirtualCategory[] GetCategories ();
	}

	public abstract class VirtualItem {
		public string Name, ItemId;

		/// <summary>
		/// The description is dropped in this stub, whereas Soomla keeps it as Description.
		/// </summary>
		protected VirtualItem (string name, string description, string itemId) {
			Name = name;
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency (string name, string description, string itemId) : base (name, description, itemId) {
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem {
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem (string name, string description, string itemId, PurchaseType purchaseType) : base (name, description, itemId) {
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem {
		public int CurrencyAmount;

		/// <summary>
		/// currencyItemId is ignored here, while Soomla stores it as CurrencyItemId.
		/// </summary>
		public VirtualCurrencyPack (string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base (name, description, itemId, purchaseType) {
			CurrencyAmount = currencyAmount;
		}
	}

	public class VirtualGood {
	}

	public class VirtualCategory {
	}

	public abstract class PurchaseType {
	}

	public class PurchaseWithMarket : PurchaseType {
		public string ProductId;
		public double Price;

		public PurchaseWithMarket (string productId, double price) {
			ProductId = productId;
			Price = price;
		}
	}

	public static class StoreEvents {
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
	}

	public static class SoomlaStore {
		internal static IStoreAssets assets;
		public static bool paidForTest;

		public static void Initialize (IStoreAssets storeAssets) => assets = storeAssets;
	}

	public static class StoreInventory {
		public static void BuyItem (string itemId) {
			// Only currency packs are looked up, so buying any other kind of item does nothing in
			// this stub.
			PurchasableVirtualItem item = SoomlaStore.assets?.GetCurrencyPacks ().FirstOrDefault (p => p.ItemId == itemId);
			if (item?.PurchaseType is PurchaseWithMarket market) {
				Console.WriteLine ("billing: " + market.ProductId + " for " + market.Price + " " + (SoomlaStore.paidForTest ? "paid" : "not paid"));
				if (SoomlaStore.paidForTest) StoreEvents.OnMarketPurchase (item, string.Empty, new Dictionary<string, string> ());
			}
		}
	}
}
