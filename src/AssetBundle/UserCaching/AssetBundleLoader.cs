namespace UserCaching
{
	/// <summary>
	/// アセットバンドルのローダー.
	/// このクラスの追加はキャンセルにしました。
	/// 2014-10-13
	/// </summary>
	public class AssetBundleLoader
	{
	}
}
