using UnityEngine;

/// <summary>
/// 使用する言語の定義
/// </summary>
public class LanguageConfig
{
	// ジョブ選択画面用
	public const string LOCATION_JOB_FORWARD = "common_name_114";
	public const string LOCATION_JOB_DEFENSE = "common_name_115";

	/// <summary>
	/// SceneConnectの言語
	/// </summary>
	public class SceneConnectLanguage
	{
		public const string UserDefaultName = "NARUTO";	// PageNaviMessageWindowへ渡すキャラ未実装時用のデフォルト名
	}

	/// <summary>
	/// 汎用シーンの言語
	/// </summary>
	public class SceneOtherMenuLanguage
	{
		public const string UserDefaultName = "NARUTO";	// PageNaviMessageWindowへ渡すキャラ未実装時用のデフォルト名
	}

	/// <summary>
	/// 見出し
	/// </summary>
	public class SceneLabelContents
	{
		/// <summary>
		/// PageOtherMenuTOP
		/// </summary>
		public const string OtherMenu_Top = "common_name_6";	// 「設定」
		/// <summary>
		/// PageOtherMenuみじょうの玉
		/// </summary>
		public const string OtherMenu_JewelConfirm = "common_name_282";
		/// <summary>
		/// PageOtherMenu規約
		/// </summary>
		public const string OtherMenu_Agreement_Top = "common_name_286";
		/// <summary>
		/// PageOtherMenu規約確認ポップアップ
		/// </summary>
		public const string OtherMenu_AgreementConfirm = "common_name_286";
		/// <summary>
		/// PageOtherMenu誕生日登録ポップアップ
		/// </summary>
		public const string OtherMenu_BithDayConfirm = "common_name_286";
		/// <summary>
		/// PageOtherMenu著作権
		/// </summary>
		public const string OtherMenu_CopyRight = "common_name_285";
		/// <summary>
		/// PageOtherMenuタイトルへ
		/// </summary>
		public const string OtherMenu_GoToTitle = "common_name_6";	// 「設定」
		/// <summary>
		/// PageOtherMenuヘルプ（主な画面と機能）
		/// </summary>
		public const string OtherMenu_HelpMain = "common_name_281";
		/// <summary>
		/// PageOtherMenuヘルプ（その他お役立ち情報）
		/// </summary>
		public const string OtherMenu_HelpSub = "common_name_281";
		/// <summary>
		/// PageOtherMenuヘルプ説明
		/// </summary>
		public const string OtherMenu_HelpDescription = "common_name_281";
		/// <summary>
		/// PageOtherMenu引継ぎ
		/// </summary>
		public const string OtherMenu_Inherit_Top = "common_name_284";
		/// <summary>
		/// PageOtherMenu連携確認ポップアップ
		/// </summary>
		public const string OtherMenu_LoginConfirm = "common_name_288";
		/// <summary>
		/// PageOtherMenu名前変更ポップアップ
		/// </summary>
		public const string OtherMenu_Rename = "common_name_283";
		/// <summary>
		/// PageOtherMenu設定
		/// </summary>
		public const string OtherMenu_Setting = "common_name_35";
		/// <summary>
		/// PageOtherMenuプライバシーポリシー
		/// </summary>
		public const string OtherMenu_PrivacyPolicy = "system_570";
		/// <summary>
		/// PageOtherMenu表示
		/// </summary>
		public const string OtherMenu_RightsExpression = "system_571";	// 「表示権利」

