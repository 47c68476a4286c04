/*
 * Runs the in-game jewel shop's purchase flow as pages hosted by one manager: age entry and
 * reconfirmation, age error, registration complete, parent-consent confirmation, payment bonus,
 * and two jewel purchase lists. Each nested page class pairs with a serializable data holder that
 * the manager exposes through public fields, and reads it through the shared manager reference.
 * The click handlers pick the next transit mode by checking whether the current scene is the
 * battle scene, then hand it to the scene manager. The birthday typed on the confirm page is
 * formatted into the reconfirm labels, and the complete page then copies those labels, so the
 * pages rely on being visited in that order. The purchase pages ask the store for product data,
 * verify and consume any restored Android purchase, and then fill the scrolling product list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;

public class PurchasePageManager : ManagerPageBase
{
	/// <summary>
	/// Inspector-assigned labels for the age entry page: the birthday input field and three labels
	/// that show the purchase limits for age groups.
	/// </summary>
	[System.Serializable]
	public class DataPageAgeConfirm
	{
		public UILabel inputBirthday;

		public UILabel productLimitAgeLabel;

		public UILabel productLimitPriceLabel;

		public UILabel productLimitCenterLabel;
	}

	public class PageAgeConfirm : PageBase
	{
		/// <summary>
		/// Reads the data holder through the manager reference, so the page always sees whatever
		/// the Inspector assigned to the manager's field.
		/// </summary>
		private DataPageAgeConfirm pageAgeConfirm => ppm.dataPageAgeConfirm;

		public PageAgeConfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			// The shared system collider is switched on while this page is shown and off again in
			// End; the same pair appears on every dialog-style page below.
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			// Runs only on the frame the page turns on, so the labels are refreshed once per
			// opening rather than every frame.
			if (isOnChanged && isOn)
			{
				// The list must hold at least three entries: index 0 fills the age label, 1 the
				// price label and 2 the center label, otherwise indexing throws.
				List<string> productLimitText = mpb.nm.GetProductLimitText();
				pageAgeConfirm.productLimitAgeLabel.text = productLimitText[0];
				pageAgeConfirm.productLimitPriceLabel.text = productLimitText[1];
				pageAgeConfirm.productLimitCenterLabel.text = productLimitText[2];
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Purchase_AgeConfirm == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_AgeConfirm);
		}

		/// <summary>
		/// Stores the new state, clears prevTween, and pushes the state onto every tween of the
		/// page so they all play in or out together; a page with no tweens just records the state.
		/// </summary>
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}

	/// <summary>
	/// Page shown when the entered birthday fails the check in OnClickAgeConfirm; it has no data
	/// holder of its own.
	/// </summary>
	[System.Serializable]
	public class PageAgeError : PageBase
	{
		public PageAgeError(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Purchase_AgeError == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_AgeError);
		}

		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}

	/// <summary>
	/// Labels on the reconfirm page; the year and month labels are written by OnClickAgeConfirm and
	/// later read by the registration complete page.
	/// </summary>
	[System.Serializable]
	public class DataPageAgeReconfirm
	{
		public UILabel labelBirthday;

		public UILabel labelBirthday_Year;

		public UILabel labelBirthday_Month;
	}

	/// <summary>
	/// Page where the user confirms the birthday already formatted into its labels before it is
	/// saved.
	/// </summary>
	public class PageAgeReconfirm : PageBase
	{
		private DataPageAgeReconfirm pageAgeReconfirm => ppm.dataPageAgeReconfirm;

		public PageAgeReconfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Purchase_AgeReconfirm == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_AgeReconfirm);
		}

		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}

	/// <summary>
	/// Labels of the registration complete page: two message lines plus the year and month copied
	/// from the reconfirm page.
	/// </summary>
	[System.Serializable]
	public class DataPageAgeRegistryComplete
	{
		public UILabel completeMessage;

		public UILabel completeMessage_1;

		public UILabel completeMessage_2;

		public UILabel completeMessage_Year;

		public UILabel completeMessage_Month;
	}

	public class PageAgeRegistryComplete : PageBase
	{
		private DataPageAgeRegistryComplete pageAgeRegistryComplete => ppm.dataPageAgeRegistryComplete;

		public PageAgeRegistryComplete(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		/// <summary>
		/// On the frame the page turns on, the two message lines come from the language table and
		/// the year and month text is copied from the reconfirm labels, so those labels must
		/// already be filled by OnClickAgeConfirm.
		/// </summary>
		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				ppm.dataPageAgeRegistryComplete.completeMessage_1.text = ppm.ed.GetLanguageData("system_239");
				ppm.dataPageAgeRegistryComplete.completeMessage_2.text = ppm.ed.GetLanguageData("system_240");
				string text = ppm.dataPageAgeReconfirm.labelBirthday_Year.text;
				string text2 = ppm.dataPageAgeReconfirm.labelBirthday_Month.text;
				ppm.dataPageAgeRegistryComplete.completeMessage_Year.text = text;
				ppm.dataPageAgeRegistryComplete.completeMessage_Month.text = text2;
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Purchase_AgeRegistryComplete == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_AgeRegistryComplete);
		}

		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}

	/// <summary>
	/// The dialog and the list of box entries it shows as the payment bonus.
	/// </summary>
	[System.Serializable]
	public class DataPageJewellPaymentBonus
	{
		public PaymentItemDialog jewellPaymentBonusDialog;

		public List<Net.BoxData> list;
	}

	[System.Serializable]
	public class PageJewellPaymentBonus : PageBase
	{
		private DataPageJewellPaymentBonus pageJewellPaymentBonus => ppm.dataPageJewellPaymentBonus;

		public PageJewellPaymentBonus(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
			// The dialog is filled from the list set by Open, so Open must run before the page
			// starts for the current bonus to appear.
			pageJewellPaymentBonus.jewellPaymentBonusDialog.SetPaymentItemDialog(pageJewellPaymentBonus.list, mpb.ed);
		}

		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				// When the page turns on it calls its own Open again with the stored list, which
				// repeats the transit to the bonus mode.
				ppm.pageJewellPaymentBonus.Open(pageJewellPaymentBonus.list);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Purchase_JewellPaymentBonus == transitMode;
		}

		/// <summary>
		/// Open empties the previous list object in place, points the data holder at the caller's
		/// list, and then transits to the bonus mode.
		/// </summary>
		public void Open(List<Net.BoxData> _list)
		{
			pageJewellPaymentBonus.list.Clear();
			pageJewellPaymentBonus.list = _list;
			mpb.TransitPage(TransitMode.Purchase_JewellPaymentBonus);
		}
	}

	/// <summary>
	/// Inspector references for the shop's purchase page: the scroll view root, the agreement
	/// button and the infinite scroll list that shows the products.
	/// </summary>
	[System.Serializable]
	public class DataPageJewellPurchase
	{
		public Transform InfiniteScroll;

		public GameObject AgreementButton;

		public InfiniteScrollJewellPurchaseList jewellPurchaseList;

		/// <summary>
		/// Asks the product list to refresh its items.
		/// </summary>
		public void UpdateItems()
		{
			jewellPurchaseList.UpdateItems();
		}
	}

	[System.Serializable]
	public class PageJewellPurchase : PageBase
	{
		private DataPageJewellPurchase pageJewellPurchase => ppm.dataPageJewellPurchase;

		public PageJewellPurchase(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// Restores completed Android purchases and reports through the callback: true when nothing
		/// was restored, or when the server answers OK for the first restored purchase and that
		/// product is consumed; false for any other status. Only index 0 of the restored list is
		/// checked. Callers in this file ignore the bool and go on either way.
		/// </summary>
		public void CheckRestore(Action<bool> _callback)
		{
			mpb.pm.productManager.RestoreAndroidCompletedTransactions(delegate(List<Prime31.GooglePurchase> restorePurchaseList)
			{
				if (restorePurchaseList.Count < 1)
				{
					_callback(obj: true);
				}
				else
				{
					mpb.nm.AndroidVerify(restorePurchaseList[0].originalJson, restorePurchaseList[0].signature, delegate(Net.CommonData verifyRes)
					{
						// The listed limit and closed-shop codes and the default branch all give
						// false; they are grouped so the codes can be told apart here later
						// without changing behaviour now.
						switch ((StatusCode)verifyRes.status_code)
						{
						case StatusCode.OK:
							Prime31.GoogleIAB.consumeProduct(restorePurchaseList[0].productId);
							_callback(obj: true);
							break;
						case StatusCode.TransferLimited:
						case StatusCode.ExceedPurchaseLimit:
						case StatusCode.ExceedStoneLimit:
						case StatusCode.ClosedJewelShopItem:
						case StatusCode.ServiceUnavailableShopPurchase:
							_callback(obj: false);
							break;
						default:
							_callback(obj: false);
							break;
						}
					});
				}
			});
		}

		public override void End()
		{
			base.End();
			// Hides the list's scroll bar when the page ends; Update turns it on again on the next
			// opening.
			pageJewellPurchase.jewellPurchaseList.SetActiveScrollBar(false);
		}

		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				// Flags the purchase UI as open on the singleton; the flag is cleared below once
				// the closing tweens finish.
				SingleObject<PurchaseManager>.instance.IsPurchaseOpen = true;
				// Defaults for where dialogs send the user back: the shop top. If the current
				// scene cache has a battle page manager, the battle continue screen is used
				// instead and the scroll view sits higher, for example y 415 instead of 355.
				SceneList scene = SceneList.SceneShop;
				TransitMode mode = TransitMode.Shop_MenuTop;
				pageJewellPurchase.InfiniteScroll.localPosition = new Vector3(0f, 355f);
				ManagerPageBase managerPageBase = mpb.sm.GetNowSceneCache();
				if (managerPageBase.battlePageManager != null)
				{
					scene = SceneList.SceneBattle;
					mode = TransitMode.Battle_ContinueConfirm;
					pageJewellPurchase.InfiniteScroll.localPosition = new Vector3(0f, 415f);
				}
				// No product ids means there is nothing to sell: a maintenance dialog is shown
				// and, once it is closed, the fallback scene is loaded with the fallback mode.
				if (mpb.nm.GetProductIdList().Count < 1)
				{
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance, delegate(Action closeDialog)
					{
						closeDialog();
						mpb.sm.LoadScene(scene, mode);
					});
					return;
				}
				else
				{
					// Opens the connecting indicator; on the restore path it is closed inside the
					// CheckRestore callback just before the list is built from the cached store
					// products.
					cm.ConnectOpen();
					// An empty or missing store product list is reported as no store account,
					// again returning to the fallback scene after the dialog.
					if (mpb.nm.storeProductList == null || mpb.nm.storeProductList.Count < 1)
					{
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoGoogleAccount, delegate(Action closeDialog)
						{
							closeDialog();
							mpb.sm.LoadScene(scene, mode);
						});
						return;
					}
					else
					{
						CheckRestore(delegate
						{
							cm.ConnectClose();
							pageJewellPurchase.jewellPurchaseList.Initialize(mpb.nm.storeProductList);
						});
						// The scroll bar is enabled and the position reset right away, while the
						// restore check may still be waiting on the server; the items only appear
						// once its callback runs.
						pageJewellPurchase.jewellPurchaseList.SetActiveScrollBar(true);
						pageJewellPurchase.jewellPurchaseList.ResetScrollPosition();
					}
				}
			}
			// Acts once the tweens have finished turning off: the list items are reset and the
			// purchase open flag is cleared.
			if (isTweensOnChanged && !isTweensOn())
			{
				pageJewellPurchase.jewellPurchaseList.ResetListItems(true);
				SingleObject<PurchaseManager>.instance.IsPurchaseOpen = false;
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Also answers true for the payment bonus mode, so this page counts as active while
			// the bonus dialog is shown over it.
			return transitMode == TransitMode.Purchase_JewellPurchase || TransitMode.Purchase_JewellPaymentBonus == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_JewellPurchase);
		}

		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}

	/// <summary>
	/// Same layout of references as the shop purchase page, used for the battle variant.
	/// </summary>
	[System.Serializable]
	public class DataPageJewellPurchaseBattle
	{
		public Transform InfiniteScroll;

		public GameObject AgreementButton;

		public InfiniteScrollJewellPurchaseList jewellPurchaseList;
	}

	/// <summary>
	/// Battle variant of the purchase page: unlike the shop page, it requests product data from the
	/// store itself in Start instead of reading a cached list in Update.
	/// </summary>
	[System.Serializable]
	public class PageJewellPurchaseBattle : PageBase
	{
		private DataPageJewellPurchaseBattle pageJewellPurchaseBattle => ppm.dataPageJewellPurchaseBattle;

		public PageJewellPurchaseBattle(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			// Chooses the fallback scene and mode and the scroll offset before base.Start, with
			// the same rule as the shop page: battle scene, battle continue screen and y 415 when
			// the scene cache has a battle page manager, otherwise the shop top and y 355.
			SceneList scene = SceneList.SceneShop;
			TransitMode mode = TransitMode.Shop_MenuTop;
			pageJewellPurchaseBattle.InfiniteScroll.localPosition = new Vector3(0f, 355f);
			ManagerPageBase managerPageBase = mpb.sm.GetNowSceneCache();
			if (managerPageBase.battlePageManager != null)
			{
				scene = SceneList.SceneBattle;
				mode = TransitMode.Battle_ContinueConfirm;
				pageJewellPurchaseBattle.InfiniteScroll.localPosition = new Vector3(0f, 415f);
			}
			base.Start();
			cm.ConnectOpen();
			// The product id list is sent to the store; the callback stores the returned products
			// on the network manager so later code can read them.
			mpb.pm.productManager.RequestProductDataAndroid(mpb.nm.GetProductIdList().ToArray(), delegate(List<Prime31.IAPProduct> productList)
			{
				// A null or empty answer is treated as no store account and leads back to the
				// fallback scene after the dialog.
				if (productList == null || productList.Count < 1)
				{
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoGoogleAccount, delegate(Action closeDialog)
					{
						closeDialog();
						mpb.sm.LoadScene(scene, mode);
					});
				}
				else
				{
					mpb.nm.storeProductList = productList;
					// With products stored, the restore check runs and the list is built from the
					// stored products when it completes.
					CheckRestore(delegate
					{
						cm.ConnectClose();
						pageJewellPurchaseBattle.jewellPurchaseList.Initialize(mpb.nm.storeProductList);
					});
				}
			});
			pageJewellPurchaseBattle.jewellPurchaseList.SetActiveScrollBar(true);
			pageJewellPurchaseBattle.jewellPurchaseList.ResetScrollPosition();
		}

		/// <summary>
		/// Same restore check as the shop purchase page: true when nothing was restored or the
		/// first restored purchase verifies as OK and is consumed, false otherwise.
		/// </summary>
		public void CheckRestore(Action<bool> _callback)
		{
			mpb.pm.productManager.RestoreAndroidCompletedTransactions(delegate(List<Prime31.GooglePurchase> restorePurchaseList)
			{
				if (restorePurchaseList.Count < 1)
				{
					_callback(obj: true);
				}
				else
				{
					mpb.nm.AndroidVerify(restorePurchaseList[0].originalJson, restorePurchaseList[0].signature, delegate(Net.CommonData verifyRes)
					{
						switch ((StatusCode)verifyRes.status_code)
						{
						case StatusCode.OK:
							Prime31.GoogleIAB.consumeProduct(restorePurchaseList[0].productId);
							_callback(obj: true);
							break;
						case StatusCode.TransferLimited:
						case StatusCode.ExceedPurchaseLimit:
						case StatusCode.ExceedStoneLimit:
						case StatusCode.ClosedJewelShopItem:
						case StatusCode.ServiceUnavailableShopPurchase:
							_callback(obj: false);
							break;
						default:
							_callback(obj: false);
							break;
						}
					});
				}
			});
		}

		public override void End()
		{
			base.End();
			pageJewellPurchaseBattle.jewellPurchaseList.SetActiveScrollBar(false);
		}

		public override void Update()
		{
			base.Update();
			// Only toggles the purchase open flag here; the list setup for this page is done in
			// Start.
			if (isOnChanged && isOn)
			{
				SingleObject<PurchaseManager>.instance.IsPurchaseOpen = true;
			}
			if (isTweensOnChanged && !isTweensOn())
			{
				SingleObject<PurchaseManager>.instance.IsPurchaseOpen = false;
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Active in the battle purchase mode and in the payment bonus mode.
			return transitMode == TransitMode.Purchase_JewellPurchaseBattle || TransitMode.Purchase_JewellPaymentBonus == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_JewellPurchaseBattle);
		}

		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}

	/// <summary>
	/// Consent page shown when the saved player age is under 20.
	/// </summary>
	[System.Serializable]
	public class PageParentAgreePaymentConfirm : PageBase
	{
		public PageParentAgreePaymentConfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Purchase_ParentAgreePaymentConfirm == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Purchase_ParentAgreePaymentConfirm);
		}

		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}

	/// <summary>
	/// Inspector-assigned data holders, read by the nested pages through the manager reference.
	/// </summary>
	public PurchasePageManager.DataPageAgeConfirm dataPageAgeConfirm;

	public PurchasePageManager.DataPageAgeReconfirm dataPageAgeReconfirm;

	public PurchasePageManager.DataPageAgeRegistryComplete dataPageAgeRegistryComplete;

	public PurchasePageManager.DataPageJewellPaymentBonus dataPageJewellPaymentBonus;

	public PurchasePageManager.DataPageJewellPurchase dataPageJewellPurchase;

	public PurchasePageManager.DataPageJewellPurchaseBattle dataPageJewellPurchaseBattle;

	/// <summary>
	/// Root transforms passed to each page's constructor in Start.
	/// </summary>
	public Transform rootPageParentAgreePaymentConfirm;

	public Transform rootPageJewellPurchase;

	public Transform rootPageJewellPurchaseBattle;

	public Transform rootPageAgeConfirm;

	public Transform rootPageAgeReconfirm;

	public Transform rootPageAgeError;

	public Transform rootPageAgeRegistryComplete;

	public Transform rootPageJewellPaymentBonus;

	private PurchasePageManager.PageParentAgreePaymentConfirm pageParentAgreePaymentConfirm;

	private PurchasePageManager.PageJewellPurchase pageJewellPurchase;

	private PurchasePageManager.PageJewellPurchaseBattle pageJewellPurchaseBattle;

	private PurchasePageManager.PageAgeConfirm pageAgeConfirm;

	private PurchasePageManager.PageAgeReconfirm pageAgeReconfirm;

	private PurchasePageManager.PageAgeError pageAgeError;

	private PurchasePageManager.PageAgeRegistryComplete pageAgeRegistryComplete;

	private PurchasePageManager.PageJewellPaymentBonus pageJewellPaymentBonus;

	/// <summary>
	/// The birthday text templates; the year and month templates are built from the language table
	/// the first time OnClickAgeConfirm needs them.
	/// </summary>
	private string birthdayBase = string.Empty;

	private string birthdayBase_Year = string.Empty;

	private string birthdayBase_Month = string.Empty;

	/// <summary>
	/// Scratch targets set by each click handler: the next mode on success and the mode used on
	/// failure.
	/// </summary>
	private TransitMode toNext;

	private TransitMode toError;

	/// <summary>
	/// Waits one frame at a time until the scene manager is initialized, then registers every page
	/// before the first TransitPage, so that call sees all of them. Purchase_None leaves the pages
	/// closed, and isReady is set last.
	/// </summary>
	private IEnumerator Start()
	{
		while (!SceneManager.isInitialize)
		{
			yield return null;
		}
		pages.AddPage(pageParentAgreePaymentConfirm = new PageParentAgreePaymentConfirm(this, rootPageParentAgreePaymentConfirm));
		pages.AddPage(pageJewellPurchase = new PageJewellPurchase(this, rootPageJewellPurchase));
		pages.AddPage(pageJewellPurchaseBattle = new PageJewellPurchaseBattle(this, rootPageJewellPurchaseBattle));
		pages.AddPage(pageAgeConfirm = new PageAgeConfirm(this, rootPageAgeConfirm));
		pages.AddPage(pageAgeReconfirm = new PageAgeReconfirm(this, rootPageAgeReconfirm));
		pages.AddPage(pageAgeError = new PageAgeError(this, rootPageAgeError));
		pages.AddPage(pageAgeRegistryComplete = new PageAgeRegistryComplete(this, rootPageAgeRegistryComplete));
		pages.AddPage(pageJewellPaymentBonus = new PageJewellPaymentBonus(this, rootPageJewellPaymentBonus));
		TransitPage(TransitMode.Purchase_None);
		isReady = true;
	}

	/// <summary>
	/// Closes every purchase page by moving to Purchase_None.
	/// </summary>
	public void ClosePurchase()
	{
		TransitPage(TransitMode.Purchase_None);
	}

	public override void Awake()
	{
		base.Awake();
	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Cancelling returns to the battle continue screen when in the battle scene and to the shop
	/// top otherwise; the scene name is compared with the enum name as a string.
	/// </summary>
	public void OnClickCancelOKButton()
	{
		if (sm.nowScene.scene == SceneList.SceneBattle.ToString())
		{
			toNext = TransitMode.Battle_ContinueConfirm;
		}
		else
		{
			toNext = TransitMode.Shop_MenuTop;
		}
		sm.TransitTo(toNext);
	}

	/// <summary>
	/// Back goes to the jewel purchase mode of the current scene, battle or shop.
	/// </summary>
	public override void OnClickBackButton()
	{
		if (sm.nowScene.scene == SceneList.SceneBattle.ToString())
		{
			toNext = TransitMode.Battle_Shop_JewellPurchase;
		}
		else
		{
			toNext = TransitMode.Shop_JewellPurchase;
		}
		sm.TransitTo(toNext);
	}

	public void OnClickStaminaRecovery()
	{
	}

	public void OnClickPvpPointRecovery()
	{
	}

	public void OnClickUnitListExtension()
	{
	}

	public void OnClickMoveToShop()
	{
	}

	/// <summary>
	/// Japanese builds show the agreement text in an in-game dialog that closes itself when
	/// dismissed; other builds open the agreement URL in the system browser.
	/// </summary>
	public void OnClickUserPolicy()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (SystemConfig.isJapanRom)
		{
			cm.AgreementOpen(ed.GetAgreementData(), delegate
			{
				cm.AgreementClose();
			});
		}
		else
		{
			Application.OpenURL(ed.agreementURL);
		}
	}

	public void OnClickAgreementButton()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Shows the agreement confirmation dialog with the text of language key system_589.
		cm.AgreementConfirmOpen(ed.GetLanguageData("system_589"));
	}

	/// <summary>
	/// Consent given: moves on to the jewel purchase mode of the current scene.
	/// </summary>
	public void OnClickParentAgreement()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (sm.nowScene.scene == SceneList.SceneBattle.ToString())
		{
			toNext = TransitMode.Battle_Shop_JewellPurchase;
		}
		else
		{
			toNext = TransitMode.Shop_JewellPurchase;
		}
		sm.TransitTo(toNext);
	}

	/// <summary>
	/// Consent refused: closes the dialog and leaves for the battle continue screen or the shop
	/// top.
	/// </summary>
	public void OnClickParentAgreementNG()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		cm.CloseDialog();
		if (sm.nowScene.scene == SceneList.SceneBattle.ToString())
		{
			toNext = TransitMode.Battle_ContinueConfirm;
		}
		else
		{
			toNext = TransitMode.Shop_MenuTop;
		}
		sm.TransitTo(toNext);
	}

	/// <summary>
	/// Checks the typed birthday and either fills the reconfirm labels and moves on, or goes to the
	/// age error page of the current scene.
	/// </summary>
	public void OnClickAgeConfirm()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (sm.nowScene.scene == SceneList.SceneBattle.ToString())
		{
			toNext = TransitMode.Battle_Shop_AgeReconfirm;
			toError = TransitMode.Battle_Shop_AgeError;
		}
		else
		{
			toNext = TransitMode.Shop_AgeReconfirm;
			toError = TransitMode.Shop_AgeError;
		}
		string text = dataPageAgeConfirm.inputBirthday.text;
		if (ed.checkBirthday(text))
		{
			if (birthdayBase == string.Empty)
			{
				// Each template is "{0}" plus a unit suffix from the language table, so only the
				// first format argument is ever printed.
				birthdayBase_Year = "{0}" + ed.GetLanguageData("comnon_name_470");
				birthdayBase_Month = "{0}" + ed.GetLanguageData("comnon_name_471");
			}
			string text2 = $"{birthdayBase_Year}";
			// The text is read as yyyyMMdd, so it needs at least eight characters or Substring
			// throws. For "19900415" the year label gets "1990" plus the year suffix; the extra
			// arguments are ignored by string.Format.
			dataPageAgeReconfirm.labelBirthday_Year.text = string.Format(text2, text.Substring(0, 4), text.Substring(4, 2), text.Substring(6, 2));
			string text3 = $"{birthdayBase_Month}";
			// The month template receives the month digits as its first argument, so "19900415"
			// gives "04" plus the month suffix.
			dataPageAgeReconfirm.labelBirthday_Month.text = string.Format(text3, text.Substring(4, 2), text.Substring(4, 2), text.Substring(6, 2));
			sm.TransitTo(toNext);
		}
		else
		{
			sm.TransitTo(toError);
		}
	}

	/// <summary>
	/// Saves the confirmed birthday and moves to the registration complete page; toError is set
	/// here but not used.
	/// </summary>
	public void OnClickAgeReconfirm()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (sm.nowScene.scene == SceneList.SceneBattle.ToString())
		{
			toNext = TransitMode.Battle_Shop_AgeRegistryComplete;
			toError = TransitMode.Battle_Shop_AgeConfirm;
		}
		else
		{
			toNext = TransitMode.Shop_AgeRegistryComplete;
			toError = TransitMode.Shop_AgeConfirm;
		}
		string birthday = dataPageAgeConfirm.inputBirthday.text;
		int result = 2000;
		int result2 = 1;
		int result3 = 1;
		// The same yyyyMMdd slices as the confirm step: "19900415" becomes year 1990, month 4, day
		// 15 and is saved as that date.
		int.TryParse(birthday.Substring(0, 4), out result);
		int.TryParse(birthday.Substring(4, 2), out result2);
		int.TryParse(birthday.Substring(6, 2), out result3);
		ed.SaveAgeConfirm(new DateTime(result, result2, result3));
		sm.TransitTo(toNext);
	}

	/// <summary>
	/// Plays the cancel sound, closes any open dialog and returns to the battle continue screen or
	/// the shop top.
	/// </summary>
	public void OnClickToShopTop()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		if (sm.nowScene.scene == SceneList.SceneBattle.ToString())
		{
			toNext = TransitMode.Battle_ContinueConfirm;
		}
		else
		{
			toNext = TransitMode.Shop_MenuTop;
		}
		cm.CloseDialog();
		sm.TransitTo(toNext);
	}

	/// <summary>
	/// Returns from reconfirmation to the age entry page so the birthday can be typed again.
	/// </summary>
	public void OnClickRecounfirmBack()
	{
		if (sm.nowScene.scene == SceneList.SceneBattle.ToString())
		{
			toNext = TransitMode.Battle_Shop_AgeConfirm;
		}
		else
		{
			toNext = TransitMode.Shop_AgeConfirm;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(toNext);
	}

	/// <summary>
	/// After registration, a player whose saved age is under 20 is sent to the parent consent page
	/// and older players go straight to purchase: age 19 goes to consent, age 20 to the purchase
	/// page.
	/// </summary>
	public void OnClickAgeCompleteComfirm()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (sm.nowScene.scene == SceneList.SceneBattle.ToString())
		{
			toNext = TransitMode.Battle_Shop_JewellPurchase;
			toError = TransitMode.Battle_Shop_ParentAgreePaymentConfirm;
		}
		else
		{
			toNext = TransitMode.Shop_JewellPurchase;
			toError = TransitMode.Shop_ParentAgreePaymentConfirm;
		}
		if (ed.getPlayerAge < 20)
		{
			sm.TransitTo(toError);
		}
		else
		{
			sm.TransitTo(toNext);
		}
	}

	/// <summary>
	/// From the age error page the user returns to the age entry page of the current scene.
	/// </summary>
	public void OnClickAgeErrorComfirm()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (sm.nowScene.scene == SceneList.SceneBattle.ToString())
		{
			toNext = TransitMode.Battle_Shop_AgeConfirm;
		}
		else
		{
			toNext = TransitMode.Shop_AgeConfirm;
		}
		sm.TransitTo(toNext);
	}

	/// <summary>
	/// Only plays the select sound.
	/// </summary>
	public void OnClickPaymentBounsOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
	}

	/// <summary>
	/// These Open methods forward to the matching page, which transits to its own purchase mode;
	/// they need Start to have built the pages first.
	/// </summary>
	public void OpenAgeConfirm()
	{
		pageAgeConfirm.Open();
	}

	public void OpenAgeReconfirm()
	{
		pageAgeReconfirm.Open();
	}

	public void OpenParentAgreePaymentConfirm()
	{
		pageParentAgreePaymentConfirm.Open();
	}

	public void OpenAgeRegistryComplete()
	{
		pageAgeRegistryComplete.Open();
	}

	public void OpenAgeError()
	{
		pageAgeError.Open();
	}

	public void OpenJewelPurchase()
	{
		pageJewellPurchase.Open();
	}

	public void OpenJewelPurchaseBattle()
	{
		pageJewellPurchaseBattle.Open();
	}
}
