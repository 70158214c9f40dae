// Stand-in for the Soomla store (Soomla.Store; billing: not rebuilt, and it answers unpaid).
// Initialize raises OnSoomlaStoreInitialized; BuyItem buys nothing; a balance is 0 unless a test's
// own call gives the item; RestoreTransactions restores nothing.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public interface IStoreAssets { }

	public class VirtualCurrency { }
	public class VirtualCurrencyPack { }
	public class VirtualCategory { }

	public class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public PurchaseWithMarket(string productId, double price) { }
	}

	public class VirtualGood
	{
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) { ItemId = itemId; }
		public string ItemId { get; private set; }
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public static class StoreEvents
	{
		public static event Action OnSoomlaStoreInitialized;
		internal static void Initialized() { OnSoomlaStoreInitialized?.Invoke(); }
		internal static void Restart() { OnSoomlaStoreInitialized = null; }
	}

	public static class SoomlaStore
	{
		public static int initializations, restores;

		public static void Initialize(IStoreAssets storeAssets)
		{
			initializations++;
			StoreEvents.Initialized();
		}

		public static void RestoreTransactions() { restores++; }
	}

	public static class StoreInventory
	{
		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();
		public static readonly List<string> purchaseRequests = new List<string>();

		internal static void Restart() { balances.Clear(); purchaseRequests.Clear(); }

		/// <summary>Asks the market for the item: unpaid, so no balance changes.</summary>
		public static void BuyItem(string itemId) { purchaseRequests.Add(itemId); }

		/// <summary>Only a test calls this, to stand for an item it owns.</summary>
		public static void GiveItem(string itemId, int amount) { balances[itemId] = GetItemBalance(itemId) + amount; }

		public static int GetItemBalance(string itemId) { return balances.TryGetValue(itemId, out int balance) ? balance : 0; }
	}
}
