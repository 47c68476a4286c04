/*
 * Wraps Google Play billing through Prime31's GoogleIAB: Awake subscribes to the GoogleIABManager
 * events and starts billing, and OnDestroy unsubscribes. Each public request stores a one-shot
 * callback in a field, and the matching event handler takes it, clears the field and calls it. One
 * inventory query answers both product-data and restore requests, and a purchase's consume
 * callback waits until the consume started by FinishPendingTransaction reports back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

namespace Purchase
{
	/** 스토어(Google Play) 결제 처리: 상품 정보, 구매, 미소비 구매 복원 */
	public class ProductManager : MonoBehaviour
	{
		/** 스토어에 등록된 앱의 공개키 (서명 검증용) */
		public string publicKey = string.Empty;

		/// <summary>
		/// Remembered from the last product-data request and reused by restore; empty until such a
		/// request is made.
		/// </summary>
		string[] requestedProductIds = new string[0];
		/// <summary>
		/// One pending callback per kind; a second request made before the first is answered
		/// replaces the first's callback.
		/// </summary>
		Action<List<IAPProduct>> productDataCallback;
		Action<List<GooglePurchase>> restoreCallback;
		Action<IAP.PurchaseStatus, GooglePurchase> purchaseCallback;
		Action<IAP.PurchaseStatus, GooglePurchase> consumeCallback;

		void Awake()
		{
			GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
			GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
			GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
			GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
			GoogleIABManager.consumePurchaseSucceededEvent += OnConsumeSucceeded;
			GoogleIABManager.consumePurchaseFailedEvent += OnConsumeFailed;
			// publicKey is read only here, so it must already hold the key when Awake runs.
			GoogleIAB.init(publicKey);
		}

		void OnDestroy()
		{
			GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
			GoogleIABManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
			GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
			GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
			GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumeSucceeded;
			GoogleIABManager.consumePurchaseFailedEvent -= OnConsumeFailed;
		}

		/** 상품 정보 요청 (스토어에 없는 상품은 목록에 들어가지 않는다) */
		public void RequestProductDataAndroid(string[] _productIds, Action<List<IAPProduct>> _callback)
		{
			// A null list becomes empty, so a later restore never queries with null.
			requestedProductIds = _productIds ?? new string[0];
			productDataCallback = _callback;
			GoogleIAB.queryInventory(requestedProductIds);
		}

		/** 결제는 됐지만 소비(서버 검증)가 끝나지 않은 구매 목록 */
		public void RestoreAndroidCompletedTransactions(Action<List<GooglePurchase>> _callback)
		{
			restoreCallback = _callback;
			GoogleIAB.queryInventory(requestedProductIds);
		}

		/** 구매 (결과는 Success / Cancel / Failed). 소비 결과는 FinishPendingTransaction 후 _consumeCallback 으로 */
		public void PurchaseNonConsumable(string _productId, string _developerPayload, Action<IAP.PurchaseStatus, GooglePurchase> _callback, Action<IAP.PurchaseStatus, GooglePurchase> _consumeCallback)
		{
			purchaseCallback = _callback;
			consumeCallback = _consumeCallback;
			GoogleIAB.purchaseProduct(_productId, _developerPayload);
		}

		/** 서버 검증이 끝난 구매를 소비해 다시 살 수 있게 한다 */
		public void FinishPendingTransaction(string _productId)
		{
			// The result reaches the consume callback left by the last PurchaseNonConsumable; if
			// none is waiting, the result is dropped.
			GoogleIAB.consumeProduct(_productId);
		}

		void OnQueryInventorySucceeded(List<GooglePurchase> _purchases, List<GoogleSkuInfo> _skus)
		{
			if (productDataCallback != null)
			{
				List<IAPProduct> products = new List<IAPProduct>();
				foreach (GoogleSkuInfo sku in _skus)
				{
					products.Add(new IAPProduct(sku));
				}
				// The field is cleared before the call, so a callback that starts a new request
				// keeps its new callback.
				Action<List<IAPProduct>> callback = productDataCallback;
				productDataCallback = null;
				callback(products);
			}
			// The same inventory result also answers a pending restore, which receives a copy of
			// the purchase list.
			if (restoreCallback != null)
			{
				Action<List<GooglePurchase>> callback = restoreCallback;
				restoreCallback = null;
				callback(new List<GooglePurchase>(_purchases));
			}
		}

		void OnQueryInventoryFailed(string _error)
		{
			// Both waiting callers still get an answer, an empty list, so neither is left waiting.
			Debug.LogWarning("ProductManager: " + _error);
			if (productDataCallback != null)
			{
				Action<List<IAPProduct>> callback = productDataCallback;
				productDataCallback = null;
				callback(new List<IAPProduct>());
			}
			if (restoreCallback != null)
			{
				Action<List<GooglePurchase>> callback = restoreCallback;
				restoreCallback = null;
				callback(new List<GooglePurchase>());
			}
		}

		void OnPurchaseSucceeded(GooglePurchase _purchase)
		{
			if (purchaseCallback != null)
			{
				Action<IAP.PurchaseStatus, GooglePurchase> callback = purchaseCallback;
				purchaseCallback = null;
				callback(IAP.PurchaseStatus.Success, _purchase);
			}
		}

		void OnPurchaseFailed(string _error, int _response)
		{
			if (purchaseCallback != null)
			{
				Action<IAP.PurchaseStatus, GooglePurchase> callback = purchaseCallback;
				purchaseCallback = null;
				// Only the user-cancel response code gives Cancel; any other code gives Failed,
				// and both pass no purchase.
				callback(_response == GoogleIAB.BillingResponseUserCanceled ? IAP.PurchaseStatus.Cancel : IAP.PurchaseStatus.Failed, null);
			}
		}

		void OnConsumeSucceeded(GooglePurchase _purchase)
		{
			if (consumeCallback != null)
			{
				Action<IAP.PurchaseStatus, GooglePurchase> callback = consumeCallback;
				consumeCallback = null;
				callback(IAP.PurchaseStatus.Success, _purchase);
			}
		}

		/// <summary>
		/// The error text is not passed on; the consume callback just gets Failed and a null
		/// purchase.
		/// </summary>
		void OnConsumeFailed(string _error)
		{
			if (consumeCallback != null)
			{
				Action<IAP.PurchaseStatus, GooglePurchase> callback = consumeCallback;
				consumeCallback = null;
				callback(IAP.PurchaseStatus.Failed, null);
			}
		}
	}
}
