// Stand-in for Soomla Store, the in-app billing plug-in. A billing stand-in answers unpaid: buying
// buys nothing, every balance stays 0, and restoring finds nothing. Only a test's own call of
// StoreEvents.OnItemPurchased makes a purchase.
using System;

namespace Soomla.Store {
	public interface IStoreAssets {
	}

	public class PurchasableVirtualItem {
		public string ItemId;
	}

	public static class StoreEvents {
		public static Action OnSoomlaStoreInitialized;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
	}

	public static class SoomlaStore {
		public static bool Initialized { get; private set; }
		static bool restored;

		public static void Initialize (IStoreAssets storeAssets) {
			Initialized = true;
			StoreEvents.OnSoomlaStoreInitialized?.Invoke ();
		}

		public static void RestoreTransactions () {
			restored = true;
		}

		public static bool TransactionsAlreadyRestored () {
			return restored;
		}
	}

	public static class StoreInventory {
		public static int GetItemBalance (string itemId) {
			return 0;
		}

		public static void BuyItem (string itemId) {
			Console.WriteLine ("Store: " + itemId + " is not paid for, nothing is bought");
		}
	}
}
