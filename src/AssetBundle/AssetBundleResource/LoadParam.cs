/*
 * Pairs one asset bundle's data with the callback to report its load through.
 */
using UnityEngine;

namespace AssetBundleResource
{
	/// <summary>
	/// アセットバンドルを読み込むパラメータ.
	/// </summary>
	public class LoadParam
	{
		public AssetBundleAssetData data;
		public LoadCallback callback;
		public LoadParam(AssetBundleAssetData data, LoadCallback callback)
		{
			this.data = data;
			this.callback = callback;
		}
	}
}
