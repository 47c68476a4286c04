/*
 * Declares the request body and response shapes for NetworkManager's server calls. Each request
 * class derives from CommonRequestBodyData, calls SetCommonRequestBodyData with the manager first
 * to fill the shared fields, then copies its own arguments into public snake_case fields. Each
 * response class derives from Net.CommonData and is marked Serializable, and keyed collections are
 * dictionaries with string keys. The types only hold data and do no checks.
 */
using System;
using System.Collections.Generic;
using Net;

// 通信データ定義 (リクエストBodyデータとレスポンス)
public partial class NetworkManager : SingleObject<NetworkManager>
{
	#region リクエストBodyデータ

	// 課金 Android購入前チェック
	public class AndroidCheckRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// product_limit_id is a ushort, so only ids 0 to 65535 fit; a wider id must be narrowed by
		/// the caller before construction.
		/// </summary>
		public string platform_product_id;
		public ushort product_limit_id;

		/// <summary>
		/// SetCommonRequestBodyData runs before the own fields are set, and every constructor in
		/// this file keeps that order; null arguments are stored without error.
		/// </summary>
		public AndroidCheckRequestBodyData(NetworkManager _nm, string _platform_product_id, ushort _product_limit_id) {
			SetCommonRequestBodyData(_nm);
			platform_product_id = _platform_product_id;
			product_limit_id = _product_limit_id;
		}
	}

	// 課金 Androidレシート検証
	public class AndroidVerifyRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Purchase data and signature are stored exactly as passed, with no trimming or
		/// validation.
		/// </summary>
		public string purchase_data;
		public string signature;

		public AndroidVerifyRequestBodyData(NetworkManager _nm, string _purchase_data, string _signature) {
			SetCommonRequestBodyData(_nm);
			purchase_data = _purchase_data;
			signature = _signature;
		}
	}

	// フレンド申請キャンセル
	public class CancelRequestBodyData : CommonRequestBodyData
	{
		public ushort cancel_type;
		/// <summary>
		/// The array reference is stored, not copied, so later edits to the caller's array change
		/// this body; a null array stays null.
		/// </summary>
		public ulong[] cancel_player_id_list;

		public CancelRequestBodyData(NetworkManager _nm, ushort _cancel_type, ulong[] _cancel_player_id_list) {
			SetCommonRequestBodyData(_nm);
			cancel_type = _cancel_type;
			cancel_player_id_list = _cancel_player_id_list;
		}
	}

	// フレンド削除
	public class DeleteRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Takes a single partner id, while cancel and deny take id lists, so deleting several
		/// partners needs one body each.
		/// </summary>
		public ulong partner_player_id;

		public DeleteRequestBodyData(NetworkManager _nm, ulong _partner_player_id) {
			SetCommonRequestBodyData(_nm);
			partner_player_id = _partner_player_id;
		}
	}

	// フレンド申請拒否
	public class DenyRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Stored by reference like the other array parameters here.
		/// </summary>
		public ulong[] deny_player_id_list;

		public DenyRequestBodyData(NetworkManager _nm, ulong[] _deny_player_id_list) {
			SetCommonRequestBodyData(_nm);
			deny_player_id_list = _deny_player_id_list;
		}
	}

	// フレンドお気に入り
	public class FavoriteRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// favorite_type is a raw ushort; no value is checked here.
		/// </summary>
		public ushort favorite_type;
		public ulong partner_player_id;

		public FavoriteRequestBodyData(NetworkManager _nm, ushort _favorite_type, ulong _partner_player_id) {
			SetCommonRequestBodyData(_nm);
			favorite_type = _favorite_type;
			partner_player_id = _partner_player_id;
		}
	}

	// フレンドリスト
	public class FriendListRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Bodies without own fields, like this one, carry only what SetCommonRequestBodyData fills
		/// in.
		/// </summary>
		public FriendListRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// 引き継ぎコード入力
	public class InputRequestBodyData : CommonRequestBodyData
	{
		public ulong public_id;
		public string transfer_code;

		/// <summary>
		/// The transfer code is kept as given, so any whitespace or case cleanup must happen before
		/// construction.
		/// </summary>
		public InputRequestBodyData(NetworkManager _nm, ulong _public_id, string _transfer_code) {
			SetCommonRequestBodyData(_nm);
			public_id = _public_id;
			transfer_code = _transfer_code;
		}
	}

	// 課金 iOS購入前チェック
	public class IosCheckRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Same fields and constructor order as AndroidCheckRequestBodyData; a change to one
		/// platform's check body may need the same change in the other.
		/// </summary>
		public string platform_product_id;
		public ushort product_limit_id;

		public IosCheckRequestBodyData(NetworkManager _nm, string _platform_product_id, ushort _product_limit_id) {
			SetCommonRequestBodyData(_nm);
			platform_product_id = _platform_product_id;
			product_limit_id = _product_limit_id;
		}
	}

	// 課金 iOSレシート検証
	public class IosVerifyRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Unlike the Android verify body, this holds one receipt string and no signature.
		/// </summary>
		public string receipt;

		public IosVerifyRequestBodyData(NetworkManager _nm, string _receipt) {
			SetCommonRequestBodyData(_nm);
			receipt = _receipt;
		}
	}

	// ジュエルショップ購入
	public class JewelShopRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// jewel_shop_id is a uint, wider than the ushort ids used by the purchase check bodies.
		/// </summary>
		public uint jewel_shop_id;

		public JewelShopRequestBodyData(NetworkManager _nm, uint _jewel_shop_id) {
			SetCommonRequestBodyData(_nm);
			jewel_shop_id = _jewel_shop_id;
		}
	}

	// プレイヤー名変更
	public class NameRequestBodyData : CommonRequestBodyData
	{
		public string player_name;

		/// <summary>
		/// Same single field as RegistRequestBodyData; the name passes through unchanged, so length
		/// or character limits are not enforced here.
		/// </summary>
		public NameRequestBodyData(NetworkManager _nm, string _player_name) {
			SetCommonRequestBodyData(_nm);
			player_name = _player_name;
		}
	}

	// PvP対戦相手リスト
	public class OpponentListRequestBodyData : CommonRequestBodyData
	{
		public OpponentListRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// 引き継ぎコード発行
	public class PublishRequestBodyData : CommonRequestBodyData
	{
		public PublishRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// PvPエナジー回復
	public class PvPEnergyRequestBodyData : CommonRequestBodyData
	{
		public PvPEnergyRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// PvP結果
	public class PvPResultRequestBodyData : CommonRequestBodyData
	{
		public string hash;
		public uint win_lose;

		/// <summary>
		/// win_lose is a raw uint and hash a string stored as given; neither is range-checked.
		/// </summary>
		public PvPResultRequestBodyData(NetworkManager _nm, string _hash, uint _win_lose) {
			SetCommonRequestBodyData(_nm);
			hash = _hash;
			win_lose = _win_lose;
		}
	}

	// PvP開始
	public class PvPStartRequestBodyData : CommonRequestBodyData
	{
		public uint pvp_id;
		public ulong opponent_player_id;
		/// <summary>
		/// camp_pvp_ids is uint here, while the mission start bodies use ushort camp ids.
		/// </summary>
		public uint[] camp_pvp_ids;

		public PvPStartRequestBodyData(NetworkManager _nm, uint _pvp_id, ulong _opponent_player_id, uint[] _camp_pvp_ids) {
			SetCommonRequestBodyData(_nm);
			pvp_id = _pvp_id;
			opponent_player_id = _opponent_player_id;
			camp_pvp_ids = _camp_pvp_ids;
		}
	}

	// ランキング 周辺
	public class RankingAroundRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// The five pvp-scoped ranking bodies (around, friend, log, self, total) each hold only a
		/// uint pvp_id; the log-list body holds none.
		/// </summary>
		public uint pvp_id;

		public RankingAroundRequestBodyData(NetworkManager _nm, uint _pvp_id) {
			SetCommonRequestBodyData(_nm);
			pvp_id = _pvp_id;
		}
	}

	// ランキング フレンド
	public class RankingFriendRequestBodyData : CommonRequestBodyData
	{
		public uint pvp_id;

		public RankingFriendRequestBodyData(NetworkManager _nm, uint _pvp_id) {
			SetCommonRequestBodyData(_nm);
			pvp_id = _pvp_id;
		}
	}

	// ランキング 履歴
	public class RankingLogRequestBodyData : CommonRequestBodyData
	{
		public uint pvp_id;

		public RankingLogRequestBodyData(NetworkManager _nm, uint _pvp_id) {
			SetCommonRequestBodyData(_nm);
			pvp_id = _pvp_id;
		}
	}

	// ランキング 履歴一覧
	public class RankingLogListRequestBodyData : CommonRequestBodyData
	{
		public RankingLogListRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// ランキング 自分
	public class RankingSelfRequestBodyData : CommonRequestBodyData
	{
		public uint pvp_id;

		public RankingSelfRequestBodyData(NetworkManager _nm, uint _pvp_id) {
			SetCommonRequestBodyData(_nm);
			pvp_id = _pvp_id;
		}
	}

	// ランキング 総合
	public class RankingTotalRequestBodyData : CommonRequestBodyData
	{
		public uint pvp_id;

		public RankingTotalRequestBodyData(NetworkManager _nm, uint _pvp_id) {
			SetCommonRequestBodyData(_nm);
			pvp_id = _pvp_id;
		}
	}

	// プレイヤー登録
	public class RegistRequestBodyData : CommonRequestBodyData
	{
		public string player_name;

		public RegistRequestBodyData(NetworkManager _nm, string _player_name) {
			SetCommonRequestBodyData(_nm);
			player_name = _player_name;
		}
	}

	// フレンド申請
	public class RequestRequestBodyData : CommonRequestBodyData
	{
		public ulong partner_player_id;

		public RequestRequestBodyData(NetworkManager _nm, ulong _partner_player_id) {
			SetCommonRequestBodyData(_nm);
			partner_player_id = _partner_player_id;
		}
	}

	// フレンド申請リスト
	public class RequestListRequestBodyData : CommonRequestBodyData
	{
		public RequestListRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// ショップ キャラリスト拡張
	public class ShopCharaListRequestBodyData : CommonRequestBodyData
	{
		public ShopCharaListRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// ショップ フレンドリスト拡張
	public class ShopFriendListRequestBodyData : CommonRequestBodyData
	{
		public ShopFriendListRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// スタミナ回復
	public class StaminaRequestBodyData : CommonRequestBodyData
	{
		public StaminaRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// ミッション開始（マルチ ホスト）
	public class StartMultiHostRequestBodyData : CommonRequestBodyData
	{
		/// <summary>
		/// Both arrays are stored by reference; guest ids are ulong player ids and camp mission ids
		/// are ushort.
		/// </summary>
		public uint mission_id;
		public ushort[] camp_mission_ids;
		public ulong[] guest_player_id_list;

		public StartMultiHostRequestBodyData(NetworkManager _nm, uint _mission_id, ushort[] _camp_mission_ids, ulong[] _guest_player_id_list) {
			SetCommonRequestBodyData(_nm);
			mission_id = _mission_id;
			camp_mission_ids = _camp_mission_ids;
			guest_player_id_list = _guest_player_id_list;
		}
	}

	// ミッション開始（ソロ）
	public class StartSoloRequestBodyData : CommonRequestBodyData
	{
		public uint mission_id;
		public ushort[] camp_mission_ids;
		public ulong support_player_id;
		public uint support_chara_id;
		public uint support_chara_level;
		public uint support_skill_level;
		public uint support_ability_count;
		public uint support_luck;
		public uint add_friend_point;

		/// <summary>
		/// Nine arguments are copied by position, and seven of them are uints, so swapping two uint
		/// arguments at a call site still compiles and sends wrong values.
		/// </summary>
		public StartSoloRequestBodyData(NetworkManager _nm, uint _mission_id, ushort[] _camp_mission_ids, ulong _support_player_id, uint _support_chara_id, uint _support_chara_level, uint _support_skill_level, uint _support_ability_count, uint _support_luck, uint _add_friend_point) {
			SetCommonRequestBodyData(_nm);
			mission_id = _mission_id;
			camp_mission_ids = _camp_mission_ids;
			support_player_id = _support_player_id;
			support_chara_id = _support_chara_id;
			support_chara_level = _support_chara_level;
			support_skill_level = _support_skill_level;
			support_ability_count = _support_ability_count;
			support_luck = _support_luck;
			add_friend_point = _add_friend_point;
		}
	}

	// サポートリスト
	public class SupportListRequestBodyData : CommonRequestBodyData
	{
		public SupportListRequestBodyData(NetworkManager _nm) {
			SetCommonRequestBodyData(_nm);
		}
	}

	// チュートリアル進捗
	public class TutorialRequestBodyData : CommonRequestBodyData
	{
		public uint tutorial_id;

		public TutorialRequestBodyData(NetworkManager _nm, uint _tutorial_id) {
			SetCommonRequestBodyData(_nm);
			tutorial_id = _tutorial_id;
		}
	}

	#endregion

	#region レスポンス

	/// <summary>
	/// Besides the common data, the only field is the token string.
	/// </summary>
	[Serializable]
	public class ResAndroidCheck : Net.CommonData
	{
		public string token;
	}

	/// <summary>
	/// ResAndroidVerify and ResIosVerify declare the same fields in the same order; keep them in
	/// step when one changes.
	/// </summary>
	[Serializable]
	public class ResAndroidVerify : Net.CommonData
	{
		public uint purchase_price;
		public PlayerStatusData u_status;
		public Dictionary<string, ProductBonusData> u_product_bonus;
		public string box_hash;
		public uint box_count;
	}

	/// <summary>
	/// Empty response classes such as this carry only what Net.CommonData defines.
	/// </summary>
	[Serializable]
	public class ResCancel : Net.CommonData
	{
	}

	[Serializable]
	public class ResContinue : Net.CommonData
	{
		public PlayerStatusData u_status;
	}

	[Serializable]
	public class ResDelete : Net.CommonData
	{
	}

	/// <summary>
	/// Deny returns two friend counters as uints, not a list.
	/// </summary>
	[Serializable]
	public class ResDeny : Net.CommonData
	{
		public uint friend_new_count;
		public uint friend_accept_count;
	}

	/// <summary>
	/// ResEvent and ResRare declare identical fields, and ResTutorialGasha inherits ResEvent, so it
	/// gets the same two fields.
	/// </summary>
	[Serializable]
	public class ResEvent : Net.CommonData
	{
		public ItemSaveInfoData item_save_info;
		public Dictionary<string, GashaRareCounterEachData> u_gasha_rare_counter_each;
	}

	[Serializable]
	public class ResFavorite : Net.CommonData
	{
	}

	[Serializable]
	public class ResFriend : Net.CommonData
	{
		public ItemSaveInfoData item_save_info;
	}

	[Serializable]
	public class ResFriendList : Net.CommonData
	{
		public Dictionary<string, FriendData> friend_list;
	}

	[Serializable]
	public class ResGiveUp : Net.CommonData
	{
	}

	[Serializable]
	public class ResIosVerify : Net.CommonData
	{
		public uint purchase_price;
		public PlayerStatusData u_status;
		public Dictionary<string, ProductBonusData> u_product_bonus;
		public string box_hash;
		public uint box_count;
	}

	[Serializable]
	public class ResJewelShop : Net.CommonData
	{
		public ItemSaveInfoData item_save_info;
	}

	[Serializable]
	public class ResMailDelete : Net.CommonData
	{
	}

	/// <summary>
	/// Mails and players come as two separate string-keyed dictionaries; nothing in these types
	/// links a mail entry to a player entry.
	/// </summary>
	[Serializable]
	public class ResMailList : Net.CommonData
	{
		public Dictionary<string, MailData> u_mail;
		public Dictionary<string, PlayerData> player_list;
	}

	/// <summary>
	/// A single uint ranking comes alongside the opponent dictionary.
	/// </summary>
	[Serializable]
	public class ResOpponentList : Net.CommonData
	{
		public Dictionary<string, PvPOopponentData> opponent_list;
		public uint ranking;
	}

	[Serializable]
	public class ResProtect : Net.CommonData
	{
	}

	[Serializable]
	public class ResPublish : Net.CommonData
	{
		public string transfer_code;
	}

	[Serializable]
	public class ResPvPEnergy : Net.CommonData
	{
		public PlayerStatusData u_status;
	}

	/// <summary>
	/// PvP result, the verify responses and the three mission result responses all end with the
	/// box_hash and box_count pair.
	/// </summary>
	[Serializable]
	public class ResPvPResult : Net.CommonData
	{
		public uint get_pvp_point;
		public uint ranking;
		public Dictionary<string, PlayerPvPData> u_pvp;
		public Dictionary<string, PvPFloorEventInfo> pvp_floor_event_info;
		public string box_hash;
		public uint box_count;
	}

	/// <summary>
	/// The same PlayerStatusData type as the stamina and shop responses comes back here beside the
	/// start hash.
	/// </summary>
	[Serializable]
	public class ResPvPStart : Net.CommonData
	{
		public string hash;
		public PlayerStatusData u_status;
		public Dictionary<string, PvPOopponentCharaData> opponent_chara_list;
	}

	/// <summary>
	/// Friend, log and total rankings share one shape, a string-keyed dictionary of PvPRankingData;
	/// ResRankingSelf holds only a uint ranking.
	/// </summary>
	[Serializable]
	public class ResRankingFriend : Net.CommonData
	{
		public Dictionary<string, PvPRankingData> ranking_list;
	}

	[Serializable]
	public class ResRankingLog : Net.CommonData
	{
		public Dictionary<string, PvPRankingData> ranking_list;
	}

	[Serializable]
	public class ResRankingLogList : Net.CommonData
	{
		public Dictionary<string, PvPLogListData> m_pvp;
	}

	[Serializable]
	public class ResRankingSelf : Net.CommonData
	{
		public uint ranking;
	}

	[Serializable]
	public class ResRankingTotal : Net.CommonData
	{
		public Dictionary<string, PvPRankingData> ranking_list;
	}

	[Serializable]
	public class ResRare : Net.CommonData
	{
		public ItemSaveInfoData item_save_info;
		public Dictionary<string, GashaRareCounterEachData> u_gasha_rare_counter_each;
	}

	[Serializable]
	public class ResRequest : Net.CommonData
	{
	}

	[Serializable]
	public class ResRequestList : Net.CommonData
	{
		public Dictionary<string, FriendData> request_list;
	}

	/// <summary>
	/// Guest results lack stage_event_info and mission_sub_event_info, which host and solo results
	/// have; only the guest and host results carry mission_meeting_event_info.
	/// </summary>
	[Serializable]
	public class ResResultMultiGuest : Net.CommonData
	{
		public ItemSaveInfoData item_save_info;
		public Dictionary<string, MissionMeetingEventInfoData> mission_meeting_event_info;
		public string box_hash;
		public uint box_count;
	}

	[Serializable]
	public class ResResultMultiHost : Net.CommonData
	{
		public ItemSaveInfoData item_save_info;
		public EventInfoData stage_event_info;
		public Dictionary<string, MissionSubEventInfoData> mission_sub_event_info;
		public Dictionary<string, MissionMeetingEventInfoData> mission_meeting_event_info;
		public string box_hash;
		public uint box_count;
	}

	[Serializable]
	public class ResResultSolo : Net.CommonData
	{
		public ItemSaveInfoData item_save_info;
		public EventInfoData stage_event_info;
		public Dictionary<string, MissionSubEventInfoData> mission_sub_event_info;
		public string box_hash;
		public uint box_count;
	}

	[Serializable]
	public class ResSearch : Net.CommonData
	{
		public FriendData search_result;
	}

	/// <summary>
	/// The shop list expansions, stamina and PvP energy responses each return only a
	/// PlayerStatusData.
	/// </summary>
	[Serializable]
	public class ResShopCharaList : Net.CommonData
	{
		public PlayerStatusData u_status;
	}

	[Serializable]
	public class ResShopFriendList : Net.CommonData
	{
		public PlayerStatusData u_status;
	}

	[Serializable]
	public class ResStamina : Net.CommonData
	{
		public PlayerStatusData u_status;
	}

	/// <summary>
	/// Matches ResStartSolo field for field and adds guest_player_info_list.
	/// </summary>
	[Serializable]
	public class ResStartMultiHost : Net.CommonData
	{
		public string hash;
		public PlayerStatusData u_status;
		public uint[] enemy_sets;
		public DropUnitData[] drop_units;
		public DropGemData[] drop_gems;
		public Dictionary<string, GuestPlayerinfoData> guest_player_info_list;
	}

	[Serializable]
	public class ResStartSolo : Net.CommonData
	{
		public string hash;
		public PlayerStatusData u_status;
		public uint[] enemy_sets;
		public DropUnitData[] drop_units;
		public DropGemData[] drop_gems;
	}

	[Serializable]
	public class ResSupportList : Net.CommonData
	{
		public Dictionary<string, FriendData> support_list;
	}

	/// <summary>
	/// Declares no members of its own and reuses ResEvent's shape, so code that reads ResEvent
	/// fields works on it too.
	/// </summary>
	[Serializable]
	public class ResTutorialGasha : ResEvent
	{
	}

	#endregion
}
