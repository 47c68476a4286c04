using System.Collections.Generic;
using UnityEngine;

public class GameConfig
{
	/// <summary>
	/// ユニットぐらレア度.
	/// </summary>
	public const int UNIT_RARE_MAX = 10;

	/// <summary>
	/// クエストユニット編成最大数.
	/// </summary>
	public const int LOCATION_UNIT_MAX = 5;

	/// <summary>
	/// クエストユニット編成フレンド数.
	/// </summary>
	public const int LOCATION_FRIEND_UNIT_MAX = 1;

	/// <summary>
	/// チームメンバー最大数.
	/// </summary>
	public const int TEAM_MEMBER_MAX = 6;

	/// <summary>
	/// 対人戦ミッションID.
	/// </summary>
	public const uint PVP_MISSION_ID = 1;

	/// <summary>
	/// 対人戦スタミナ.
	/// </summary>
	public const uint PVP_STAMINA_MAX = 3;

	/// <summary>
	/// 対人戦ポイント.
	/// </summary>
	public const int PVP_POINT_MAX = 3;
	
	/// <summary>
	/// 対人戦編成最大数.
	/// </summary>
	public const int PVP_LOCATION_UNIT_MAX = 3;
	
	/// <summary>
	/// スタミナ回復にかかる時間.
	/// </summary>
	public const int RECOVER_STAMINA_TIME = 10 * 60;
	
	/// <summary>
	/// 売却できるユニットの上限値.
	/// </summary>
	public const int UNIT_SELL_COUNT_MAX = 20;

	/// <summary>
	/// 合成できるユニットの上限値.
	/// </summary>
	public const int UNIT_MIX_COUNT_MAX = 10;

	/// <summary>
	///  フレンド pt 最大値
	/// </summary>
	public const int FRIEND_POINT_MAX = 999999;
	
	/// <summary>
	/// 所持金　最大値
	/// </summary>
	public const int YEN_MAX = 999999;
	
	/// <summary>
	/// アビリティ　最大値
	/// </summary>
	public const int ABILITY_COUNT_MAX = 10;

	/// <summary>
	/// メールテキスト文字数　制限
	/// </summary>
	public const int MAIL_TEXT_LENGTH_MAX = 256;
	
	/// <summary>
	/// BGM音量
	/// </summary>
	public const float BGM_VOLUME = 0.45f;

	/// <summary>
	/// SE音量.
	/// </summary>
	public const float SE_VOLUME = 0.6f;

	/// <summary>
	/// ボイス音量.
	/// </summary>
	public const float VOICE_VOLUME = 1.0f;
	
	/// <summary>
	/// BGM音量
	/// </summary>
	public const float DEFAULT_VOLUME_BGM = 1.0f;

	/// <summary>
	/// SE音量.
	/// </summary>
	public const float DEFAULT_VOLUME_SE = 1.0f;

	/// <summary>
	/// ボイス音量.
	/// </summary>
	public const float DEFAULT_VOLUME_VOICE = 1.0f;

	/// <summary>
	/// オプション初期値
	/// </summary>
	public const int DEFAULT_OPTION = 1023;
	
	/// <summary>
	/// ユニット初期リスト	
	/// </summary>
	public const int DEFAULT_UNIT_LIST_MAX = 50;

	/// <summary>
	/// フレンドリスト最大数.
	/// </summary>
	public const int FRIEND_LIST_MAX = 50;

	/// <summary>
	/// プロテクトメール最大数	
	/// </summary>
	public const int MAIL_PROTECT_MAX = 20;
	
	/// <summary>
	/// メールヘッダーの文字数制限	
	/// </summary>
	public const int MAIL_HEAD_LENGTH = 14;

	/// <summary>
	/// デバッグ用キャラID.
	/// </summary>
	public const uint DEBUG_CHARA_ID = 500000;

	/// <summary>
	/// 消去ボタンのSeqno.
	/// </summary>
	public const int DELETE_BUTTON_SEQNO = 0;

	/// <summary>
	/// プレイヤーIDのカンマ文字数	
	/// </summary>
	public const int PLAYER_ID_COMMA_LENGTH = 3;
	
	/// <summary>
	/// ホームバナーの表示間隔（秒）.
	/// </summary>
	public const int HOME_BANNER_TIME = 300;
	
	/// <summary>
	/// ガシャバナーの表示間隔（秒）.
	/// </summary>
	public const int GASHA_BANNER_TIME = 300;
	
	/// <summary>
	/// チュトリアル作成キャラID　御矢なみ.
	/// </summary>
	public const uint TUTORIAL_SUPPORT_CHARA_ID1 = 10496;

	/// <summary>
	/// チュトリアル作成キャラID　哀川寅一.
	/// </summary>
	public const uint TUTORIAL_SUPPORT_CHARA_ID2 = 10023;

	/// <summary>
	/// チュトリアル移動時間 遅延間隔
	/// </summary>
	public const float TUTORIAL_WAIT_TIME = 0.5f;
	
	
	/// <summary>
	/// プレイヤネームの最大文字数
	/// </summary>
	public const int PLAYER_NAME_MAX = 8;

	/// <summary>
	/// ログインボーナスバナー最大数.
	/// </summary>
	public const int LOGIN_BONUS_MAX = 5;

	/// <summary>
	/// 合成ボーナス（属性　片方）.
	/// </summary>
	public const float MIX_ATTR1_BONUS = 1.5f;

	/// <summary>
	/// 合成ボーナス（属性　両方）.
	/// </summary>
	public const float MIX_ATTR2_BONUS = 1.5f;

	/// <summary>
	/// 受け取る経験値の割合.
	/// </summary>
	public const float MIX_EXP_TRANS_VALUE = 0.25f;

	/// <summary>
	/// 合成手数料.
	/// </summary>
	public const int MIX_COST =	100;

	/// <summary>
	/// 限界突破手数料.
	/// </summary>
	public const int EVOLVE_COST = 100;
	
	/// <summary>
	/// 合成時チェック（レアフレーム変えるか）.
	/// </summary>
	public const uint CHECK_MIX_CHARA_RARE = 3;
	
	/// <summary>
	/// レアチェック最大.
	/// </summary>
	public const int FILTER_RARE_MAX = 6;
	
