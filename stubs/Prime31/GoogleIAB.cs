// Stand-in for Prime31's Google Play billing (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): answers "unpaid" — a purchase fails as user-cancelled unless a test approved it.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId, title, description, price, priceCurrencyCode;
		public long priceAmountMicros;
	}

	public class GooglePurchase
	{
		public string orderId, productId, developerPayload, purchaseToken, originalJson, signature;
		public long purchaseTime;
	}

	public static class GoogleIAB
	{
		/// <summary>Google's response code for a purchase the user cancelled.</summary>
		public const int BillingResponseUserCanceled = 1;

		static readonly Dictionary<string, GoogleSkuInfo> storeProducts = new Dictionary<string, GoogleSkuInfo>();
		static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();
		static readonly HashSet<string> approved = new HashSet<string>();
		static int orderNumber;

		public static bool initialized { get; private set; }

		/// <summary>Test hook: lists a product in the store (what queryInventory reports). Lists nothing by itself.</summary>
		public static void TestSetStoreProduct(GoogleSkuInfo sku) { storeProducts[sku.productId] = sku; }

		/// <summary>Test hook: the next purchase of sku is paid. Without it every purchase is cancelled.</summary>
		public static void TestApprovePurchase(string sku) { approved.Add(sku); }

		/// <summary>Test hook: forgets the store's products, approvals and owned purchases.</summary>
		public static void TestReset()
		{
			storeProducts.Clear();
			owned.Clear();
			approved.Clear();
			initialized = false;
		}

		public static void init(string publicKey)
		{
			initialized = true;
			P31Dispatcher.When(null, () => GoogleIABManager.Raise(GoogleIABManager.billingSupportedEvent));
		}

		/// <summary>Reports the listed products among skus and the purchases owned and not yet consumed.</summary>
		public static void queryInventory(string[] skus)
		{
			if (!initialized)
			{
				P31Dispatcher.When(null, () => GoogleIABManager.Raise(GoogleIABManager.queryInventoryFailedEvent, "billing is not set up"));
				return;
			}
			List<GooglePurchase> purchases = new List<GooglePurchase>(owned.Values);
			List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
			foreach (string sku in skus ?? new string[0])
			{
				GoogleSkuInfo info;
				if (storeProducts.TryGetValue(sku, out info)) infos.Add(info);
			}
			P31Dispatcher.When(null, () => GoogleIABManager.Raise(GoogleIABManager.queryInventorySucceededEvent, purchases, infos));
		}

		/// <summary>Buys sku only when a test approved it; otherwise the purchase fails as cancelled by the user.</summary>
		public static void purchaseProduct(string sku, string developerPayload)
		{
			if (!initialized || !approved.Remove(sku) || owned.ContainsKey(sku))
			{
				string error = !initialized ? "billing is not set up" : owned.ContainsKey(sku) ? "item already owned" : "user cancelled";
				P31Dispatcher.When(null, () => GoogleIABManager.Raise(GoogleIABManager.purchaseFailedEvent, error, BillingResponseUserCanceled));
				return;
			}
			GooglePurchase p = new GooglePurchase
			{
				productId = sku, developerPayload = developerPayload, orderId = "TEST." + (++orderNumber),
				purchaseToken = Guid.NewGuid().ToString("N"), purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
			};
			p.originalJson = "{\"orderId\":\"" + p.orderId + "\",\"productId\":\"" + sku + "\",\"purchaseToken\":\"" + p.purchaseToken + "\",\"developerPayload\":\"" + developerPayload + "\"}";
			p.signature = "";
			owned[sku] = p;
			P31Dispatcher.When(null, () => GoogleIABManager.Raise(GoogleIABManager.purchaseSucceededEvent, p));
		}

		/// <summary>Uses up an owned purchase so it can be bought again.</summary>
		public static void consumeProduct(string sku)
		{
			GooglePurchase p;
			if (sku != null && owned.TryGetValue(sku, out p))
			{
				owned.Remove(sku);
				P31Dispatcher.When(null, () => GoogleIABManager.Raise(GoogleIABManager.consumePurchaseSucceededEvent, p));
			}
			else
			{
				P31Dispatcher.When(null, () => GoogleIABManager.Raise(GoogleIABManager.consumePurchaseFailedEvent, "item not owned: " + sku));
			}
		}
	}

	/// <summary>The events through which the billing kit reports, raised on the engine's frame.</summary>
	public static class GoogleIABManager
	{
		public static Action billingSupportedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent;
		public static Action<string, int> purchaseFailedEvent;
		public static Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;

		internal static void Raise(Action e) { if (e != null) e(); }
		internal static void Raise<T>(Action<T> e, T a) { if (e != null) e(a); }
		internal static void Raise<T, U>(Action<T, U> e, T a, U b) { if (e != null) e(a, b); }
	}
}
