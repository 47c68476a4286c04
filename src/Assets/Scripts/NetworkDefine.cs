/*
 * Extends NetworkManager with the rules for reacting to server status codes, plus the request-body
 * and response classes exchanged with the server. The startup check reads a response's status
 * code, picks a ResponseType and, for error codes, a dialog callback that mostly sends the player
 * back to the boot scene. It also stores the server's revision numbers and stores the result in
 * prevResponseType. The static Is...ResponseOk helpers each return true only for StatusCode.OK and
 * otherwise open a feature-specific dialog. Every request body calls SetCommonRequestBodyData with
 * this manager in its constructor, before setting its own fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Net;
using P31RestKit;

public partial class NetworkManager : SingleObject<NetworkManager>
{
    /// <summary>
    /// LoadSceneをしていないけど、レビジョンUpの自動チェック.
    /// </summary>
    public bool CheckRevisionUpdate()
    {
        // Feeds the combined flag into the private overload, so a pending change of either the
        // main revision or the asset bundle revision counts as an update.
        return CheckRevisionUpdate(is_update_main_revision || is_update_assetbundle_revision);
    }
    /// <summary>
    /// レビジョンUpの自動チェック.
    /// </summary>
    private bool CheckRevisionUpdate(bool is_update_revision)
    {
        // A revision update is reported only when one is pending and the current scene allows it;
        // with nothing pending the scene is never examined.
        if (is_update_revision == false)
        {
            return false;
        }
        return IsRevisionUpdateScene();
    }

    /// <summary>
    /// 現在のシーンがレビジョン更新を開始して良いものか.
    /// </summary>
    private bool IsRevisionUpdateScene()
    {
        // Returns false while any battle-related scene or the boot scene is open, or while the
        // tutorial is open; otherwise a revision update may begin.
        if (SceneManager.IsExsistNowScene(SceneList.SceneBattle)) { return false; }
        if (SceneManager.IsExsistNowScene(SceneList.SceneBattleResult)) { return false; }
        if (SceneManager.IsExsistNowScene(SceneList.SceneBattleLoader)) { return false; }
        if (SceneManager.IsExsistNowScene(SceneList.SceneBoot)) { return false; }
        if (ed.isTutorialOpen) { return false; }
        return true;
    }

    // StartUpのリクエストチェック
    public ResponseType IsStartUpRequestOK(object _data, Action authCallback)
    {
        // Uses the dialog window action and stores the result in prevResponseType, on top of the
        // assignments the callee already makes.
        return prevResponseType = IsStartUpRequestAction(_data, authCallback, ResponseWindowAction.Dialog);
    }

    // StartUpのリクエストに対するアクション
    public ResponseType IsStartUpRequestAction(object _data, Action retryCallback, 
                                               ResponseWindowAction _windowAction=ResponseWindowAction.Dialog)
    {
        try
        {
            // The cast throws for a non-CommonData object, and the catch below turns that into
            // NetworkError; a null input passes the cast and is handled on the next line.
            Net.CommonData tData = (Net.CommonData)_data;
            if (tData == null) { return prevResponseType = ResponseType.NetworkError; }

            bool isCommonAlert = false;
            ResponseType tResponseType;
            tResponseType = ResponseType.Success;

            // Resets the previous result to Success before the switch, so prevResponseType does
            // not keep a stale error while this response is being handled.
            prevResponseType = tResponseType;

            // Each error case stores a callback that receives the dialog's close action, so it can
            // close the dialog before moving on.
            Action<Action> callBack = null;

            // Cleared on every call and set again only for ServiceUnavailable, so the flag
            // reflects just the latest startup response.
            isMaintenance = false;

            switch ((StatusCode)tData.status_code)
            {
                case StatusCode.OK:
                    // A successful response resets the retry counter, as the Apple judge case also
                    // does.
                    resuestRetryId = 0;
                    tResponseType = ResponseType.Success;
                    break;
                case StatusCode.BadRequest:
                    isCommonAlert = true;
                    tResponseType = ResponseType.ResourceError;
                    // BadRequest keeps the player in place: after the dialog closes, the caller's
                    // retry callback runs again.
                    callBack = (dialogOK) => {
                        dialogOK();
                        retryCallback();
                    };
                    break;
                case StatusCode.Forbidden:
                    isCommonAlert = true;
                    tResponseType = ResponseType.ResourceError;
                    callBack = (dialogOK) => {
                        dialogOK();
                        sm.LoadScene(SceneList.SceneBoot,TransitMode.Boot_Top);
                    };
                    break;
                // The judge-environment code is not an error here; its callback is set, but the
                // second switch calls retryCallback directly.
                case StatusCode.ChangeAppleJudgeEnv:
                    resuestRetryId = 0;
                    tResponseType = ResponseType.Judge;
                    callBack = (dialogOK) => {
                        dialogOK();
                        sm.LoadScene(SceneList.SceneBoot,TransitMode.Boot_Top);
                    };
                    break;
                case StatusCode.RequiredNewestVersion:
                    isCommonAlert = true;
                    tResponseType = ResponseType.ResourceError;
                    // For RequiredNewestVersion the callback opens the store URL and does not
                    // invoke the close action it receives.
                    callBack = (s) => {
                        Application.OpenURL(ed.getStoreURL);
                    };
                    break;
                case StatusCode.InternalServerError:
                    isCommonAlert = true;
                    tResponseType = ResponseType.ResourceError;
                    callBack = (dialogOK) => {
                        dialogOK();
                        sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                    };
                    break;
                case StatusCode.ServiceUnavailable:
                    isMaintenance = true;
                    tResponseType = ResponseType.Maintenance;
                    callBack = (dialogOK) => {
                        dialogOK();
                        sm.LoadScene(SceneList.SceneBoot,TransitMode.Boot_Top);
                    };
                    break;
                // Unknown codes become ResourceError without setting isCommonAlert or a callback,
                // so the second switch shows no dialog for them.
                default:
                    tResponseType = ResponseType.ResourceError;
                    break;
            }

            // A zero revision in the response leaves the stored value untouched. For example,
            // main_revision 0 and assetbundle_revision 5 keep the current main revision and set
            // the asset bundle revision to 5.
            if (tData.main_revision != 0)
            {
                this.main_revision = tData.main_revision;
            }

            if (tData.assetbundle_revision != 0)
            {
                this.assetbundle_revision = tData.assetbundle_revision;
            }

            // Runs after both revisions are stored and for every status code, including error
            // responses.
            ResetUpdateRevision();

            switch (tResponseType)
            {
                case ResponseType.Success:
                    break;
                case ResponseType.ResourceError:
                    // Only codes that set isCommonAlert get the error dialog, and only when a
                    // PreCommonManager exists; the dialog's close handler passes an empty action
                    // to the stored callback.
                    if (isCommonAlert && PreCommonManager.isInstance)
                    {
                        pcm.OpenNetwokError(tData.status_code,()=>{callBack(()=>{ });});
                    }
                    break;
                case ResponseType.NetworkError:
                // Maintenance shows the error dialog without the isCommonAlert check; its callback
                // closes nothing extra and loads the boot scene.
                case ResponseType.Maintenance:
                case ResponseType.VersionUp:
                    if (PreCommonManager.isInstance)
                    {
                        pcm.OpenNetwokError(tData.status_code,()=>{callBack(()=>{ });});
                    }
                    break;
                case ResponseType.Judge:
                    // Calls the retry callback right away without opening a dialog; an exception
                    // thrown inside it is caught below and reported as NetworkError.
                    retryCallback();
                    break;
                default:
                    break;
            }

            prevResponseType = tResponseType;
            return tResponseType;
        }
        catch (Exception)
        {
            // Any exception during the cast, the status handling or the immediate callbacks
            // becomes NetworkError, both in the return value and in prevResponseType.
            prevResponseType = ResponseType.NetworkError;
            return ResponseType.NetworkError;
        }
    }

    /// <summary>
    /// データの整合性チェック
    /// </summary>
    public static bool IsConflictResponseOk(StatusCode code)
    {
        // Returns true only for OK. Any other code opens the conflict confirm dialog and/or the
        // pre-common error dialog, depending on which managers exist, and both paths lead back to
        // the boot scene.
        switch (code)
        {
            case StatusCode.OK:
                return true;

            default:
                if (CommonManager.isInstance)
                {
                    CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
                        dialogYes();
                        SceneManager.instance.LoadScene(SceneList.SceneBoot,TransitMode.Boot_Top);
                    });
                }

                if (PreCommonManager.isInstance)
                {
                    // Status code 0 is passed, not the received code, so this dialog does not show
                    // the server's value.
                    PreCommonManager.instance.OpenNetwokError(0,
                                                               () => {
                                                                   SceneManager.instance.LoadScene(SceneList.SceneBoot,TransitMode.Boot_Top);
                                                               });
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// StartUp用データの整合性チェック
    /// </summary>
    public static bool IsStartUpConflictResponseOk(StatusCode code)
    {
        // Same as IsConflictResponseOk, except for the pre-common dialog described below.
        switch (code)
        {
            case StatusCode.OK: return true;

            default:
                if (CommonManager.isInstance)
                {
                    CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
                        dialogYes();
                        SceneManager.instance.LoadScene(SceneList.SceneBoot,TransitMode.Boot_Top);
                    });
                }

                if (PreCommonManager.isInstance)
                {
                    // BadRequest, Forbidden, RequiredNewestVersion and InternalServerError are
                    // skipped because IsStartUpRequestAction already shows the pre-common error
                    // dialog for them with their own callbacks. When both checks run on one
                    // response, that avoids a second dialog.
                    switch (code){
                        case StatusCode.BadRequest: break;
                        case StatusCode.Forbidden: break;
                        case StatusCode.RequiredNewestVersion: break;
                        case StatusCode.InternalServerError: break;
                        default:
                        PreCommonManager.instance.OpenNetwokError(0,
                                                               () => {
                                                                   SceneManager.instance.LoadScene(SceneList.SceneBoot,TransitMode.Boot_Top);
                                                               });
                        break;
                    }

                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Mission用データの整合性チェック
    /// </summary>
    public static bool IsMissionResponseOk(StatusCode code)
    {
        // Mission not-open and closed codes show an informational dialog that only closes itself,
        // keeping the player in the current scene; any other non-OK code is treated as a conflict
        // and returns to boot.
        switch (code)
        {
            case StatusCode.OK: return true;

            case StatusCode.NotOpenMission:
                if (CommonManager.isInstance)
                {
                    CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.MissionNoOpen
                                                             , (closeDialogOK) => {closeDialogOK();});
                }
                break;

            case StatusCode.ClosedMission:
                if (CommonManager.isInstance)
                {
                    CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.MissionClose
                                                             , (closeDialogOK) => {closeDialogOK();});
                }
                break;

            default:
                if (CommonManager.isInstance)
                {
                    CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
                        dialogYes();
                        SceneManager.instance.LoadScene(SceneList.SceneBoot,TransitMode.Boot_Top);
                    });
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// PvP用データの整合性チェック
    /// </summary>
    public static bool IsPvPResponseOk(StatusCode code)
    {
        // Mirrors the mission check with the PvP not-open and closed dialogs; every code other
        // than OK returns false.
        switch (code)
        {
            case StatusCode.OK: return true;

            case StatusCode.NotOpenPvp:
                if (CommonManager.isInstance)
                {
                    CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoOpenPvP
                                                             , (closeDialog) => {closeDialog();});
                }
                break;

            case StatusCode.ClosedPvp:
                if (CommonManager.isInstance)
                {
                    CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.ClosePvP
                                                             , (closeDialog) => {closeDialog();});
                }
                break;

            default:
                if (CommonManager.isInstance)
                {
                    CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
                        dialogYes();
                        SceneManager.instance.LoadScene(SceneList.SceneBoot,TransitMode.Boot_Top);
                    });
                }
                break;
        }
        return false;
    }


    /// <summary>
    /// Gasha用データの整合性チェック
    /// </summary>
    public static bool IsGashaResponseOk(StatusCode code)
    {
        // Gasha closure and maintenance codes reload the gacha top screen after the dialog closes,
        // so the player stays in the gacha area instead of returning to boot.
        switch (code)
        {
            case StatusCode.OK: return true;

            case StatusCode.NotOpenGasha:
                // This call and the other specific gasha cases use CommonManager.instance without
                // the isInstance check used in the default branch.
                CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.GashaNoOpen
                                                         , (closeDialogOK) => {
                                                            closeDialogOK();
                                                            SceneManager.instance.LoadScene(
                                                                       SceneList.SceneGacha,TransitMode.Gasha_Top);});
                break;

            case StatusCode.ClosedGasha:
                CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.GashaClose
                                                         , (closeDialogOK) => {
                                                            closeDialogOK();
                                                            SceneManager.instance.LoadScene(
                                                                       SceneList.SceneGacha,TransitMode.Gasha_Top);});
                break;

            case StatusCode.ServiceUnavailableGashaRare:
            case StatusCode.ServiceUnavailableGashaEvent:
            case StatusCode.ServiceUnavailableGashaFriend:
                CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance
                                                            , (closeDialog) => {
                                                            closeDialog();
                                                            SceneManager.instance.LoadScene(
                                                                        SceneList.SceneGacha,TransitMode.Gasha_Top);});
                break;
            // Tutorial gasha maintenance shows the maintenance dialog but only closes it, with no
            // scene change, unlike the other three gasha maintenance codes.
            case StatusCode.ServiceUnavailableGashaTutorial:
                CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance
                                                            , (closeDialog) => {closeDialog();});
                break;
            default:
                if (CommonManager.isInstance)
                {
                    CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
                        dialogYes();
                        SceneManager.instance.LoadScene(SceneList.SceneBoot,TransitMode.Boot_Top);
                    });
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// TeamMission用データの整合性チェック
    /// </summary>
    public static bool IsTeamMissionCostResponseOk(StatusCode code)
    {
        // The team-mission cost-limit code shows the cost-over dialog and keeps the current scene;
        // other non-OK codes go through the conflict dialog back to boot.
        switch (code)
        {
            case StatusCode.OK: return true;

            case StatusCode.ExceedCharaTeamMissionCostLimit:
                CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.TeamCostOver
                                                            , (closeDialog) => {closeDialog();});
                break;

            default:
                if (CommonManager.isInstance)
                {
                    CommonManager.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
                        dialogYes();
                        SceneManager.instance.LoadScene(SceneList.SceneBoot,TransitMode.Boot_Top);
                    });
                }
                break;
        }
        return false;
    }
    
	// =========
	// ASSETBUNDLE
	// =========
	
	// リクエストBodyデータ
	// AssetBundle CRC取得
	public class AssetBundleCRCBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Sends only the common body fields that SetCommonRequestBodyData copies from the manager.
		/// </summary>
		public AssetBundleCRCBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}
	
	// AssetBundle CRC取得
	[Serializable]
	public class ResAssetBundleCRC : UserCaching.AssetBundleCaches
	{
		
	}
	
	// =========
	// AUTH
	// =========
	
	// リクエストBodyデータ
	// 認証
	public class AuthRequestBodyData : CommonRequestBodyData
	{
		public AuthRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}
	
	// 認証
	[Serializable]
	public class ResAuth : Net.CommonData
	{
		/// <summary>
		/// Authentication result. Besides the player identity and session string, it carries the
		/// box hash and count and the friend counters used for badge numbers.
		/// </summary>
		public UInt64 player_id;
		public string ssid;
		public string box_hash;
		public UInt32 box_count;
		public UInt32 friend_new_count;
		public UInt32 friend_accept_count;
		public byte news_flag;
	}

	// =========
	// DATE
	// =========
	
	// リクエストBodyデータ
	// Date
	public class DateRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Like most request bodies here, it adds no fields of its own.
		/// </summary>
		public DateRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}
		
	// Date
	[Serializable]
	public class ResDate : Net.CommonData
	{
		/// <summary>
		/// Date response: purchase total, login counters with their flags, box state,
		/// support-passive counts and points, and the updated player status.
		/// </summary>
		public uint purchase_price;
		public uint login_total_count;
		public byte login_total_flag;
		public uint login_continuity_count;
		public byte login_continuity_flag;
		
		public string box_hash;
		public uint box_count;
		
		public uint support_passive_friend_count;
		public uint support_passive_guest_count;
		public uint support_passive_friend_point;
		
		public Net.PlayerStatusData u_status;
	}

	// =========
	// MAIL
	// =========
	
	// リクエストBodyデータ
	// Mail
	public class MailRequestBodyData : CommonRequestBodyData
	{
		public MailRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}
	
	// Mail
	[Serializable]
	public class ResMail : Net.CommonData
	{
		/// <summary>
		/// The mail hash and new-mail count come back without the mail contents.
		/// </summary>
		public string mail_hash;
		public uint mail_new_count;
	}

	// =========
	// PLAYER
	// =========
	
	// リクエストBodyデータ
	// Player
	public class PlayerRequestBodyData : CommonRequestBodyData
	{
		public PlayerRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// Player
	[Serializable]
	public class ResPlayer : Net.CommonData
	{
		/// <summary>
		/// Full player snapshot. The dictionary fields hold the player's per-item records
		/// (characters, teams, missions, PvP and others) under string keys.
		/// </summary>
		public string player_name;
		public UInt64 public_id;
		public int group_id;
		public int tutorial_id;
		
		public uint purchase_price;
		public byte product_limit_lift_flag;
		
		public PlayerStatusData u_status;
		
		public Dictionary<string, ProductBonusData> u_product_bonus;
		public Dictionary<string, GashaRareCounterEachData> u_gasha_rare_counter_each;
		public Dictionary<string, CharaData> u_chara;
		public Dictionary<string, CharaBookData> u_chara_book;
		public Dictionary<string, CharaTeamMissionData> u_chara_team_mission;
		public Dictionary<string, CharaTeamPvPData> u_chara_team_pvp;
		public Dictionary<string, Net.MissionData> u_mission;
		/// <summary>
		/// Nested map: the outer key picks a group, the inner dictionary holds that group's
		/// MissionSubData records.
		/// </summary>
		public Dictionary<string, Dictionary<string, MissionSubData>> u_mission_sub;
		public Dictionary<string, PlayerPvPData> u_pvp;
	}

	// =========
	// STARTUP
	// =========
	
	// リクエストBodyデータ
	// StartUp
	public class StartUpRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// The only extra field of the startup request, sent along with the common body fields.
		/// </summary>
		public int hkey;
		public StartUpRequestBodyData(NetworkManager _nm, int _hkey) {
			SetCommonRequestBodyData(_nm);
			hkey = _hkey;
		}
	}
	 
	/// <summary>
	/// Startup response with server URLs, list capacities, function maintenance codes, and the
	/// master tables (keys prefixed m_) as string-keyed dictionaries.
	/// </summary>
	[Serializable]
	public class ResStartUp : Net.CommonData
	{
		public string base_url_apple_review;
		public string base_url_assetbundle;
		public string url_store;
		public string url_support;
		
		public ushort chara_list_max_cap;
		public ushort friend_list_max_cap;
		/// <summary>
		/// Status codes for functions under maintenance; the constructor sets it to an empty array
		/// rather than null.
		/// </summary>
		public ushort[] mainte_function_status_code_list;
		
		public Dictionary<string, ProductLimitData> m_product_limit;
		public Dictionary<string, ProductData> m_product;
		public Dictionary<string, ProductBonusMasterData> m_product_bonus;
		public Dictionary<string, JewalShopData> m_jewel_shop;
		public Dictionary<string, LoginBonusTotalData> m_loginbonus_total;
		public Dictionary<string, LoginBonusContinuityData> m_loginbonus_continuity;
		public Dictionary<string, BannerData> m_banner;
		public Dictionary<string, BackgroundData> m_background;
		public Dictionary<string, GrowthCampData> m_camp_growth;
		public Dictionary<string, MissionCampData> m_camp_mission;
		public Dictionary<string, PvPCampData> m_camp_pvp;
		public Dictionary<string, StageOpenData> m_mission_stage_open;
		public Dictionary<string, GashaFriendData> m_gasha_friend;
		public Dictionary<string, GashaRareData> m_gasha_rare;
		public Dictionary<string, PvPData> m_pvp;
		/// <summary>
		/// デフォルトコンストラクタ.
		/// </summary>
		public ResStartUp()
		{
			/// defalutクラス用データを初期化..

			this.base_url_apple_review = string.Empty;
			// Every field gets a non-null empty value, so code reading a default-constructed
			// instance sees empty strings, zero caps, an empty array and empty dictionaries
			// instead of nulls.
			this.base_url_assetbundle = string.Empty;
			this.url_store = string.Empty;
			this.url_support = string.Empty;
			
			this.chara_list_max_cap = 0;
			this.friend_list_max_cap = 0;
			this.mainte_function_status_code_list = new ushort[0];
			
			this.m_product_limit = new Dictionary<string, ProductLimitData>();
			this.m_product = new Dictionary<string, ProductData>();
			this.m_product_bonus = new Dictionary<string, ProductBonusMasterData>();
			this.m_jewel_shop = new Dictionary<string, JewalShopData>();
			this.m_loginbonus_total = new Dictionary<string, LoginBonusTotalData>();
			this.m_loginbonus_continuity = new Dictionary<string, LoginBonusContinuityData>();
			this.m_banner = new Dictionary<string, BannerData>();
			this.m_background = new Dictionary<string, BackgroundData>();
			this.m_camp_growth = new Dictionary<string, GrowthCampData>();
			this.m_camp_mission = new Dictionary<string, MissionCampData>();
			this.m_camp_pvp = new Dictionary<string, PvPCampData>();
			this.m_mission_stage_open = new Dictionary<string, StageOpenData>();
			this.m_gasha_friend = new Dictionary<string, GashaFriendData>();
			this.m_gasha_rare = new Dictionary<string, GashaRareData>();
			this.m_pvp = new Dictionary<string, PvPData>();
		}
	}

	// =========
	// BOX
	// =========
	
	// リクエストBodyデータ
	// BoxList
	public class BoxListRequestBodyData : CommonRequestBodyData
	{
		public BoxListRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// BoxList
	[Serializable]
	public class ResBoxList : Net.CommonData
	{
		/// <summary>
		/// Box contents keyed by string, returned as a whole list.
		/// </summary>
		public Dictionary<string, BoxData> u_box;
	}
	
	// リクエストBodyデータ
	// BoxGet
	public class GetRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Box numbers to receive; the constructor stores the caller's list reference, so later
		/// changes to that list affect this body before it is serialized.
		/// </summary>
		public List<UInt64> box_no_list;
		
		public GetRequestBodyData(NetworkManager _nm, List<UInt64> _box_no_list) {
			SetCommonRequestBodyData(_nm);
			box_no_list = _box_no_list;
		}
	}
	
	// BoxGet
	[Serializable]
	public class ResGet : Net.CommonData
	{
		/// <summary>
		/// After receiving items, the response returns the saved item info, the box numbers that
		/// were actually received, and a new box hash and count.
		/// </summary>
		public ItemSaveInfoData item_save_info;
		
		public UInt64[] get_box_no_list;
		
		public string box_hash;
		public uint box_count;
	}

	// =========
	// CHARA
	// =========
	
	// リクエストBodyデータ
	// CharaAwake
	public class CharaAwakeRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Awakening request: the base character, the material characters consumed and the coin
		/// cost, all computed by the client.
		/// </summary>
		public UInt64 base_chara_no;
		public UInt64[] material_chara_no_list;
		public uint consume_coin;
		
		public CharaAwakeRequestBodyData(NetworkManager _nm, UInt64 _base_chara_no, UInt64[] _material_chara_no_list, uint _consume_coin) {
			SetCommonRequestBodyData(_nm);
			base_chara_no = _base_chara_no;
			material_chara_no_list = _material_chara_no_list;
			consume_coin = _consume_coin;
		}
	}
	
	// CharaAwake
	[Serializable]
	public class ResCharaAwake : Net.CommonData
	{
		public ItemSaveInfoData item_save_info;
	}
	
	// リクエストBodyデータ
	// CharaFavarite
	public class CharaFavariteRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Toggles favorites in both directions in one request: numbers in the first array are
		/// turned on, numbers in the second are turned off.
		/// </summary>
		public UInt64[] on_chara_no_list;
		public UInt64[] off_chara_no_list;
		
		public CharaFavariteRequestBodyData(NetworkManager _nm, UInt64[] _on_chara_no_list, UInt64[] _off_chara_no_list) {
			SetCommonRequestBodyData(_nm);
			on_chara_no_list = _on_chara_no_list;
			off_chara_no_list = _off_chara_no_list;
		}
	}
	
	// リクエストBodyデータ
	// Growth
	public class GrowthRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Growth request. Like awakening, but it also sends the growth campaign ids the client
		/// applied.
		/// </summary>
		public UInt64 base_chara_no;
		public UInt64[] material_chara_no_list;
		public uint consume_coin;
		public uint[] camp_growth_ids;
		
		public GrowthRequestBodyData(NetworkManager _nm, UInt64 _base_chara_no, UInt64[] _material_chara_no_list, uint _consume_coin, uint[] _camp_growth_ids) {
			SetCommonRequestBodyData(_nm);
			base_chara_no = _base_chara_no;
			material_chara_no_list = _material_chara_no_list;
			consume_coin = _consume_coin;
			camp_growth_ids = _camp_growth_ids;
		}
	}
	
	// Growth
	[Serializable]
	public class ResGrowth : Net.CommonData
	{
		public ItemSaveInfoData item_save_info;
		
		/// <summary>
		/// Server-chosen growth correction type returned with the saved item info.
		/// </summary>
		public uint growth_correction_type;
	}
	
	// リクエストBodyデータ
	// Sale
	public class SaleRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Sale request listing the characters sold and the coin total the client expects to
		/// receive.
		/// </summary>
		public UInt64[] sale_chara_no_list;
		public uint get_coin;
		
		public SaleRequestBodyData(NetworkManager _nm, UInt64[] _sale_chara_no_list, uint _get_coin) {
			SetCommonRequestBodyData(_nm);
			sale_chara_no_list = _sale_chara_no_list;
			get_coin = _get_coin;
		}
	}
	
	// Sale
	[Serializable]
	public class ResSale : Net.CommonData
	{
		public ItemSaveInfoData item_save_info;
	}

	// =========
	// CharaTeamMission
	// =========

	// リクエストBodyデータ
	// TeamMission
	public class TeamMissionRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Sends the whole team-mission dictionary in the same shape as
		/// ResPlayer.u_chara_team_mission.
		/// </summary>
		public Dictionary<string, CharaTeamMissionData> u_chara_team_mission;
		
		public TeamMissionRequestBodyData(NetworkManager _nm, Dictionary<string, CharaTeamMissionData> _u_chara_team_mission) {
			SetCommonRequestBodyData(_nm);
			u_chara_team_mission = _u_chara_team_mission;
		}
	}

	// =========
	// CharaTeamPvP
	// =========

	// リクエストBodyデータ
	// TeamPvP
	public class TeamPvPRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Sends the whole PvP team dictionary in the same shape as ResPlayer.u_chara_team_pvp.
		/// </summary>
		public Dictionary<string, CharaTeamPvPData> u_chara_team_pvp;
		
		public TeamPvPRequestBodyData(NetworkManager _nm, Dictionary<string, CharaTeamPvPData> _u_chara_team_pvp) {
			SetCommonRequestBodyData(_nm);
			u_chara_team_pvp = _u_chara_team_pvp;
		}
	}

	// /debug/addBox
	public class AddBoxRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Box entries to add, keyed by string, each described by an EventInfoData.
		/// </summary>
		public Dictionary<string, EventInfoData> add_box_list;
		public AddBoxRequestBodyData(NetworkManager _nm, Dictionary<string, EventInfoData> _add_box_list) {
			SetCommonRequestBodyData(_nm);
			add_box_list = _add_box_list;
		}
	}
	
	// debug addBox
	[Serializable]
	public class ResDebugAddBox : Net.CommonData
	{
		/// <summary>
		/// Returns only the updated box hash and count.
		/// </summary>
		public string box_hash;
		public uint box_count;
	}

	// /debug/addChara
	public class AddCharaRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Characters to add, keyed by string and described with EventInfoData, as in the add-box
		/// body.
		/// </summary>
		public Dictionary<string, EventInfoData> add_chara_list;
		public AddCharaRequestBodyData(NetworkManager _nm, Dictionary<string, EventInfoData> _add_chara_list) {
			SetCommonRequestBodyData(_nm);
			add_chara_list = _add_chara_list;
		}
	}

	// リクエストBodyデータ
	// AddFriendRequest
	public class AddFriendRequestRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Only the common body fields; the response below carries the updated pending-accept
		/// count.
		/// </summary>
		public AddFriendRequestRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}
	
	// AddFriendRequest
	[Serializable]
	public class ResAddFriendRequest : Net.CommonData
	{
		public uint friend_accept_count;
	}

	// リクエストBodyデータ
	// AddPlayerExp
	public class AddPlayerExpRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Amount of experience to add to the player.
		/// </summary>
		public uint add_player_exp;
		
		public AddPlayerExpRequestBodyData(NetworkManager _nm, uint _add_player_exp) {
			SetCommonRequestBodyData(_nm);
			add_player_exp = _add_player_exp;
		}
	}

	// リクエストBodyデータ
	// AddSupportPassive
	public class AddSupportPassiveRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// One entry per friend point value to add.
		/// </summary>
		public uint[] add_friend_point_list;
		
		public AddSupportPassiveRequestBodyData(NetworkManager _nm, uint[] _add_friend_point_list) {
			SetCommonRequestBodyData(_nm);
			add_friend_point_list = _add_friend_point_list;
		}
	}

	// リクエストBodyデータ
	// DelPlayer
	public class DelPlayerRequestBodyData : CommonRequestBodyData
	{
		public DelPlayerRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// /debug/modChara
	public class ModCharaRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Replacement character records keyed by string, in the same shape as ResPlayer.u_chara.
		/// </summary>
		public Dictionary<string, CharaData> mod_chara_list;
		public ModCharaRequestBodyData(NetworkManager _nm, Dictionary<string, CharaData> _mod_chara_list) {
			SetCommonRequestBodyData(_nm);
			mod_chara_list = _mod_chara_list;
		}
	}
	
	// /debug/modCharaBook
	public class ModCharaBookRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Character book records to add or change, keyed by string.
		/// </summary>
		public Dictionary<string, CharaBookData> add_mod_chara_book_list;
		public ModCharaBookRequestBodyData(NetworkManager _nm, Dictionary<string, CharaBookData> _add_mod_chara_book_list) {
			SetCommonRequestBodyData(_nm);
			add_mod_chara_book_list = _add_mod_chara_book_list;
		}
	}
	
	// /debug/modItem
	public class ModItemRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Item type and count; the meaning of each type value is defined by the server.
		/// </summary>
		public uint type;
		public uint num;
		public ModItemRequestBodyData(NetworkManager _nm, uint _type, uint _num) {
			SetCommonRequestBodyData(_nm);
			type = _type;
			num = _num;
		}
	}
	
	// /debug/modLoginCount
	public class ModLoginCountRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Sets both login counters at once, the total and the consecutive count.
		/// </summary>
		public uint login_total_count;
		public uint login_continuity_count;
		public ModLoginCountRequestBodyData(NetworkManager _nm, uint _login_total_count, uint _login_continuity_count) {
			SetCommonRequestBodyData(_nm);
			login_total_count = _login_total_count;
			login_continuity_count = _login_continuity_count;
		}
	}

	// /debug/modMission
	public class ModMissionRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Mission records to add or change, keyed by string, in the same shape as
		/// ResPlayer.u_mission.
		/// </summary>
		public Dictionary<string, Net.MissionData> add_mod_mission_list;
		public ModMissionRequestBodyData(NetworkManager _nm, Dictionary<string, Net.MissionData> _add_mod_mission_list) {
			SetCommonRequestBodyData(_nm);
			add_mod_mission_list = _add_mod_mission_list;
		}
	}

	// /debug/modPlayerRank
	public class ModPlayerRankRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Player rank to set.
		/// </summary>
		public uint player_rank;
		public ModPlayerRankRequestBodyData(NetworkManager _nm, uint _player_rank) {
			SetCommonRequestBodyData(_nm);
			player_rank = _player_rank;
		}
	}
	
	// /debug/modPvPEnergy
	public class ModPvPEnergyRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// PvP energy value to set.
		/// </summary>
		public uint pvp_energy;
		public ModPvPEnergyRequestBodyData(NetworkManager _nm, uint _pvp_energy) {
			SetCommonRequestBodyData(_nm);
			pvp_energy = _pvp_energy;
		}
	}

	// /debug/modPvPPoint
	public class ModPvPPointRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Sets the points for one PvP entry, selected by pvp_id.
		/// </summary>
		public uint pvp_id;
		public uint pvp_point;
		public ModPvPPointRequestBodyData(NetworkManager _nm, uint _pvp_id, uint _pvp_point) {
			SetCommonRequestBodyData(_nm);
			pvp_id = _pvp_id;
			pvp_point = _pvp_point;
		}
	}

	// /debug/modPvPWinLose
	public class ModPvPWinLoseRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Sets the win and lose counts for the PvP entry given by pvp_id.
		/// </summary>
		public uint pvp_id;
		public uint win_count;
		public uint lose_count;
		public ModPvPWinLoseRequestBodyData(NetworkManager _nm, uint _pvp_id, uint _win_count, uint _lose_count) {
			SetCommonRequestBodyData(_nm);
			pvp_id = _pvp_id;
			win_count = _win_count;
			lose_count = _lose_count;
		}
	}

	// /debug/modStamina
	public class ModStaminaRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Stamina value to set.
		/// </summary>
		public uint stamina;
		public ModStaminaRequestBodyData(NetworkManager _nm, uint _stamina) {
			SetCommonRequestBodyData(_nm);
			stamina = _stamina;
		}
	}

	// /debug/modTutorial
	public class ModTutorialRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Tutorial progress id to set; ResPlayer reports it as a signed tutorial_id.
		/// </summary>
		public uint tutorial_id;
		public ModTutorialRequestBodyData(NetworkManager _nm, uint _tutorial_id) {
			SetCommonRequestBodyData(_nm);
			tutorial_id = _tutorial_id;
		}
	}

	// リクエストBodyデータ
	// Accept
	public class AcceptRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Identifies the other player of the friend request being accepted.
		/// </summary>
		public UInt64 partner_player_id;
		
		public AcceptRequestBodyData(NetworkManager _nm, UInt64 _partner_player_id) {
			SetCommonRequestBodyData(_nm);
			partner_player_id = _partner_player_id;
		}
	}

	// Accept
	[Serializable]
	public class ResAccept : Net.CommonData
	{
		/// <summary>
		/// Both friend counters come back after accepting, so badge counts can be refreshed without
		/// another request.
		/// </summary>
		public uint friend_new_count;
		public uint friend_accept_count;
	}

	// リクエストBodyデータ
	// AcceptList
	public class AcceptListRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Only the common body fields; the pending list comes back in ResAcceptList.
		/// </summary>
		public AcceptListRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// AcceptList
	[Serializable]
	public class ResAcceptList : Net.CommonData
	{
		/// <summary>
		/// Pending friend requests keyed by string, each described by a FriendData.
		/// </summary>
		public Dictionary<string, FriendData> accept_list;
	}

}