		/// <summary>
		/// PageMixTOP
		/// </summary>
		public const string Mix_Top = "common_name_11";
		/// <summary>
		/// PageMixレア度選択ポップアップ
		/// </summary>
		public const string Mix_RareConfirm = "common_name_11";
		/// <summary>
		/// PageMixお気に入り設定ポップアップ
		/// </summary>
		public const string Mix_FavoriteConfirm = "common_name_11";
		/// <summary>
		/// PageEvolveTOP
		/// </summary>
		public const string Evolve_Top = "common_name_13";
		/// <summary>
		/// PageEvolveレア度選択ポップアップ
		/// </summary>
		public const string Evolve_RareConfirm = "common_name_13";	// 「進化」
		/// <summary>
		/// PageFriendTOP
		/// </summary>
		public const string Friend_Top = "common_name_444";	// PageFriendTOP
		/// <summary>
		/// PageFriendTOPサポート編成
		/// </summary>
		public const string Friend_Top_Support = "common_name_377";
		/// <summary>
		/// PageFriendTOPリクエスト
		/// </summary>
		public const string Friend_Top_Request = "common_name_148";
		/// <summary>
		/// PageFriendTOP承認
		/// </summary>
		public const string Friend_Top_Accept = "common_name_149";
		/// <summary>
		/// PageFriendTOPメールBOX
		/// </summary>
		public const string Friend_Top_MailBox = "common_name_146";
		/// <summary>
		/// PageFriendTOP招待メール
		/// </summary>
		public const string Friend_Top_FriendInviteMailList = "common_name_508";
		/// <summary>
		/// PageFriendTOP初めて会った忍者
		/// </summary>
		public const string Friend_Top_FirstMeeting = "common_name_444";	// PageFriendTOP
		/// <summary>
		/// PageFriendTOPソートパネル
		/// </summary>
		public const string Friend_SortPanel = "common_name_444";	// PageFriendTOP
		/// <summary>
		/// PageFriendTOP忍者を探し出す
		/// </summary>
		public const string Friend_SearchFriend = "common_name_277";
		/// <summary>
		/// PageFriendTOP友達を招待する
		/// </summary>
		public const string Friend_MultiTop = "system_401";
		/// <summary>
		/// PageFriendTOP友達詳細
		/// </summary>
		public const string Friend_UserDetail = "common_name_457";
		/// <summary>
		/// PageフレンドマイメニューTOP
		/// </summary>
		public const string Friend_Menu_Top = "common_name_5";
		/// <summary>
		/// PageMailBoxTOP
		/// </summary>
		public const string MailBox_Top = "common_name_146";
		/// <summary>
		/// PageMailBox新規メール入力
		/// </summary>
		public const string MailBox_MailEdit = "system_149";
		/// <summary>
		/// PageLocationTOP
		/// </summary>
		public const string Location_Top = "common_name_10";
		/// <summary>
		/// PageFriendRecruitmentMissionTeamSelection
		/// </summary>
		public const string Team_selection = "common_name_383";
		/// <summary>
		/// PageFriendRecruitmentMissionMix
		/// </summary>
		public const string FriendRecruitment = "common_name_529";
		/// <summary>
		/// PageMissionStoryStageList(通常)
		/// </summary>
		public const string Mission_Story_Stage_Normal = "common_name_48";
		/// <summary>
		/// PageMissionStoryMissionList(通常)
		/// </summary>
		public const string Mission_Story_Mission_Normal = "common_name_48";
		/// <summary>
		/// PageMissionStoryStageList(上忍)
		/// </summary>
		public const string Mission_Story_Stage_Hard = "common_name_48";
		/// <summary>
		/// PageMissionStoryMissionList(上忍)
		/// </summary>
		public const string Mission_Story_Mission_Hard = "common_name_48";
		/// <summary>
		/// PageMissionEventStageList
		/// </summary>
		public const string Mission_Event_Stage = "common_name_49";
		/// <summary>
		/// PageMissionEventMissionList
		/// </summary>
		public const string Mission_Event_Mission = "common_name_49";
		/// <summary>
		/// PageMissionPlayModeSelection
		/// </summary>
		public const string Mission_PlayMode = "common_name_458";
		/// <summary>
		/// PageBattleResultMainReward
		/// </summary>
		public const string BattleResult_MainReward = "common_name_254";
		/// <summary>
		/// PageBattleResultGuestReward
		/// </summary>
		public const string BattleResult_GuestReward = "common_name_254";
		/// <summary>
		/// PageBattleResultFirstmeeting
		/// </summary>
		public const string BattleResult_FirstMeeting = "common_name_256";
		/// <summary>
		/// PagePresentBox
		/// </summary>
		public const string PresentBox_Top = "common_name_7";	// 「プレゼントBOX」
		/// <summary>
		/// PagePresentBox一括受け取り
		/// </summary>
		public const string PresentBox_AllConfirm = "common_name_7";
		/// <summary>
		/// PagePresentBox受け取り確認
		/// </summary>
		public const string PresentBox_Confirm = "common_name_7";
		/// <summary>
		/// PagePresentBoxエラー
		/// </summary>
		public const string PresentBox_Error = "common_name_7";
		/// <summary>
		/// PageUnitTOP
		/// </summary>
		public const string Unit_Top = "common_name_15";	// 「忍者一覧」
		/// <summary>
		/// PageUnitソートパネル
		/// </summary>
		public const string Unit_Sort = "common_name_15";	// 「忍者一覧」
		/// <summary>
		/// PageUnit属性ソートパネル
		/// </summary>
		public const string Unit_TypeSort = "common_name_15";	// 「忍者一覧」
		/// <summary>
		/// PageUnit属性フィルターパネル
		/// </summary>
		public const string Unit_TypeFilter = "common_name_15";	// 「忍者一覧」
		/// <summary>
		/// PageUnit強化素材選択
		/// </summary>
		public const string Unit_MixSelect = "system_557";
		/// <summary>
		/// PageUnit強化素材複数選択
		/// </summary>
		public const string Unit_MixAddMulti = "system_558";
		/// <summary>
		/// PageUnitアルバム
		/// </summary>
		public const string Unit_Album_Top = "common_name_16";
		/// <summary>
		/// PageUnit進化素材選択
		/// </summary>
		public const string Unit_EvolveSelect = "common_name_13";
		/// <summary>
		/// PageUnitロカティオンボス選択
		/// </summary>
		public const string Unit_LocationSelectOne = "common_name_15";
		/// <summary>
		/// PageUnitロカティオン協力者編成
		/// </summary>
		public const string Unit_LocationAddMulti = "common_name_15";
		/// <summary>
		/// PageUnit無限城防衛SP忍者編成
		/// </summary>
		public const string Unit_PvPSelectOne = "common_name_15";	// 「忍者一覧」
		/// <summary>
		/// PageUnit無限城編成
		/// </summary>
		public const string Unit_PvPAddMulti = "common_name_15";
		/// <summary>
		/// PageUnit売却
		/// </summary>
		public const string Unit_SellAddMulti = "common_name_14";
		/// <summary>
		/// PageUnitレア度選択ポップアップ
		/// </summary>
		public const string Unit_SellRareConfirm = "common_name_14";	// 「売却」
		/// <summary>
		/// PageUnitメニュー
		/// </summary>
		public const string UnitMenu_Top = "common_name_2";
		/// <summary>
		/// PageShopTOP
		/// </summary>
		public const string Shop_MenuTop = "common_name_4";
		/// <summary>
		/// PageShop年齢変更ポップアップ
		/// </summary>
		public const string Shop_AgeConfirm = "common_name_40";
		/// <summary>
		/// PageShop宝石商品購入
		/// </summary>
		public const string Shop_JewellPurchase = "common_name_40";
		/// <summary>
		/// PageShopスタミナ回復
		/// </summary>
		public const string Shop_StaminaRecovery = "common_name_41";
		/// <summary>
		/// PageGashaTOP
		/// </summary>
		public const string Gasha_Top = "common_name_3";
		/// <summary>
		/// PageGasha友達ガシャ確認ポップアップ
		/// </summary>
		public const string Gasha_FriendGashaConfirm = "common_name_37";
		/// <summary>
		/// PageGashaレアガシャ確認ポップアップ
		/// </summary>
		public const string Gasha_RareGashaConfirm = "common_name_36";
		/// <summary>
		/// PageGashaイベントガシャ確認ポップアップ
		/// </summary>
		public const string Gasha_EventGashaConfirm = "common_name_36";
		/// <summary>
		/// PageGashaResultガシャ結果
		/// </summary>
		public const string GashaResult_Result = "system_426";
		/// <summary>
		/// PageArenaTOP
		/// </summary>
		public const string Arena_Top = "common_name_55";
		/// <summary>
		/// PageArenaRewardFloor
		/// </summary>
		public const string Arena_RewardFloor = "common_name_55";
		/// <summary>
		/// PageArenaRewardRanking
		/// </summary>
		public const string Arena_RewardRanking = "common_name_55";
		/// <summary>
		/// PageArenaRankingGeneral
		/// </summary>
		public const string Arena_RankingGeneral = "common_name_55";
		/// <summary>
		/// PageArenaRankingFriend
		/// </summary>
		public const string Arena_RankingFriend = "common_name_55";
		/// <summary>
		/// PageArenaRankingAround
		/// </summary>
		public const string Arena_RankingAround = "common_name_55";
		/// <summary>
		/// PageArenaRankingRecordList
		/// </summary>
		public const string Arena_RankingRecordList = "common_name_55";
		/// <summary>
		/// PageArenaRankingRecord
		/// </summary>
		public const string Arena_RankingRecord = "common_name_55";
		/// <summary>
		/// PageArena確認ポップアップ
		/// </summary>
		public const string Arena_Confirm = "common_name_55";
		/// <summary>
		/// PageArenaResult
		/// </summary>
		public const string Arena_Result = "common_name_55";
		/// <summary>
		/// PageArenaGetReward
		/// </summary>
		public const string Arena_GetReward = "common_name_55";
		/// <summary>
		/// PageArenaLocation
		/// </summary>
		public const string Arena_Location = "common_name_496";
		/// <summary>
		/// PageDebugTOP
		/// </summary>
		public const string Debug_APITop = "デバックトップページ";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_FriendAPI = "フレンド関連API";
		/// <summary>
		/// PageDebugTOP
		/// </summary>
		public const string Debug_PlayerAPI = "プレイヤー関連API";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_CharaAPI = "キャラクター関連API";
		/// <summary>
		/// PageDebugTOP
		/// </summary>
		public const string Debug_MissionAPI = "ミッション関連API";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_PvPAPI = "PvP関連API";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_SystemAPI = "システム関連API";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_StaminaInput = "スタミナ入力";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_ModItemSelect = "所持数変更するアイテム選択";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_ModItemInput = "アイテム所持数入力";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_PvPEnergyInput = "無幻城用行動力入力";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_ModPvPPointInput = "無幻城ポイント入力";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_ModPvPWinLoseInput = "無幻城勝敗数入力";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_PlayerRankInput = "忍ランク入力";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_AddExpInput = "プレイヤー追加経験値入力";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_TutorialInput = "チュートリアル進行入力";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_ModLoginInput = "ログイン回数入力";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_ModMissionSelect = "ミッション更新選択";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_MissionSupport = "ミッション助っ人情報追加";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_AddChara = "キャラクター追加";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_AddPresentBox = "プレゼント追加";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_ModChara = "キャラクター更新";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_ModBook = "図鑑更新";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_ListExtending = "リスト拡張";
	}

