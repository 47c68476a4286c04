using UnityEngine;

namespace AssetBundleResource
{
	/// <summary>
	/// アセットバンドル読み込み完了時の処理 (読めなかったときは asset が null).
	/// </summary>
	public delegate void LoadCallback(ExternalData ed, Object asset, AssetBundleAssetData data);
}