	/// <summary>
	/// 初期ボーナスのアイテムID.
	/// </summary>
	public const int StartBonusItemId = 10000;
	
	/// <summary>
	/// 宝石の最大値.
	/// </summary>
	public const int MaxTradeGemShop = 99;
	
	/// <summary>
	/// クエストユニット作成最大数.
	/// </summary>
	public const int MaxUnits = 4;
	
	/// <summary>
	/// 無効なユニットID.
	/// </summary>
	public const int InvalidUnitId = -1;
	
	/// <summary>
	/// 無効なユニットアイコンレベル
	/// </summary>
	public const int InvalidUnitLv = -1;
	
	/// <summary>
	/// 属性数定数.
	/// </summary>
	public const int AttributeType = 5;
	
	/// <summary>
	/// マルチ同時プレイユーザーの最大数.
	/// </summary>
	public const int MULTI_PLAY_USER_MAX = 3;
	
	/// <summary>
	/// サブミッションの最大値.
	/// </summary>
	public const int SUB_MISSION_MAX = 3;
	
	/// <summary>
	/// バトルユニットアイコン深度.
	/// </summary>
	public const int UNIT_BATTLE_ICON_DEPTH = -20;
	
	/// <summary>
	/// ドラック時チーム表示順の深度.
	/// </summary>
	public const int UNIT_BATTLE_ICON_DRAG_DEPTH = 10;
	
	/// <summary>
	/// ドラック時チーム表示順のユニットの個数.
	/// </summary>
	public const int UNIT_BATTLE_ICON_DRAG_LENGTH = 10;
	
	/// <summary>
	/// ドラック時チーム表示順を見りやすくするユニットの個数.
	/// </summary>
	public const int UNIT_BATTLE_ICON_DRAG_MAX = 50;
	
	/// <summary>
	/// ドラック時チーム表示順の前のユニットの倍率.
	/// </summary>
	public const float UNIT_BATTLE_ICON_DRAG_FRONT_SCALE = 1.28f;
	
	/// <summary>
	/// ドラック時チーム表示順の後のユニットの倍率.
	/// </summary>
	public const float UNIT_BATTLE_ICON_DRAG_BACK_SCALE = 2.0f;
	
	/// <summary>
	/// ユニットアイコン深度.
	/// </summary>
	public const int UNIT_ICON_DEPTH = 71;
	
	/// <summary>
	/// ステージのバナー深度.
	/// </summary>
	public const int STAGE_BANNER_DEPTH = 20;
	
	/// <summary>
	/// 開幕背景の開始リンク
	/// </summary>
	public const uint OPEN_TUTORIAL_START = 0;

	/// <summary>
	/// 開幕背景の終了リンク
	/// </summary>
	public const uint OPEN_TUTORIAL_END = 255;

	/// <summary>
	/// チームスクロールリストのアイテム許容量.
	/// </summary>
	public const int TEAM_SCROLL_LIST_ITEM_MAX = 3;

	/// <summary>
	/// チームのサポート枠が常時表示されてるか.
	/// </summary>
	public const int TEAM_SCROLL_LIST_STATIC_FRAMES = 2;
	
	/// <summary>
	/// ユニットバトルアイコンのサイズ.
	/// </summary>
	public const int UNIT_BATTLE_ICON_SIZE = 110;
	
	/// <summary>
	/// ユニットのデフォルトデータ.
	/// </summary>
	public const string UNIT_DATA_NONE = "-";
	
	/// <summary>
	/// PvPランキングのデフォルトデータ.
	/// </summary>
	public const string PVP_RANKING_EMPTY = "-";
	
	/// <summary>
	/// マルチプレイヤー名のデフォルトデータ.
	/// </summary>
	public const string MULTI_PLAYER_NAME_EMPTY = "-";
	
	/// <summary>
	/// ルームIDのデフォルトデータ.
	/// </summary>
	public const string ROOM_ID_EMPTY = "-";
	
	/// <summary>
	/// ルームパスワードのデフォルトデータ.
	/// </summary>
	public const string ROOM_PASSWORD_EMPTY = "-";
	
	/// <summary>
	/// PvP時間初期化文字列.
	/// </summary>
	public const string PVP_HOUR_EMPTY = "-";
	
	/// <summary>
	/// 共通ウインドウにて、次ページに行ったら終了でよいかの確認フラグ.
	public const bool CONFIRM_WINDOW_NOWPAGE_CLOSE = true;
	
	/// <summary>
	/// プレイヤー年齢確認値.
	/// </summary>
	public const int PLAYER_AGE_CHECK_VALUE = 20;
	
	/// <summary>
	/// 現状のレアのMAX値 戦闘時の演出分岐に使用されている.
	/// </summary>
	public const int BATTLE_DROP_RARES = 99;
	
	/// <summary>
	/// ガシャ背景のデフォルトの深度値.
	/// </summary>
	public const int GASHA_BACKGROUND_DEFAULT_DEPTH = 6;
	/// <summary>
	/// チャラのレア度 レジェンド 決めうち.
	/// </summary>
	public const int CHARA_RARE_LEGEND = 90;

	/// <summary>
	/// RESULTコンティニューのジュエル想定消費数.
	/// </summary>
	public const int USE_CONTINE_JEWEL = 1;
	
	/// <summary>
	/// PVP開催時間表示用フォーマット.
	/// </summary>
	public const string PVP_OPEN_TIME_FORMAT_TOSTRING = " yyyy/MM/dd\nHH:mm";
	
	/// <summary>
	/// ガシャ開催時間表示用フォーマット.
	/// </summary>
	public const string GASHA_OPEN_TIME_FORMAT_TOSTRING = " yyyy/MM/dd HH:mm";
	
	
	/// <summary>
	/// WebViewポップアップサイズ.
	/// </summary>
	public const int WEB_VIEW_WINDOW_WIDTH = 680;
	
	/// <summary>
	/// WebViewポップアップサイズ.
	/// </summary>
	public const int WEB_VIEW_WINDOW_HEIGHT = 720;
	
	/// <summary>
	/// WebViewHeader情報.
	/// </summary>
	public const string WEB_VIEW_COMMON_HEADER_PARAMS = "platform={0}&region={1}&tz={2}&language={3}&app_package_id={4}&country={5}&player_id={6}";
	