	/// <summary>
	/// 説明文
	/// </summary>
	public class CommonTips
	{
		/// <summary>
		/// PageOtherMenuTOP
		/// </summary>
		public const string OtherMenu_Top = "ticker_12";	// 「TOP画面アイコンのお知らせが出来ないプレーヤーは、リストから削除を行ってください」
		/// <summary>
		/// PageOtherMenuみじょうの玉
		/// </summary>
		public const string OtherMenu_JewelConfirm = "ticker_14";	// 「未成年の方はお父さん、お母さんに聞いてからタップしてください」
		/// <summary>
		/// PageOtherMenu規約
		/// </summary>
		public const string OtherMenu_Agreement_Top = "ticker_18";
		/// <summary>
		/// PageOtherMenu規約確認ポップアップ
		/// </summary>
		public const string OtherMenu_AgreementConfirm = "ticker_18";	// 「規約とプライバシーポリシーに同意しますか？」
		/// <summary>
		/// PageOtherMenu誕生日登録ポップアップ
		/// </summary>
		public const string OtherMenu_BithDayConfirm = "ticker_18";	// 「誕生日を登録しますか？」
		/// <summary>
		/// PageOtherMenu著作権
		/// </summary>
		public const string OtherMenu_CopyRight = "ticker_13";
		/// <summary>
		/// PageOtherMenuタイトルへ
		/// </summary>
		public const string OtherMenu_GoToTitle = "ticker_11";	// 「to title ...を押すとタイトル画面に戻ります」
		/// <summary>
		/// PageOtherMenuヘルプ（主な画面と機能）
		/// </summary>
		public const string OtherMenu_HelpMain = "ticker_13";
		/// <summary>
		/// PageOtherMenuヘルプ（その他お役立ち情報）
		/// </summary>
		public const string OtherMenu_HelpSub = "ticker_13";
		/// <summary>
		/// PageOtherMenuヘルプ説明
		/// </summary>
		public const string OtherMenu_HelpDescription = "ticker_13";
		/// <summary>
		/// PageOtherMenu引継ぎ
		/// </summary>
		public const string OtherMenu_Inherit_Top = "ticker_17";
		/// <summary>
		/// PageOtherMenu連携確認ポップアップ
		/// </summary>
		public const string OtherMenu_LoginConfirm = "ticker_15";	// 「ゲーム連携にログインすると、データ移行を行うことが出来ます」
		/// <summary>
		/// PageOtherMenu名前変更ポップアップ
		/// </summary>
		public const string OtherMenu_Rename = "ticker_16";
		/// <summary>
		/// PageOtherMenu設定
		/// </summary>
		public const string OtherMenu_Setting = "ticker_12";	// 「TOP画面アイコンのお知らせが出来ないプレーヤーは、リストから削除を行ってください」
		/// <summary>
		/// PageOtherMenu表示権利
		/// </summary>
		public const string OtherMenu_RightsExpression = "ticker_11";	// 「to title ...を押すとタイトル画面に戻ります」

