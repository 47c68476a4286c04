/*
 * Sends the shop and account-transfer requests, keeps the last parsed reply of many server calls
 * in read-only properties, answers purchase-limit and product questions from the start-up master
 * data, and builds the common request headers. Each request method shows the connecting indicator,
 * builds a body, gets headers from GetCommonRequestHeader and POSTs through HttpConnect. On a
 * reply it parses the text into the shared resData property and passes it to IsRequestOK.
 * IsRequestOK maps the server status to a ResponseType, closes the indicator, checks asset
 * revisions, and opens dialogs, re-authenticates or returns to the boot scene itself, so these
 * request methods call their success callback only for Success and ResourceError. A transport
 * failure opens the network error dialog with a retry that calls the same method again with the
 * same arguments.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

using Net;


//  サーバー用マネージャ
public partial class NetworkManager : SingleObject<NetworkManager>	// 継承するものはここで変更してください
{
	#region ショップ・引き継ぎ通信

	/// <summary>
	/// ジュエルショップ購入通信
	/// </summary>
	public void JewelShop(uint _jewel_shop_id, System.Action<CommonData> _success)
	{
		// A UnityException raised while this block runs is caught and ignored, and this path then
		// never calls _success.
		try {
			cm.ConnectOpen(null);
			// The body is built before the header because GetCommonRequestHeader serializes and
			// encrypts it to compute Content-Length.
			JewelShopRequestBodyData bodyData = new JewelShopRequestBodyData(this, _jewel_shop_id);
			Dictionary<string, string> header = this.GetCommonRequestHeader(bodyData);
			hc.POST(syvalixURL + "api/shop/jewelshop.json", header, bodyData, delegate(string successText) {
				// The parsed reply replaces the shared resData property, so the reply of any
				// earlier call held there is lost; the typed copy kept below survives.
				resData = HttpConnect.JsonToObject<ResJewelShop>(successText, true);
				// The retry delegate re-runs this same request with the same arguments;
				// IsRequestAction calls it when a Bad Request dialog is closed.
				switch (IsRequestOK(resData, delegate() { JewelShop(_jewel_shop_id, _success); })) {
				case ResponseType.Success:
					// Only on Success is the reply cast and kept in jewelShopData, and the
					// purchased items saved to player data.
					jewelShopData = (ResJewelShop)resData;
					ed.SavePlayerData(jewelShopData.item_save_info);
					_success(resData);
					break;
				// ResourceError covers every status code that IsRequestAction does not name; the
				// reply is still handed to the caller so it can inspect status_code itself.
				case ResponseType.ResourceError:
					_success(resData);
					break;
				// NetworkError, Auth, Maintenance, GameDataUpdate and Judge end here without
				// calling _success, because IsRequestAction has already arranged the dialog, the
				// re-authentication or the scene change.
				default:
					break;
				}
			}, delegate(string failedText) {
				// A transport-level failure ignores failedText and offers a retry that repeats the
				// whole request, including a fresh body and header.
				cm.OpenNetwokError(delegate() { JewelShop(_jewel_shop_id, _success); });
			});
		} catch (UnityException) {
		}
	}

	/// <summary>
	/// PvPエナジー回復通信
	/// </summary>
	public void PvPEnergy(System.Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen(null);
			PvPEnergyRequestBodyData bodyData = new PvPEnergyRequestBodyData(this);
			Dictionary<string, string> header = this.GetCommonRequestHeader(bodyData);
			hc.POST(syvalixURL + "api/shop/pvpenergy.json", header, bodyData, delegate(string successText) {
				resData = HttpConnect.JsonToObject<ResPvPEnergy>(successText, true);
				switch (IsRequestOK(resData, delegate() { PvPEnergy(_success); })) {
				case ResponseType.Success:
					pvpEnergyData = (ResPvPEnergy)resData;
					// Only the u_status block of the player data is replaced from the reply; the
					// other player fields stay as they were.
					ed.userInfo.playerData.u_status = pvpEnergyData.u_status;
					_success(resData);
					break;
				case ResponseType.ResourceError:
					_success(resData);
					break;
				default:
					break;
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError(delegate() { PvPEnergy(_success); });
			});
		} catch (UnityException) {
		}
	}

	/// <summary>
	/// ショップ キャラリスト通信
	/// </summary>
	public void ShopCharaList(System.Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen(null);
			ShopCharaListRequestBodyData bodyData = new ShopCharaListRequestBodyData(this);
			Dictionary<string, string> header = this.GetCommonRequestHeader(bodyData);
			hc.POST(syvalixURL + "api/shop/charaList.json", header, bodyData, delegate(string successText) {
				resData = HttpConnect.JsonToObject<ResShopCharaList>(successText, true);
				switch (IsRequestOK(resData, delegate() { ShopCharaList(_success); })) {
				case ResponseType.Success:
					shopCharaListData = (ResShopCharaList)resData;
					// As with the PvP energy reply, only u_status is copied into the player data
					// on success.
					ed.userInfo.playerData.u_status = shopCharaListData.u_status;
					_success(resData);
					break;
				case ResponseType.ResourceError:
					_success(resData);
					break;
				default:
					break;
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError(delegate() { ShopCharaList(_success); });
			});
		} catch (UnityException) {
		}
	}

	/// <summary>
	/// ショップ フレンドリスト通信
	/// </summary>
	public void ShopFriendList(System.Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen(null);
			ShopFriendListRequestBodyData bodyData = new ShopFriendListRequestBodyData(this);
			Dictionary<string, string> header = this.GetCommonRequestHeader(bodyData);
			hc.POST(syvalixURL + "api/shop/friendList.json", header, bodyData, delegate(string successText) {
				resData = HttpConnect.JsonToObject<ResShopFriendList>(successText, true);
				switch (IsRequestOK(resData, delegate() { ShopFriendList(_success); })) {
				case ResponseType.Success:
					shopFriendListData = (ResShopFriendList)resData;
					// The friend-list reply also carries u_status, which overwrites the player's
					// current status.
					ed.userInfo.playerData.u_status = shopFriendListData.u_status;
					_success(resData);
					break;
				case ResponseType.ResourceError:
					_success(resData);
					break;
				default:
					break;
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError(delegate() { ShopFriendList(_success); });
			});
		} catch (UnityException) {
		}
	}

	/// <summary>
	/// スタミナ回復通信
	/// </summary>
	public void Stamina(System.Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen(null);
			StaminaRequestBodyData bodyData = new StaminaRequestBodyData(this);
			Dictionary<string, string> header = this.GetCommonRequestHeader(bodyData);
			hc.POST(syvalixURL + "api/shop/stamina.json", header, bodyData, delegate(string successText) {
				resData = HttpConnect.JsonToObject<ResStamina>(successText, true);
				switch (IsRequestOK(resData, delegate() { Stamina(_success); })) {
				case ResponseType.Success:
					staminaData = (ResStamina)resData;
					// The stamina reply's u_status becomes the player's status before the caller
					// sees the reply.
					ed.userInfo.playerData.u_status = staminaData.u_status;
					_success(resData);
					break;
				case ResponseType.ResourceError:
					_success(resData);
					break;
				default:
					break;
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError(delegate() { Stamina(_success); });
			});
		} catch (UnityException) {
		}
	}

	/// <summary>
	/// 引き継ぎコード入力通信
	/// </summary>
	public void Input(ulong _public_id, string _transfer_code, System.Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen(null);
			InputRequestBodyData bodyData = new InputRequestBodyData(this, _public_id, _transfer_code);
			Dictionary<string, string> header = this.GetCommonRequestHeader(bodyData);
			hc.POST(syvalixURL + "api/transfer/input.json", header, bodyData, delegate(string successText) {
				// The transfer-input reply has no specific payload type, so it is parsed as plain
				// CommonData.
				resData = HttpConnect.JsonToObject<CommonData>(successText, true);
				switch (IsRequestOK(resData, delegate() { Input(_public_id, _transfer_code, _success); })) {
				case ResponseType.Success:
					// After a successful code input, ed.userInfo is reset before the caller's
					// callback runs.
					ed.userInfo.Reset();
					_success(resData);
					break;
				case ResponseType.ResourceError:
					_success(resData);
					break;
				default:
					break;
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError(delegate() { Input(_public_id, _transfer_code, _success); });
			});
		} catch (UnityException) {
		}
	}

	/// <summary>
	/// 引き継ぎコード発行通信
	/// </summary>
	public void Publish(System.Action<CommonData> _success)
	{
		try {
			cm.ConnectOpen(null);
			PublishRequestBodyData bodyData = new PublishRequestBodyData(this);
			Dictionary<string, string> header = this.GetCommonRequestHeader(bodyData);
			hc.POST(syvalixURL + "api/transfer/publish.json", header, bodyData, delegate(string successText) {
				resData = HttpConnect.JsonToObject<ResPublish>(successText, true);
				switch (IsRequestOK(resData, delegate() { Publish(_success); })) {
				case ResponseType.Success:
					// The issued transfer data is handed to user info before the caller sees the
					// reply.
					ed.userInfo.SetPublishData((ResPublish)resData);
					_success(resData);
					break;
				case ResponseType.ResourceError:
					_success(resData);
					break;
				default:
					break;
				}
			}, delegate(string failedText) {
				cm.OpenNetwokError(delegate() { Publish(_success); });
			});
		} catch (UnityException) {
		}
	}

	#endregion

	#region プロパティ

	/// <summary>
	/// アセットデータ変換情報プロパティ
	/// </summary>
	public List<AssetBundleAssetData> asset_bundle_list
	{
		get;
		private set;
	}
	/// <summary>
	/// アセットデータ変換情報
	/// </summary>
	public void SetAssetConvertData(List<AssetBundleAssetData> _asset_bundle_list)
	{
		// Stores the given list itself, so later changes the caller makes to it are visible
		// through asset_bundle_list.
		this.asset_bundle_list = _asset_bundle_list;
	}

	/// <summary>
	/// アセットデータ変換情報
	/// </summary>
	public void SetAssetConvertData(AssetBundleAssetData[] _asset_bundle_list)
	{
		// The array overload copies the elements into a new list, so the stored list is
		// independent of the array.
		this.asset_bundle_list = new List<AssetBundleAssetData>(_asset_bundle_list);
	}

	/// <summary>
	/// StartUpデータプロパティ
	/// </summary>
	public ResStartUp startUpData
	{
		get;
		private set;
	}

	/// <summary>
	/// Returns true when a purchase of _price may go ahead: always when SystemConfig.isJapanRom is
	/// false, when no limit applies to _age, or when purchase_price plus _price stays within the
	/// limit. Example: with a limit of 5,000 and purchase_price 3,000, a _price of 1,500 gives
	/// 4,500 and true, and a _price of 2,500 gives 5,500 and false.
	/// </summary>
	public bool IsProductLimit(uint _price, ushort _age)
	{
		if (!SystemConfig.isJapanRom) {
			return true;
		}

		uint price = this.GetProductLimitPrice(_age);
		// Zero means either that there is no start-up data or that no limit entry matched the age,
		// and both cases are treated as unlimited.
		if (price == 0) {
			return true;
		}

		return (price >= (this.purchase_price + _price));
	}

	/// <summary>
	/// Returns the id of the first entry, in the dictionary's enumeration order, whose
	/// start_age..end_age range contains the age, or whose start_age the age reaches when end_age
	/// is 0, which marks an open upper bound. It returns 0 when there is no start-up data or no
	/// match. Example: with entries 0-15, 16-19 and 20-0, age 17 gets the second id and age 25 gets
	/// the third.
	/// </summary>
	public ushort GetProductLimitId(ushort _age)
	{
		if (this.startUpData == null) {
			return 0;
		}

		Dictionary<string, ProductLimitData> m_product_limit = this.startUpData.m_product_limit;

		foreach (ProductLimitData productLimit in m_product_limit.Values) {
			// 年齢が合致する場合がある
			if (_age >= productLimit.start_age && _age <= productLimit.end_age) {
				return productLimit.product_limit_id;
			}

			// 年齢制限なし場合がある
			if (_age >= productLimit.start_age && productLimit.end_age == 0) {
				return productLimit.product_limit_id;
			}
		}

		return 0;
	}

	/// <summary>
	/// Uses the same matching as GetProductLimitId but returns the entry's limit_price; closed
	/// ranges ignore the player's lift flag.
	/// </summary>
	public uint GetProductLimitPrice(ushort _age)
	{
		if (this.startUpData == null) {
			return 0;
		}

		Dictionary<string, ProductLimitData> m_product_limit = this.startUpData.m_product_limit;

		foreach (ProductLimitData productLimit in m_product_limit.Values) {
			// 年齢が合致する場合がある
			if (_age >= productLimit.start_age && _age <= productLimit.end_age) {
				return productLimit.limit_price;
			}

			// 年齢制限なし場合がある
			if (_age >= productLimit.start_age && productLimit.end_age == 0 && this.ed.userInfo.playerData.product_limit_lift_flag != 0) {
				return uint.MaxValue;
			}
			else if (_age >= productLimit.start_age && productLimit.end_age == 0) {
				return productLimit.limit_price;
			}
		}

		return 0;
	}

	/// <summary>
	/// Orders products by ascending sort_no; equal numbers compare as 0, and because List.Sort is
	/// not stable their relative order is not kept.
	/// </summary>
	public static int CompareSortNo(ProductData x, ProductData y) {
		if (x.sort_no > y.sort_no) {
			return 1;
		}
		else if (x.sort_no < y.sort_no) {
			return -1;
		}

		return 0;
	}

	/// <summary>
	/// Searches the product master linearly, matching on each value's platform_product_id rather
	/// than on the dictionary key. It returns the first match, or null when nothing matches or
	/// there is no master data.
	/// </summary>
	public ProductData GetMasterProductItemData(string _product_id)
	{
		if (startUpData != null && startUpData.m_product != null) {
			foreach (KeyValuePair<string, ProductData> item in startUpData.m_product) {
				if (item.Value.platform_product_id == _product_id) {
					return item.Value;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Copies the non-null product master entries into a new list sorted by sort_no; without
	/// start-up data the list is empty.
	/// </summary>
	public List<ProductData> GetProductDataList()
	{
		List<ProductData> result = new List<ProductData>();
		if (startUpData != null) {
			foreach (ProductData item in startUpData.m_product.Values) {
				if (item != null) {
					result.Add(item);
				}
			}
		}
		result.Sort(CompareSortNo);

		return result;
	}

	/// <summary>
	/// Collects the bonus items for one product. Each bonus master entry with that product_id has
	/// its item_package JSON deserialized into ItemPackageData entries, and each entry is expanded
	/// into BoxData. All of them are appended in order to one flat list.
	/// </summary>
	public List<BoxData> GetPurchaseBonusList(ushort _product_id)
	{
		List<BoxData> result = new List<BoxData>();
		List<ProductBonusMasterData> productBonusList = new List<ProductBonusMasterData>();
		if (startUpData == null) {
			return result;
		}
		// With no bonus entries there is nothing to match, so the empty list is returned early.
		if (startUpData.m_product_bonus.Count < 1) {
			return result;
		}

		foreach (KeyValuePair<string, ProductBonusMasterData> dat in startUpData.m_product_bonus) {
			if (dat.Value.product_id == _product_id) {
				productBonusList.Add(dat.Value);
			}
		}

		foreach (ProductBonusMasterData productBonus in productBonusList) {
			string json = productBonus.item_package;
			ItemPackageData[] itemPackageDataList = StringUtil.Deserialize<ItemPackageData[]>(json, true);
			foreach (ItemPackageData itemPackageData in itemPackageDataList) {
				foreach (BoxData boxData in BoxData.GetConvertItemPackageDataToBoxData(itemPackageData)) {
					result.Add(boxData);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Builds three text columns for the purchase-limit table, one segment per limit entry: age
	/// ranges, limit prices and a third column, returned in that order. All three strings are empty
	/// when there is no limit data.
	/// </summary>
	public List<string> GetProductLimitText()
	{
		List<string> result = new List<string>();
		string minAgeLimit = string.Empty;
		string textLimitPrice = string.Empty;
		string age = string.Empty;

		if (startUpData != null && startUpData.m_product_limit != null) {
			foreach (KeyValuePair<string, ProductLimitData> productLimit in startUpData.m_product_limit) {
				ushort startAge = productLimit.Value.start_age;
				ushort endAge = productLimit.Value.end_age;
				uint limitPrice = productLimit.Value.limit_price;
				bool isProductLimitRelease = SingleObject<ExternalData>.instance.userInfo.playerData.product_limit_lift_flag != 0;

				// A start_age of 0 means the entry only has an upper bound, so only endAge is
				// printed.
				if (startAge == 0) {
					minAgeLimit += string.Format("{0}{1}:\n", endAge, ed.GetLanguageData("system_604"));
					// The {0:#,0} format groups thousands, so a limit of 5000 prints as 5,000 with
					// the current culture's group separator.
					textLimitPrice += string.Format("{0:#,0}{1}\n", limitPrice, ed.GetLanguageData("system_619"));
					age += string.Format("{0}{1}\n", 1, ed.GetLanguageData("system_607"));
				}
				else if (startAge != 0 && endAge != 0) {
					minAgeLimit += string.Format("{0}{1}{2}{3}{4}:\n", startAge, ed.GetLanguageData("system_605"), ed.GetLanguageData("system_606"), endAge, ed.GetLanguageData("system_605"));
					textLimitPrice += string.Format("{0:#,0}{1}\n", limitPrice, ed.GetLanguageData("system_619"));
					age += string.Format("{0}{1}\n", 1, ed.GetLanguageData("system_607"));
				}
				else if (endAge == 0 && limitPrice == 0 || isProductLimitRelease) {
					// Open-ended segments add no trailing newline, so any segment appended after
					// one continues on the same line.
					minAgeLimit += string.Format("{0}{1}:", startAge, ed.GetLanguageData("system_608"));
					textLimitPrice += string.Format("{0}", ed.GetLanguageData("system_622"));
					age += string.Format("{0}{1}", 1, ed.GetLanguageData("system_607"));
				}
				else {
					minAgeLimit += string.Format("{0}{1}:", startAge, ed.GetLanguageData("system_608"));
					textLimitPrice += string.Format("{0:#,0}{1}", limitPrice, ed.GetLanguageData("system_619"));
					age += string.Format("{0}{1}", 1, ed.GetLanguageData("system_607"));
				}
			}
		}

		result.Add(minAgeLimit);
		result.Add(textLimitPrice);
		result.Add(age);

		return result;
	}

	/// <summary>
	/// Keeps the store's product list by reference for lookups by GetStoreProductData.
	/// </summary>
	public void SetStoreProductListData(List<Prime31.IAPProduct> _storeProductList)
	{
		this.storeProductList = _storeProductList;
	}

	public Prime31.IAPProduct GetStoreProductData(string _product_id)
	{
		// Returns the first store product with that productId, or null when none matches.
		foreach (Prime31.IAPProduct item in storeProductList) {
			if (item.productId == _product_id) {
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Lists the distinct platform product ids in sort_no order, so two products that share one
	/// store id give a single entry; the Contains check scans the list linearly for each product.
	/// </summary>
	public List<string> GetProductIdList()
	{
		List<string> result = new List<string>();

		if (startUpData != null) {
			List<ProductData> productDataList = GetProductDataList();

			foreach (ProductData productData in productDataList) {
				if (result.Contains(productData.platform_product_id) == false) {
					result.Add(productData.platform_product_id);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// メールリストデータプロパティ
	/// </summary>
	public ResMailList mailListData
	{
		get;
		private set;
	}

	/// <summary>
	///受けたフレンド申請一覧データプロパティ
	/// </summary>
	public ResAcceptList acceptListData
	{
		get;
		private set;
	}

	/// <summary>
	///送ったフレンド申請一覧データプロパティ
	/// </summary>
	public ResRequestList requestListData
	{
		get;
		private set;
	}

	/// <summary>
	///フレンド一覧データプロパティ
	/// </summary>
	public ResFriendList friendListData
	{
		get;
		private set;
	}

	/// <summary>
	///フレンド検索一覧データプロパティ
	/// </summary>
	public ResSearch searchData
	{
		get;
		private set;
	}

	/// <summary>
	///フレンド申請データプロパティ
	/// </summary>
	public ResRequest requestData
	{
		get;
		private set;
	}

	/// <summary>
	///フレンド申請取り下げデータプロパティ
	/// </summary>
	public ResCancel cancelData
	{
		get;
		private set;
	}

	/// <summary>
	///フレンド申請許可データプロパティ
	/// </summary>
	public ResAccept acceptData
	{
		get;
		private set;
	}

	/// <summary>
	///フレンド申請拒否データプロパティ
	/// </summary>
	public ResDeny denyData
	{
		get;
		private set;
	}

	/// <summary>
	///フレンド削除データプロパティ
	/// </summary>
	public ResDelete deleteData
	{
		get;
		private set;
	}

	/// <summary>
	/// お気に入り登録・解除プロパティ
	/// </summary>
	public ResFavorite favoriteData
	{
		get;
		private set;
	}

	/// <summary>
	///サポートキャラクターリストプロパティ
	/// </summary>
	public ResSupportList supportListData
	{
		get;
		private set;
	}

	/// <summary>
	///ソロミッションの開始プロパティ
	/// </summary>
	public ResStartSolo startSoloData
	{
		get;
		private set;
	}

	/// <summary>
	///ソロミッションの結果プロパティ
	/// </summary>
	public ResResultSolo resultSoloData
	{
		get;
		private set;
	}

	/// <summary>
	///マルチホストミッションの開始プロパティ
	/// </summary>
	public ResStartMultiHost startMultiHostData
	{
		get;
		private set;
	}

	/// <summary>
	///開封一件でメールデータプロパティ
	/// </summary>
	public ResMail mailData
	{
		get;
		private set;
	}

	/// <summary>
	///削除済を含むメールの削除データプロパティ
	/// </summary>
	public ResMailDelete mailDeleteData
	{
		get;
		private set;
	}

	/// <summary>
	///楽曲解禁データプロパティ
	/// </summary>
	public ResProtect protectData
	{
		get;
		private set;
	}

	/// <summary>
	///キャラ進化・レア進化データプロパティ
	/// </summary>
	public ResGrowth growthData
	{
		get;
		private set;
	}

	/// <summary>
	/// Clears the kept growth reply, so reads return null until the next growth response is stored.
	/// </summary>
	public void ResetGrowthData()
	{
		this.growthData = null;
	}

	/// <summary>
	///覚醒データプロパティ
	/// </summary>
	public ResCharaAwake charaAwakeData
	{
		get;
		private set;
	}

	/// <summary>
	///特定楽曲出現データプロパティ
	/// </summary>
	public ResSale saleData
	{
		get;
		private set;
	}
	
	/// <summary>
	///コンティニューの開始プロパティ
	/// </summary>
	public ResContinue continueData
	{
		get;
		private set;
	}
	/// <summary>
	///マルチホスト結果プロパティ
	/// </summary>
	public ResResultMultiHost resultMultiHostData
	{
		get;
		private set;
	}
	
	/// <summary>
	///マルチゲスト結果プロパティ
	/// </summary>
	public ResResultMultiGuest resultMultiGuestData
	{
		get;
		private set;
	}

	/// <summary>
	/// iOSの課金レシート検証結果データプロパティ
	/// </summary>
	public ResIosVerify iosVerifyData
	{
		get;
		private set;
	}

	/// <summary>
	/// アンドロイドの課金レシート事前検証結果データプロパティ
	/// </summary>
	public ResAndroidCheck androidCheckData
	{
		get;
		private set;
	}

	/// <summary>
	/// アンドロイドの課金レシート検証結果データプロパティ
	/// </summary>
	public ResAndroidVerify androidVerifyData
	{
		get;
		private set;
	}

	/// <summary>
	///キャラクターリストデータプロパティ
	/// </summary>
	public ResShopCharaList shopCharaListData
	{
		get;
		private set;
	}

	/// <summary>
	///フレンドリストデータプロパティ
	/// </summary>
	public ResShopFriendList shopFriendListData
	{
		get;
		private set;
	}

	/// <summary>
	///スタミナデータプロパティ
	/// </summary>
	public ResStamina staminaData
	{
		get;
		private set;
	}


	/// <summary>
	/// PvPエナジー回復データプロパティ
	/// </summary>
	public ResPvPEnergy pvpEnergyData
	{
		get;
		private set;
	}

	/// <summary>
	/// ジュエル購入データのリスト
	/// </summary>
	public ResJewelShop jewelShopData
	{
		get;
		private set;
	}

	/// <summary>
	///レアハンターデータプロパティ
	/// </summary>
	public ResRare rareData
	{
		get;
		private set;
	}

	/// <summary>
	///イベントハンターデータプロパティ
	/// </summary>
	public ResEvent eventData
	{
		get;
		private set;
	}

	/// <summary>
	///フレンドハンターデータプロパティ
	/// </summary>
	public ResFriend friendData
	{
		get;
		private set;
	}

	/// <summary>
	///PvP対戦者取得プロパティ
	/// </summary>
	public ResOpponentList opponentListData
	{
		get;
		private set;
	}

	/// <summary>
	///PvP開始プロパティ
	/// </summary>
	public ResPvPStart pvpStartData
	{
		get;
		private set;
	}

	/// <summary>
	///PvP結果プロパティ
	/// </summary>
	public ResPvPResult pvpResultData
	{
		get;
		private set;
	}

	/// <summary>
	///ランキング自分データプロパティ
	/// </summary>
	public ResRankingSelf rankingSelfData
	{
		get;
		private set;
	}

	/// <summary>
	///ランキング全体データプロパティ
	/// </summary>
	public ResRankingTotal rankingTotalData
	{
		get;
		private set;
	}

	/// <summary>
	///ランキングフレンドデータプロパティ
	/// </summary>
	public ResRankingFriend rankingFriendData
	{
		get;
		private set;
	}

	/// <summary>
	///ランキング履歴一覧データプロパティ
	/// </summary>
	public ResRankingLogList rankingLogListData
	{
		get;
		private set;
	}

	/// <summary>
	///ランキング履歴データプロパティ
	/// </summary>
	public ResRankingLog rankingLogData
	{
		get;
		private set;
	}

	/// <summary>
	/// The friend count properties pass straight through to their backing fields, and any code may
	/// set them.
	/// </summary>
	public UInt32 friend_new_count
	{
		get { return this._friend_new_count; }
		set { this._friend_new_count = value; }
	}

	public UInt32 friend_request_count
	{
		get { return this._friend_request_count; }
		set { this._friend_request_count = value; }
	}

	public UInt32 friend_accept_count
	{
		get { return this._friend_accept_count; }
		set { this._friend_accept_count = value; }
	}

	/// <summary>
	/// HTTP通信共通プロパティ
	/// </summary>
	public CommonData resData
	{
		get;
		private set;
	}

	/// <summary>
	/// アセットデータURLプロパティ
	/// </summary>
	public static string assetbundleURL
	{
		get;
		private set;
	}

	/// <summary>
	/// Clears both flags that UpdateRevision sets; until this runs they stay true and
	/// UpdateRevision keeps returning true for every reply.
	/// </summary>
	public void ResetUpdateRevision()
	{
		this.is_update_main_revision = false;
		this.is_update_assetbundle_revision = false;
	}

	#endregion

	#region 便利プロパティ
	/// <summary>
	/// Each convenience property looks up the singleton instance on every access instead of caching
	/// it.
	/// </summary>
	public ExternalData ed
	{
		get { return SingleObject<ExternalData>.instance; }
	}

	public SceneManager sm
	{
		get { return SingleObject<SceneManager>.instance; }
	}

	public CommonManager cm
	{
		get { return SingleObject<CommonManager>.instance; }
	}

	public PreCommonManager pcm
	{
		get { return SingleObject<PreCommonManager>.instance;}
	}

	public HttpConnect hc
	{
		get { return SingleObject<HttpConnect>.instance; }
	}

	#endregion

	/// <summary>
	/// Supplies the value sent in the X-Uuid header, read from ExternalData on each access.
	/// </summary>
	public static string consumekey {
		get {
			return SingleObject<ExternalData>.instance.getConsumeKey;
		}
	}

	/// <summary>
	/// ゲームのURL
	/// </summary>
	public string syvalixURL {
		get {
			// The URL is resolved from the region asset data for the user's region_code on first
			// read and then cached. A later region change is not seen until the field is set again
			// or emptied.
			if (string.IsNullOrEmpty(this._syvalixURL)) {
				this._syvalixURL = this.ed.rm.GetRegionAssetData((GameConfig.RegionList)this.ed.userInfo.region_code).regionUrl;
			}

			return this._syvalixURL;
		}
		set {
			this._syvalixURL = value;
		}
	}

	/// <summary>
	/// Counts each char whose UTF-8 encoding takes more than one byte as 2 and every other char as
	/// 1. Example: "aあ" gives 1 + 2 = 3. Any exception, such as one from a null input, yields 0.
	/// </summary>
	public static int LenByte(string stTarget)
	{
		//変数の初期化
		int iRet = 0;
		try {
			//文字数をバイトに変換
			char[] cString = stTarget.ToCharArray();
			System.Text.Encoding enc = System.Text.Encoding.GetEncoding("utf-8");
			for (int i = 0; i < cString.Length; i++) {
				//1文字のバイト数を取得
				int iCnt = enc.GetByteCount(cString, i, 1);
				//変数に格納
				iRet += iCnt > 1 ? 2 : 1;
			}
			return iRet;
		} catch {
			//異常値を返す
			return 0;
		}
	}
	
	/// <summary>
	/// Returns the byte length of _data after it is serialized to JSON, encrypted with
	/// GameStateXML.EncryptRJ128 under a fixed key and IV, and encoded as UTF-8;
	/// GetCommonRequestHeader sends this as Content-Length.
	/// </summary>
	public static int GetContentLength<T>(T _data) {
		string jsonData = StringUtil.Serialize(_data, true);
		
		string encryptData = GameStateXML.EncryptRJ128(jsonData, "YOUR_RJ128_KEY__", "YOUR_RJ128_IV___");
		byte[] jsonDataByte = Encoding.UTF8.GetBytes(encryptData);

		return jsonDataByte.Length;
	}
	
	// WebViewヘッター用パラメータを取得
	public string getWebviewHeaderParams {
		// Builds a parameter string for web views from seven key=value pairs joined by &, reading
		// device options and user info on each access.
		get {
			return string.Format("platform={0}&region={1}&tz={2}&language={3}&app_package_id={4}&country={5}&player_id={6}",
				                     DeviceOptions.GetDeviceType().ToString(),
				                     this.ed.userInfo.region_code,
				                     DeviceOptions.GetTimeZoneData(),
				                     ((UILabel.Language)SingleObject<ExternalData>.instance.userInfo.language).ToString(),
				                     SystemConfig.getRomId,
				                     this.ed.userInfo.country_code,
				                     this.ed.getPlayerId
			                     );
		}
	}

	/// <summary>
	/// リクエスト用の共通ヘッダーを生成
	/// </summary>
	/// <returns>header: Dictionary<string, string></returns>
	public Dictionary<string, string> GetCommonRequestHeader<T>(T _data)
	{
		// Every header is added with Dictionary.Add, which throws on a duplicate key, so a new
		// header needs a key not already used here.
		Dictionary<string, string> header = new Dictionary<string, string>();

		header.Add("Content-Type", "text/plain");
		header.Add("Content-Length", GetContentLength(_data).ToString());
		header.Add("X-Platform", DeviceOptions.GetDeviceType().ToString());
		header.Add("X-Platform-Version", SystemInfo.operatingSystem);
		header.Add("X-Model", SystemInfo.deviceModel);
		// X-Sim is "1" when the device reports any SIM information and "0" when that information
		// is null or empty.
		header.Add("X-Sim", (string.IsNullOrEmpty(DeviceOptions.GetSimInfo()) ? "0" : "1"));
		header.Add("X-Uuid", consumekey);
		header.Add("X-Platform-User-Id", DeviceOptions.getDeviceID());
		// X-Request-Id carries resuestRetryId, which IsRequestAction resets to 0 on an OK or
		// ChangeAppleJudgeEnv status.
		header.Add("X-Request-Id", resuestRetryId.ToString());

		header.Add("X-App-Version", VersionInfo.Load().Version);			// バージョン数値
		header.Add("X-Main-Revision", ed.nm.main_revision.ToString());		// メインアセットバンドルのリビジョン
		header.Add("X-Assetbundle-Revision", ed.nm.assetbundle_revision.ToString());		// (サブ)アセットバンドルのリビジョン
		header.Add("X-App-Package-Id", SystemConfig.getRomId.ToString());
		header.Add("X-Region", ed.userInfo.region_code.ToString());
		header.Add("X-Timezone", DeviceOptions.GetTimeZoneData());
		header.Add("X-Country", ed.userInfo.country_code);
		header.Add("X-Currency", ed.userInfo.currency_code);
		header.Add("X-Language", ed.language.ToString());
		header.Add("X-Player-Id", ed.getPlayerId.ToString());

		// 日本語文字列対策
		List<string> keyList = new List<string>(header.Keys);
		foreach (var key in keyList) {
			header[Convert.ToString(key)] = Convert.ToString(header[key]);
		}

		return header;
	}

	#region ネットワークエラー処理
	/// <summary>
	/// Holds the outcome of the latest status check, as set by IsRequestAction and IsRequestOK.
	/// </summary>
	public ResponseType prevResponseType {
		get { 
			return this._prevResponseType; 
		}
		private set {
			this._prevResponseType = value;
		}
	}

	/// <summary>
	/// Reports failure when the last status check gave anything other than Success, or when
	/// HttpConnect itself reports a failure.
	/// </summary>
	public bool IsFailed {
		get {
			return (this.prevResponseType != ResponseType.Success || this.hc.IsFailed);
		}
	}

	/// <summary>
	/// Runs IsRequestAction with the default Dialog window action and records the result in
	/// prevResponseType.
	/// </summary>
	public ResponseType IsRequestOK(object _data, System.Action authCallback, bool is_update_revision = false)
	{
		this.prevResponseType = IsRequestAction(_data, authCallback, is_update_revision);
		return this.prevResponseType;
	}

	/// <summary>
	/// Turns a parsed reply into a ResponseType and carries out the side effect that belongs to it.
	/// _windowAction decides how a suspended account and a game data update are handled: Dialog
	/// shows a dialog, isRetry calls retryCallback for a data update, and Through only returns the
	/// type.
	/// </summary>
	public ResponseType IsRequestAction(object _data, System.Action retryCallback, bool is_update_revision, ResponseWindowAction _windowAction = ResponseWindowAction.Dialog)
	{
		try {
			// A reply of another type makes this cast throw, and the catch below turns that into
			// NetworkError; a null reply returns NetworkError at once without any dialog.
			CommonData res = (CommonData)_data;
			if (res == null) {
				this.prevResponseType = ResponseType.NetworkError;
				return this.prevResponseType;
			}

			CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.None;
			ResponseType type = ResponseType.Success;
			this.prevResponseType = type;
			System.Action<System.Action> callbackAction = null;
			// isMaintenance is cleared on every check, so a value left from an earlier reply
			// cannot choose the dialog kind below.
			this.isMaintenance = false;

			switch ((StatusCode)res.status_code) {
			case StatusCode.OK:
				// An OK status ends the retry sequence, so the next request sends X-Request-Id 0.
				this.resuestRetryId = 0;
				
				type = ResponseType.Success;
				break;
			case StatusCode.BadRequest:
				dialogType = CommonManager.ConfirmDialogType.BadRequest;
				type = ResponseType.NetworkError;
				// Closing the Bad Request dialog resends the same request through the caller's
				// retry delegate.
				callbackAction = delegate(System.Action closeDialog) {
					closeDialog();
					retryCallback();
				};
				break;
			case StatusCode.Forbidden:
				dialogType = CommonManager.ConfirmDialogType.Forbidden;
				type = ResponseType.NetworkError;
				callbackAction = delegate(System.Action closeDialog) {
					closeDialog();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
				};
				break;
			case StatusCode.Conflict:
				isMaintenance = true;
				dialogType = CommonManager.ConfirmDialogType.GameDataUpdate;
				type = ResponseType.GameDataUpdate;
				callbackAction = delegate(System.Action closeDialog) {
					closeDialog();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
				};
				break;
			// The judge-environment status is returned as Judge; the dispatch below shows nothing
			// for it, so the caller decides what follows.
			case StatusCode.ChangeAppleJudgeEnv:
				this.resuestRetryId = 0;
				
				type = ResponseType.Judge;
				callbackAction = delegate(System.Action closeDialog) {
					closeDialog();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
				};
				break;
			case StatusCode.SuspendedAccount:
				isMaintenance = true;
				dialogType = CommonManager.ConfirmDialogType.SuspendedAccount;
				type = ResponseType.NetworkError;
				// Only the Dialog action attaches a callback that quits the application, but the
				// dialog still opens below because the type is NetworkError.
				switch(_windowAction) {
				case ResponseWindowAction.Dialog:
					callbackAction = delegate(System.Action closeDialog) {
						closeDialog();
						Application.Quit();
					};
					break;
				case ResponseWindowAction.Through:
				case ResponseWindowAction.isRetry:
					break;
				}
				break;
			case StatusCode.RequiredNewestVersion:
				dialogType = CommonManager.ConfirmDialogType.VersionUp;
				type = ResponseType.NetworkError;
				callbackAction = delegate(System.Action closeDialog) {
					// The version-up callback opens the store URL and does not close the dialog.
					Application.OpenURL(this.ed.getStoreURL);
				};
				break;
			case StatusCode.Unauthorized:
				// An unauthorized reply shows no dialog; the dispatch below starts
				// re-authentication instead.
				type = ResponseType.Auth;
				break;
			case StatusCode.ServiceUnavailable:
				isMaintenance = true;
				dialogType = CommonManager.ConfirmDialogType.Maintenance;
				type = ResponseType.Maintenance;
				callbackAction = delegate(System.Action closeDialog) {
					closeDialog();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
				};
				break;
			case StatusCode.ServiceUnavailableTransfer:
			// Transfer and PvP maintenance keep isMaintenance false, so the generic maintenance
			// confirm dialog is shown and closing it stays in the current scene.
			case StatusCode.ServiceUnavailablePvp:
				isMaintenance = false;
				dialogType = CommonManager.ConfirmDialogType.Maintenance;
				type = ResponseType.Maintenance;
				callbackAction = delegate(System.Action closeDialog) {
					closeDialog();
				};
				break;
			// Multi-play maintenance also uses the generic dialog, but closing it returns to the
			// boot scene.
			case StatusCode.ServiceUnavailableMissionMulti:
				isMaintenance = false;
				dialogType = CommonManager.ConfirmDialogType.Maintenance;
				type = ResponseType.Maintenance;
				callbackAction = delegate(System.Action closeDialog) {
					closeDialog();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
				};
				break;
			default:
				//アセットデータ変調を一律で返す
				type = ResponseType.ResourceError;
				break;
			}

			// The connecting indicator opened by the request method is closed here for every
			// status, except while the boot scene exists.
			if (!SceneManager.IsExsistNowScene(SceneList.SceneBoot)) {
				if (SingleObject<CommonManager>.isInstance) {
					cm.ConnectClose();
				}
			}

			// 情報比較
			if (this.UpdateRevision(res) && this.CheckRevisionUpdate(is_update_revision)) {
				isMaintenance = true;
				dialogType = CommonManager.ConfirmDialogType.GameDataUpdate;
				type = ResponseType.GameDataUpdate;
				callbackAction = delegate(System.Action closeDialog) {
					closeDialog();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
				};
			}

			switch (type) {
			case ResponseType.Success:
			case ResponseType.ResourceError:
				break;
			case ResponseType.NetworkError:
			// RequiredNewestVersion arrives here as NetworkError with the VersionUp dialog kind,
			// so both cases share this branch.
			case ResponseType.VersionUp:
				if (SingleObject<CommonManager>.isInstance) {
					cm.OpenConfirmDialog(dialogType, callbackAction);
				}
				break;
			case ResponseType.Auth:
				// 再認証処理
				this.ReAuth();
				break;
			case ResponseType.GameDataUpdate:
				// With isRetry the request is repeated at once instead of showing the update
				// dialog, and Through leaves everything to the caller.
				switch (_windowAction) {
				case ResponseWindowAction.Dialog:
					if (SingleObject<CommonManager>.isInstance) {
						cm.OpenConfirmDialog(dialogType, callbackAction);
					}
					break;
				case ResponseWindowAction.isRetry:
					retryCallback();
					break;
				case ResponseWindowAction.Through:
					break;
				}
				break;
			case ResponseType.Maintenance:
				// Maintenance dialogs are not shown while the boot scene exists; otherwise a set
				// isMaintenance selects the dialog that shows the server's dialog_message.
				if (!SceneManager.IsExsistNowScene(SceneList.SceneBoot)) {
					if (SingleObject<CommonManager>.isInstance) {
						if (isMaintenance) {
							cm.OpenMaintenanceDialog(res.dialog_message, callbackAction);
						} else {
							cm.OpenConfirmDialog(dialogType, callbackAction);
						}
					}
				}
				break;
			default:
				break;
			}

			prevResponseType = type;
			return type;
		} catch (Exception) {
			// Any exception during the check, including a failed cast or an error while opening a
			// dialog, is reported as NetworkError.
			prevResponseType = ResponseType.NetworkError;
			return ResponseType.NetworkError;
		}
	}

	/// <summary>
	/// Records server revisions: a value counts only when it is positive and different from the
	/// stored one, and it then replaces the stored one. Example: with a stored main revision of 12,
	/// a reply carrying 13 sets the flag and stores 13, while a reply carrying 0 or 12 changes
	/// nothing. The flags are never cleared here, so once set the method keeps returning true until
	/// ResetUpdateRevision.
	/// </summary>
	bool UpdateRevision(CommonData commonData)
	{
		if (commonData.main_revision > 0 && commonData.main_revision != this.main_revision) {
			is_update_main_revision = true;
			this.main_revision = commonData.main_revision;
		}
		if (commonData.assetbundle_revision > 0 && commonData.assetbundle_revision != this.assetbundle_revision) {
			is_update_assetbundle_revision = true;
			this.assetbundle_revision = commonData.assetbundle_revision;
		}
		return is_update_main_revision || is_update_assetbundle_revision;
	}
	#endregion
}
