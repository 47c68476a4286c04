/*
 * Keeps a private on-disk cache of downloaded asset bundles. Each file is named by the uppercase
 * hex SHA-256 of its bundle file name. An index maps each hashed name to its version hash and CRC.
 * It is held as a dictionary plus a concatenated text copy, and that text is written to a file
 * whose own name is hashed the same way. Reading isReady the first time builds the index from
 * disk. Before that, LoadFromCache skips caching and GetCacheSize returns 0. The success callback
 * of each download writes the bytes and updates the index. Lookups drop index entries or files
 * that no longer agree with each other. A separate JSON parameter file stores a timestamp that
 * limits removal of unindexed files to once a week.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace UserCaching
{
	/// <summary>
	/// アセットバンドルのキャッシュシステム.
	/// CacheingまたはcachingとつづりがAssetBundleResourceで管理されているバンドルの格納場所と被るので
	/// 名前からつづりを変え索引いている.
	/// シングルトンで使用するか各インスタンスで保持しているキャッシュリストを共通で使用すること.
	/// AssetBundle名はアプリケーションの中でユニークであることを前提とする.
	/// CRC(圧縮データに対するチェックサム)を使用して整合性を保つ.
	/// CRCが無かった場合は崩れているとみなし常にダウンロードし直されるようになっている.
	/// 2014-10-14
	/// </summary>
	public class AssetBundleCaching : SingleObject<AssetBundleCaching>
	{
		//============================================================================
		// 外部変数.
		//============================================================================
		public static Dictionary<string, AssetBundleCache> GetCacheList
		{
			get
			{
				// Returns the live static dictionary. It is null until isReady has been read once.
				return cacheList;
			}
		}

		//============================================================================
		// 内部変数.
		//============================================================================
		// ファイルの保存先
		private static readonly string cacheDirectoryName = "cache";
		private static string saveDirectory
		{
			get
			{
				// All cached bundles and the index file live here, one level below the cache path.
				return FileUtility.AssetBundle.CachePath() + "/" + cacheDirectoryName;
			}
		}
		private static string loadDirectory
		{
			get
			{
				return "file://" + FileUtility.AssetBundle.CachePath() + "/" + cacheDirectoryName;
			}
		}

		// キャッシュされているAsset情報をリスト化して保存しているテキストファイル
		private static readonly string cacheListFileName = "cachelist.txt";
		/// <summary>
		/// Filled by LoadCacheList; DeleteUnusedCache uses it to spare the index file.
		/// </summary>
		private static string cacheListHashName = string.Empty;
		/// <summary>
		/// Text form of cacheList, built from each entry's Line. SaveCacheList writes this string,
		/// so it must be updated after every change to cacheList.
		/// </summary>
		private static string cacheListText = string.Empty;
		private static Dictionary<string, AssetBundleCache> cacheList;
		/// <summary>
		/// Set once when the index is loaded and cleared only by CleanCache. SaveCacheList writes
		/// nothing while it is false.
		/// </summary>
		private static bool isCacheLoading;
		private static readonly int trySaveCacheListMax = 100;
		/// <summary>
		/// Counts unforced saves. Calls 1 to 99 return early; the 100th writes and resets the
		/// counter, so unforced writes happen once per 100 calls.
		/// </summary>
		private static int trySaveCacheListCount;

		// キャッシュ自体の制御情報.
		private static readonly string cacheParamFileName = "cacheparam.txt";
		/// <summary>
		/// The parameter file sits directly in the cache path, outside saveDirectory, so directory
		/// cleanup doesn't touch it.
		/// </summary>
		private static string cacheParamHashName = string.Empty;
		private static string cacheParamPath
		{
			get
			{
				return FileUtility.AssetBundle.CachePath() + "/" + cacheParamHashName;
			}
		}
		/// <summary>
		/// キャッシュ自体の制御情報.
		/// キャッシュの制御情報.
		/// 人によって使用できる容量が違うので、制御情報をオプションで保持できるようにしています。
		/// </summary>
		private static AssetBundleCacheParam cacheParam;




		//============================================================================
		// 外部関数.
		//============================================================================
		private enum Phase
		{
			None,
			Loading,
			Loaded,
		}
		/// <summary>
		/// None means not loaded; CleanCache puts it back to None.
		/// </summary>
		private static Phase _phase;

		public static bool isReady
		{
			get
			{
				// Reading this property has a side effect: the first read loads the index.
				return SingleObject<AssetBundleCaching>.instance.IsReady();
			}
		}

		public enum ErrorCode
		{
			None,
			Error,
			NoSpace,
		}
		/// <summary>
		/// None and NoSpace always overwrite, but Error only replaces None. A pending NoSpace
		/// therefore survives a later Error, and only None clears it.
		/// </summary>
		private static ErrorCode _errorCode;
		public static ErrorCode errorCode
		{
			get
			{
				return _errorCode;
			}
			set
			{
				switch (value)
				{
				case ErrorCode.None:
					_errorCode = value;
					break;

				case ErrorCode.Error:
					if (_errorCode == ErrorCode.None)
					{
						_errorCode = value;
					}
					break;

				case ErrorCode.NoSpace:
					_errorCode = value;
					break;
				}
			}
		}

		// 使用していない.
		protected new void Start() { }

		/// <summary>
		/// In the None phase the index is loaded synchronously and the phase ends as Loaded. The
		/// first call still returns false, and only later calls return true.
		/// </summary>
		private bool IsReady()
		{
			switch (_phase)
			{
			case Phase.None:
			default:
				{
					_phase = Phase.Loading;
					cacheList = new Dictionary<string, AssetBundleCache>();
					LoadCacheList();
					return false;
				}
			case Phase.Loading:
				{
					return false;
				}
			case Phase.Loaded:
				{
					return true;
				}
			}
		}

		/// <summary>
		/// キャッシュのサイズを返す.
		/// </summary>
		/// <returns>キャッシュのサイズ.</returns>
		public int GetInstallSize()
		{
			// 最低必要なサイズを返す
			return 300 * 1024 * 1024;
		}

		// 保存先URLの作成.
		private static string MakeSaveURL(string fileName)
		{
			// Plain file system path used for reads, writes and existence checks.
			return saveDirectory + "/" + fileName;
		}
		// 読み込み先URLの作成.
		private static string MakeLoadURL(string fileName)
		{
			return loadDirectory + "/" + fileName;
		}
		/// <summary>
		/// ファイル名をハッシュに変換する.
		/// </summary>
		/// <returns>ファイル名のhash文字列.</returns>
		/// <param name="fileName">ファイル名.</param>
		private static string FileNameToHash(string fileName)
		{
			// ハッシュのインスタンス.
			SHA256 sha256 = SHA256.Create();
			// テキストをbyte配列に.
			byte[] fileNameBytes = Encoding.UTF8.GetBytes(fileName);
			// byte配列をハッシュに変換.
			byte[] hashBytes = sha256.ComputeHash(fileNameBytes);

			// 表示文字に変換.
			string hashName = string.Empty;
			// Two uppercase hex digits per byte; SHA-256's 32 bytes give a 64-character name.
			for (int i = 0; i < hashBytes.Length; i++)
			{
				hashName += hashBytes[i].ToString("X2");
			}

			return hashName;
		}

		// キャッシュリストのテキストを更新する.
		private static void UpdateCacheListText()
		{
			// The capacity guess of 100 characters per entry only presizes the builder.
			StringBuilder stringBuilder = new StringBuilder(100 * cacheList.Count);
			foreach (var item in cacheList.Values)
			{
				// Entries are concatenated in dictionary order with nothing inserted between them.
				stringBuilder.Append(item.Line);
			}
			cacheListText = stringBuilder.ToString();
		}
		/// <summary>
		/// キャッシュリストを読み込む.
		/// </summary>
		private static void LoadCacheList()
		{
			// Runs once per load. A second call does nothing until CleanCache clears the flag.
			if (isCacheLoading == false)
			{
				isCacheLoading = true;
				trySaveCacheListCount = 0;

				// ハッシュ名を作成.
				cacheListHashName = FileNameToHash(cacheListFileName);

				//  制御情報のハッシュ名を作成.
				cacheParamHashName = FileNameToHash(cacheParamFileName);

				// キャッシュリストを読み込む.
				cacheListText = LoadTextFromCache(cacheListFileName);

				// データがなければ空のデータを発行する.
				if (string.IsNullOrEmpty(cacheListText))
				{
					// No index on disk, or an empty one: start empty and write an empty index
					// file.
					cacheList = new Dictionary<string, AssetBundleCache>();
					cacheListText = string.Empty;
					// Forced, since isCacheLoading is already true and the throttle must not skip
					// this first write.
					SaveCacheList(true);
					_phase = Phase.Loaded;
					return;
				}
				// 改行でデータを分ける.
				string[] lines = cacheListText.Replace("\r", string.Empty).Split('\n');
				// Each non-empty line holds tab-separated name hash, version hash and CRC. Lines
				// with fewer than 3 fields are skipped. A repeated first field makes
				// Dictionary.Add throw.
				if (lines.Length > 0)
				{
					for (int i = 0; i < lines.Length; i++)
					{
						// 空行は飛ばす
						if (lines[i] == string.Empty) { continue; }

						// リストに変換.
						string[] datas = lines[i].Split('\t');
						if (3 <= datas.Length)
						{
							// 登録.
							cacheList.Add(datas[0], new AssetBundleCache(datas[0], Hash128.Parse(datas[1]), AssetBundleCache.ParseUint(datas[2])));
						}
					}
				}

				// CRCチェック用のテキストを更新しておく.
				UpdateCacheListText();
				// The index file is rewritten from the parsed entries, so skipped lines disappear
				// from it.
				SaveCacheList(true);

				// The index can now be queried; LoadFromCache starts saving downloads from here
				// on.
				_phase = Phase.Loaded;
			}
		}
		/// <summary>
		/// キャッシュリストを保存する.
		/// </summary>
		public static void SaveCacheList(bool isForced)
		{
			// Nothing is written before the index has been loaded.
			if (isCacheLoading)
			{
				if (isForced == false)
				{
					// Unforced saves are throttled by trySaveCacheListCount.
					if (++trySaveCacheListCount < trySaveCacheListMax)
					{
						return;
					}
					trySaveCacheListCount = 0;
				}
				// 保存用フォルダが無かったら作る.
				if (Directory.Exists(saveDirectory) == false)
				{
					// The directory may not exist yet on the first run or after CleanCache.
					Directory.CreateDirectory(saveDirectory);
				}
				// キャッシュリストを保存.
				SaveTextToCache(cacheListHashName, cacheListText);
			}
		}

		/// <summary>
		/// キャッシュ保存.
		/// </summary>
		private static void SaveToCache(string fileName, Hash128 hash, uint crc, byte[] bytes)
		{
			// ファイル名をハッシュに変換.
			string fileNameHash = FileNameToHash(fileName);

			// キャッシュリストに登録してあったら更新.
			if (cacheList.ContainsKey(fileNameHash))
			{
				// Keys are name hashes, matching the stored file names.
				AssetBundleCache assetCache = cacheList[fileNameHash];

				if (assetCache.IsChanged(hash, crc) == false)
				{
					// Same version and CRC: the existing file is kept, and these bytes are not
					// written.
					return;
				}
				else
				{
					// A changed version replaces the entry; the whole text is rebuilt because the
					// old line must go.
					cacheList[fileNameHash] = new AssetBundleCache(fileNameHash, hash, crc);
					UpdateCacheListText();
					SaveCacheList(false);
				}
			}
			else
			{
				// 情報として足りなかったら保存しない.
				if (hash.isValid && crc != 0)
				{
					// キャッシュリストに登録.
					AssetBundleCache assetCache = new AssetBundleCache(fileNameHash, hash, crc);
					// A new name is registered only with a valid hash and non-zero CRC. Otherwise
					// the bytes below are still written but stay unindexed. IsVersionCached or
					// DeleteUnusedCache later deletes such a file.
					cacheList.Add(fileNameHash, assetCache);
					// A new entry is appended to the text instead of rebuilding all of it.
					cacheListText += assetCache.Line;
					SaveCacheList(false);
				}
			}

			// キャッシュに保存.
			SaveToCache(fileNameHash, bytes);
		}
		// merge以前の確認する処理で作ってあった情報を残しておくため、保存処理を別に作る.
		private static void SaveTextToCache(string fileName, string data)
		{
			string path = MakeSaveURL(fileName);
			// The name is used as given, so callers pass an already hashed name.
			File.WriteAllText(path, data);
		}
		// キャッシュ保存.
		private static void SaveToCache(string fileName, byte[] bytes)
		{
			string saveURL = MakeSaveURL(fileName);
			File.WriteAllBytes(saveURL, bytes);
		}
		// キャッシュ読み込み.
		private static string LoadTextFromCache(string fileName)
		{
			// Unlike SaveTextToCache, this method hashes the name itself, so callers pass the
			// plain name.
			string fileNameHash = FileNameToHash(fileName);
			string saveURL = MakeSaveURL(fileNameHash);
			// ファイル存在判定.
			if (File.Exists(saveURL))
			{
				// キャッシュのデータを読み込む.
				return File.ReadAllText(saveURL);
			}
			// A missing file reads as an empty string, which LoadCacheList treats as an empty
			// index.
			return string.Empty;
		}

		/// <summary>
		/// キャッシュ読み込み.
		/// AssetBundleWWWをラップする方式に変更
		/// 2014-10-13
		/// </summary>
		public static AssetBundleWWW LoadFromCache(string fileName, Hash128 hash, uint crc, bool isCache, Action<AssetBundleWWW, bool> succeeded, Action<AssetBundleWWW, bool> failed)
		{
			// ファイル読み込み到達先.
			string loadURL = string.Format("{0}{1}/{2}", NetworkManager.assetbundleURL, DeviceOptions.GetPlatformDir(), fileName);

			// キャッシング未実施なら即座に通常のダウンロードへ行くようにしておく.
			if (_phase != Phase.Loaded)
			{
				// With the index not loaded, the request has no callbacks and nothing is cached.
				return new AssetBundleWWW(new WWW(loadURL));
			}

			// Only the final path segment is hashed to form the cache key.
			string cacheFileName = Path.GetFileName(fileName);
			return new AssetBundleWWW(
				new WWW(loadURL),
				hash,
				crc,
				isCache,
				// ロード成功
				(AssetBundleWWW abWww) =>
				{
					// キャッシュあり判定
					if (abWww.isCache)
					{
						// Disk writes can throw. The catch reports NoSpace when free space is
						// below the bundle's byte length, and Error otherwise.
						try
						{
							// AssetBundleをキャッシュに保管する.
							SaveToCache(cacheFileName, hash, crc, abWww.www.bytes);

							// 完了処理.
							if (succeeded != null)
							{
								succeeded(abWww, true);
							}
						}
						catch
						{
							// 空きがないとエラーがはかれた
							errorCode = (DeviceOptions.getDiskSize(DeviceOptions.DriveType.Internal) < abWww.www.bytes.Length) ? ErrorCode.NoSpace : ErrorCode.Error;

							// 失敗処理.
							if (failed != null)
							{
								// The second argument is true in both callbacks of the success
								// path. The WWW-failure path passes false.
								failed(abWww, true);
							}
						}
					}
				},
				// ロード失敗
				(AssetBundleWWW abWww) =>
				{
					// errorCode is set only when a failure callback was supplied.
					if (failed != null)
					{
						// エラー扱いにする.
						errorCode = ErrorCode.Error;

						// 失敗処理.
						failed(abWww, false);
					}
				}
				);
		}

		/// <summary>
		/// キャッシュ読み込み.
		/// キャッシュから直接読み込むメソッドを作成
		/// 2014-10-14
		/// </summary>
		/// <param name="fileName">読み込むファイル名(アスセット名と別なので注意).</param>
		public static AssetBundle DirectLoadFromCache(string filePath, string fileName)
		{
			// 保存用のURLをファイル名から生成
			string fileNameHash = FileNameToHash(fileName);

			// Without a cached file there is nothing to load, and the index is left untouched.
			if (File.Exists(MakeSaveURL(fileNameHash)) == false)
			{
				return null;
			}

			// ファイルのCRCチェックもやっておく
			uint crc = AssetBundleResource.ABRManager.GetAssetBundleCRC(filePath);
			// CRCチェック有効/無効判定
			if (SingleObject<ResourceManager>.instance.CheckAssetBundleCRC == false)
			{
				// CRCチェックを行わない
				crc = 0;
			}
			// A CRC of 0 makes Unity skip the check, as it does when CRC checking is disabled.
			AssetBundle bundle = AssetBundle.LoadFromFile(MakeSaveURL(fileNameHash), crc);

			// すでに読み込めなくなっていたら履歴と実データを削除する.
			if (bundle == null)
			{
				// A file that fails to load is dropped from both the index and the disk, with a
				// forced save, so the next check downloads it again.
				cacheList.Remove(fileNameHash);
				File.Delete(MakeSaveURL(fileNameHash));
				UpdateCacheListText();
				SaveCacheList(true);
				return null;
			}

			return bundle;
		}

		/// <summary>
		/// ダウンロード済みか確認する.
		/// 確認するハッシュを直接渡す版.
		/// </summary>
		/// <returns>ダウンロードしていたらtrue、ダウンロードが必要だったらfalse.</returns>
		/// <param name="fileName">確認するファイル名.</param>
		public static bool IsVersionCached(string fileName, Hash128 hash, uint crc, bool isCheck = false)
		{
			// Returns true only when the entry matches both hash and CRC and the file exists. A
			// matching entry whose file is missing is removed from the index.
			string fileNameHash = FileNameToHash(fileName);

			// キャッシュリストに登録してあるか.
			if (cacheList.ContainsKey(fileNameHash))
			{
				// 登録してあるかクラスを取得.
				AssetBundleCache assetCache = cacheList[fileNameHash];

				// バージョンが違っていたらダウンロード、同じなら何もしない.
				if (assetCache.IsChanged(hash, crc) == false)
				{
					// キャッシュフォルダ内にも存在するかファイルの存在確認
					if (File.Exists(MakeSaveURL(fileNameHash)))
					{
						return true;
					}
					else
					{
						// こちらも存在しなかったら削除する.
						cacheList.Remove(fileNameHash);
						UpdateCacheListText();
						SaveCacheList(true);
					}
				}
				// A changed version returns false but keeps the old entry; SaveToCache replaces it
				// after the download.
				return false;
			}
			else
			{
				// こっちには登録されて無いけどファイルが実在してたら消し.
				if (File.Exists(MakeSaveURL(fileNameHash)))
				{
					// A file with no index entry is deleted so a fresh download can take its
					// place.
					File.Delete(MakeSaveURL(fileNameHash));
				}
			}
			// リストにもファイルにも登録無ければもちろんダウンロード.
			return false;
		}

		/// <summary>
		/// ダウンロード済みか確認する.
		/// AssetBundleが登録されているか確認する版に作り変え.
		/// AssetBundleResourceの中のパスから確認を取る時こちらを使用する
		/// </summary>
		/// <returns>ダウンロードしていたらtrue、ダウンロードが必要だったらfalse.</returns>
		/// <param name="fileName">確認するアセットバンドルの名前.</param>
		public static bool IsCached(string fileName)
		{
			// ハッシュ名と同等の処理を行うため変数を統一.
			string fileNameHash = FileNameToHash(fileName);
			// ファイル名を取得しておく.
			string abName = Path.GetFileName(fileNameHash);

			// キャッシュリストに登録してあるか.
			if (cacheList.ContainsKey(abName))
			{
				// 登録してあるか確認.
				AssetBundleCache assetCache = cacheList[abName];
				// バージョンが古かったらダウンロード.
				if (assetCache.IsUpdated(AssetBundleResource.ABRManager.GetAssetBundleHash(fileName)))
				{
					// Compares only the version hash from ABRManager, not the CRC, and changes
					// neither the index nor the files.
					return false;
				}
				if (File.Exists(MakeSaveURL(abName)))
				{
					// Cached means an up-to-date entry and an existing file.
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// キャッシュデータを消去する.
		/// </summary>
		public static void CleanCache()
		{
			// キャッシュの情報を初期化.
			cacheList.Clear();
			// cacheList must already exist, since Clear is called on it without a null check.
			cacheListText = string.Empty;
			isCacheLoading = false;
			// Resetting the phase and loading flag makes the next isReady read reload the index.
			_phase = Phase.None;

			// キャッシュフォルダ消去.
			DeleteDirectory(new DirectoryInfo(saveDirectory));
			// キャッシュ設定の情報を削除する.
			DeleteCacheParam();
		}

		private static void DeleteDirectory(DirectoryInfo directoryInfo)
		{
			if (directoryInfo.Exists == false)
			{
				return;
			}
			foreach (FileInfo fInfo in directoryInfo.GetFiles())
			{
				// Read-only flags are cleared so Delete(true) can remove these files.
				if ((fInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					fInfo.Attributes = FileAttributes.Normal;
				}
			}
			foreach (DirectoryInfo dInfo in directoryInfo.GetDirectories())
			{
				DeleteDirectory(dInfo);
			}
			if ((directoryInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
			{
				// Setting the attribute to Directory alone drops the read-only flag before
				// deletion.
				directoryInfo.Attributes = FileAttributes.Directory;
			}
			// Deletes the directory recursively, including any files still inside it.
			directoryInfo.Delete(true);
		}

		/// <summary>
		/// 不要になったキャッシュを消去する.
		/// </summary>
		public static void DeleteUnusedCache()
		{
			// キャッシュの登録情報を読み込む.
			LoadCacheParam();
			// Nothing happens until more than a week has passed since the stored timestamp.
			if (IsDeleteUnusedCache() == false)
			{
				return ;
			}

			// キャッシュ登録情報を更新.
			SaveCacheParam();

			// The timestamp has already been refreshed, so an unloaded index just postpones
			// cleanup by another week.
			if (_phase != Phase.Loaded) { return ;}
			if (cacheList == null) { return ;}

			DeleteUnusedCache(new DirectoryInfo(saveDirectory));
		}

		// 不要データの削除.
		private static void DeleteUnusedCache(DirectoryInfo directoryInfo)
		{
			// フォルダが無い場合は飛ばす
			if (directoryInfo.Exists == false)
			{
				return;
			}
			foreach (FileInfo fInfo in directoryInfo.GetFiles())
			{
				if ((fInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					fInfo.Attributes = FileAttributes.Normal;
				}

				// キャッシュリストのファイルは残す.
				if (fInfo.Name == cacheListHashName)
				{
					continue;
				}
				// 登録されて無いファイルは削除.
				if (cacheList.ContainsKey(fInfo.Name) == false)
				{
					// Any other file whose name is not an index key is removed.
					fInfo.Delete();
				}
			}
			foreach (DirectoryInfo dInfo in directoryInfo.GetDirectories())
			{
				DeleteUnusedCache(dInfo);
			}
			if ((directoryInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
			{
				directoryInfo.Attributes = FileAttributes.Directory;
			}
			// ファイルも消したので、空フォルダは削除.
			if (directoryInfo.GetDirectories().Length == 0 && directoryInfo.GetFiles().Length == 0)
			{
				// Empty directories are removed after cleanup, including the cache root itself if
				// it ends up empty.
				directoryInfo.Delete(true);
			}
		}

		/// <summary>
		/// 一週間たったがどうか
		/// キャッシュ自体が機能外になっている場合は動作しない
		/// </summary>
		/// <returns><c>true</c>, if delete unused cache was ised, <c>false</c> otherwise.</returns>
		static bool IsDeleteUnusedCache()
		{
			// No parameters loaded means no cleanup.
			if (cacheParam == null) { return false; }

			// 7*24*60*60 = 604800, compared with the difference of two TimeUtil.GetNowTime values.
			return (TimeUtil.GetNowTime() - cacheParam.utc) > 7 * 24 * 60 * 60;
		}

		/// <summary>
		/// キャッシュ情報を保存する.
		/// 日付情報を記録するためにstaticで実装.
		/// </summary>
		static void SaveCacheParam()
		{
			// Stamps the current time, which starts the next one-week interval.
			cacheParam.utc = TimeUtil.GetNowTime();

			string data = JsonUtility.ToJson(cacheParam);
			// ファイル保存.
			File.WriteAllText(cacheParamPath, data);
		}

		/// <summary>
		/// キャッシュ情報を読み込む.
		/// </summary>
		static void LoadCacheParam()
		{
			// 設定ファイルが存在するかどうか
			if (File.Exists(cacheParamPath))
			{
				string text = File.ReadAllText(cacheParamPath);
				// Parsed with StringUtil; SaveCacheParam writes this file with JsonUtility.
				cacheParam = StringUtil.Deserialize<AssetBundleCacheParam>(text, true);
			}
			else
			{
				// 無ければ新規作成.
				cacheParam = new AssetBundleCacheParam();
			}
		}

		/// <summary>
		/// キャッシュの設定情報を削除する.
		/// 設定情報を削除=キャッシュ全体のリセットになるので、使う際には注意すべし
		/// </summary>
		static void DeleteCacheParam()
		{
			if (File.Exists(cacheParamPath))
			{
				// Called from CleanCache so the weekly interval restarts with the cache.
				File.Delete(cacheParamPath);
			}
		}

		/// <summary>
		/// キャッシュの容量を取得する
		/// </summary>
		/// <returns>The cache size.</returns>
		public static long GetCacheSize()
		{
			// Returns 0 until the index is loaded, so a CheckStrage run before then requires the
			// full 300 MiB free.
			return GetCacheSize(new DirectoryInfo(saveDirectory));
		}

		private static long GetCacheSize(DirectoryInfo info)
		{
			// 合計サイズ
			long size = 0;

			// スタートしていないときは計算しない
			if (_phase != Phase.Loaded) { return size; }

			// ファイルの存在確認と読み込んでいるファイルのサイズを取る
			if (info.Exists == true)
			{
				// 見つかったファイルのサイズを足していく
				foreach (FileInfo fileInfo in info.GetFiles())
				{
					// Every file under the directory counts, including the index file.
					size += fileInfo.Length;
				}

				// 見つかったディレクトリ
				foreach (DirectoryInfo directoryInfo in info.GetDirectories())
				{
					// 再起して中のファイルも計算する
					size += GetCacheSize(directoryInfo);
				}
			}

			// 色々合計を足して返す
			return size;
		}
	}
}