		/// <summary>
		/// PageMixTOP
		/// </summary>
		public const string Mix_Top = "ticker_6";	// 「強化の説明」
		/// <summary>
		/// PageEvolveTOP
		/// </summary>
		public const string Evolve_Top = "common_name_13";
		/// <summary>
		/// PageFriendTOP
		/// </summary>
		public const string Friend_Top = "ticker_37";	// 「フレンドTOP」
		/// <summary>
		/// PageFriendTOPソートパネル
		/// </summary>
		public const string Friend_SortPanel = "ticker_37";	// 「フレンドTOP」
		/// <summary>
		/// PageFriendTOP忍者詳細
		/// </summary>
		public const string Friend_Detail = "ticker_37";	// 「フレンドTOP」
		/// <summary>
		/// PageFriendTOP忍者を探し出す
		/// </summary>
		public const string Friend_SearchFriend = "ticker_41";	// 「忍者検索」
		/// <summary>
		/// PageFriendTOP友達を招待する
		/// </summary>
		public const string Friend_MultiTop = "ticker_48";	// 「マルチ」
		/// <summary>
		/// Friendメニュー
		/// </summary>
		public const string Friend_Menu_Top = "ticker_36";
		/// <summary>
		/// PageMailBoxTOP
		/// </summary>
		public const string MailBox_Top = "ticker_57";
		/// <summary>
		/// PageMailBox新規メール入力
		/// </summary>
		public const string MailBox_MailEdit = "ticker_46";	// 「フレンド新規作成メッセージ」
		/// <summary>
		/// friend_list_type共通_フレンド選択
		/// </summary>
		public const string FriendListType_FriendSelect = "ticker_43";
		/// <summary>
		/// friend_list_type共通_リクエスト
		/// </summary>
		public const string FriendListType_Request = "ticker_59";
		/// <summary>
		/// friend_list_type共通_承認
		/// </summary>
		public const string FriendListType_Accept = "ticker_61";
		/// <summary>
		/// friend_list_type共通_メール
		/// </summary>
		public const string FriendListType_MailBox = "ticker_57";
		/// <summary>
		/// friend_list_type共通_招待メール
		/// </summary>
		public const string FriendListType_FriendInviteMailList = "ticker_57";
		/// <summary>
		/// friend_list_type共通_フレンド一覧
		/// </summary>
		public const string Friend_List_Detail = "ticker_37";
		/// <summary>
		/// frind_approval_type共通_承認
		/// </summary>
		public const string Frind_Approval_Detail = "ticker_39";
		/// <summary>
		/// friend_application_type共通_リクエスト
		/// </summary>
		public const string Friend_Application = "ticker_59";	// 「リクエスト」
		/// <summary>
		/// friend_application_type共通_リクエスト
		/// </summary>
		public const string Friend_Application_Detail = "ticker_38";
		/// <summary>
		/// friend_other_type共通_忍者を探し出す
		/// </summary>
		public const string Friend_Other_Detail = "ticker_40";	// 「忍者検索」
		/// <summary>
		/// PageLocationTOP
		/// </summary>
		public const string Location_Top = "ticker_60";	// 「選択した場所」
		/// <summary>
		/// PageFriendRecruitmentMissionMix
		/// </summary>
		public const string FriendRecruitment = "ticker_44";
		/// <summary>
		/// PageMissionStoryStageList(通常)
		/// </summary>
		public const string Mission_Story_Stage_Normal = "ticker_42";	// 「～の説明」
		/// <summary>
		/// PageMissionStoryMissionList(通常)
		/// </summary>
		public const string Mission_Story_Mission_Normal = "ticker_42";	// 「～の説明」
		/// <summary>
		/// PageMissionStoryStageList(上忍)
		/// </summary>
		public const string Mission_Story_Stage_Hard = "ticker_42";	// 「～の説明」
		/// <summary>
		/// PageMissionStoryMissionList(上忍)
		/// </summary>
		public const string Mission_Story_Mission_Hard = "ticker_42";	// 「～の説明」
		/// <summary>
		/// PageMissionEventStageList
		/// </summary>
		public const string Mission_Event_Stage = "ticker_42";	// 「～の説明」
		/// <summary>
		/// PageMissionEventMissionList
		/// </summary>
		public const string Mission_Event_Mission = "ticker_42";	// 「～の説明」
		/// <summary>
		/// PageMissionPlayModeSelection
		/// </summary>
		public const string Mission_PlayMode = "ticker_42";	// 「～の説明」
		/// <summary>
		/// friend_list共通_フレンド一覧
		/// </summary>
		public const string FriendListType_List = "ticker_47";	//「フレンド一覧」
		/// <summary>
		/// PagePresentBox
		/// </summary>
		public const string PresentBox_Top = "common_name_8";	// 「プレゼントBOX」
		/// <summary>
		/// PagePresentBox一括受け取り
		/// </summary>
		public const string PresentBox_AllConfirm = "common_name_8";	// 「プレゼントBOX」
		/// <summary>
		/// PagePresentBox受け取り確認
		/// </summary>
		public const string PresentBox_Confirm = "common_name_8";	// 「プレゼントBOX」
		/// <summary>
		/// PagePresentBoxエラー
		/// </summary>
		public const string PresentBox_Error = "common_name_8";	// 「プレゼントBOX」
		/// <summary>
		/// PageUnitTOP
		/// </summary>
		public const string Unit_Top = "ticker_3";	// 「所持忍者一覧」
		/// <summary>
		/// PageUnitソートパネル
		/// </summary>
		public const string Unit_Sort = "ticker_3";	// 「所持忍者一覧」
		/// <summary>
		/// PageUnit属性ソートパネル
		/// </summary>
		public const string Unit_TypeSort = "ticker_3";	// 「所持忍者一覧」
		/// <summary>
		/// PageUnit属性フィルターパネル
		/// </summary>
		public const string Unit_TypeFilter = "ticker_3";	// 「所持忍者一覧」
		/// <summary>
		/// PageUnit強化素材選択
		/// </summary>
		public const string Unit_MixSelect = "ticker_5";	// 「強化素材選択」
		/// <summary>
		/// PageUnit強化素材複数選択
		/// </summary>
		public const string Unit_MixAddMulti = "ticker_7";	// 「強化素材追加」
		/// <summary>
		/// PageUnitアルバム
		/// </summary>
		public const string Unit_Album_Top = "ticker_19";
		/// <summary>
		/// PageUnit進化素材選択
		/// </summary>
		public const string Unit_EvolveSelect = "ticker_8";	// 「進化素材選択」
		/// <summary>
		/// PageUnit売却
		/// </summary>
		public const string Unit_Sell = "ticker_10";	// 「追加した中で売却対象にしたくないカードをお気に入りへ移動させると保護ができます」
		/// <summary>
		/// PageUnitロカティオンボス選択
		/// </summary>
		public const string Unit_LocationSelectOne = "ticker_2";	// 「志忍者（左上の○印をタップ）は絶対に変更出来ません」
		/// <summary>
		/// PageUnitロカティオン協力者編成
		/// </summary>
		public const string Unit_LocationAddMulti = "ticker_6";	// 「協力者追加」
		/// <summary>
		/// PageUnit無限城防衛SP忍者編成
		/// </summary>
		public const string Unit_PvPSelectOne = "ticker_2";	// 「志忍者（左上の○印をタップ）は絶対に変更出来ません」
		/// <summary>
		/// PageUnit無限城編成
		/// </summary>
		public const string Unit_PvPAddMulti = "ticker_2";
		/// <summary>
		/// PageArenaTOP
		/// </summary>
		public const string Arena_Top = "ticker_21";
		/// <summary>
		/// PageArenaRewardFloor
		/// </summary>
		public const string Arena_RewardFloor = "ticker_26";
		/// <summary>
		/// PageArenaRewardRanking
		/// </summary>
		public const string Arena_RewardRanking = "ticker_27";
		/// <summary>
		/// PageArenaRankingGeneral
		/// </summary>
		public const string Arena_RankingGeneral = "ticker_26";
		/// <summary>
		/// PageArenaRankingFriend
		/// </summary>
		public const string Arena_RankingFriend = "ticker_26";
		/// <summary>
		/// PageArenaOpponentTeamConfirm
		/// </summary>
		public const string Arena_OpponentTeamConfirm = "ticker_2";
		/// <summary>
		/// PageArenaRankingRecordList
		/// </summary>
		public const string Arena_RankingRecordList = "ticker_27";
		/// <summary>
		/// PageArenaRankingRecord
		/// </summary>
		public const string Arena_RankingRecord = "ticker_27";
		/// <summary>
		/// PageArena確認ポップアップ
		/// </summary>
		public const string Arena_Confirm = "ticker_22";	// 「無幻城について」
		/// <summary>
		/// PageArenaResultPrepare
		/// </summary>
		public const string Arena_ResultPrepare = "ticker_25";
		/// <summary>
		/// PageArenaResult
		/// </summary>
		public const string Arena_Result = "ticker_25";
		/// <summary>
		/// PageArenaLocation
		/// </summary>
		public const string Arena_Location = "ticker_28";
		/// <summary>
		/// PageUnitメニュー
		/// </summary>
		public const string UnitMenu_Top = "ticker_1";
		/// <summary>
		/// PageShopTOP
		/// </summary>
		public const string Shop_MenuTop = "ticker_30";
		/// <summary>
		/// PageShop年齢変更ポップアップ
		/// </summary>
		public const string Shop_AgeConfirm = "common_name_40";	// 「年齢確認」
		/// <summary>
		/// PageShopスタミナ回復
		/// </summary>
		public const string Shop_StaminaRecovery = "ticker_32";
		/// <summary>
		/// PageShopユニット枠拡張
		/// </summary>
		public const string Shop_UnitListExtend = "ticker_33";
		/// <summary>
		/// PageShopフレンド枠拡張
		/// </summary>
		public const string Shop_FriendListExtend = "ticker_34";
		/// <summary>
		/// PageShop無限城行動力回復
		/// </summary>
		public const string Shop_RecoverArenaPoint = "ticker_35";
		/// <summary>
		/// PageShop宝石商品購入
		/// </summary>
		public const string Shop_JewellPurchase = "ticker_31";
		/// <summary>
		/// PageDebugTOP
		/// </summary>
		public const string Debug_APITop = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_FriendAPI = "";
		/// <summary>
		/// PageDebugTOP
		/// </summary>
		public const string Debug_PlayerAPI = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_CharaAPI = "";
		/// <summary>
		/// PageDebugTOP
		/// </summary>
		public const string Debug_MissionAPI = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_PvPAPI = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_SystemAPI = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_StaminaInput = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_ModItemSelect = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_ModItemInput = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_PvPEnergyInput = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_PlayerRankInput = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_AddExpInput = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_TutorialInput = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_ModLoginInput = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_ModMissionSelect = "";
		/// <summary>
		/// PageDebugFriend
		/// </summary>
		public const string Debug_MissionSupport = "";
	}