	/// <summary>
	/// カウントアップスタンプアニメーション時間	(各アニメーション待ち時間ではなくコツ毎の表示間隔).
	/// </summary>
	public const float SubMissionStampAnimationWaitTime = 0.5f;
	
	/// <summary>
	/// チュートリアルの最大数.
	/// </summary>
	public const int TUTORIAL_MAX_COUNT = 7;
	
	/// <summary>
	/// ストーリーバナー画像アトラスプリフィックス.
	/// </summary>
	public const string IMG_STORY_BANNER_PREFIX = "img_story_banner_";
	
	/// <summary>
	/// イベントバナー画像アトラスプリフィックス.
	/// </summary>
	public const string IMG_EVENT_BANNER_PREFIX = "img_event_banner_";
	
	/// <summary>
	/// 画像プレハブ名.
	/// </summary>
	public const string IMG_CARD_PREFIX = "img_card_";
	
	/// <summary>
	/// 画像アイコン名.
	/// </summary>
	public const string IMG_ICON_PREFIX = "img_icon_";
	
	/// <summary>
	/// 画像サムネイル名.
	/// </summary>
	public const string IMG_THUMNAIL_PREFIX = "img_chakraicon_";

	// BGM名.
	public const string BGM_HOME_AUDIO           = "bgm_1_menu_home";
	public const string BGM_TITLE_AUDIO          = "BGM_2_tittle";
	public const string BGM_PVP_MENU_AUDIO       = "bgm_3_menu_pvp";
	public const string BGM_PVP_BATTLE_AUDIO     = "bgm_4_battle_pvp";
	public const string BGM_BATTLE_NOEMAL_AUDIO  = "bgm_5_battle_normal";
	public const string BGM_BATTLE_EVENT_AUDIO   = "bgm_012_battle_event";
	public const string BGM_BATTLE_BOSS_AUDIO    = "bgm_6_battle_boss";
	public const string BGM_GASHA_AUDIO          = "bgm_7_gasha";

	// メニューSE名.
	public const string SE_SELECT_AUDIO          = "SE_1_menu_slct";
	public const string SE_MODE_CHANGE_AUDIO     = "SE_2_menu_fix";
	public const string SE_CANCEL_AUDIO          = "SE_3_menu_cancel";
	public const string SE_FOOTER_AUDIO          = "SE_4_menu_footer";
	public const string SE_FLICK_AUDIO           = "SE_5_menu_flick";
	public const string SE_GAUGE_AUDIO           = "SE_6_menu_gauge";
	public const string SE_ITEMGET_AUDIO         = "SE_7_item_get";

	// ガシャSE名.
	public const string SE_CUPIN_AUDIO           = "SE_78_gasha_cupin";
	public const string SE_DESTRUCT_AUDIO        = "SE_79_gasha_destruct";
	public const string SE_QUAKE01A_AUDIO        = "SE_80_gasha_quake_01_a";
	public const string SE_QUAKE01B_AUDIO        = "SE_81_gasha_quake_01_b";
	public const string SE_QUAKE02A_AUDIO        = "SE_82_gasha_quake_02_a";
	public const string SE_QUAKE02B_AUDIO        = "SE_83_gasha_quake_02_b";
	public const string SE_GASHA_SMOKEA_AUDIO    = "SE_84_gasha_smoke_a";
	public const string SE_GASHA_SMOKEB_AUDIO    = "SE_85_gasha_smoke_b";
	public const string SE_CHAR_OPEN_AUDIO       = "SE_88_char_open";
	public const string SE_GET_RARE_AUDIO        = "SE_89_get_rare";

	// 演出SE名.
	public const string SE_GET_FIRST_AUDIO       = "JG_1_feature_chara";
	public const string SE_RANK_UP_AUDIO         = "JG_2_levelup";
	public const string SE_EVOLVE_AUDIO          = "JG_6_Revolution";
	public const string SE_MIX_AUDIO             = "JG_5_evolution";
	public const string SE_SPACIAL_REWARD        = "SE_103_special_reward";
	public const string SE_TAB_CHOICE            = "SE_100_choice";
	public const string SE_LOGIN_MARK            = "SE_101_login_mark";
	public const string SE_SUB_MISSION_ClEAR     = "SE_102_clear_submission";

	// バトルSE名.
	public const string SE_TURN_CHANGE_AUDIO     = "SE_12_cutin_sys";
	public const string SE_CHAEA_ACTIVE_AUDIO    = "SE_9_lockon_1";
	public const string SE_CHAEA_TAP_AUDIO       = "SE_11_btl_ui";
	public const string SE_LOCKON_AUDIO          = "SE_8_lockin";
	public const string SE_SELECT_ENTRY_AUDIO    = "SE_10_lockon_2";
	public const string SE_FIELDSKILL_ON_AUDIO   = "SE_57_escape_1";
	public const string SE_FIELDSKILL_OFF_AUDIO  = "SE_57_escape_1";
	public const string SE_SKILL_MODE_ON_AUDIO   = "SE_32_skill_on";
	public const string SE_SSKILL_MODE_ON_AUDIO  = "SE_34_s_skill_on_2";
	public const string SE_BUDDY_CHANGE_AUDIO    = "SE_86_buddy_change";
	public const string SE_SKILL_CUTIN_AUDIO     = "SE_13_cutin_skill";
	public const string SE_BOSS_AVOID_AUDIO      = "SE_14_avoid";
	public const string SE_BOSS_AWAKE_AUDIO      = "SE_15_boss_caution";
	public const string SE_GET_HEAL_ITEM_AUDIO   = "SE_22_heal";


