/// <summary>
/// ヘッダーのユーザー情報ポップアップの表示位置 (CommonHeader).
/// </summary>
public enum UserInfoPopupId
{
	none = 0,
	left,
	right,
}
