/*
 * Fetches asset bundles and reports each result through success or failure callbacks instead of a
 * return value. A request checks an in-memory dictionary first, then the on-device cache through
 * AssetBundleCaching, then a network request. Every bundle obtained is stored in that dictionary
 * under the lowercased path, so Download and DestroyMemoryCache must build keys the same way.
 * Requests are registered in ABRManager.downloadingWWWs, and a bundle ABRManager already lists as
 * loaded is preferred, so both sides share one instance. Version keeps a check-time file in the
 * same cache folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using AssetBundleResource;
using UserCaching;

/// <summary>
/// 端末内ファイルとアセットバンドルのダウンロード
/// </summary>
public static class FileUtility
{
	/// <summary>
	/// 失敗情報
	/// </summary>
	public class Error
	{
		/// <summary>
		/// The failure reason handed to the caller's failure callback.
		/// </summary>
		public AssetBundleCaching.ErrorCode code;

		public Error(AssetBundleCaching.ErrorCode _code)
		{
			code = _code;
		}
	}

	/// <summary>
	/// Only None and NoSpace get their own text; every other code falls to the generic download
	/// message.
	/// </summary>
	public static string ErrorCodeToString(AssetBundleCaching.ErrorCode _code)
	{
		switch (_code) {
		case AssetBundleCaching.ErrorCode.None:
			return "None";
		case AssetBundleCaching.ErrorCode.NoSpace:
			return "NoSpace: not enough free space on the device";
		default:
			return "Error: the asset bundle could not be downloaded";
		}
	}

	/// <summary>
	/// アセットバンドル
	/// </summary>
	public static class AssetBundle
	{
		private const string CacheFolderName = "AssetBundles";

		// 読み込み済みのアセットバンドル (パスは小文字で保持)
		private static readonly Dictionary<string, UnityEngine.AssetBundle> memoryCache = new Dictionary<string, UnityEngine.AssetBundle>();

		/// <summary>
		/// キャッシュの保存先
		/// </summary>
		public static string CachePath()
		{
			// The folder is created on any call that finds it missing, so callers such as
			// Version.FilePath can use the path without checking.
			string path = Path.Combine(Application.persistentDataPath, CacheFolderName);
			if (!Directory.Exists(path)) {
				Directory.CreateDirectory(path);
			}
			return path;
		}

		/// <summary>
		/// アセットバンドルを取得する (メモリ → キャッシュ → サーバーの順)
		/// </summary>
		public static void Download(string _assetPath, Action<UnityEngine.AssetBundle> _succeeded, Action<Error> _failed)
		{
			// Only the memory-cache key is lowercased, so "UI/Icon" and "ui/icon" share one entry;
			// ABRManager and the URL still get the path as given.
			string key = _assetPath.ToLower();
			UnityEngine.AssetBundle bundle;
			// A stored null entry counts as a miss and falls through to reloading.
			if (memoryCache.TryGetValue(key, out bundle) && bundle != null) {
				_succeeded(bundle);
				return;
			}

			// バージョン情報 (ハッシュ・CRC) があればキャッシュを使う
			bool useCache = AssetBundleCaching.isReady && ABRManager.assetBundleParam != null;

			// The cache is tried only when caching is ready and version parameters exist;
			// otherwise bundle stays null and the network path below is taken.
			bundle = useCache ? AssetBundleCaching.DirectLoadFromCache(_assetPath, _assetPath) : null;
			if (bundle != null) {
				memoryCache[key] = bundle;
				_succeeded(bundle);
				return;
			}

			// Prefers ABRManager's loaded entry so one instance is shared, falls back to the
			// request's own assetBundle, and turns a null result into a failure.
			Action<AssetBundleWWW, bool> succeeded = (abWww, isCached) => {
				// ABRManager が読み込み済みリストに載せたものを使う
				ABRManager.LoadedAssetBundle loadedAssetBundle = ABRManager.GetLoadedAssetBundle(_assetPath);
				UnityEngine.AssetBundle loaded = loadedAssetBundle != null ? loadedAssetBundle.AssetBundle : abWww.www.assetBundle;
				if (loaded == null) {
					_failed(new Error(AssetBundleCaching.ErrorCode.Error));
					return;
				}
				memoryCache[key] = loaded;
				_succeeded(loaded);
			};
			Action<AssetBundleWWW, bool> failed = (abWww, isCached) => {
				AssetBundleCaching.ErrorCode code = AssetBundleCaching.errorCode;
				// A failure reported while the error code is still None is changed to Error, so
				// the caller never receives a failure whose code is None.
				_failed(new Error(code == AssetBundleCaching.ErrorCode.None ? AssetBundleCaching.ErrorCode.Error : code));
			};

			// Without the cache, the URL is assetbundleURL + platform folder + "/" + path, and the
			// one-argument callbacks pass isCached as false.
			AssetBundleWWW www = useCache ?
				AssetBundleCaching.LoadFromCache(_assetPath, ABRManager.GetAssetBundleHash(_assetPath), ABRManager.GetAssetBundleCRC(_assetPath), true, succeeded, failed) :
				new AssetBundleWWW(new WWW(string.Format("{0}{1}/{2}", NetworkManager.assetbundleURL, DeviceOptions.GetPlatformDir(), _assetPath)),
				                   Hash128.Parse(string.Empty), 0, true,
				                   (x) => { succeeded(x, false); },
				                   (x) => { failed(x, false); });

			// ABRManager のダウンロード監視に載せる
			if (!ABRManager.downloadingWWWs.ContainsKey(_assetPath)) {
				// Only the first request for a path is registered; a second concurrent Download of
				// the same path still makes its own request but is not added.
				ABRManager.downloadingWWWs.Add(_assetPath, www);
			}
		}

		/// <summary>
		/// 読み込み済みのアセットバンドルを破棄する
		/// </summary>
		public static void DestroyMemoryCache(string _assetPath, bool _unloadAllLoadedObjects)
		{
			string key = _assetPath.ToLower();
			UnityEngine.AssetBundle bundle;
			if (memoryCache.TryGetValue(key, out bundle)) {
				memoryCache.Remove(key);
				ABRManager.LoadedAssetBundle loadedAssetBundle = ABRManager.GetLoadedAssetBundle(_assetPath);
				// A bundle ABRManager holds as the same instance is released through ABRManager;
				// any other bundle is unloaded directly with the given flag.
				if (loadedAssetBundle != null && loadedAssetBundle.AssetBundle == bundle) {
					// ABRManager の読み込み済みリストにあるものは参照を返す
					ABRManager.UnloadAssetBundle(_assetPath);
				} else if (bundle != null) {
					bundle.Unload(_unloadAllLoadedObjects);
				}
			}
		}
	}

	/// <summary>
	/// データのバージョン確認日時
	/// </summary>
	public static class Version
	{
		private const string FileName = "version_utc.txt";

		private static string FilePath
		{
			// Reading this runs CachePath, so it also creates the AssetBundles folder if missing.
			get { return Path.Combine(AssetBundle.CachePath(), FileName); }
		}

		/// <summary>
		/// 確認日時を消し、次回は最初から確認させる
		/// </summary>
		public static void ResetUTC()
		{
			// A missing file leaves nothing to do.
			if (File.Exists(FilePath)) {
				File.Delete(FilePath);
			}
		}
	}
}