	/// <summary>
	/// ボタン
	/// </summary>
	public class CommonButton
	{
		public const string CommonButtonOK = "common_name_372";
		public const string CommonButtonYes = "ui_other_0053";
		public const string CommonButtonNo = "ui_other_0052";
		public const string CommonButtonDecision = "common_name_240";
		public const string CommonButtonReturn = "ui_title_0018";
	}

	/// <summary>
	/// フレンド一覧の項目
	/// </summary>
	public class FriendList
	{
		public const string FriendList_AcceptCount = "comnon_name_487";	// 「承認状態の友達（承認数）」
		public const string FriendList_RequestCount = "comnon_name_489";	// 「リクエスト中の友達（リクエスト送信数）」
		public const string FriendList_MailListCount = "comnon_name_488";	// 「招待メール送信中の友達（招待メール数）」
		public const string FriendList_LastAccessDay = "common_name_274";	// 「最終アクセスの日付」
		public const string FriendList_LastAccessTime = "comnon_name_480";	// 「最終アクセスの時間」
	}

	/// <summary>
	/// ダイアログ説明文
	/// </summary>
	public class DialogTitle
	{
		public const string Common_Network_Conflict = "system_99";
		public const string Common_Network_Mainte = "common_name_366";

		public const string Common_Mix_RareConfirm = "common_name_248";
		public const string FriendList_NoFriend = "system_124";
		public const string FriendList_NoRequest = "comnon_name_490";
		public const string FriendList_NoAccept = "system_216";
	}

	/// <summary>
	/// ダイアログ説明文
	/// </summary>
	public class DialogText
	{
		public const string Common_Network_Conflict = "system_491";
		public const string Common_Network_Mainte = "system_493";
		public const string Common_Network_NoCoin = "comnon_name_491";

		public const string Common_Mix_RareConfirm = "system_2";	// 「一番上以外のレア度が選択されています。」
		public const string Common_Mix_FavoriteConfirm = "system_560";
		public const string Common_Evolve_RareConfirm = "system_482";	// 「進化による合成素材以外になっています。」
		public const string Common_Sell_RareConfirm = "system_1";	// 「一番下以外のレア度が選択されています。」
		public const string MailBox_NoMail = "comnon_name_492";
		public const string PresentBox_NoList = "system_484";
		public const string FriendList_NoFriend = "system_116";
		public const string FriendList_NoRequest = "system_116";
		public const string FriendList_NoAccept = "system_217";
		public const string GashaNoOpen_Text = "system_496";
		public const string GashaClose_Text = "system_497";
	}

	public class Mission
	{
		public const string MissionStaminaLow_Text = "system_552";
		public const string MissionNoList_Text = "system_498";
	}

	public class Mail
	{
		public const string Mail_Cancel_Title = "common_name_259";
		public const string Mail_Cancel_Text = "system_148";
	}

	/// <summary>
	/// ダイアログ説明文
	/// </summary>
	public class Title
	{
		public const string Title_NameInputComplete_Text = "ui_other_0054";	// 「この名前ではじめますがよろしいですか？」
		public const string Title_NameInputError_Title = "ui_other_0055";
		public const string Title_NameInputError_Text = "ui_other_0056";
		public const string Title_NotCreateNewUser_Title = "system_495";
		public const string Title_NotCreateNewUser_Text = "system_496";
		public const string Title_InheritSuccess_Title = "ui_title_0029";
		public const string Title_InheritConfirm_Text = "ui_title_0020";
		public const string Title_InheritSuccess_Text = "ui_title_0030";
		public const string Title_InheritFailure_Title = "ui_title_0023";
		public const string Title_InheritFailureInput_Text = "system_104";
		public const string Title_InheritFailureSame_Text = "system_105";
		public const string Title_ClearCache_Title = "ui_title_0009";
		public const string Title_ClearCacheConfirm_Text = "Ui_title_0010";
		public const string Title_ClearCaching_Text = "system_295";
		public const string Title_ClearCacheComplete_Text = "ui_title_0084";
	}