	/// <summary>
	/// ディスプレイ各レイヤーの深度　定義.
	/// </summary>
	public enum ObjectLayer
	{
		UILayer = 5,				//!< 1DisplayObject
		LastLayer = 8,				//!< 1DisplayObject
		CommonLayer = 9,			//!< 1DisplayObject
		SystemLayer = 10,			//!< 1DisplayObject
		AppBackLayer = 11,			//!< 1DisplayObject
		AppMainLayer = 12,			//!< 1DisplayObject
		StoryLayer = 13,			//!< 1DisplayObject
		AppTopLayer = 14,			//!< 1DisplayObject
		SystemTextLayer = 15,		//!< 1DisplayObject
		MaskLayer = 16,				//!< 1DisplayObject
		TutorialLayer = 17,			//!< 1DisplayObject
		BgObjectLayer = 18,			//!< 1DisplayObject
		AppOverLayer = 19,			//!< 1DisplayObject
		PurchaseLayer = 20,			//!< 1DisplayObject
		OverTopLayer = 21,			//!< 1DisplayObject
		AppNaviLayer = 22,			//!< 1DisplayObject
		PurchaseTopLayer = 23,		//!< 1DisplayObject
		SystemDialogLayer = 24,		//!< 1DisplayObject
		Bg = 25,					//!< 1DisplayObject 強制背景のレイヤー
		AppOverObjectLayer = 26,	//!< 1DisplayObject	点滅 ゲージ　衝突アイコンのレイヤー
	}
	

	// 2014.11.01 一連に設定できるアプリケーションレイヤー
	public const int LAYER_DEPTH_UILayer             = 99;
	public const int LAYER_DEPTH_LastLayer           = -80;
	public const int LAYER_DEPTH_CommonLayer         = 50;
	public const int LAYER_DEPTH_SystemLayer         = 96;
	public const int LAYER_DEPTH_AppBackLayer        = -20;
	public const int LAYER_DEPTH_AppMainLayer        = 0;
	public const int LAYER_DEPTH_StoryLayer          = 50;
	public const int LAYER_DEPTH_AppTopLayer         = 30;
	public const int LAYER_DEPTH_SystemTextLayer     = 70;
	public const int LAYER_DEPTH_MaskLayer           = 90;
	public const int LAYER_DEPTH_TutorialLayer       = 98;
	public const int LAYER_DEPTH_BgObjectLayer       = 20;
	public const int LAYER_DEPTH_AppOverLayer        = 95;
	public const int LAYER_DEPTH_PurchaseLayer       = 72;
	public const int LAYER_DEPTH_OverTopLayer        = 97;
	public const int LAYER_DEPTH_AppNaviLayer        = 0;
	public const int LAYER_DEPTH_PurchaseTopLayer    = 95;
	public const int LAYER_DEPTH_SystemDialogLayer   = 100;
	public const int LAYER_DEPTH_Bg                  = 0;	
	public const int LAYER_DEPTH_AppOverObjectLayer  = 80;	

	/// <summary>
	/// 購入時のジュエルMAX.
	/// </summary>
	public const int PURCHASE_JEWEL_MAX_COUNT = 1000;
	
	/// <summary>
	/// 受け取りBOXで最大数スクロールバー用.
	/// </summary>
	public const int PRESENT_BOX_MAX_VIEW_COUNT = 9999;
	
	/// <summary>
	/// 受け取り時の最大数.
	/// </summary>
	public const int PRESENT_GET_MAX_COUNT = 80;
	/// <summary>
	/// ガシャ背景描画サイズ.
	/// </summary>
	public const int GASHA_BACKGROUND_SIZE = 530;
	
	/// <summary>
	/// フレンドガシャ10連ボーナス用.
	/// </summary>
	public const int FRIEND_GASHA_MULTI_COUNT = 10;

	/// <summary>
	/// 属性のインデックス定義.
	/// </summary>
	public enum UNIT_ATTRIBUTE
	{
		UNIT_ATTRIBUTE_NONE = 0,
		UNIT_ATTRIBUTE_SHIN = 1,
		UNIT_ATTRIBUTE_GI   = 2,
		UNIT_ATTRIBUTE_TAI  = 3,
		UNIT_ATTRIBUTE_YU   = 4,
		UNIT_ATTRIBUTE_CHI  = 5,
		UNIT_ATTRIBUTE_MAX  = 5
	};
	
	/// <summary>
	/// 各レアのプラス値（ガンバリ値）（初期値）.
	/// </summary>
	public static readonly Dictionary<int, uint> rarePlusSValues =
		new Dictionary<int, uint>()
		{
			{0,0},      {1,30},     {2,40},     {3,50},     {4,100},    {5,200}, 
			{6,300},    {7,500},    {8,500},    {9,500},    {10,500},   {CHARA_RARE_LEGEND,500},   {91,500},    {92,500},    {93,500},    {94,500},    {95,500},    {(int)LAYER_DEPTH_SystemLayer,500},    {(int)LAYER_DEPTH_OverTopLayer,500},    {(int)LAYER_DEPTH_TutorialLayer,500},    {99,500} 
		};
	
	/// <summary>
	/// 各レアの＋値 (AGI アジリティ).
	/// </summary>
	public static readonly Dictionary<int, uint> rarePlusAValues =
		new Dictionary<int, uint>()
		{
			{0,0},      {1,15},     {2,20},     {3,25},     {4,50},     {5,75}, 
			{6,100},    {7,150},    {8,150},    {9,150},    {10,150},   {CHARA_RARE_LEGEND,150},   {91,150},    {92,150},    {93,150},    {94,150},    {95,150},    {(int)LAYER_DEPTH_SystemLayer,150},    {(int)LAYER_DEPTH_OverTopLayer,150},    {(int)LAYER_DEPTH_TutorialLayer,150},    {99,150}
		};
	
	/// <summary>
	/// 各レアの＋値 (DEF ディフェンス).
	/// </summary>
	public static readonly Dictionary<int, uint> rarePlusDValues =
		new Dictionary<int, uint>()
		{
			{0,0},   {1,0},  {2,0},  {3,0},   {4,0},  {5,0}, 
			{6,0},   {7,0},  {8,0},  {9,0},   {10,0}, {CHARA_RARE_LEGEND,0},  {91,0},  {92,0},  {93,0},  {94,0},  {95,0},  {(int)LAYER_DEPTH_SystemLayer,0},  {(int)LAYER_DEPTH_OverTopLayer,0},  {(int)LAYER_DEPTH_TutorialLayer,0},  {99,0}
		};

