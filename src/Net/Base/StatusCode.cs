using System;

namespace Net
{
	/// <summary>
	/// サーバーから返るステータスコード (CommonData.status_code)
	/// HTTPに準じたものと、ゲーム固有のもの
	/// </summary>
	public enum StatusCode
	{
		// HTTP準拠
		OK                              = 200,
		/// <summary>
		/// These values are compared with CommonData.status_code, so each number must match what
		/// the server sends.
		/// </summary>
		BadRequest                      = 400,
		Unauthorized                    = 401,
		Forbidden                       = 403,
		Conflict                        = 409,
		/// <summary>
		/// 426 is HTTP's Upgrade Required, used here to ask for the newest app version.
		/// </summary>
		RequiredNewestVersion           = 426,
		InternalServerError             = 500,
		ServiceUnavailable              = 503,

		// アカウント・環境
		ChangeAppleJudgeEnv             = 1001,
		SuspendedAccount                = 1002,
		RequiredPlayerInfo              = 1003,
		NoDataPlayerId                  = 1004,
		ContainedNgwordPlayerName       = 1005,
		ContainedNgwordMail             = 1006,

		// 引き継ぎ
		NoDataTransferCode              = 1101,
		DeniedSelfTransferCode          = 1102,
		TransferLimited                 = 1103,

		// フレンド
		AlreadyFriend                   = 1201,
		AlreadyFriendRequest            = 1202,
		FullMyFriendList                = 1203,
		FullPartnerFriendList           = 1204,
		FullMyFriendRequestList         = 1205,
		FullPartnerFriendAcceptList     = 1206,

		// ミッション
		NotOpenMission                  = 1301,
		ClosedMission                   = 1302,
		ExceedCharaTeamMissionCostLimit = 1303,
		FullStamina                     = 1304,

		// PvP
		NotOpenPvp                      = 1401,
		ClosedPvp                       = 1402,

		// ガシャ
		NotOpenGasha                    = 1501,
		ClosedGasha                     = 1502,

		// ショップ・課金
		ClosedJewelShopItem             = 1601,
		ExceedStoneLimit                = 1602,
		ExceedPurchaseLimit             = 1603,

		// 機能別メンテナンス
		ServiceUnavailableTransfer      = 5031,
		ServiceUnavailablePvp           = 5032,
		ServiceUnavailableMissionMulti  = 5033,
		ServiceUnavailableGashaRare     = 5034,
		ServiceUnavailableGashaEvent    = 5035,
		ServiceUnavailableGashaFriend   = 5036,
		ServiceUnavailableGashaTutorial = 5037,
		ServiceUnavailablePlayerRegist  = 5038,
		ServiceUnavailableShopPurchase  = 5039,
	}
}