	/// <summary>
	/// ダイアログ説明文
	/// </summary>
	public class Friend
	{
		public const string Friend_Request_Title = "system_134"; // Title
		public const string Friend_Request_Text = "system_458"; // Text
		public const string Friend_RequestOK_Title = "system_135";
		public const string Friend_RequestOK_Text = "system_4";
		public const string Friend_RequestError_Title = "system_77";
		public const string Friend_RequestAlready_Text = "system_494";
		public const string Friend_FriendAlready_Text = "system_83";
		public const string Friend_RequestedAlready_Text = "system_54";
		public const string Friend_Irreversible_Title = "system_112";
		public const string Friend_RequestRemoveConfirm_Title = "ui_friend_0014"; // Title
		public const string Friend_RequestRemoveConfirm_Text = "system_56"; // Text 
		public const string Friend_AcceptConfirm_Title = "system_449";
		public const string Friend_AcceptConfirm_Text = "system_450";
		public const string Friend_AcceptRemoveConfirm_Title = "system_455";
		public const string Friend_AcceptRemoveConfirm_Text = "system_499";
		public const string Friend_RequestAllRemoveConfirm_Title = "system_214";
		public const string Friend_RequestAllRemoveConfirm_Text = "system_215";
		public const string Friend_AcceptAllRemoveConfirm_Title = "system_218";
		public const string Friend_AcceptAllRemoveConfirm_Text = "system_219";

		public const string Nothing_Search_Friend = "system_537";
		public const string Search_MySelf = "system_539";

		public const string Friend_Accept_Confirm_Title = "system_71";
		public const string Friend_Accept_Confirm = "ui_friend_0017";
		public const string Friend_Accept_RemoveComplete = "ui_friend_0019";
		public const string Friend_Request_CancelComplete = "ui_friend_0015";
	}

	public class Battle
	{
		public const string Battle_GiveUp_Title = "system_404";
		public const string Battle_GiveUp_Text1 = "system_405";
		public const string Battle_GiveUp_Text2 = "system_406";
		public const string Battle_GiveUp_Yes = "common_name_133";
		public const string Battle_GiveUp_No = "system_248";
	}

	/// <summary>
	/// manegerで使用するメッセージ
	/// </summary>
	public class ArenaPageManager
	{
		// 攻めメニュー入場制限中
		public const string RankingButton_NoMugen = "system_550";
		// 攻めメニュー生存者防衛期終了
		public const string RankingButton_EndMugen = "system_500";
		// ボタン入場制限中
		public const string ConfirmButton_NoMugen = "system_492";
		// 一般タブ入場制限中
		public const string GeneralButton_NoMugen = "system_492";
		// 一般タブ生存者防衛期終了
		public const string GeneralButton_EndMugen = "system_500";
		// フレンドタブ入場制限中
		public const string FriendButton_NoMugen = "system_492";
		// フレンドタブ生存者防衛期終了
		public const string FriendButton_EndMugen = "system_500";
		// 履歴一覧タブ入場制限中
		public const string RecordListButton_NoMugen = "system_492";
		// 履歴一覧タブ生存者防衛期終了
		public const string RecordListButton_EndMugen = "system_500";
	}

	public class BattleResult
	{
		public const string BattleResult_Campaign = "system_535";	// 「{0}%」
	}

	/// <summary>
	/// PageMixTOP
	/// </summary>
	public class EvolveMaterialBoard
	{
		// 進化不可（進化前キャラのレベルが足りない）
		public const string Initialize_Levelshortage = "comnon_name_493";
		// 進化不可（金が足りない）
		public const string Initialize_Moneyshortage = "comnon_name_494";
		// 進化不可（素材が足りない）
		public const string Initialize_LackMaterial = "comnon_name_495";
		// 進化開始注意メッセージ
		public const string Initialize_StartAwakening = "common_name_369";	// 「進化を開始しますか？"
		public const string Number_of_possession = "common_name_437";	// 「{0}×{1}"
	}

	/// <summary>
	/// CommonManagerで使用するメッセージ
	/// </summary>
	public class CommonManager
	{
		public const string Stamina_Recovery = "common_name_41";							// スタミナ回復
		public const string Or_Stamina_Recovery = "system_501";                                 // 「${item_name}x${item_num}、忍玉(100個)、」
		public const string Shop_Stamina_Recovery = "system_255";                                // 「${item_name}x${item_num}商品を1個、もしくは\nショップにて忍玉(100個)」
		public const string ArenaAction_ForceRecovery = "common_name_272";                   // 無限城開始時間
		public const string Or_Arena_ActionForce_Recovery = "system_265";                        // 「${item_name}x${item_num}、忍玉(100個)、」
		public const string Stone_Shortage = "system_489";		//「忍玉が足りません」
		public const string Or_Stone_Purchase = "system_256";	//「、宝石、」
		public const string NotApproved = "system_72";			// 「未承認状態」
		public const string Or_Extension_FriendList_WithShops = "system_133";	// 「、フレンド上限拡張、」
		public const string ToShop = "system_433";
		public const string Return = "ui_title_0018";
		public const string Caution = "common_name_248";
		public const string Or_Extension_CharacterList_WithShops = "system_502";	// 「、忍者リスト拡張(1つ)、」
		public const string Extension_CharacterList = "system_503";					// 「忍者リスト拡張(1つ)とするならば」
		public const string Or_Extension_FriendLis = "system_262";	// 「フレンド上限拡張(1ケタ)、」
		public const string Lack_Of_Stamina = "common_name_497";					// 「スタミナ不足です」
		public const string Or_Extension_CharacterList = "system_259";	// 「忍者リスト拡張(1つ)、」
		public const string Extension_Friend = "system_505";	// 「フレンド上限拡張(1ケタ)とするならば」
		public const string Update_DataNews = "system_506";	//「TOPへ戻り、情報更新を行ってから」
		public const string BackTo_Title = "system_507";	// 「TOPへ戻ります」
		public const string Stamina_MaxMessage = "system_254";	// 「スタミナが\n最大まで回復しています」
		public const string Arena_ActionForce_MaxMessage = "system_508";                // 「無限城行動力が\n最大まで回復しています」
		public const string Stamina_Recovery_Message = "system_509";	// 「スタミナ回復」
		public const string ArenaAction_ForceRecovery_Message = "system_266";	// 「無限城行動力回復」
		public const string VersionUP = "common_name_370";	// 「バージョンUPに必要なファイルはWi-Fi接続を推奨いたします」
		public const string New_Version_DownloadMessage = "system_510";	//「新しいバージョンをダウンロードすることで当該エラーが解消します」
		public const string Arena_PastComparison_Message = "system_511";	//「第1回無限城の結果と比較する場合は1000万石助っ人を追加する必要があります」
		public const string MyFriendList_MaxMessage = "system_512";                     //「自分の保有しているフレンドリストが満席です」
		public const string MyFriend_ApplicationMax = "system_513";                     //「自分のフレンドリストの申請中の枠が満席です」
		public const string Opponent_FriendListMax = "system_200";                      // 「「${target_name}」の保有しているフレンドリストが満席です。」
		public const string Opponent_FriendApplicationMax = "system_514";               // 「「${target_name}」のフレンドリストの申請中の枠が満席です。」
		public const string Opponent_RequestcationMax = "system_199";                   // 「「${target_name}」のリクエストを受け付けることができません。」
		public const string SendMail_Title = "system_153";	// 「忍者に送信してよろしいですか？」
		public const string SendMail_Message = "system_515";                            //「メール本の公開に伴い、ユーザーのメールの内容にプレーヤーの個人特定に繋がる情報やトラブルに発展する恐れのある情報が含まれていないか、を監視しています。」
		public const string SendMail_Cannot_Title = "system_187";                       // 「メールの送信に失敗しました。」
		public const string SendMail_NGWord_Message = "system_173";                     // 「忍者に対して送信を拒否するワードが使われている可能性があります。」
		public const string SendMail_OverText_Message = "system_194";                   // 「送信可能な文字数を超過しています。」
		public const string SendMail_NoText_Message = "system_553";                   // 「メールの本文が空です。」
		public const string Not_ApplicationList = "system_516";	//「フレンドリクエストがありません」
		public const string Not_ApprovalWaitingList = "system_517";	// 「承認待ちはありません」
		public const string Connect_Failure = "system_301";	//「通信に失敗しましたでリトライ」
		public const string FailedConnectServer = "system_64";                          //「サーバーとの接続に失敗しました」
		public const string Room_CreationFailure = "system_519";	// 「すでに募集中のミッションがあります」
		public const string No_Currently_RecruitingMission = "system_400";                      // 「募集中のミッションがありません」
		public const string Undelivered_MissionSelection = "system_521";
		public const string Delivery_End_MissionSelection = "system_522";
		public const string Not_Enough_TeamMembers = "system_523";	// 「必要数に達していません」
		public const string CharacterList_Extension = "system_260";                     //「忍者リスト拡張」
		public const string CharacterList_Max = "system_258";                           //「所持上限を超えました」
		public const string FriendList_Extension = "system_263";                        //「フレンド上限拡張」
		public const string FriendList_Max = "system_261";                              //「所持上限を超えました」
		public const string RedCaution = "system_524";                             //CautionMessageにて赤で表示する文言
		public const string TeamCostOver = "system_462";