	/// <summary>
	/// レア度別の武勲ポイント.
	/// </summary>
	public static readonly Dictionary<int, uint> rareLuckValues =
		new Dictionary<int, uint>()
		{
			{0,0},   {1,15},  {2,20},  {3,40},  {4,60},  {5,80},
			{6,cLuckMaxValue},  {7,cLuckMaxValue},  {8,cLuckMaxValue},  {9,cLuckMaxValue},  {10,cLuckMaxValue}, {CHARA_RARE_LEGEND,cLuckMaxValue},  {91,cLuckMaxValue},  {92,cLuckMaxValue},  {93,cLuckMaxValue},  {94,cLuckMaxValue},  {95,cLuckMaxValue},  {(int)LAYER_DEPTH_SystemLayer,cLuckMaxValue},  {(int)LAYER_DEPTH_OverTopLayer,cLuckMaxValue},  {(int)LAYER_DEPTH_TutorialLayer,cLuckMaxValue},  {99,cLuckMaxValue}
		};

	/// <summary>
	/// アイテムが使用されるシーン
	/// </summary>
	public enum BattleMode
	{
		Normal = 1,		//!< ノーマル戦闘
		PvP    = 2,		//!< 対人戦闘
		Multi  = 3		//!< マルチ戦闘
	};

	/// <summary>
	/// ストーリーモード
	/// </summary>
	public enum StoryMode
	{
		Prologue = 1,   //!< 序章
		Epilogue = 2,	//!< 終章
		Talk = 3		//!< 会話劇
	};

	/// <summary>
	/// ステージの種別.
	/// </summary>
	public enum StageCategory
	{
		Story	= 0,
		Event	= 1,
		Hard	= 2
	};

	/// <summary>
	/// ミッションの種別 (ExternalData.stageTypeIndex の値).
	/// </summary>
	public enum MissionType
	{
		Story	= (int)StageCategory.Story,
		Event	= (int)StageCategory.Event,
		Hard	= (int)StageCategory.Hard
	};

	/// <summary>
	/// バナータイプ	
	/// </summary>
	public enum BannerType
	{
		Title		= 1,	//!< タイトル
		Home		= 2,	//!< ホーム 
		GashaFriend	= 100,	//!< フレンドガシャ
		GashaRare	= 101,	//!< レアガシャ
		HomeBg		= 200	//!< ホーム背景
	};

	/// <summary>
	/// キャラクタータイプ			
	/// </summary>
	public enum CharaType
	{
		Mix			= 90,
		Evolve		= 91,
		Coin		= 92,
		Plus		= 93
	};

	/// <summary>
	/// フレンドリストの行動タイプ(お気に入り).			
	/// </summary>
	public enum FriendListFavoriteType
	{
		On = 1,
		Off = 2
	};

	/// <summary>
	/// フレンドリストの行動タイプ(申請取り消し).			
	/// </summary>
	public enum FriendListRequestCancelType
	{
		One = 1,
		All = 2
	}

	public enum InfomationType
	{
		Important = 0,	//!< 重要なお知らせ
		Event = 1		//!< イベント発生時のお知らせ
	}

	/// <summary>
	/// キャンペーンのタイプ
	/// </summary>
	public enum MissionCampaignType
	{
		StaminaHalfCampaign = 1,	//!< スタミナ半額
		DropCampaign		= 2,	//!< ドロップ率アップ
		ExpCampaign			= 3,	//!< 経験値アップ
		CoinCampaign		= 4,	//!< 銭アップ
		FriendPointCampaign = 5		//!< フレポインUP
	};

	/// <summary>
	/// キャンペーンのタイプ
	/// </summary>
	public enum GrowthCampaignType
	{
		SuccessUpCampaign = 1,	//!< 成功率アップ
		CostCutCampaign   = 2,	//!< 手数料半額
	}

	/// <summary>
	/// キャンペーンのタイプ
	/// </summary>
	public enum PvPCampaignType
	{
		GetPointCampaign = 1	//!< 対戦ポイント獲得アップ.
	};

	/// <summary>
	/// 通信対戦の時、どちらが勝ったかを伝えるタイプ
	/// </summary>
	public enum PvPResultType
	{
		Win = 1,
		Lose = 2
	};

	/// <summary>
	/// どこのリージョンに接続するか.
	/// </summary>
	public enum RegionList
	{
		Tokyo    = 1,	//!< 東京
		Virginia = 2,	//!< バージニア
		SaoPaulo = 3	//!< サンパウロ
	};

	/// <summary>
	/// プレゼントアイテムの種別.
	/// </summary>
	public enum PresentItemType
	{
		None		= 0,	//!< 無し.
		Charactor	= 1,	//!< キャラクター.
		Jewel		= 2,	//!< ジュエル.
		Gem			= 3,	//!< 宝石.
		Gem_Rare	= 4,	//!< レア宝石.
		Gem_Special	= 5,	//!< スペシャル宝石.
		Coin		= 6,	//!< 銭.
		FriendPoint	= 7,	//!< フレンドポイント.
		Max			= 100	//!< 最大値.
	};

	/// <summary>
	/// チュトリアル作成用ミッションID.
	/// </summary>
	public static List<int> TutorialMissionIds = new List<int>()
	{
		100001,	// ゲーム開始.
		100002,	// ゲーム開始.
	};
	
	public const uint MISSION_DEBUG_MISSION = 1000;

	/// <summary>
	/// 武勲ポイントの上限値.
	/// </summary>
	public const uint cLuckMaxValue = 99;

	/// <summary>
	/// サブミッションの条件タイプ.
	/// </summary>
	public enum SubMissionConditionType
	{
		CharaDead			= 0,    //!< キャラクタ死亡回数.
		Continue			= 1,    //!< コンティニュー回数.
		SkillUsed			= 2,    //!< スキル使用回数.
		TurnCount			= 3,    //!< ターン数.
		HealUsed			= 4,    //!< 回復使用回数.
		Damage				= 5,    //!< ダメージ数.
		SSkillUsed			= 6,    //!< SSスキル使用回数.
		Disease				= 7,    //!< 状態異常回数.
		TypeLimited			= 8,    //!< 指定型の条件.
		AttrLimited			= 9,    //!< 指定属性の条件.
		CharaCost			= 10,   //!< 特定キャラクタのコスト.
		TeamCost			= 11,   //!< 特定キャラクタ以外のチーム合計コスト.
		ComboLastAttack		= 12,   //!< 通常攻撃で倒した.
		MultiPlay			= 13,   //!< マルチプレイを行っている.
		SkillLastAttack		= 14,   //!< スキル攻撃で倒した.
		AllDestroyEnemy		= 15,   //!< すべての敵を直接の攻撃またはスキル攻撃で倒した.
		Max					= 16    //!< 最大値.
	};

