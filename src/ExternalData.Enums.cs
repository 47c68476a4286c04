///<summary>
/// データ類全般の処理を管理するクラス (定義)
///</summary>
public partial class ExternalData : SingleObject<ExternalData>
{
	/// <summary>
	/// プレゼントの種別 (Net.BoxData.type, GameConfig.PresentItemType と同じ値)
	/// </summary>
	public enum ePresentType
	{
		CHARA = (int)GameConfig.PresentItemType.Charactor,
		JEWEL = (int)GameConfig.PresentItemType.Jewel,
		COIN = (int)GameConfig.PresentItemType.Coin,
		FRIEND_POINT = (int)GameConfig.PresentItemType.FriendPoint,
	}

	/// <summary>
	/// PvPチームのメインフラグ (Net.CharaTeamPvPData.main_team_flag)
	/// </summary>
	public enum eMainPvPTeamFlag
	{
		MAIN_FLAG_OFF = 0,
		MAIN_FLAG_ON = 1,
	}
}
