/*
 * Thin static wrappers that pass loading by name, by name and type, or of all assets to the given
 * AssetBundle.
 */
using UnityEngine;

public static class AssetBundleCompatible {

	public static Object Load(AssetBundle assetBundle, string name) {
		return assetBundle.LoadAsset(name);
	}

	public static Object Load(AssetBundle assetBundle, string name, System.Type type) {
		return assetBundle.LoadAsset(name,type);
	}

	public static Object[] LoadAll(AssetBundle assetBundle) {
		return assetBundle.LoadAllAssets();
	}
}