	/// <summary>
	/// サブミッションの比較(強弱)タイプ.
	/// </summary>
	public enum SubMissionSignType
	{
		Same		= 0,    //!< 条件と値が同じ.
		UnderMore	= 1,    //!< 値より上かどうか.
		TopMore		= 2,    //!< 値より下がどうか.
		LessThan	= 3,    //!< 値より小さいかどうか.
		OrMore		= 4,     //!< 値以上かどうか.
	}

	/// <summary>
	/// Main ガシャの Rare背景.
	/// </summary>
	public static readonly Dictionary<int, string> mainRareBgNameList =	// Mainメインのフォームとかキャラの背景とか.
		new Dictionary<int, string>()
		{
			{0,string.Empty},      {1,"charaicon_r01_bg"},     {2,"charaicon_r02_bg"},     {3,"charaicon_r03_bg"},     {4,"charaicon_r04_bg"},     {5,"charaicon_r05_bg"},
			{6,"charaicon_r06_bg"},{7,"charaicon_r07_bg"},    {8,"charaicon_r08_bg"},    {9,"charaicon_r09_bg"},    {CHARA_RARE_LEGEND,"charaicon_r90_bg"}
		};
	
	/// <summary>
	/// Mainガシャの Rare枠のスプライト名	.
	/// </summary>
	public static readonly Dictionary<int, string> mainRareFrameNameList =	// Mainメインのフォームとかキャラの背景とか.
		new Dictionary<int, string>()
		{
			{0,string.Empty},      {1, "charaicon_r01_frame"}, {2, "charaicon_r02_frame"}, {3, "charaicon_r03_frame"}, {4, "charaicon_r04_frame"}, {5, "charaicon_r05_frame"},
			{6,"charaicon_r06_frame"},{7,"charaicon_r07_frame"}, {8, "charaicon_r08_frame"}, {9, "charaicon_r09_frame"}, {CHARA_RARE_LEGEND,"charaicon_r90_frame"}
		};
	
	/// <summary>
	/// Mainガシャの Rare枠のテキスト名.
	/// </summary>
	public static readonly Dictionary<int, string> mainRareTextNameList =	// Mainメインのフォームとかキャラの背景とか.
		new Dictionary<int, string>()
		{
			{0,string.Empty},      {1,"charaicon_r01_txt"},     {2,"charaicon_r02_txt"},     {3,"charaicon_r03_txt"},     {4,"charaicon_r04_txt"},     {5,"charaicon_r05_txt"},    {6,"charaicon_r06_txt"}
		};
	
	
	/// <summary>
	/// Main ガシャの 大属性アイコン
	/// </summary>
	public static readonly Dictionary<int, string> mainAttrIconLargeNameList =
		new Dictionary<int, string>()
		{
			{0,string.Empty},      {1,"00_IcomZokuseiLarge_shin"}, {2,"00_IcomZokuseiLarge_gi"}, {3,"00_IcomZokuseiLarge_tai"}, {4,"00_IcomZokuseiLarge_yu"}, {5,"00_IcomZokuseiLarge_chi"}
		};

	
	/// <summary>
	/// Rare枠のスプライト名	.
	/// </summary>
	public static readonly Dictionary<int, string> rareFrameNameList =
		new Dictionary<int, string>()
		{
			{0,string.Empty},      {1, "charaicon_r01_txt"}, {2, "charaicon_r02_txt"}, {3, "charaicon_r03_txt"}, {4, "charaicon_r04_txt"}, {5, "charaicon_r05_txt"},
			{6,"charaicon_r06_txt"}
		};
	
	/// <summary>
	///  ランクランプアイコン名.
	/// </summary>
	public static readonly Dictionary<int, string> missionRankNameList =
		new Dictionary<int, string>()
		{
			{0,string.Empty}, {1,"05_Text_Level_D"}, {2,"05_Text_Level_C"}, {3,"05_Text_Level_B"}, {4,"05_Text_Level_A"}, {5, "05_Text_Level_S"}
		};

	/// <summary>
	/// ドロップリストのアイコンはレア度に基づいて割り振る.
	/// </summary>
	public static readonly Dictionary<int, string> dropIconList =
		new Dictionary<int, string>()
		{
			{1,"00_IconNinfuda_r01"}, {2,"00_IconNinfuda_r02"},
			{3,"00_IconNinfuda_r03"}, {4,"00_IconNinfuda_r04"},
			{5,"00_IconNinfuda_r05"}, {6,"00_IconNinfuda_r06"},
			{7,"00_IconNinfuda_r07"}, {8,"00_IconNinfuda_r08"},
			{9,"00_IconNinfuda_r09"}, {90, "00_IconNinfuda_r90"},
			{91,"00_IconNinfuda_r91"}, {92, "00_IconNinfuda_r92"},
			{93, "00_IconNinfuda_r93"}, {94, "00_IconNinfuda_r94"},
			{95,"00_IconNinfuda_r95"}, {LAYER_DEPTH_SystemLayer, "00_IconNinfuda_r96"},
			{LAYER_DEPTH_OverTopLayer, "00_IconNinfuda_r97"}, {LAYER_DEPTH_TutorialLayer, "00_IconNinfuda_r98"},
			{99, "00_IconNinfuda_r99"}
		};

	/// <summary>
	/// Jewelの値段.
	/// </summary>
	public static readonly List<string> releasejewelShopList =	// 購入時のジュエルの金額
		new List<string>(){string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};

	/// <summary>
	/// お気に入りの状態のdata.
	/// </summary>
	public static readonly Dictionary<byte,ushort> favoriteType =
		new Dictionary<byte,ushort>()
	{
		{0, 2},			//!< お気に入りリストのSeqNo.
		{1, 1}			//!< クリアリストのSeqNo.
	};

	// ユニットお気に入りアイコン画像.
	public const string UNIT_DETAIL_FAVORITE_ON     = "charadetail_rock_btn_on";
	public const string UNIT_DETAIL_FAVORITE_OFF    = "charadetail_rock_btn_off";
	// ユニットお気に入りアイコン画像のアトラス名.
	public static readonly Dictionary<byte, string> favoriteIconName =
		new Dictionary<byte,string>()
	{
		{0, UNIT_DETAIL_FAVORITE_OFF},	//!< お気に入り解除状態.
		{1, UNIT_DETAIL_FAVORITE_ON}	//!< お気に入り状態.
	};

