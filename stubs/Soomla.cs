// Stand-in for the Soomla store SDK (a billing service that is not rebuilt here). It answers
// unpaid: a purchase starts and is cancelled; only a test's own call completes one.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
	public class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		/// <summary>
		/// The product id and price are dropped in this stub, while Soomla's PurchaseWithMarket
		/// keeps them as the item's market item.
		/// </summary>
		public PurchaseWithMarket(string productId, double price) { }
	}

	public class PurchasableVirtualItem
	{
		public string ItemId;

		/// <summary>
		/// Only the item id is kept here; Soomla's virtual items also keep the name, description
		/// and purchase type.
		/// </summary>
		public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) { ItemId = itemId; }

		public string ID { get { return ItemId; } }
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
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

	public class VirtualCategory
	{
		public VirtualCategory(string name, List<string> goodItemIds) { }
	}

	public class VirtualCurrency { }

	public class VirtualCurrencyPack { }

	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class StoreEvents : MonoBehaviour
	{
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<int> OnUnexpectedStoreError = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
	}

	public static class SoomlaStore
	{
		internal static VirtualGood[] goods = new VirtualGood[0];

		public static void Initialize(IStoreAssets storeAssets)
		{
			goods = storeAssets.GetGoods();
			StoreEvents.OnSoomlaStoreInitialized();
		}

		/// <summary>A test's own call: the market completes the purchase of that good.</summary>
		public static void CompletePurchase(string itemId)
		{
			StoreEvents.OnMarketPurchase(goods.First(g => g.ItemId == itemId), "",
				new Dictionary<string, string> { { "originalJson", "{\"productId\":\"" + itemId + "\"}" }, { "signature", "test" } });
		}
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			VirtualGood good = SoomlaStore.goods.FirstOrDefault(g => g.ItemId == itemId);
			if (good == null)
			{
				StoreEvents.OnUnexpectedStoreError(0);
				return;
			}
			StoreEvents.OnMarketPurchaseStarted(good);
			StoreEvents.OnMarketPurchaseCancelled(good);
		}
	}

	public static class SoomlaUtils
	{
		public static void LogError(string tag, string message) { Debug.Log(tag + ": " + message); }
	}
}