		public const string ShopPurchaseErrorTitle = "system_528";
		public const string ShopPurchaseErrorMessage = "system_529";
		public const string ShopPurchaseCancelTitle = "system_530";
		public const string ShopPurchaseCancelMessage = "system_531";
		public const string ShopPurchaseSuccessTitle = "system_532";
		public const string ShopPurchaseSuccessMessage = "system_533";
		public const string MultiDisconnectError = "system_534";	// 接続エラー
		public const string MultiRoomIdGuidance = "system_78";                          //「ルームIDを入力して下さい(半角8～13文字)」
		public const string MultiPasswordGuidance = "system_33";                        //「パスワードを入力して下さい(半角8～13文字)」
		public const string MultiCommenrGuidance = "system_61";                         //「コメントを入力して下さい(50文字以内)」

		public const string MultiWrongRoomId = "system_554";                            //「ルームIDに使用できない文字が使われています」
		public const string MultiWrongPassword = "system_555";                          //「パスワードに使用できない文字が使われています」
		public const string MultiWrongComment = "system_556";                           //「コメントに使用できない文字が使われています」
		public const string MultiShortRoomId = "system_597";                            //「ルームIDが短すぎます」
		public const string MultiShortPassword = "system_598";                          //「パスワードが短すぎます」
		public const string MultiNothingRoomId = "system_599";                          //「ルームIDを入力して下さい」
		public const string MultiNothingPassword = "system_600";                        //「パスワードを入力して下さい」
		public const string MultiLongComment = "system_601";                            //「コメントが長すぎます」
		public const string MultiRoomNotExist = "system_87";                            //「シーン「5」の時にルームが無くなりました」
		public const string MultiRoomFull = "system_88";                                //「シーン「5」の時にルームに入れない状態になりました」
		public const string MultiNotMatchPassword = "system_119";                       //「パスワードが一致しません」

		public const string GiveUp_Decision = "system_404";	// 「ギブアップしますか？」
		public const string GiveUp_ItemMessage = "system_405";	//「ジブアップしても所持アギトは減りません」"
		public const string GiveUp_Confirmation = "system_406";	// 「もう一度確認します」
		public const string Give_Up = "common_name_133";	// 「ギブアップ」
		public const string Cancel = "system_248";	// 「中止」
		public const string Confirmation = "common_name_257";	// 「確認」
		public const string Multiply = "common_name_463";	// 「×」

		// PageBattle
		// リーダーがいない。他ユーザー選出
		public const string Location_No_Leader = "system_536";
		// 追い出された
		public const string Location_KickOut = "ui_location_0003";	// 「ロケーションルームから追い出されました」
		// 強制切断（ロケ）
		public const string Location_ConnectOut = "ui_location_0002";
		// ロケーションルーム解散
		public const string Location_HostRoomBreakUp = "ui_location_0001";	// 「ロケーションルームは解散されました」
		// 強制切断（ロケ）
		public const string Location_GuestRoomBreakUp = "ui_location_0000";

		public const string Copy_Success_Title = "system_202";
		public const string Copy_Success_Message = "system_203";
		public const string Copy_Error_Title = "system_541";
		public const string Copy_Error_Message = "system_542";
		public const string NextDayConfirmMessage = "system_225";
		public const string MultiMemberLost					= "system_523";      //「必要数に達していません」

		public const string TitleMoveTitle = "common_name_287";
		public const string TitleMoveMessage = "system_568"; // 引き継ぎ情報がないので連携推奨です。Ver.1.3.0以上ではデータを引き継ぐことで移行後もデータを引き継ぐことが出来ます。

		// 言語切り替えの注意書き
		public const string Setting_ChangeLanguage = "※言語切り替えを行うとキャッシュがクリアされます。\n※この操作で、進行中のプレイデータが\n　削除されることはありません。\n　再度データをダウンロードするため、\n　Wi-Fi環境での通信をお勧めいたします。";
		// 離席確認
		public const string LeaveMultiPlayRoomConfirmationMessage = "system_586";            // 外部データ 2014009300_離席確認メッセージ
	}

	/// <summary>
	/// フレンド画面
	/// </summary>
	public class FriendPageManager
	{
		public const string Friends_Release = "system_123";
		public const string FriendRelese_Confirmation = "system_59";
	}

