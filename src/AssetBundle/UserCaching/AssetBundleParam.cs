/*
 * Holds a table of asset bundle metadata keyed by URL, filled from JSON or from a list, and
 * answers version hash and CRC lookups. The table is static, so every instance reads and replaces
 * the same shared contents.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UserCaching
{
	/// <summary>
	/// アセットバンドルのパラメータ.
	/// </summary>
	public class AssetBundleParam
	{
		/// <summary>
		/// Static and readonly: the same dictionary object is shared by all instances for the life
		/// of the process.
		/// </summary>
		private static readonly Dictionary<string, AssetBundleCache> _assetBundleCaches = new Dictionary<string, AssetBundleCache>();
		public static Dictionary<string, AssetBundleCache> assetBundleCaches
		{
			get
			{
				return _assetBundleCaches;
			}
		}

		public bool Parse(string json)
		{
			AssetBundleCaches assetBundleList;
			try
			{
				assetBundleList = JsonUtility.FromJson<AssetBundleCaches>(json);
			}
			catch
			{
				// Invalid JSON leaves the existing table unchanged.
				return false;
			}

			// The table is cleared only after a successful parse. A repeated URL makes Add throw,
			// leaving the table partly filled.
			assetBundleCaches.Clear();
			foreach (var item in assetBundleList.assetBundleCache)
			{
				assetBundleCaches.Add(item.URL, item);
			}
			return true;
		}

		public bool Parse(List<AssetBundleCache> caches)
		{
			assetBundleCaches.Clear();
			foreach (var item in caches)
			{
				// Replaces the whole shared table with the list's entries, keyed by URL.
				assetBundleCaches.Add(item.URL, item);
			}
			return true;
		}

		//　引数はAssetBundleResourceからのとしてハッシュを使用.
		public Hash128 GetAssetBundleHash(string url)
		{
			AssetBundleCache cache;
			if (assetBundleCaches.TryGetValue(url, out cache))
			{
				return cache.Hash;
			}
			else
			{
				// An unknown URL does not throw; it returns the same Hash128 value
				// AssetBundleWWW's short constructor uses.
				return Hash128.Parse(string.Empty);
			}
		}

		public uint GetAssetBundleCRC(string url)
		{
			AssetBundleCache cache;
			if (assetBundleCaches.TryGetValue(url, out cache))
			{
				return cache.CRC;
			}
			else
			{
				// An unknown URL gives 0, which AssetBundle.LoadFromFile treats as no CRC check.
				return 0;
			}
		}
	}
}