	/// <summary>
	/// プレゼントアイテムのアイコン名.
	/// </summary>
	public static readonly Dictionary<PresentItemType, string> presentItemIconNameList =
		new Dictionary<PresentItemType, string>()
		{
			{PresentItemType.None, string.Empty},
			{PresentItemType.Charactor, string.Empty},
			{PresentItemType.Jewel, "item_jewel_icon"},
			{PresentItemType.Gem, "16_item_stone"},
			{PresentItemType.Gem_Rare, "16_item_stone"},
			{PresentItemType.Gem_Special, "16_item_stone"},
			{PresentItemType.Coin, "item_money_icon"},
			{PresentItemType.FriendPoint, "item_friendpoint_icon"},
		};

	/// <summary>
	/// 強化キャンペーンのテキスト.
	/// </summary>
	public static readonly Dictionary<GrowthCampaignType, string> growthCampaignTextList =
		new Dictionary<GrowthCampaignType, string>()
		{
			{GrowthCampaignType.SuccessUpCampaign, "campaign_9"},
			{GrowthCampaignType.CostCutCampaign, "campaign_15"},
		};

	/// <summary>
	/// 強化キャンペーンのテキスト色.
	/// </summary>
	public static readonly Dictionary<GrowthCampaignType, Color> growthCampaignTextColorList =
		new Dictionary<GrowthCampaignType, Color>()
		{
			{GrowthCampaignType.SuccessUpCampaign, new Color(1f, 138f / 255f, 115f / 255f)},
			{GrowthCampaignType.CostCutCampaign, new Color(248f / 255f, 247f / 255f, 137f / 255f)},
		};

	/// <summary>
	/// ユニットメニューリスト.
	/// </summary>
	public static readonly Dictionary<int, string> releaseUnitMenuList =
		new Dictionary<int,string>()
		{
			{0, "common_name_10"},
			{1, "common_name_11"},
			{2, "common_name_13"},
			{3, "common_name_14"},
			{4, "common_name_15"},
			{5, "common_name_16"},
		};

	/// <summary>
	/// ユニットメニューリストのアイコンリスト.
	/// </summary>
	public static readonly Dictionary<int, string> releaseUnitMenuIconList =
		new Dictionary<int,string>()
		{
			{0, "list_icon_team"},
			{1, "list_icon_strengthen"},
			{2, "list_icon_awaken"},
			{3, "list_icon_dismissal"},
			{4, "list_icon_charalist"},
			{5, "list_icon_picturebook"},
		};
	
	/// <summary>
	/// ショップメニューリスト.
	/// </summary>
	public static readonly Dictionary<int, string> releaseShopMenuList =
		new Dictionary<int,string>()
		{
			{0, "common_name_40"},
			{1, "common_name_41"},
			{2, "common_name_272"},
			{3, "common_name_268"},
			{4, "common_name_44"},
		};
	
	/// <summary>
	/// ショップメニューのリストのアイコンリスト.
	/// </summary>
	public static readonly Dictionary<int, string> releaseShopMenuIconList =
		new Dictionary<int,string>()
		{
			{0, "list_icon_purchase_stone"},
			{1, "list_icon_recovery_stamina"},
			{2, "list_icon_recovery_pvp"},
			{3, "list_icon_extension_charalist"},
			{4, "list_icon_extension_friendlist"},
		};

	/// <summary>
	/// その他メニュー.
	/// </summary>
	public static readonly List<string> releaseOtherMenuList =
		new List<string>()
		{
			"common_name_35", 
			"common_name_280", "common_name_281", "common_name_282","common_name_288", "common_name_283", 
			"common_name_284", "common_name_286", "system_570", "common_name_285", "system_571", "common_name_287"
		};

	/// <summary>
	/// その他のリストメニューのアイコンリスト.
	/// </summary>
	public static readonly List<string> releaseOtherMenuIconList =
		new List<string>()
		{
			"list_icon_setting", 
			"list_icon_support", "list_icon_help", "list_icon_possession","list_icon_dates", "list_icon_rename", 
			"list_icon_backup", "list_icon_terms", "list_icon_privacy", "list_icon_copyright", "list_icon_license", "list_icon_return_title"
		};

	/// <summary>
	/// ポイント購入画面にてジュエルのアイコン名.
	/// </summary>
	public static readonly string jewelPurchaseIconName = "item_jewel_icon_{0:D2}";


	public const int forward = 1;			//!< 前衛.
	public const int friendLocation = 5;	//!< フレンド枠.
	public const int noLocation = 0;
	// Dictionaryで左端の座標を取得できるようにしてみる
	public static readonly Dictionary<int, float> LocationPosition =
		new Dictionary<int, float>()
		{
			{0,0f},
			{1,80f},
			{2,160f},
			{3,240f},
			{4,320f},
			{5,400f}
		};
	public static readonly Dictionary<int, float> LocationPvPPosition =
		new Dictionary<int, float>()
		{
			{0,45f},
			{1,163f},
			{2,281f},
		};
	public const int MISSION_TEAM_LOCATION_1ST     = 1;
	public const int MISSION_TEAM_LOCATION_2ND     = 2;
	public const int MISSION_TEAM_LOCATION_3RD     = 3;
	public const int MISSION_TEAM_LOCATION_4TH     = 4;
	public const int MISSION_TEAM_LOCATION_5TH     = 5;
	public const int MISSION_TEAM_LOCATION_6TH     = 6;

	public const int PVP_TEAM_LOCATION_1ST         = 1;
	public const int PVP_TEAM_LOCATION_2ND         = 2;
	public const int PVP_TEAM_LOCATION_3RD         = 3;

	public static Vector3 TEAM_COST_ANCHOR_POSITION = new Vector3(-250,375,0);
	public static Vector3 TEAM_HP_ANCHOR_POSITION = new Vector3(100,375,0);

	/// <summary>
	/// スクロールオブジェクトの親オブジェクト初期位置
	/// </summary>
	public static Vector3 SCROLL_OBJECT_PARENT_POSITION = new Vector3(0, 60, 0);					

