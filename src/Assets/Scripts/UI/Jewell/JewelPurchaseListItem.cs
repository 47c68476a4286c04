/*
 * Renders one currency pack row and handles its two taps. SetData stores the Jewel and fills the
 * name, price and amount labels from the record returned for the product id. It then decides
 * whether the pack may be bought, toggles the button, collider, mask and gift icon to match, and
 * shows the bonus details button only when a bonus list exists. Both click handlers read the Jewel
 * stored by SetData, so SetData must run first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class JewellPurchaseListItem : LanguageUtil
{
	// 仮想通貨データ情報
	private InfiniteScrollJewellPurchaseListItem.Jewel jewel;

	// メニューのid
	[HideInInspector] public int menuId;

	//パーツ情報
	public UILabel name;
	public UILabel price;
	public UILabel amountLabel;		//数量
	public GameObject campaign;

	//ボーナス情報ボタン
	public GameObject detailObject;

	//ボーナス画像prefab
	public GameObject presentItemPrefab;

	//マスクスプライト
	public GameObject noPurchaseMask;
	public CommonButtonSetting buttonSetting;		//グレーアウトセット
	public BoxCollider detailButtonCollider;		//Colliderボタンを押せないように

	public Transform jewelSpriteParent;
	public UISprite jewelIcon;

	private PresentIconBase presentIconBase;

	private static System.Action abs;

	// レイヤーをUIにセット
	private void SetLayer()
	{
		// GetComponentsInChildren also returns this object's own Transform, so the root and every
		// current descendant move to layer 20.
		Transform[] childrenTrans = this.gameObject.GetComponentsInChildren<Transform>();

		foreach (Transform childTrans in childrenTrans)
		{
			childTrans.gameObject.layer = 20;	//UIレイヤー
		}
	}

	// 表示
	public void SetData(InfiniteScrollJewellPurchaseListItem.Jewel _jewel)
	{
		// Only UnityException is caught, silently ending the update; other exceptions still
		// propagate.
		try
		{
			//レイヤーをセット
			SetLayer();
			jewel = _jewel;

			// These defaults stay when no record is found: empty name, zero amount and price, gift
			// frame type 1 and product id 0.
			uint playerPrice = 0;
			uint giftFrameIconType = 1;				//ギフトアイコンID初期値1
			UInt16 productId = 0;
			string productName = string.Empty;
			UInt16 productNum = 0;
			Net.ProductData productMasterDataItem = null;

			//マスタから商品情報を取得する
			if (jewel != null && jewel.product != null)
			{
				productMasterDataItem = ed.nm.GetMasterProductItemData(jewel.product.productId);
				if (productMasterDataItem != null)
				{
					productId = productMasterDataItem.product_id;
					// priceAmountMicros is in millionths, so integer division keeps whole units
					// and drops the fraction; e.g. 1,200,500,000 becomes 1200.
					playerPrice = (uint)(jewel.product.priceAmountMicros/1000000);

					productName = productMasterDataItem.name;
					giftFrameIconType = productMasterDataItem.sort_no;
					productNum = productMasterDataItem.num;

				}
			}

			//表示していくものをセット
			name.text = productName;
			price.text = ed.getPurchaseItemPriceCurrencyCode(jewel.product);
			// The gift icon is created on the first call and reused afterwards.
			if (presentIconBase == null)
			{
				presentIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemPrefab, jewelSpriteParent);
			}
			//数量
			amountLabel.text = ed.getPurchaseItemAmountText(productNum);

			// True means the pack can be bought; a nonzero lift flag below forces true whatever
			// the price and age.
			bool isProductLimit = ed.nm.IsProductLimit(playerPrice,(ushort)ed.getPlayerAge);

			//限度額解除フラグを優先
			if (ed.userInfo.playerData.product_limit_lift_flag != 0)
			{
				isProductLimit = true;
			}

			//ボタンを使用不可にして、グレーアウトする
			buttonSetting.ChangeGrayOutMode(!isProductLimit);

			detailButtonCollider.enabled = isProductLimit;

			noPurchaseMask.SetActive(!isProductLimit);

			presentIconBase.SetActive(isProductLimit);

			// presentIconType lives on shared state and is assigned on every render, just before
			// the icon is edited.
			ed.presentIconType = ExternalData.PresentIconType.Black_Frame;
			presentIconBase.EditJewelPurchaseItem(giftFrameIconType);

			//ギフト情報がない場合は表示しない
			List<Net.BoxData> purchaseBonusList = ed.nm.GetPurchaseBonusList(productId);
			// Product id 0 from a missing record is still looked up; a null or empty list hides
			// the details button.
			bool isGift = (purchaseBonusList != null && purchaseBonusList.Count > 0);
			detailObject.SetActive(isGift);

			//キャンペーン中の場合表示する
			if(campaign)
			{
				// The campaign marker is optional and uses the same bonus-list test as the details
				// button.
				campaign.SetActive(purchaseBonusList != null && purchaseBonusList.Count > 0);
			}
		}
		catch(UnityException)
		{
			return;
		}
	}

	// 表示
	public void SetData(InfiniteScrollJewellPurchaseListItem.Jewel _jewel,bool _isCampaign)
	{
		// Repeats the single-argument overload step for step; the campaign marker here also
		// follows the bonus list.
		try
		{
			//レイヤーをセット
			SetLayer();
			jewel = _jewel;

			uint playerPrice = 0;
			string productName = string.Empty;
			uint giftFrameIconType = 1;		//ギフトアイコンID初期値1
			UInt16 productId = 0;
			UInt16 productNum = 0;
			Net.ProductData productMasterDataItem = null;

			//マスタから商品情報を取得する
			if (jewel != null && jewel.product != null)
			{
				productMasterDataItem = ed.nm.GetMasterProductItemData(jewel.product.productId);
				if (productMasterDataItem != null)
				{
					productId = productMasterDataItem.product_id;
					playerPrice = (uint)(jewel.product.priceAmountMicros/1000000);
					productName = productMasterDataItem.name;
					giftFrameIconType = productMasterDataItem.sort_no;
					productNum = productMasterDataItem.num;
				}
			}

			//表示していくものをセット
			name.text = productName;
			price.text = ed.getPurchaseItemPriceCurrencyCode(jewel.product);
			if (presentIconBase == null)
			{
				presentIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemPrefab, jewelSpriteParent);
			}
			//数量
			amountLabel.text = ed.getPurchaseItemAmountText(productNum);

			bool isProductLimit = ed.nm.IsProductLimit(playerPrice,(ushort)ed.getPlayerAge);

			//限度額解除フラグを優先
			if (ed.userInfo.playerData.product_limit_lift_flag != 0)
			{
				isProductLimit = true;
			}

			//ボタンを使用不可にして、グレーアウトする
			buttonSetting.ChangeGrayOutMode(!isProductLimit);

			detailButtonCollider.enabled = isProductLimit;

			noPurchaseMask.SetActive(!isProductLimit);

			presentIconBase.SetActive(isProductLimit);

			ed.presentIconType = ExternalData.PresentIconType.Black_Frame;
			presentIconBase.EditJewelPurchaseItem(giftFrameIconType);

			//ギフト情報がない場合は表示しない
			List<Net.BoxData> purchaseBonusList = ed.nm.GetPurchaseBonusList(productId);
			bool isGift = (purchaseBonusList != null && purchaseBonusList.Count > 0);
			detailObject.SetActive(isGift);

			//キャンペーン中の場合表示する
			if(campaign)
			{
				campaign.SetActive(purchaseBonusList != null && purchaseBonusList.Count > 0);
			}
		}
		catch(UnityException)
		{
			return;
		}
	}

	// 受け取るイベント
	public void OnClickSelectPurchase()
	{
		//UIタップの音を出力する
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		//購入行為を開始
		um.OnClickSelectPurchase(jewel.product.productId);
	}

	/// <summary>
	/// 購入詳細
	/// </summary>
	public void OnClickSelectPurchaseDetail()
	{
		//UIタップの音を出力する
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// The record is looked up again at click time; if none is found, only the tap sound plays.
		Net.ProductData masterDataItem = ed.nm.GetMasterProductItemData(jewel.product.productId);
		if (masterDataItem != null)
		{
			//ボーナスリストを送る
			List<Net.BoxData> purchaseBonusList = ed.nm.GetPurchaseBonusList(masterDataItem.product_id);
			// paymentItemType is set before the dialog opens with the bonus list; the dialog's
			// callback does nothing.
			ed.paymentItemType = ExternalData.PaymentItemType.Purchase_Bonus;

			// 購入確認ダイアログの表示
			cm.OpenPaymentDialog(purchaseBonusList,delegate(){
			});
		}
	}
}
