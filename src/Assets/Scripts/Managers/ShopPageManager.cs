/*
 * Runs the shop scene as a set of pages, each a nested PageBase subclass tied to a TransitMode by
 * isOnTransitMode and to one root Transform set in the inspector. Start waits for
 * SceneManager.isInitializeCommon, registers all fifteen pages, then fades and transits to
 * whatever CheckStartTransitMode returns. Update forwards to the base only after that fade
 * callback sets isReady. Each page does its work in a block guarded by isOnChanged && isOn,
 * usually opening a dialog whose callbacks call a server API or move on with TransitTo or
 * LoadScene. The paid pages share one order: limit check, confirm dialog, jewel check, API call,
 * result dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Net;
using Prime31;

/// <summary>
/// ショップメニュー
/// </summary>
public class ShopPageManager : ManagerPageBase
{
	/// <summary>
	/// Page for Shop_AgeConfirm; it keeps no state and only calls OpenAgeConfirm on the ppm of the
	/// PurchaseManager singleton.
	/// </summary>
	[Serializable]
	public class PageAgeConfirm : PageBase
	{
		public PageAgeConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
			
			// isOnChanged && isOn is the guard every page in this file uses for its work, so while
			// the page stays on with isOnChanged false nothing here runs.
			if (isOnChanged && isOn)
			{
				SingleObject<PurchaseManager>.instance.ppm.OpenAgeConfirm();
			}
		}	

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return (TransitMode.Shop_AgeConfirm == transitMode);
        }

		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.Shop_AgeConfirm, false, false);
		}
	}

	/// <summary>
	/// Page for Shop_AgeError; like the other age pages it only calls one ppm open method inside
	/// the guard.
	/// </summary>
	[Serializable]
	public class PageAgeError : PageBase
	{
		public PageAgeError(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				pm.ppm.OpenAgeError();
			}
		}	

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return (TransitMode.Shop_AgeError == transitMode);
        }

		public void Open()
		{
			spm.sm.TransitTo(TransitMode.Shop_AgeError, false, false);
		}
	}

	/// <summary>
	/// Page for Shop_AgeReconfirm, built the same way as the age error page.
	/// </summary>
	[Serializable]
	public class PageAgeReconfirm : PageBase
	{
		public PageAgeReconfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				pm.ppm.OpenAgeReconfirm();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return (TransitMode.Shop_AgeReconfirm == transitMode);
        }

		public void Open()
		{
			spm.sm.TransitTo(TransitMode.Shop_AgeReconfirm, false, false);
		}
	}

	public class PageAgeRegistryComplete : PageBase
	{
		public PageAgeRegistryComplete(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				pm.ppm.OpenAgeRegistryComplete();
			}
		}	

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return (TransitMode.Shop_AgeRegistryComplete == transitMode);
        }

		/// <summary>
		/// Opens through LoadScene, naming SceneShop together with the mode, as PageShopMenuTop and
		/// PageParentAgreePaymentConfirm do, while the other pages call TransitTo or TransitPage.
		/// </summary>
		public void Open()
		{
			mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_AgeRegistryComplete, false, false);
		}
	}

	/// <summary>
	/// Sells one friend list extension: it refuses when no additions remain, otherwise asks for
	/// confirmation, checks jewels, calls nm.ShopFriendList and reports the result.
	/// </summary>
	[Serializable]
	public class PageFriendListExtend : PageBase
	{
		public PageFriendListExtend(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				// An add limit below 1, such as 0, shows the limit dialog, whose close returns to
				// Shop_MenuTop, and the return keeps the purchase dialog from opening.
				if( mpb.ed.getFriendListAddLimit < 1 )
				{
					cm.OpenConfirmDialog(
						CommonManager.ConfirmDialogType.ShopFriendListLimit,
						( System.Action closeDialog) => {
							closeDialog();
							mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
						});
					return;
				}
				
				// The first lambda is the OK handler and the second the Cancel handler; the values
				// after them go to the dialog, with getFriendListMax and
				// startUpData.friend_list_max_cap read once, when the dialog opens.
				cm.OpenCustumDialog(
					CommonManager.CommonDialogType.ShopFriendListConfirm,
					// [OK] PROCESS
					( System.Action closeDialog) => {
						// 1. check jewel
						if (mpb.ed.getPlayerJewel < 1)
						{
							// With 0 jewels the flow moves to the jewel error mode and the friend
							// list API is not called.
							mpb.sm.TransitTo(TransitMode.Shop_FriendListExtendJewelError, false, false);
							return;
						}	
						                
						// 2. call friend_limit_buy API
						mpb.nm.ShopFriendList((CommonData ShopFriendListRes) =>
						{
							// Only OK and Conflict are handled; for any other status code the
							// callback ends with no dialog and no transit.
							switch ((StatusCode) ShopFriendListRes.status_code)
							{
								case StatusCode.OK:
									// getFriendListMax is read when the response arrives, so the
									// apply dialog gets the value at that moment, not the one
									// passed to the confirm dialog.
									cm.OpenConfirmDialog(
										CommonManager.ConfirmDialogType.ShopFriendListApply,
										( System.Action closeDialogOK) => {
											closeDialogOK();
											mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
										},
										mpb.ed.getFriendListMax
									);
									return;

								case StatusCode.Conflict:
									// On Conflict, closing the GameDataUpdate dialog loads the
									// Boot scene at Boot_Top instead of staying in the shop.
									cm.OpenConfirmDialog(
										CommonManager.ConfirmDialogType.GameDataUpdate,
										( System.Action closeDialogOK) => {
											closeDialogOK();
											mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
										});
									return;
							}
							
						});
						return;
					},
					// [Cancel] PROCESS
					( System.Action closeDialog) => {
							closeDialog();
							mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
					},
					// dialog UI param
					1,
					5,
					(int)(mpb.ed.getFriendListMax),
					(int)(mpb.nm.startUpData.friend_list_max_cap)
				);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return (TransitMode.Shop_FriendListExtend == transitMode);
        }

		public void Open()
		{
			mpb.TransitPage(TransitMode.Shop_FriendListExtend);
		}
	}

	/// <summary>
	/// Page shown when the friend list purchase lacks jewels; it hands over to
	/// um.CheckJewellPurchaseDialog with the friend list confirm type, and the callback returns to
	/// Shop_MenuTop.
	/// </summary>
	[Serializable]
	public class PageFriendListExtendJewelError : PageBase
	{
		public PageFriendListExtendJewelError(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				mpb.um.CheckJewellPurchaseDialog(
					CommonManager.CommonDialogType.ShopFriendListConfirm,
					() => {
						mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
					}
				);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return (TransitMode.Shop_FriendListExtendJewelError == transitMode);
        }

		public void Open()
		{
			mpb.TransitPage(TransitMode.Shop_FriendListExtendJewelError);
		}
	}

	[Serializable]
	public class PageJewellPurchase : PageBase
	{
		public PageJewellPurchase(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
			
			if (isOnChanged && isOn)
			{
				// ConnectOpen is paired with the ConnectClose inside the product callback, so it
				// stays open until the product request answers; if no answer comes, ConnectClose
				// is not reached.
				cm.ConnectOpen(null);
				
				// Product data for the ids from nm.GetProductIdList is fetched first and stored
				// with SetStoreProductListData, and only then is the jewel purchase UI opened.
				mpb.pm.productManager.RequestProductDataAndroid(mpb.nm.GetProductIdList().ToArray(), (List<IAPProduct> productList) => {
					mpb.nm.SetStoreProductListData( productList );

					SingleObject<PurchaseManager>.instance.ppm.OpenJewelPurchase();

					cm.ConnectClose();
				});
			}
		}	

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return TransitMode.Shop_JewellPurchase == transitMode;
        }

		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.Shop_JewellPurchase, false, false);
		}
	}

	[Serializable]
	public class PageParentAgreePaymentConfirm : PageBase
	{
		public PageParentAgreePaymentConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
			
			if (isOnChanged && isOn)
			{
				// The page only calls pm.ppm.OpenParentAgreePaymentConfirm; any further handling
				// is left to that call.
				pm.ppm.OpenParentAgreePaymentConfirm();
			}	
		}	

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return (TransitMode.Shop_ParentAgreePaymentConfirm == transitMode);
        }

		public void Open()
		{
			mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_ParentAgreePaymentConfirm, false, false);
		}
	}

	/// <summary>
	/// Sells one PvP stamina recovery, with two refusal checks before the confirm dialog and the
	/// same jewel and API steps as the other paid pages.
	/// </summary>
	[Serializable]
	public class PageRecoverArenaPoint : PageBase
	{
		public PageRecoverArenaPoint(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				// 1. check Pvp Stamina Full
				if (mpb.ed.getPvPStamina >= 3)
				{
					// The checks run in order: PvP stamina of 3 or more shows the full dialog, and
					// only after that is an open PvP id below 1 tested, so stamina 3 with no open
					// PvP still shows the full dialog.
					cm.OpenConfirmDialog(
						CommonManager.ConfirmDialogType.PvPRecoveryFull,
						( System.Action closeDialogOK) => {
							closeDialogOK();
							mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
						});
					return;
				}
				
				// 2. check Pvp NoOpenPvp
				if (mpb.ed.getOpenPvPId < 1)
				{
					cm.OpenConfirmDialog(
						CommonManager.ConfirmDialogType.NoOpenPvP,
						( System.Action closeDialog) => {
							closeDialog();
							mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
						});	
					return;				
				}
				
				cm.OpenCustumDialog(
					CommonManager.CommonDialogType.PvPRecoveryConfirm,
					// [OK] PROCESS
					( System.Action closeDialog) => {
						// This OK handler closes the confirm dialog before its checks, so both the
						// jewel error path and the API path start with it closed.
						closeDialog();
						// 2. check jewel
						if (mpb.ed.getPlayerJewel < 1)
						{
							// With fewer than 1 jewel the flow goes to
							// Shop_RecoverArenaPointJewelError and no PvPEnergy request is sent.
							mpb.sm.TransitTo(TransitMode.Shop_RecoverArenaPointJewelError, false, false);
							return;
						}	
						                
						// 3. call PvPDEnergy API
						mpb.nm.PvPEnergy((CommonData PvPEnergyeRes) =>
						{
							// As on the list pages, only OK and Conflict lead to a dialog; other
							// status codes end the callback with no transit.
							switch ((StatusCode) PvPEnergyeRes.status_code)
							{
								case StatusCode.OK:
									cm.OpenConfirmDialog(
										CommonManager.ConfirmDialogType.PvPStaminaRecoveryComplete,
										( System.Action closeDialogOK) => {
											closeDialogOK();
											mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
										});
									return;

								case StatusCode.Conflict:
									cm.OpenConfirmDialog(
										CommonManager.ConfirmDialogType.GameDataUpdate,
										( System.Action closeDialogOK) => {
											closeDialogOK();
											mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
										});
									return;
							}
							
						});
					},
					// [Cancel] PROCESS
					( System.Action closeDialog) => {
						closeDialog();
						mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
					}
				);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return (TransitMode.Shop_RecoverArenaPoint == transitMode);
        }

		public void Open()
		{
			mpb.TransitPage(TransitMode.Shop_RecoverArenaPoint);
		}
	}

	[Serializable]
	public class PageRecoverArenaPointJewelError : PageBase
	{
		public PageRecoverArenaPointJewelError(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				// Unlike the stamina and list jewel error pages, no completion callback is passed
				// here.
				mpb.um.CheckJewellPurchaseDialog( CommonManager.CommonDialogType.PvPRecoveryConfirm, null );
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return (TransitMode.Shop_RecoverArenaPointJewelError == transitMode);
        }

		public void Open()
		{
			mpb.TransitPage(TransitMode.Shop_RecoverArenaPointJewelError);
		}
	}

	/// <summary>
	/// Sells one stamina recovery; the full check uses the rank table, and the server can also
	/// report full stamina.
	/// </summary>
	[Serializable]
	public class PageRecoverStamina : PageBase
	{
		public PageRecoverStamina(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				// 1. check Stamina Full
				int rank_index = (int)(mpb.ed.getPlayerRank) ;
				// The cap is looked up by rank: getPlayerRank is cast to int as the table index,
				// and that row's stamina value is the maximum.
				RankTableData table = mpb.ed.GetRankTable(rank_index);
				int max_stamina = (int)(table.stamina);
				
				// Stamina at or above the cap, e.g. 50 with a cap of 50, shows StaminaRecoveryFull
				// and returns before the purchase dialog opens.
				if (mpb.ed.getStamina >= max_stamina)
				{
					cm.OpenConfirmDialog(
						CommonManager.ConfirmDialogType.StaminaRecoveryFull,
						( System.Action closeDialogOK) => {
							closeDialogOK();
							mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
						});
					return;
				}
				
				cm.OpenCustumDialog(
					CommonManager.CommonDialogType.ShopStaminaRecoveryConfirm,
					// [OK] PROCESS
					( System.Action closeDialog) => {
						// 2. check jewel
						if (mpb.ed.getPlayerJewel < 1)
						{
							// Too few jewels goes to the stamina jewel error mode; the else keeps
							// the stamina API from being called in that case.
							mpb.sm.TransitTo(TransitMode.Shop_StaminaRecoveryJewelError, false, false);
						}
						else
						{	
							// 3. call stamina API
							mpb.nm.Stamina((CommonData res) =>
							{
								switch ((StatusCode) res.status_code)
								{
									case StatusCode.OK:
										cm.OpenConfirmDialog(
											CommonManager.ConfirmDialogType.StaminaRecoveryComplete,
											( System.Action closeDialogOK) => {
												closeDialog();
												mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
											});
										return;

									// The server can still answer FullStamina after the local
									// check passed; that case shows the same full dialog as the
									// local check.
									case StatusCode.FullStamina:
										cm.OpenConfirmDialog(
											CommonManager.ConfirmDialogType.StaminaRecoveryFull,
											( System.Action closeDialogOK) => {
												closeDialog();
												mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
											});									
										return;

									case StatusCode.Conflict:
										cm.OpenConfirmDialog(
											CommonManager.ConfirmDialogType.GameDataUpdate,
											( System.Action closeDialogOK) => {
												closeDialogOK();
												mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
											});
											return;
								}
								
							});
						}
					},
					// [Cancel] PROCESS
					( System.Action closeDialog) => {
						closeDialog();
						mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
					},
					// dialog UI param
					1
				);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return (TransitMode.Shop_StaminaRecovery == transitMode);
        }

		public void Open()
		{
			mpb.TransitPage(TransitMode.Shop_StaminaRecovery);
		}
	}

	[Serializable]
	public class PageRecoverStaminaJewelError : PageBase
	{
		public PageRecoverStaminaJewelError(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				// The stamina jewel error page hands over with the stamina confirm type and
				// returns to Shop_MenuTop in the callback.
				mpb.um.CheckJewellPurchaseDialog( CommonManager.CommonDialogType.ShopStaminaRecoveryConfirm,() => {
						mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
				});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return (TransitMode.Shop_StaminaRecoveryJewelError == transitMode);
        }

		public void Open()
		{
			mpb.TransitPage(TransitMode.Shop_StaminaRecoveryJewelError);
		}
	}

	/// <summary>
	/// Holds the scroll list for PageShopMenuTop; the manager keeps it in dataPageShopMenu, and the
	/// page reads it through spm.
	/// </summary>
	[Serializable]
	public class DataPageShopMenu
	{
		public InfiniteScrollShopMenuList list = null;
	}

    [Serializable]
	public class PageShopMenuTop : PageBase
	{
		/// <summary>
		/// Reads spm.dataPageShopMenu again on every access instead of caching it.
		/// </summary>
		private DataPageShopMenu pageShopMenu { get { return spm.dataPageShopMenu; } }

		public PageShopMenuTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			// End hides the list's scroll bar, undoing the SetActiveScrollBar(true) done on entry.
			pageShopMenu.list.SetActiveScrollBar(false);
		}

		public override void Update()
		{
			base.Update();
			
			if( isOnChanged && isOn ){
				// Each pass through the guard rebuilds the list from
				// GameConfig.releaseShopMenuList, then shows the scroll bar and calls
				// ResetScrollPosition.
				pageShopMenu.list.Initialize(GameConfig.releaseShopMenuList);
				pageShopMenu.list.SetActiveScrollBar(true);
				pageShopMenu.list.ResetScrollPosition();
			}
			
			if( isTweensOnChanged && !isTweensOn() ){
			}
		}
		public override bool isOnTransitMode(TransitMode transitMode)
        {
			// Matches Shop_MenuTop plus eight recovery, list extension and jewel error modes, so
			// for Shop_StaminaRecovery, for example, both this page and PageRecoverStamina report
			// a match.
			bool isOK = (transitMode == TransitMode.Shop_MenuTop) ||
						(transitMode == TransitMode.Shop_StaminaRecovery) ||
						(transitMode == TransitMode.Shop_UnitListExtend) ||
						(transitMode == TransitMode.Shop_FriendListExtend) ||
						(transitMode == TransitMode.Shop_RecoverArenaPoint) ||
						(transitMode == TransitMode.Shop_StaminaRecoveryJewelError) ||
						(transitMode == TransitMode.Shop_UnitListExtendJewelError) ||
						(transitMode == TransitMode.Shop_FriendListExtendJewelError) ||
						(TransitMode.Shop_RecoverArenaPointJewelError == transitMode);

			return isOK;
        }

		public void Open()
		{
			mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop, false, false);
		}
	}

	/// <summary>
	/// Same flow as the friend list page, using the character list values and nm.ShopCharaList.
	/// </summary>
	[Serializable]
	public class PageUnitListExtend : PageBase
	{
		public PageUnitListExtend(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				if( mpb.ed.getCharaListAddLimit < 1 )
				{
					cm.OpenConfirmDialog(
						CommonManager.ConfirmDialogType.ShopCharaListLimit,
						( System.Action closeDialog) => {
							closeDialog();
							mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
						});
					return;
				}

				// Here the trailing dialog values are getCharaListMax and getCharaListLimit, both
				// taken from ed, while the friend page takes its cap from startUpData.
				cm.OpenCustumDialog(
					CommonManager.CommonDialogType.ShopCharaListConfirm,
					// [OK] PROCESS
					( System.Action closeDialog) => {
						// 1. check jewel
						if (mpb.ed.getPlayerJewel < 1)
						{
							mpb.sm.TransitTo(TransitMode.Shop_UnitListExtendJewelError, false, false);
							return;
						}
						
						
						// 2. call chara_limit_buy API
						mpb.nm.ShopCharaList((CommonData ShopCharaListRes) =>
						{
							switch ((StatusCode) ShopCharaListRes.status_code)
							{
								case StatusCode.OK:
									// As on the friend page, getCharaListMax is read when the
									// response arrives, so the apply dialog shows the value at
									// that moment.
									cm.OpenConfirmDialog(
										CommonManager.ConfirmDialogType.ShopCharaListApply,
										( System.Action closeDialogOK) => {
											closeDialogOK();
											mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
										},
										mpb.ed.getCharaListMax
									);
									return;

								case StatusCode.Conflict:
									cm.OpenConfirmDialog(
										CommonManager.ConfirmDialogType.GameDataUpdate,
										( System.Action closeDialogOK) => {
											closeDialogOK();
											mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
										});
									return;
							}
							
						});
						return;
					},
					// [Cancel] PROCESS
					( System.Action closeDialog) => {
							closeDialog();
							mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
					},
					// dialog UI param
					1,
					5,
					mpb.ed.getCharaListMax,
					mpb.ed.getCharaListLimit
				);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return (TransitMode.Shop_UnitListExtend == transitMode);
        }

		public void Open()
		{
			mpb.TransitPage(TransitMode.Shop_UnitListExtend);
		}
	}

	[Serializable]
	public class PageUnitListExtendJewelError : PageBase
	{
		public PageUnitListExtendJewelError(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
    	public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				// Hands the jewel shortage to um.CheckJewellPurchaseDialog with the character list
				// confirm type and returns to Shop_MenuTop in the callback.
				mpb.um.CheckJewellPurchaseDialog( CommonManager.CommonDialogType.ShopCharaListConfirm, () => {
						mpb.sm.TransitTo(TransitMode.Shop_MenuTop, false, false);
				});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
        {
			return (TransitMode.Shop_UnitListExtendJewelError == transitMode);
        }

		public void Open()
		{
			mpb.TransitPage(TransitMode.Shop_UnitListExtendJewelError);
		}
	}

	#region Public Variable

	/// <summary>
	/// Set in the inspector; PageShopMenuTop reaches its scroll list through this object.
	/// </summary>
	public DataPageShopMenu dataPageShopMenu = null;

	/// <summary>
	/// Each root Transform is passed to exactly one page constructor in Start; a null root is
	/// passed on as it is.
	/// </summary>
	public Transform rootPageShopMenuTop = null;
	public Transform rootPageParentAgreePaymentConfirm = null;
	public Transform rootPageJewellPurchase = null;
	public Transform rootPageAgeConfirm = null;
	public Transform rootPageAgeReconfirm = null;
	public Transform rootPageAgeError = null;
	public Transform rootPageAgeRegistryComplete = null;
	public Transform rootPageRecoverStamina = null;
	public Transform rootPageUnitListExtend = null;
	public Transform rootPageFriendListExtend = null;
	public Transform rootPageRecoverArenaPoint = null;	
	public Transform rootPageRecoverStaminaJewelError = null;
	public Transform rootPageUnitListExtendJewelError = null;
	public Transform rootPageFriendListExtendJewelError = null;
	public Transform rootPageRecoverArenaPointJewelError = null;

	#endregion

	#region Unity Function

	/// <summary>
	/// shop管理コルーチン
	/// </summary>
	public IEnumerator Start()
	{
		// 共通系初期化が終わるまで待つ
		while(!SceneManager.isInitializeCommon)
		{
			// Loops one frame at a time until SceneManager.isInitializeCommon is true; no page is
			// registered before that.
			yield return null;
		}

		// page設定
		pages.AddPage(new PageShopMenuTop(this, rootPageShopMenuTop));
		pages.AddPage(new PageParentAgreePaymentConfirm(this, rootPageParentAgreePaymentConfirm));
		pages.AddPage(new PageJewellPurchase(this, rootPageJewellPurchase));
		pages.AddPage(new PageAgeConfirm(this, rootPageAgeConfirm));
		pages.AddPage(new PageAgeReconfirm(this, rootPageAgeReconfirm));
		pages.AddPage(new PageAgeError(this, rootPageAgeError));
		pages.AddPage(new PageAgeRegistryComplete(this, rootPageAgeRegistryComplete));
		pages.AddPage(new PageRecoverStamina(this, rootPageRecoverStamina));
		pages.AddPage(new PageUnitListExtend(this, rootPageUnitListExtend));
		pages.AddPage(new PageFriendListExtend(this, rootPageFriendListExtend));
		pages.AddPage(new PageRecoverArenaPoint(this, rootPageRecoverArenaPoint));
		pages.AddPage(new PageRecoverStaminaJewelError(this, rootPageRecoverStaminaJewelError));
		pages.AddPage(new PageUnitListExtendJewelError(this, rootPageUnitListExtendJewelError));
		pages.AddPage(new PageFriendListExtendJewelError(this, rootPageFriendListExtendJewelError));
		pages.AddPage(new PageRecoverArenaPointJewelError(this, rootPageRecoverArenaPointJewelError));

		// 画面遷移
		cm.SceneFadeOut(() => {
			// The first transit and isReady = true happen only inside the fade callback, so Update
			// skips base.Update until this callback has run.
			TransitPage(CheckStartTransitMode(TransitMode.Shop_MenuTop, ed.transitParam));
			isReady = true;
		});
		
		yield break;
	}

	/// <summary>
	/// アクティブになったときの処理
	/// </summary>
	void OnEnable()
	{
		// OnEnable runs on every activation; only when common initialization is already done does
		// it fade again and transit to the mode picked from ed.transitParam.
		if( SceneManager.isInitializeCommon ){
			cm.SceneFadeOut(() => {
				TransitPage(CheckStartTransitMode(TransitMode.Shop_MenuTop, ed.transitParam));
				isReady = true;
			});
		}
	}

	/// <summary>
	/// 参照の初期化
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// SetParam receives SceneShop after base.Awake has run.
		SetParam(SceneList.SceneShop);
	}

	/// <summary>
	/// 毎フレーム行う処理
	/// </summary>
	protected override void Update()
	{
		// base.Update is skipped until the fade callback sets isReady.
		if( !isReady ){
			return;
		}

		base.Update();
	}

	#endregion
}