	/// <summary>
	/// OKボタンの位置.
	/// </summary>
	public static Vector3 OK_BUTTON_POSITION = new Vector3(0, -428, 0);


	/// <summary>
	/// 画像デフォルト表示用POSITION.
	/// </summary>
	public static Vector3 MULTI_ROOM_ID = new Vector3(140, 300, 0);
	public static Vector3 MULTI_ROOM_PASSEWORD = new Vector3(282, 300, 0);

	public static Vector3 MULTI_ROOM_ID_ONLY = new Vector3(282, 300, 0);

	public static readonly int MULTI_ROOM_LIST_MAX = 20;		//!< リスト最大.

	/// <summary>
	/// アセットバンドルバージョン.
	/// </summary>
	public static readonly int ASSET_BUNDLE_VERSION = 1;
	/// <summary>
	/// アセットバンドルデータパス.
	/// </summary>
	public static readonly string ASSET_BUNDLE_DATA_PATH = "assetbundlelistbin/assetbundlelist_{0}.bytes";
	
	/// <summary>
	/// アセットバンドルデータファイル名.
	/// </summary>
	public static readonly string ASSET_BUNDLE_DATA_NAME = "assetbundlelist_{0}.bytes";
	
	/// <summary>
	/// アセットバンドルデータパス.
	/// </summary>
	public static readonly string ASSET_BUNDLE_FIRST_DATA_PATH = "assetbundlelistbin/assetbundlelist_first_{0}.bytes";
	
	/// <summary>
	/// アセットバンドルデータファイル名.
	/// </summary>
	public static readonly string ASSET_BUNDLE_FIRST_DATA_NAME = "assetbundlelist_first_{0}.bytes";
	
	/// <summary>
	/// アセットバンドル文字列画像テキスト文字列.
	/// </summary>
	public static readonly string ASSET_BUNDLE_TEXTURE_STRING = "Language/{0}/StringTextures/{1}.png";

	/// <summary>
	/// 現状管理ファイルに乗ってない.
	/// </summary>
	public const bool UNIT_ICON_LONG_PRESS_YES = true;
	
	/// <summary>
	/// 現状管理ファイルに乗ってない.
	/// </summary>
	public const bool UNIT_ICON_LONG_PRESS_NO = false;
	
	/// <summary>
	/// バンドルアセット 通常ダウンロード.
	/// </summary>
	public const  bool IS_ASSETBUNDLE_NO_CACHE = false;

	/// <summary>
	/// カード画像位置XYZ.
	/// </summary>
	public static Vector3 UNIT_DETAIL_POSITION = new Vector3(0, 60, 0);
	
	/// <summary>
	/// カード画像位置XYZ.
	/// </summary>
	public static Vector3 UNIT_DETAIL_PICKP_POSITION = new Vector3(0, 30, 0);
	
	/// <summary>
	/// カード画像SCALE.
	/// </summary>
	public static Vector3 UNIT_DETAIL_SCALE = new Vector3(0.62f, 0.62f, 0);
	
	/// <summary>
	/// カード画像SCALE.
	/// </summary>
	public static Vector3 UNIT_DETAIL_PICKP_SCALE = Vector3.one;
	
	/// <summary>
	/// 詳細画像 高さ.
	/// </summary>
	public const float DETAIL_CARD_IMAGE_HEIGHT = 90.0f;
	/// <summary>
	/// 詳細ダイヤログ以外の画像 高さ.
	/// </summary>
	public const float OTHER_CARD_IMAGE_HEIGHT = -50.0f;
	/// <summary>
	/// カードイメージ 拡大率.
	/// </summary>
	public const float DETAIL_CARD_IMAGE_SCALE = 0.85f;
	/// <summary>
	/// ホーム背景のキャラ画像拡大率.
	/// </summary>
	public const float HOME_CARD_IMAGE_SCALE = 1.3f;
	/// <summary>
	/// ガシャ時のカード画像の拡大率.
	/// </summary>
	public const float GASHA_CARD_IMAGE_SCALE = 0.8f;

	/// <summary>
	/// カード画像サイズ W 横幅.
	/// </summary>
	public const int CARD_IMAGE_SIZE_WIDTH = 1331;
	/// <summary>
	/// カード画像サイズ H 高さ.
	/// </summary>
	public const int CARD_IMAGE_SIZE_HEIGHT = 1331;
	/// <summary>
	/// HOMEの背景画像サイズ W 横幅.
	/// </summary>
	public const int HOMEBG_IMAGE_SIZE_WIDTH = 750;
	/// <summary>
	/// HOMEの背景画像サイズ H 高さ.
	/// </summary>
	public const int HOMEBG_IMAGE_SIZE_HEIGHT = 1334;
	/// <summary>
	/// ナビ画像サイズ W 横幅.
	/// </summary>
	public const int PVP_NAVI_IMAGE_SIZE_WIDTH = 250;
	/// <summary>
	/// ナビ画像サイズ H 高さ.
	/// </summary>
	public const int PVP_NAVI_IMAGE_SIZE_HEIGHT = 400;

	// ダウンロード画像関係
	/// <summary>
	/// ダウンロード時画像の切り替え時間.
	/// </summary>
	public const float DOWNLOAD_IMAGE_AUTO_MOVE = 4;
	/// <summary>
	/// ページングアイコン オン時.
	/// </summary>
	public const string DOWNLOAD_IMAGE_ICON_ON = "slide_paging_on";
	/// <summary>
	/// ページングアイコン オフ時.
	/// </summary>
	public const string DOWNLOAD_IMAGE_ICON_OFF = "slide_paging_off";
	/// <summary>
	/// タイトルのリスト.
	/// </summary>
	public static readonly List<string> downLoadTipsTitleList =
		new List<string>()
		{
			"downlode_8", "downlode_9","downlode_10","downlode_11","downlode_12",
			"downlode_13","downlode_14","downlode_18","downlode_19","downlode_20",
			"downlode_21",
		};
	/// <summary>
	/// ティップスの説明文.
	/// </summary>
	public static readonly List<string> downLoadTipsTextList =
		new List<string>()
		{
			"downlode_1", "downlode_2","downlode_3","downlode_4","downlode_5",
			"downlode_6","downlode_7","downlode_15","downlode_16","downlode_17",
			"downlode_22",
		};
}