	// ガシャ
	/// <summary>
	/// PageFriendGashaConfirm
	/// </summary>
	public class PageFriendGashaConfirm
	{
		// FP
		public const string FP = "common_name_80";
		// 個
		public const string Individual = "comnon_name_469";	// 忍玉アイコン上の文字列
		// 回数
		public const string Gasha_NumberOfTimes = "system_615";	// (ガシャ選択の回数ボタン横の文字列)
		// 残り{0}日
		public const string Days_Left = "system_463";
		// ガシャ説明文
		public const string Friend_Gacha_Description = "system_268";
		// ガシャ説明文
		public const string FriendPoint_Shortage = "system_270";
		// レアガシャ説明文
		//「ボタンをクリックしてガシャを回してください」
		public const string Rea_Gacha_Description = "system_267";
	}

	// ステージイベントリストアイテム
	public class StageEventListItem
	{
		// 日
		public const string Day = "common_name_498";
		// 時
		public const string Time = "comnon_name_480";
		// 分
		public const string Minute = "common_name_511";
		public const string Second = "common_name_531";
	}

	// OtherMenu
	public class OtherMenuPageManager
	{
		// 問い合わせ先（メールの本文）
		public const string Subject = "system_480";
		// 引き継ぎコードの説明（デバッグ用コードも記載）
		public const string TextCode = "system_481";
	}

	// プレゼント
	/// <summary>
	/// PagePresentBoxで使用するPresentItemページの文字列格納
	/// </summary>
	public class PresentItem
	{
		// 日
		public const string Past_Day = "common_name_500";
		// 時
		public const string Past_Time = "comnon_name_483";
		// 分
		public const string Minute = "common_name_512";
		public const string Day_More_Before = "common_name_510";
	}

	public class UIManager
	{
		// 解雇
		public const string Character_Dismissal = "system_526";
		// 一度解雇すると復元出来ません。解雇しますか？
		public const string Character_Dismissal_Confirmation = "system_86";
	}

	public class PageArenaResult
	{
		// 時間
		public const string Hour = "system_463";
		// 戦績反映まで残り
		public const string Time_Left = "system_464";
		// 石
		public const string Stone = "common_name_73";
		// FP
		public const string Friend_Point = "common_name_79";
	}

	// PageArenaRankingFriend
	/// <summary>
	/// 順位
	/// </summary>
	public class RankingFriendItem
	{
		// 位
		public const string Place = "common_name_423";
	}

	// PageRankingGeneral
	/// <summary>
	/// 順位
	/// </summary>
	public class RankingGeneralItem
	{
		// 位
		public const string Place = "common_name_423";
	}

	// PageArenaRewardFloor
	/// <summary>
	/// Arenaの報酬表で使用する文字一覧
	/// </summary>
	public class RewardFloorItem
	{
		// ×
		public const string Multiply = "common_name_463";
		// 両
		public const string Money = "common_name_72";
		// 石
		public const string Stone = "common_name_73";
		// FP
		public const string FP = "common_name_80";
	}

	// PageBattleResultGuestReward
	/// <summary>
	/// PageBattleResulGuestRewardで使用する＊を格納
	/// </summary>
	public class PageBattleResultGuestReward
	{
		// ★
		public const string STAGE = "comnon_name_481";
	}

	// PageBattleResultMainReward
	/// <summary>
	/// PageBattleResulMainRewardで使用する＊を格納
	/// </summary>
	public class PageBattleResultMainReward
	{
		// ★
		public const string STAGE = "comnon_name_481";
	}

	// coomonObject
	public class MissonModeSliderButton
	{
		// 通常
		public const string Normal = "common_name_375";
		// 上忍
		public const string hard = "common_name_376";
	}

	// PageRareGashaConfirm
	/// <summary>
	/// PageRareGashaConfirmで使用する石購入の注意文を格納
	/// </summary>
	public class PageRareGashaConfirm
	{
		// 石が不足しています。宝石の入手はアイテムボックスにて行ってください	
		public const string Stone_Shortage_Purchase = "system_269";
	}

	// PageLocationTop
	/// <summary>
	/// PageLocationTopで使用する	＊を格納
	/// </summary>
	public class PageLocationTop
	{
		// 〇星
		public const string STAGE = "comnon_name_481";
	}

	// PagePresentBoxError
	/// <summary>
	/// PagePresentBoxErrorで使用する文言を格納
	/// </summary>
	public class PagePresentBoxError
	{
		public const string Gift_Receipt_No = "system_272";
	}

	/// <summary>
	/// PlayerDataで使用する言語
	/// </summary>
	public class ExternalDataLanguage
	{
		public const string Money = "common_name_72";
		public const string Friend_Point = "common_name_79";
		public const string Stone = "common_name_73";
		public const string Normal_Gem = "";
		public const string Rare_Gem = "";
		public const string Special_Gem = "";
	}

	// PageBattleResultFirstmeeting
	/// <summary>
	/// PageBattleResultFirstmeetingで使用する言語
	/// </summary>
	public class PageBattleResultFirstmeeting
	{
		// フレンド
		public const string Friend = "common_name_58";
		// フレンドリクエスト
		public const string Friend_Request = "common_name_148";
	}

	// NaviMessageWindow
	public class NaviMessageWindow
	{
		public const string Navi_Chara = "";
	}

	/// <summary>
	/// PlayerDataで使用する言語
	/// </summary>
	public class ExternalDataPlayer
	{
		// プレゼントボックスを受け取る前に前提Giftが受け取り済であること。
		public const string Not_Receive_present = "system_272";

		public const string Present_Limit = "system_274";

		public const string Present_NotEnough = "system_275";

		public const string Present_NotReceive = "system_276";

		public const string Present_Limited = "system_277";
	}

	public class PurchaseManager
	{
		// 年
		public const string Birthday_Year = "comnon_name_470";
		// 月
		public const string Birthday_Month = "comnon_name_471";

		public const string Birthday_CompleteMessage1 = "system_239";
		public const string Birthday_CompleteMessage2 = "system_240";
	}

	public class PageSerchFriend
	{
		public const string InputDescription = "system_575";
	}

	// クリエイト系の言葉
	public class NetworkConflict
	{
		// BadRequest Message
		public const string BadRequest = "リクエストデータが不正です";
		// Unauthorized Message
		public const string Unauthorized = "プレイヤー認証を行って下さい";
		// Forbidden Message
		public const string Forbidden = "制限によりリクエストが拒否されました";
		// SuspendedAccount Message
		public const string SuspendedAccount = "アカウント停止中です";
	}
}
