/*
 * Wraps a set of server JSON endpoints and keeps chosen parts of their responses in this singleton
 * and in ed.userInfo. Each request method builds a request body object from this instance and
 * derives a header from that body with GetCommonRequestHeader. It posts to syvalixURL plus an
 * endpoint path, parses the reply into a typed response held in resData, and branches on the
 * ResponseType that IsRequestOK returns. Success paths copy fields such as box_count, box_hash,
 * friend counts and purchase_price before invoking the caller's callback, so the callback sees the
 * updated state. Most transport failures hand cm.OpenNetwokError a lambda that repeats the same
 * call with the same arguments. StartUp and GetAssetBundleCRC instead report failures through an
 * exception callback, and StartUp also sets assetbundleURL and can replace syvalixURL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using Net;

/// <summary>
/// ネットワーク全体を管理するシングルトンクラス
/// </summary>
public partial class NetworkManager : SingleObject<NetworkManager> {
	// 更新通知処理遅延時間(フレンドサポート)
	private const int MinSupportUpdateTime = 900;
	private const int MinSupportSelect = 5;
	
	// 更新通知処理遅延時間(PvP)
	private const int MinPvPUpdateTime = 600;
	private const int MinPvPOpponentSelect = 3;
	
	// フレンドサポート更新通知処理既定値
	private int new_support_update_time;
	
	// PvP更新通知処理既定値
	private int new_pvp_update_time;
	
	public List<IAPProduct> storeProductList = new List<IAPProduct>();
	
	// VIPショップ購入最小価格
	public uint purchase_price;
	
	// ゲットチェック用変数
	public string box_hash;
	/// <summary>
	/// box_hash and box_count are overwritten with server values by SetResAuth, SetResDate,
	/// SetResBoxGet and SetResDebugAddBox. BoxList sets only box_count, and takes it from the size
	/// of the received list.
	/// </summary>
	public uint box_count;
	
	// メニュー更新用変数
	public uint _friend_new_count;			// 新規フレンド申請数
	public uint _friend_request_count;		// 受信フレンド申請数
	public uint _friend_accept_count;		// フレンド申請残数
	/// <summary>
	/// Set from the auth response in SetResAuth; the Date, BoxList and BoxGet paths leave it
	/// unchanged.
	/// </summary>
	public byte news_flag;
	
	// リビジョン情報
	public int main_revision;
	public int assetbundle_revision;
	public bool is_update_main_revision;
	public bool is_update_assetbundle_revision;
	
	// メンテナンスフラグ
	public bool isMaintenance = false;
	
	public int resuestRetryId = 0;
	
	ResponseType _prevResponseType;

    /// <summary>
    /// BNE内部処理用URL
    /// </summary>
    string _syvalixURL = string.Empty;

    #region api/assetbundlelist_param.json

    /// <summary>古い形式。今後不要予定</summary>
    /// <param name='_success'>成功時コールバック</param>
    /// <param name='_failed'>失敗時コールバック</param>
    public void GetAssetBundleCRC(Action<ResAssetBundleCRC> _success,
                                  Action<Exception> _failed)
    {
        // The URL is assetbundleURL, then the platform directory, then the file name. No separator
        // is inserted between the first two parts, so any slash must already be in one of them.
        // assetbundleURL is assigned in StartUp, so before that this uses whatever value the
        // member held.
        try {
            hc.GET(string.Format("{0}{1}/assetbundlelist_param.json",
				assetbundleURL,
				DeviceOptions.GetPlatformDir()),
                (string successText) => {
                // The parsed object goes straight to _success with no ResponseType check, unlike
                // the endpoint methods below; JsonToObject is called here with false as its second
                // argument.
                var data = HttpConnect.JsonToObject<ResAssetBundleCRC>(successText, false);
                
                _success(data);

            }, (string failedText) => {
                // The failure text is wrapped in a plain Exception and passed on; this path never
                // repeats the request on its own, so the caller decides what to do.
                _failed(new System.Exception(failedText));

            });

        } catch (UnityException unityException) {
            // Only a UnityException thrown synchronously inside this block reaches _failed here;
            // exceptions of other types propagate to the caller.
            _failed(unityException);
        }
    }

    #endregion

    #region api/base/auth.json

    /// <summary>認証APIにアクセスします</summary>
    /// <param name='_success'>成功時コールバック</param>
    public void Auth(Action<CommonData> _success)
    {
        try {
			// Every method in this file except StartUp and GetAssetBundleCRC calls cm.ConnectOpen
			// before it builds its request.
			cm.ConnectOpen();
			
			// GetCommonRequestHeader takes the body object as its argument, so the body is built
			// first and the same instance is then posted below.
			var _requestBodyData = new AuthRequestBodyData(this);

			var _header = GetCommonRequestHeader<AuthRequestBodyData>(_requestBodyData);
			
            // The endpoint is syvalixURL plus a fixed path, so when StartUp replaces syvalixURL,
            // this call and every other call built from it go to the new base.
            hc.POST(syvalixURL + "api/base/auth.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

                // resData is a class member rather than a local; each success callback assigns it
                // and then reads it back for the switch and for the callback.
                resData = HttpConnect.JsonToObject<ResAuth>(successText);
				
				// Auth passes an empty lambda as the rerun action to IsRequestOK. The other
				// endpoints pass a lambda that calls themselves again with the same arguments.
				switch(IsRequestOK(resData, () => {}, false)) {
				case ResponseType.Success:
						// ResourceError still calls _success but skips SetResAuth, so stored auth
						// data and counters keep their earlier values. On NetworkError, or on any
						// ResponseType not listed, neither the state nor the callback is touched.
						SetResAuth((ResAuth)resData);
						_success(resData);
						break;
					case ResponseType.ResourceError:
						_success(resData);
						break;
					case ResponseType.NetworkError:
						break;
				}

            }, (string failedText) => {
				// A transport failure gives cm.OpenNetwokError a lambda that calls Auth again with
				// the same callback; each attempt builds a fresh body and header.
				cm.OpenNetwokError(() => {
					Auth(_success);
					
				});

            });

        } catch (UnityException unityException) {
		}
    }
	
	/// <summary>再認証APIにアクセスします</summary>
    public void ReAuth()
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new AuthRequestBodyData(this);

			var _header = GetCommonRequestHeader<AuthRequestBodyData>(_requestBodyData);
			
            // ReAuth sends through hc.ReAuth instead of hc.POST and takes no caller callback; its
            // outcome is handed on through HttpConnect's Retry.
            hc.ReAuth(syvalixURL + "api/base/auth.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

                resData = HttpConnect.JsonToObject<ResAuth>(successText);
				
				// Passes true as the third IsRequestOK argument; every other IsRequestOK call in
				// this file passes false.
				switch(IsRequestOK(resData, () => {}, true)) {
					case ResponseType.Success:
						SetResAuth((ResAuth)resData);
						// Success stores the new auth data before invoking Retry with ed.getSSId,
						// so the retried request runs after SetResAuth. ResourceError invokes
						// Retry without storing anything.
						SingleObject<HttpConnect>.instance.Retry(ed.getSSId);
						break;
					case ResponseType.ResourceError:
						SingleObject<HttpConnect>.instance.Retry(ed.getSSId);
						break;
					case ResponseType.NetworkError:
						break;
				}

            }, (string failedText) => {
				// On transport failure the whole ReAuth is scheduled again through the error
				// lambda, and Retry is not reached on this path.
				cm.OpenNetwokError(() => {
					ReAuth();
				});

            });

        } catch (UnityException unityException) {
		}
    }
	
	/// <summary>
	/// Copies the auth response into ed.userInfo.authData and overwrites the box counters, both
	/// friend counters and news_flag. This replaces whatever Date, BoxList or BoxGet last wrote to
	/// box_count and box_hash.
	/// </summary>
	void SetResAuth(ResAuth authData) {
		// ユーザー状態情報保存
		ed.userInfo.authData = authData;
		
		box_count = authData.box_count;
		box_hash = authData.box_hash;
		friend_new_count = authData.friend_new_count;
		friend_accept_count = authData.friend_accept_count;
		news_flag = authData.news_flag;
	}

    #endregion

    #region api/base/date.json

    /// <summary>日付・曜日・抽選情報収集APIにアクセスします</summary>
    /// <param name='_success'>成功時コールバック</param>
    public void Date(Action<CommonData> _success)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new DateRequestBodyData(this);

			var _header = GetCommonRequestHeader<DateRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "api/base/date.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

                resData = HttpConnect.JsonToObject<ResDate>(successText);

				// The rerun lambda repeats Date with the same callback.
				switch(IsRequestOK(resData, () => { Date(_success); }, false)) {
					case ResponseType.Success:
						// Order matters: dateData is stored before SetPlayerStatusData reads
						// u_status from it. purchase_price and the box fields are also set before
						// _success, so the callback sees them already updated.
						ed.userInfo.dateData = (ResDate)resData;
						ed.userInfo.SetPlayerStatusData(ed.userInfo.dateData.u_status);
						// VIPショップ購入最小価格
						purchase_price = ed.userInfo.dateData.purchase_price;
						// 日付関連データを保存
						SetResDate(ed.userInfo.dateData);
						_success(resData);
					break;
					case ResponseType.ResourceError:
						_success(resData);
					break;
					case ResponseType.NetworkError:
					break;
				}
            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					Date(_success);
					
				});

            });

        } catch (UnityException unityException) {
		}
    }
	
	/// <summary>
	/// Writes only the box counters from the date response; the friend counters and news_flag stay
	/// as Auth set them.
	/// </summary>
	void SetResDate(ResDate dateData) {
		box_count = dateData.box_count;
		box_hash = dateData.box_hash;
	}

    #endregion

    #region api/base/mail.json

    /// <summary>メール一覧取得APIにアクセスします</summary>
    /// <param name='_success'>成功時コールバック</param>
    public void Mail(Action<CommonData> _success)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new MailRequestBodyData(this);

			var _header = GetCommonRequestHeader<MailRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "api/base/mail.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {
                
                resData = HttpConnect.JsonToObject<ResMail>(successText);

				switch(IsRequestOK(resData, () => { Mail(_success); }, false)) {
					case ResponseType.Success:
						// mailData keeps only the latest successful mail list. Unlike Player and
						// BoxList, this path does not call ed.userInfo.Save.
						mailData = (ResMail)resData;
						
						_success(resData);
					break;
					case ResponseType.ResourceError:
						_success(resData);
					break;
					case ResponseType.NetworkError:
					break;
				}

            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					Mail(_success);
					
				});

            });

        } catch (UnityException unityException) {
		}
    }

    #endregion

    #region api/base/player.json

    /// <summary>プレイヤー情報取得APIにアクセスします</summary>
    /// <param name='_success'>成功時コールバック</param>
    public void Player(Action<CommonData> _success)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new PlayerRequestBodyData(this);

			var _header = GetCommonRequestHeader<PlayerRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "api/base/player.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

                resData = HttpConnect.JsonToObject<ResPlayer>(successText);

				switch(IsRequestOK(resData, () => { Player(_success); }, false)) {
					case ResponseType.Success:
						// The whole player response replaces ed.userInfo.playerData.
						// purchase_price and the mission clear data are then taken from it, and
						// ed.userInfo.Save runs before _success.
						ed.userInfo.playerData = (ResPlayer)resData;
						// VIPショップ購入最小価格
						purchase_price = ed.userInfo.playerData.purchase_price;
						ed.SetMissionClearData(ed.userInfo.playerData.u_mission,
							ed.userInfo.playerData.u_mission_sub);
						ed.userInfo.Save();
						
						_success(resData);
					break;
					case ResponseType.ResourceError:
						_success(resData);
					break;
					case ResponseType.NetworkError:
					break;
				}

            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					Player(_success);
					
				});

            });

        } catch (UnityException unityException) {
		}
    }

    #endregion

    #region api/base/startup.json

    /// <summary>ログイン初期表示APIにアクセスします</summary>
    /// <param name='_success'>成功時コールバック</param>
    /// <param name='_failed'>失敗時コールバック</param>
    public void StartUp(Action<CommonData> _success,
                        Action<Exception> _failed)
    {
        try {
			
			// jailbreakフラグの情報
			int jailbreak_flag = 0;
			
			// isiOSApp is true only when Application.genuine and Application.genuineCheckAvailable
			// are both false; if either one is true, it is false.
			bool isRootDevice = DeviceOptions.isRootDevice();
			bool isiOSApp = !(UnityEngine.Application.genuine ||
				UnityEngine.Application.genuineCheckAvailable);
			
			// The four branches encode the pair of flags: 0 for neither, 1 for a rooted device
			// only, 2 for isiOSApp only, and 3 for both. Once the first two tests fail, exactly
			// one flag is true, so !isRootDevice in the third test means that only isiOSApp is
			// set.
			if(!isRootDevice && !isiOSApp){
				// 改造端末ではなく、改造アプリでもない場合
				jailbreak_flag = 0;
				
			}else if(isRootDevice && isiOSApp){
				// 改造端末で、改造アプリの場合
				jailbreak_flag = 3;
				
			}else if(!isRootDevice){
				//改造端末ではなく、改造アプリの場合
				jailbreak_flag = 2;
				
			}else{
				// 改造端末で、改造アプリではない場合
				jailbreak_flag = 1;
			}
			
			// The flag computed above is the one extra input to the startup body besides this
			// instance.
			var _requestBodyData = new StartUpRequestBodyData(this, jailbreak_flag);

			var _header = GetCommonRequestHeader<StartUpRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "api/base/startup.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

                resData = HttpConnect.JsonToObject<ResStartUp>(successText);
				
				// Uses IsStartUpRequestOK instead of IsRequestOK and passes an empty rerun lambda;
				// Judge is handled only in this method.
				switch(IsStartUpRequestOK(resData, () => {})) {
					case ResponseType.Success:
						startUpData = (ResStartUp)resData;
						
						// キャンペーン一覧データ取得
						if(null != startUpData.m_camp_growth) {
							ed.SetGrowthCampaignListData(startUpData.m_camp_growth);
						}
						if(null != startUpData.m_camp_mission) {
							ed.SetMissionCampaignListData(startUpData.m_camp_mission);
						}
						if(null != startUpData.m_camp_pvp) {
							ed.SetPvPCampaignListData(startUpData.m_camp_pvp);
						}
						
						// assetbundleURL is assigned here and in the Judge branch, and
						// GetAssetBundleCRC reads it to build its URL.
						assetbundleURL = startUpData.base_url_assetbundle;
						// ゲーム開始時処理完了
						_success(resData);
					break;
					case ResponseType.Judge:
						// Judge stores the response and the asset bundle URL but does not call
						// _success. If the alternate base URL in the response is null or empty, no
						// callback runs at all.
						startUpData = (ResStartUp)resData;
						// アセットバンドルURLを特設
						assetbundleURL = startUpData.base_url_assetbundle;
						// レビュー用URLを設定
						if(!string.IsNullOrEmpty(startUpData.base_url_apple_review)){
							// syvalixURL is replaced before the recursive call, so the repeated
							// StartUp, and later requests built from syvalixURL, post to the new
							// base with the same callbacks.
							syvalixURL = startUpData.base_url_apple_review;
							// 再度判定
							StartUp(_success, _failed);
						}
					break;
					case ResponseType.ResourceError:
						_success(resData);
					break;
					case ResponseType.NetworkError:
						// A NetworkError response becomes an exception with fixed text, so the
						// failure reaches the caller instead of a retry lambda.
						_failed(new System.Exception("status code error"));
					break;
				}

            }, (string failedText) => {
                // A transport failure also goes to _failed, with no automatic retry.
                _failed(new System.Exception(failedText));

            });

        } catch (UnityException unityException) {
            _failed(unityException);
        }
    }

    #endregion

    #region api/box/list.json

    /// <summary>ギフトBOX一覧取得APIにアクセスします</summary>
    /// <param name='_success'>成功時コールバック</param>
    public void BoxList(Action<CommonData> _success)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new BoxListRequestBodyData(this);

			var _header = GetCommonRequestHeader<BoxListRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "api/box/list.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

                resData = HttpConnect.JsonToObject<ResBoxList>(successText);

				switch(IsRequestOK(resData, () => { BoxList(_success); }, false)) {
					case ResponseType.Success:
						ed.userInfo.boxListData = (ResBoxList)resData;
						// box_count is recomputed from the list length; for example, 12 entries in
						// u_box give 12. box_hash is not changed by this call.
						box_count = (uint)ed.userInfo.boxListData.u_box.Count;
						ed.userInfo.Save();
						
						_success(resData);
					break;
					case ResponseType.ResourceError:
						_success(resData);
					break;
					case ResponseType.NetworkError:
					break;
				}

            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					BoxList(_success);
					
				});

            });

        } catch (UnityException unityException) {
		}
    }

    #endregion

    #region api/box/get.json

    /// <summary>ギフトBOX受け取りAPIにアクセスします</summary>
    /// <param name='_box_no_list'>対象ギフトBOX</param>
    /// <param name='_success'>成功時コールバック</param>
    public void BoxGet(List<ulong> _box_no_list,
                       Action<CommonData> _success)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new GetRequestBodyData(this, _box_no_list);

			var _header = GetCommonRequestHeader<GetRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "api/box/get.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

                resData = HttpConnect.JsonToObject<ResGet>(successText);

				// Both the rerun lambda and the error lambda reuse the same _box_no_list
				// reference, so any change the caller makes to that list is seen by a retry.
				switch(IsRequestOK(resData, () => { BoxGet(_box_no_list, _success); }, false)) {
					case ResponseType.Success:
						var getData = (ResGet)resData;
						// 所持データからセーブ
						ed.SavePlayerData(getData.item_save_info);

						// Order on success: the saved items are stored first, then the box hash
						// and count come from the response. After that ed.RemovePresent drops the
						// claimed numbers, the PresentBox tutorial action is flagged and userInfo
						// is saved, all before _success.
						SetResBoxGet(getData);
						
						ed.RemovePresent(_box_no_list);
						
						ed.userInfo.SetPlayAction(TutorialDataAsset.TutorialEndTutorial.PresentBox);
						
						ed.userInfo.Save();

						_success(resData);
					break;
					case ResponseType.ResourceError:
						_success(resData);
					break;
					case ResponseType.NetworkError:
					break;
				}

            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					BoxGet(_box_no_list, _success);
					
				});

            });

        } catch (UnityException unityException) {
		}
    }
	
	/// <summary>
	/// Takes box_hash and box_count from the server reply instead of subtracting the claimed boxes
	/// locally.
	/// </summary>
	void SetResBoxGet(ResGet getData) {
		box_hash = getData.box_hash;
		box_count = getData.box_count;
	}

    #endregion

    #region api/chara/awake.json

    /// <summary>覚醒APIにアクセスします</summary>
    /// <param name='_base_chara_no'>ベースとなるキャラ番号</param>
    /// <param name='_material_chara_no_list'>素材となるキャラ番号</param>
    /// <param name='_consume_coin'>消費ゴールド</param>
    /// <param name='_success'>成功時コールバック</param>
    public void CharaAwake(ulong _base_chara_no,
                           ulong[] _material_chara_no_list,
                           uint _consume_coin,
                           Action<CommonData> _success)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new CharaAwakeRequestBodyData(this, _base_chara_no, _material_chara_no_list, _consume_coin);

			var _header = GetCommonRequestHeader<CharaAwakeRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "api/chara/awake.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

                resData = HttpConnect.JsonToObject<ResCharaAwake>(successText);

				switch(IsRequestOK(resData, () => { CharaAwake(_base_chara_no,
						_material_chara_no_list, _consume_coin, _success); }, false)) {
					case ResponseType.Success:
						// The awake result comes from a lookup of the base character made after
						// SavePlayerData, so it reflects whatever that save stored for
						// _base_chara_no.
						charaAwakeData = (ResCharaAwake)resData;
						// 所持データからセーブ
						ed.SavePlayerData(charaAwakeData.item_save_info);
						// 進化結果データセット
						ed.SetAfterAwakeCharaData(
							ed.GetPlayerCharaData(_base_chara_no));
						// アクション発生したのでフラグオン
						ed.userInfo.SetPlayAction(TutorialDataAsset.TutorialEndTutorial.Evolve);

						_success(resData);
					break;
					case ResponseType.ResourceError:
						_success(resData);
					break;
					case ResponseType.NetworkError:
					break;
				}

            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					CharaAwake(_base_chara_no, _material_chara_no_list,
						_consume_coin, _success);
					
				});

            });

        } catch (UnityException unityException) {
		}
    }

    #endregion

    #region api/chara/favorite.json
	
	/// <summary>お気に入り表示onoff処理APIにアクセスします</summary>
    /// <param name='_on_chara_no_list'>お気に入りONにするキャラNO</param>
    /// <param name='_off_chara_no_list'>お気に入りOFFにするキャラNO</param>
    /// <param name='_success'>成功時コールバック</param>
    public void CharaFavarite(ulong[] _on_chara_no_list, ulong[] _off_chara_no_list,
			Action<CommonData> _success)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new CharaFavariteRequestBodyData(this, _on_chara_no_list, _off_chara_no_list);

			var _header = GetCommonRequestHeader<CharaFavariteRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "api/chara/favorite.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

				resData = HttpConnect.JsonToObject<CommonData>(successText);

				// Parses only CommonData, stores nothing and flags no tutorial action.
				switch(IsRequestOK(resData, () => { CharaFavarite(_on_chara_no_list, _off_chara_no_list, _success); }, false)) {
					case ResponseType.Success:
						_success(resData);
					break;
					case ResponseType.ResourceError:
						_success(resData);
					break;
					case ResponseType.NetworkError:
					break;
				}

            }, (string failedText) => {
				// Unlike the other endpoints, a transport failure does not repeat this request.
				// The lambda given to cm.OpenNetwokError only calls cm.CloseDialog, and _success
				// is not called.
				cm.OpenNetwokError(() => {
					cm.CloseDialog();
				});

            });

        } catch (UnityException unityException) {
		}
    }

    #endregion

    #region api/chara/growth.json

    /// <summary>育成APIにアクセスします</summary>
    /// <param name='_base_chara_no'>ベースとなるキャラ番号</param>
    /// <param name='_material_chara_no_list'>素材となるキャラ番号</param>
    /// <param name='_consume_coin'>消費ゴールド</param>
    /// <param name='_camp_growth_ids'>使用した育成キャンペーンID</param>
    /// <param name='_success'>成功時コールバック</param>
    public void CharaGrowth(ulong _base_chara_no,
                            ulong[] _material_chara_no_list,
                            uint _consume_coin,
                            uint[] _camp_growth_ids,
                            Action<CommonData> _success)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new GrowthRequestBodyData(this, _base_chara_no, _material_chara_no_list, _consume_coin, _camp_growth_ids);

			var _header = GetCommonRequestHeader<GrowthRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "api/chara/growth.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

                resData = HttpConnect.JsonToObject<ResGrowth>(successText);

				switch(IsRequestOK(resData, () => {
					CharaGrowth(_base_chara_no, _material_chara_no_list, _consume_coin, _camp_growth_ids, _success);
				}, false)) {
					case ResponseType.Success:
						// The two lookups of _base_chara_no come before and after SavePlayerData,
						// and they form the before/after pair handed to mixResultData.
						CharaData _preBaseCharaData = null;
						CharaData _afterBaseCharaData = null;
						var _baseCharaData = ed.GetPlayerCharaData(_base_chara_no);
						_preBaseCharaData = _baseCharaData;
						
						growthData = (ResGrowth)resData;
						// 所持データからセーブ
						ed.SavePlayerData(growthData.item_save_info);
						
						_afterBaseCharaData = ed.GetPlayerCharaData(_base_chara_no);

						// ResetMixResultData is called before the pair is set, and the character
						// looked up after the save becomes the selected one.
						ed.ResetMixResultData();
						ed.mixResultData.SetCharaData(_preBaseCharaData, _afterBaseCharaData);
						ed.SetSelectCharaData(_afterBaseCharaData);
						// アクション発生したのでフラグオン
						ed.userInfo.SetPlayAction(TutorialDataAsset.TutorialEndTutorial.Growth);
	
						_success(resData);
					break;
					case ResponseType.ResourceError:
						_success(resData);
					break;
					case ResponseType.NetworkError:
					break;
				}

            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					// A transport failure repeats the request with the same base, materials, coin
					// and campaign ids.
					CharaGrowth(_base_chara_no, _material_chara_no_list, _consume_coin, _camp_growth_ids, _success);
					
				});
            });

        } catch (UnityException unityException) {
		}
    }

    #endregion

    #region api/chara/sale.json

    /// <summary>売却APIにアクセスします</summary>
    /// <param name='_sale_chara_no_list'>売却対象キャラ</param>
    /// <param name='_get_coin'>売却予想価格</param>
    /// <param name='_success'>成功時コールバック</param>
    public void Sale(ulong[] _sale_chara_no_list,
                     uint _get_coin,
                     Action<CommonData> _success)
    {
        try {
			cm.ConnectOpen();
			
			// _get_coin is only sent to the server; the stored result comes from item_save_info in
			// the response, not from this value.
			var _requestBodyData = new SaleRequestBodyData(this, _sale_chara_no_list, _get_coin);

			var _header = GetCommonRequestHeader<SaleRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "api/chara/sale.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

                resData = HttpConnect.JsonToObject<ResSale>(successText);

				switch(IsRequestOK(resData, () => { Sale(_sale_chara_no_list, _get_coin, _success); }, false)) {
					case ResponseType.Success:
						saleData = (ResSale)resData;
						// 所持データからセーブ
						ed.SavePlayerData(saleData.item_save_info);
						// アクション発生したのでフラグオン
						ed.userInfo.SetPlayAction(TutorialDataAsset.TutorialEndTutorial.Sell);
						
						_success(resData);
					break;
					case ResponseType.ResourceError:
						_success(resData);
					break;
					case ResponseType.NetworkError:
					break;
				}

            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					Sale(_sale_chara_no_list, _get_coin, _success);
					
				});

            });

        } catch (UnityException unityException) {
		}
    }

    #endregion

    #region api/chara/teammission.json

    /// <summary>チーム編成(ミッション用)APIにアクセスします</summary>
    /// <param name='_u_chara_team_mission'>編成するユーザーチームID</param>
    /// <param name='_success'>成功時コールバック</param>
    /// <param name='_failed'>失敗時コールバック</param>
    public void TeamMission(Dictionary<string, CharaTeamMissionData> _u_chara_team_mission,
                            Action<CommonData> _success, Action<string> _failed)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new TeamMissionRequestBodyData(this, _u_chara_team_mission);

			var _header = GetCommonRequestHeader<TeamMissionRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "api/chara/teammission.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

				resData = HttpConnect.JsonToObject<CommonData>(successText);

				switch(IsRequestOK(resData, () => {
					TeamMission(_u_chara_team_mission, _success, _failed);
				}, false)) {
					// TeamMission flags the Team tutorial action on success; TeamPvP flags none.
					case ResponseType.Success:
						// アクション発生したのでフラグオン
						ed.userInfo.SetPlayAction(TutorialDataAsset.TutorialEndTutorial.Team);
						_success(resData);
					break;
					case ResponseType.ResourceError:
						_success(resData);
					break;
					case ResponseType.NetworkError:
						// NetworkError, and every ResponseType not listed, call _failed with an
						// empty string. The caller therefore gets a failure callback here, whereas
						// most endpoints above stay silent on NetworkError.
						_failed(string.Empty);
					break;
					default:
						_failed(string.Empty);
					break;
				}

            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					TeamMission(_u_chara_team_mission, _success, _failed);
					
				});

            });

        } catch (UnityException unityException) {
		}
    }

    #endregion

    #region api/chara/teampvp.json

    /// <summary>チーム編成(PvP用)APIにアクセスします</summary>
    /// <param name='_u_chara_team_pvp'>編成するユーザーチームID</param>
    /// <param name='_success'>成功時コールバック</param>
    /// <param name='_failed'>失敗時コールバック</param>
    public void TeamPvP(Dictionary<string, CharaTeamPvPData> _u_chara_team_pvp,
                        Action<CommonData> _success, Action<string> _failed)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new TeamPvPRequestBodyData(this, _u_chara_team_pvp);

			var _header = GetCommonRequestHeader<TeamPvPRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "api/chara/teampvp.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

				resData = HttpConnect.JsonToObject<CommonData>(successText);

				switch(IsRequestOK(resData, () => {
					TeamPvP(_u_chara_team_pvp, _success, _failed);
				}, false)) {
					case ResponseType.Success:
						_success(resData);
					break;
					case ResponseType.ResourceError:
						_success(resData);
					break;
					case ResponseType.NetworkError:
						// Same failure routing as TeamMission: NetworkError and any unlisted
						// result call _failed with an empty string.
						_failed(string.Empty);
					break;
					default:
						_failed(string.Empty);
					break;
				}

            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					TeamPvP(_u_chara_team_pvp, _success, _failed);
					
				});
            });

        } catch (UnityException unityException) {
		}
    }

    #endregion

    #region api/debug/addbox.json

    /// <summary>ギフトBOX追加APIにアクセスします</summary>
    /// <param name='_add_box_list'>追加ギフトBOX</param>
    /// <param name='_success'>成功時コールバック</param>
    public void AddBox(Dictionary<string, EventInfoData> _add_box_list,
                       Action<CommonData> _success)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new AddBoxRequestBodyData(this, _add_box_list);

			var _header = GetCommonRequestHeader<AddBoxRequestBodyData>(_requestBodyData);

            // The debug endpoints post under the apidebug/ path of the same syvalixURL base.
            hc.POST(syvalixURL + "apidebug/addbox.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

                resData = HttpConnect.JsonToObject<ResDebugAddBox>(successText);

				// The switch only decides what state to update. AddBox has no early return, so
				// _success below runs for every ResponseType, errors included.
				switch(IsRequestOK(resData, () => {
					AddBox(_add_box_list, _success);
				}, false)) {
					case ResponseType.Success:
					var res = (ResDebugAddBox)resData;
					// On success the box counters take the server's values through
					// SetResDebugAddBox.
					SetResDebugAddBox(res);
					break;
					case ResponseType.ResourceError:
					break;
					case ResponseType.NetworkError:
					break;
				}

				_success(resData);

            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					AddBox(_add_box_list, _success);
					
				});

            });

        } catch (UnityException unityException) {
		}
    }
	
	void SetResDebugAddBox(ResDebugAddBox resData) {
		box_hash = resData.box_hash;
		box_count = resData.box_count;
	}

    #endregion

    #region api/debug/addchara.json

    /// <summary>キャラ追加APIにアクセスします</summary>
    /// <param name='_add_chara_list'>追加キャラ</param>
    /// <param name='_success'>成功時コールバック</param>
    public void AddChara(Dictionary<string, EventInfoData> _add_chara_list,
                         Action<CommonData> _success)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new AddCharaRequestBodyData(this, _add_chara_list);

			var _header = GetCommonRequestHeader<AddCharaRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "apidebug/addchara.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

				resData = HttpConnect.JsonToObject<ResPlayer>(successText);

				switch(IsRequestOK(resData, () => {
					AddChara(_add_chara_list, _success);
				}, false)) {
					// An Auth result returns before _success, so no callback runs. Every other
					// result reaches _success below, and the player data is replaced and saved
					// only on Success.
					case ResponseType.Auth:
						return;
					case ResponseType.Success:
						ed.userInfo.playerData = (ResPlayer)resData;
						ed.userInfo.Save();
						break;
					case ResponseType.ResourceError:
						break;
					case ResponseType.NetworkError:
						break;
				}
				
				_success(resData);

            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					AddChara(_add_chara_list, _success);
					
				});
            });

        } catch (UnityException unityException) {
		}
    }

    #endregion

    #region api/debug/addfriendrequest.json

    /// <summary>フレンド申請増加APIにアクセスします</summary>
    /// <param name='_success'>成功時コールバック</param>
    public void AddFriendRequest(Action<CommonData> _success)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new AddFriendRequestRequestBodyData(this);

			var _header = GetCommonRequestHeader<AddFriendRequestRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "apidebug/addfriendrequest.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

				resData = HttpConnect.JsonToObject<ResAddFriendRequest>(successText);

				switch(IsRequestOK(resData, () => {
					AddFriendRequest(_success);
				}, false)) {
					case ResponseType.Auth:
						return;
					case ResponseType.Success:
						ResAddFriendRequest resultData = (ResAddFriendRequest)resData;
						// Only friend_accept_count is updated; the new-request counter and
						// news_flag keep their values.
						friend_accept_count = resultData.friend_accept_count;
						
						break;
					case ResponseType.ResourceError:
						break;
					case ResponseType.NetworkError:
						break;
				}
				
				// Reached for every result except Auth, including error results that changed
				// nothing.
				_success(resData);

            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					AddFriendRequest(_success);
					
				});

            });

        } catch (UnityException unityException) {
		}
    }

    #endregion

    #region api/debug/addplayerexp.json

    /// <summary>プレイヤー経験値増加APIにアクセスします</summary>
    /// <param name='_add_player_exp'>増加プレイヤー経験値</param>
    /// <param name='_success'>成功時コールバック</param>
    public void AddPlayerExp(uint _add_player_exp,
                             Action<CommonData> _success)
    {
        try {
			cm.ConnectOpen();
			
			var _requestBodyData = new AddPlayerExpRequestBodyData(this, _add_player_exp);

			var _header = GetCommonRequestHeader<AddPlayerExpRequestBodyData>(_requestBodyData);

            hc.POST(syvalixURL + "apidebug/addplayerexp.json",
                    _header,
                    _requestBodyData,
                    (string successText) => {

				resData = HttpConnect.JsonToObject<ResPlayer>(successText);

				switch(IsRequestOK(resData, () => {
					AddPlayerExp(_add_player_exp, _success);
				}, false)) {
					// As in AddChara, an Auth result ends without a callback. Success replaces the
					// whole playerData with the response instead of adding the experience locally.
					case ResponseType.Auth:
						return;
					case ResponseType.Success:
						ed.userInfo.playerData = (ResPlayer)resData;
						ed.userInfo.Save();
						break;
					case ResponseType.ResourceError:
						break;
					case ResponseType.NetworkError:
						break;
				}
				
				_success(resData);

            }, (string failedText) => {
				cm.OpenNetwokError(() => {
					// The retry resends the same _add_player_exp amount with the same callback.
					AddPlayerExp(_add_player_exp, _success);
					
				});

            });

        } catch (UnityException unityException) {
		}
    }

    #endregion
};
