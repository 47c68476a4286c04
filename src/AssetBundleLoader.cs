/*
 * Loads an asset from Resources or from a downloaded asset bundle, then hands it to a callback
 * inside a coroutine. A label containing "Sprite/" or "CutIn/" is always loaded from Resources,
 * with ".asset" removed. Other labels wait until the bundle cache reports ready, start a download,
 * and poll each frame until a bundle or an error arrives. A label holding '&' names a sub-asset
 * rather than the bundle's main asset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleLoader : SingleObject<AssetBundleLoader> {

	private static bool IsLoadFromLocal = false;

	protected void Awake() {
		SetInstance(this);
	}
	
	public IEnumerator ResourceLoadCoroutine<T>(string assetLabel, System.Action<T> callback) where T : Object {
		bool loadLocalData = IsLoadFromLocal;
		if( assetLabel.Contains("Sprite/") || assetLabel.Contains("CutIn/") ){
			loadLocalData = true;
		}
		
		T asset;
		if( loadLocalData ){
			string fullPath = assetLabel;
			fullPath = fullPath.Replace(".asset","");
			
			asset = Resources.Load(fullPath, typeof(T)) as T;
			
			callback(asset);
		}else{
			// Example: "ui/&icons/star" gives bundle path "ui/icons", which is everything before
			// the last '/' with every '&' removed, and sub-asset name "star".
			int amp = assetLabel.IndexOf('&');
			string assetPath = null;
			if (amp < 0) {
				assetPath = assetLabel;
			}else{
				assetPath = assetLabel.Substring(0,assetLabel.LastIndexOf('/')).Replace("&",string.Empty);
			}
			
			while( !UserCaching.AssetBundleCaching.isReady ){
				yield return null;
			}
			
			AssetBundle assetBundle = null;
			string error = null;
			FileUtility.AssetBundle.Download(assetPath
			,(ab)=>{
				assetBundle = ab;
			},(e)=>{
				error = FileUtility.ErrorCodeToString(e.code);
			});
			
			// Each download callback sets one of these locals, so the loop ends on either outcome.
			// A failed download then reaches callback(null).
			while( assetBundle == null && error == null){
				yield return null;
			}
			
			if( assetBundle == null ){
				callback(null);
				yield break;
			}
			
			if (amp < 0) {
				asset = assetBundle.mainAsset as T;
			}else{
				string subName = assetLabel.Substring(assetLabel.LastIndexOf('/')+1);
				asset = AssetBundleCompatible.Load(assetBundle, subName) as T;
			}
			
			callback(asset);
		}
	}

	public static IEnumerator LoadAssetBundleCoroutine (string assetPath, System.Action<AssetBundle> callback)
	{
		while( !UserCaching.AssetBundleCaching.isReady ){
			yield return null;
		}

		AssetBundle assetBundle = null;
		string error = null;
		FileUtility.AssetBundle.Download (assetPath, (ab) => {
			assetBundle = ab;
		}, (e) => {
			error = FileUtility.ErrorCodeToString (e.code);
		});

		// Unlike the coroutine above, only a non-empty error string ends the wait, and the
		// callback receives null on failure.
		while (assetBundle == null && string.IsNullOrEmpty (error)) {
			yield return null;
		}

		callback (assetBundle);
	}

	public static void LocalFileDestroyMemoryCache(string assetLabel, bool isLoadAll){
		FileUtility.AssetBundle.DestroyMemoryCache( assetLabel, isLoadAll );
	}
}
