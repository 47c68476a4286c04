/// <summary>
/// マスターデータの定数
/// </summary>
public static class MasterDataTable
{
	/// <summary>
	/// 報酬アイテムの種別 (Net.BoxData.type, GameConfig.PresentItemType と同じ値)
	/// </summary>
	public enum ItemType
	{
		/// <summary>
		/// Each value is taken from GameConfig.PresentItemType, so casting between the two enums
		/// keeps the meaning and a change there changes these.
		/// </summary>
		UNIT_SET		= (int)GameConfig.PresentItemType.Charactor,
		JEWEL			= (int)GameConfig.PresentItemType.Jewel,
		GEM_NORMAL		= (int)GameConfig.PresentItemType.Gem,
		GEM_RARE		= (int)GameConfig.PresentItemType.Gem_Rare,
		GEM_SPECIAL		= (int)GameConfig.PresentItemType.Gem_Special,
		/// <summary>
		/// RING carries the Coin value.
		/// </summary>
		RING			= (int)GameConfig.PresentItemType.Coin,
		FRIEND_POINT	= (int)GameConfig.PresentItemType.FriendPoint,
	}
}
