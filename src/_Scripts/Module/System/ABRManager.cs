/*
 * Loads assets out of AssetBundles, either fetched over WWW or read from the on-disk bundle cache,
 * and hands them to callers through success and failure callbacks. Most typed loaders (map,
 * mission and enemy data, textures, prefabs, SpriteStudio controllers) end up in
 * ResourceLoadCoroutine or ResourceLoadPackingCoroutine. Those first wait for the cache system and
 * for the AssetBundleParam holding per-bundle hashes and CRCs, then try a synchronous cache hit
 * before queuing a download. Queued downloads sit in the static DownloadingWWWs map. The
 * DownloadTask enumerator, advanced by hand from Update each frame, finishes them, records
 * successful bundles with a reference count in LoadedAssetBundles and fires their callbacks.
 * Bundles are released through UnloadAssetBundle, whose zero-count unloads are counted so that a
 * Resources.UnloadUnusedAssets pass runs once enough pile up; textures can also be kept in
 * ResourceManager caches or as reference-counted shared materials.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UserCaching;

namespace AssetBundleResource
{
    /// <summary>
    /// Most state is static and so shared by every ABRManager, while the download pump and the
    /// shared-material table belong to the instance; queued downloads only progress while an
    /// instance is running Update.
    /// </summary>
    public class ABRManager : SingleObject<ABRManager>
    {
        // アンロード回数分岐値
        private const int UNLOADED_RESOURCE_COUNT = 1000;

        // AssetBundleのパラメータ
        private static AssetBundleParam _assetBundleParam;

        // 読み込み済みのAssetBundle
        private static readonly Dictionary<string, LoadedAssetBundle> LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();

        // 読み込み中のWWWクラス
        private static readonly Dictionary<string, AssetBundleWWW> DownloadingWWWs = new Dictionary<string, AssetBundleWWW>();

        // アンロードした数
        private static int unloadedResourceCount = 0;

        // ネットワークエラー
        private static Action openNetworkError = null;
        /// <summary>
        /// Both network-error hooks stay null until attached. While null, opening does nothing and
        /// the opened check reports false, so the retry waits in the loaders pass straight through.
        /// </summary>
        private static Func<bool> isOpenedNetworkError = null;

        // ダウンロード処理
        private IEnumerator downloadTask;

        // 共通用参照カウンタ用Texture Material
        public enum CommonTextureType
        {
            /// <summary>
            /// These values tag shared materials so that one UnloadCommonTextureMaterial(type) call
            /// can drop every material of a group at once; GashaDetail is the tag
            /// LoadGashaDetailTexture uses.
            /// </summary>
            None = 0,
            Downloader,
            CommonBg,
            GashaDetail,
        }

        /// <summary>
        /// Pairs a material built from a shared texture with a count of how many callers hold it.
        /// LoadCommonTextureMaterialCoroutine raises the count on reuse, and the two unload methods
        /// lower or clear it, destroying the material once nobody holds it.
        /// </summary>
        public class ReferencedMaterial
        {
            public CommonTextureType type;
            public Material material;
            /// <summary>
            /// Starts at 1 in the constructor. An entry leaves commonTextureMaterials as soon as a
            /// release returns true, so a stored entry normally has a positive count.
            /// </summary>
            public int referencedCount;

            /// <summary>
            /// A new wrapper already counts the caller that triggered the load, so a single
            /// matching Unload destroys it.
            /// </summary>
            public ReferencedMaterial(CommonTextureType type, Texture2D texture)
            {
                this.type = type;
                // The material comes from ResourceManager.CreateMaterial; this wrapper destroys
                // only the material, never the texture it was built from.
                this.material = ResourceManager.CreateMaterial(texture);
                this.referencedCount = 1;
            }

            /// <summary>
            /// Releases no matter how many holders remain: any positive count drops straight to
            /// zero and the material is destroyed. It returns false when the count is already zero
            /// or below, and UnloadCommonTextureMaterial(type) uses that result to decide which
            /// keys to remove.
            /// </summary>
            public bool UnloadImmediate()
            {
                if (this.referencedCount <= 0)
                {
                    return false;
                }

                this.referencedCount = 0;
                if (this.material != null)
                {
                    this.material.mainTexture = null;
                    UnityEngine.Object.DestroyImmediate(this.material);
                    this.material = null;
                }

                return true;
            }

            /// <summary>
            /// Drops one holder and destroys the material only on the step that reaches zero.
            /// Example: with count 2, the first call leaves 1 and returns false. The second reaches
            /// 0, destroys and returns true. A third sees 0 and returns false without decrementing
            /// further.
            /// </summary>
            public bool Unload()
            {
                if (this.referencedCount > 0 && --this.referencedCount == 0)
                {
                    if (this.material != null)
                    {
                        this.material.mainTexture = null;
                        UnityEngine.Object.DestroyImmediate(this.material);
                        this.material = null;
                    }

                    return true;
                }

                return false;
            }
        }

        // 共通用参照カウンタ用Texture Material
        private readonly Dictionary<int, ReferencedMaterial> commonTextureMaterials = new Dictionary<int, ReferencedMaterial>();

        #region Private Methods

        /// <summary>
        /// The extension checks use Contains, not the ending, so a name such as clip.ogg.bytes
        /// matches both audio and text. The dispatchers test audio, text, .asset, .png, .prefab and
        /// .otf in that order, and the first match wins.
        /// </summary>
        private bool IsTypeAudio(string _name) { return _name.Contains(".ogg") || _name.Contains(".wav") || _name.Contains(".mp3"); }
        private bool IsTypeText(string _name) { return _name.Contains(".txt") || _name.Contains(".bytes"); }
        private bool IsTypeAnimetion(string _name) { return _name.Contains(".asset"); }
        private bool IsTypeTextrue(string _name) { return _name.Contains(".png"); }
        private bool IsTypeGameObject(string _name) { return _name.Contains(".prefab"); }
        private bool IsTypeFont(string _name) { return _name.Contains(".otf"); }

        /// <summary>
        /// Picks the Unity type from the extension in asset_name and forwards to
        /// ResourceLoadCoroutine&lt;T&gt; for that type, renaming a non-null result to asset_path
        /// before passing it on. A name with none of the listed extensions loads nothing and calls
        /// neither callback.
        /// </summary>
        private IEnumerator DownloadAssetBundle(AssetBundleAssetData assetData, bool isCache, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            if (IsTypeAudio(assetData.asset_name))
            {
                // StartCoroutine plus yield return makes this dispatcher end only after the inner
                // load, including any retries, has ended.
                yield return StartCoroutine(ResourceLoadCoroutine<AudioClip>(assetData, isCache, isRetry, (asset) =>
                {
                    if (asset != null) asset.name = assetData.asset_path;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeText(assetData.asset_name))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<TextAsset>(assetData, isCache, isRetry, (asset) =>
                {
                    if (asset != null) asset.name = assetData.asset_path;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeAnimetion(assetData.asset_name))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<Script_SpriteStudio_AnimationReferenced>(assetData, isCache, isRetry, (asset) =>
                {
                    if (asset != null) asset.name = assetData.asset_path;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeTextrue(assetData.asset_name))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<Texture2D>(assetData, isCache, isRetry, (asset) =>
                {
                    if (asset != null) asset.name = assetData.asset_path;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeGameObject(assetData.asset_name))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<GameObject>(assetData, isCache, isRetry, (asset) =>
                {
                    if (asset != null) asset.name = assetData.asset_path;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeFont(assetData.asset_name))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<Font>(assetData, isCache, isRetry, (asset) =>
                {
                    if (asset != null) asset.name = assetData.asset_path;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
        }

        /// <summary>
        /// Same dispatch as the AssetBundleAssetData overload but keyed on the explicit bundle
        /// name. Every branch renames the loaded asset to the bundle path, so later code that reads
        /// asset.name sees the path rather than the file name.
        /// </summary>
        private IEnumerator DownloadAssetBundle(string assetBundlePath, string assetBundleName, bool isCache, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            if (IsTypeAudio(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<AudioClip>(assetBundlePath, assetBundleName, isCache, isRetry, (asset) =>
                {
                    asset.name = assetBundlePath;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeText(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<TextAsset>(assetBundlePath, assetBundleName, isCache, isRetry, (asset) =>
                {
                    asset.name = assetBundlePath;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeAnimetion(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<Script_SpriteStudio_AnimationReferenced>(assetBundlePath, assetBundleName, isCache, isRetry, (asset) =>
                {
                    asset.name = assetBundlePath;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeTextrue(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<Texture2D>(assetBundlePath, assetBundleName, isCache, isRetry, (asset) =>
                {
                    asset.name = assetBundlePath;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeGameObject(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<GameObject>(assetBundlePath, assetBundleName, isCache, isRetry, (asset) =>
                {
                    asset.name = assetBundlePath;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeFont(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadCoroutine<Font>(assetBundlePath, assetBundleName, isCache, isRetry, (asset) =>
                {
                    asset.name = assetBundlePath;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
        }

        /// <summary>
        /// Dispatch for packed bundles. Each branch calls ResourceLoadPackingCoroutine with an
        /// empty data id, so the entry name used is assetBundleName itself, and the asset is
        /// renamed to that name rather than to the directory.
        /// </summary>
        private IEnumerator DownloadAssetBundlePacking(string assetBundleDir, string assetBundleName, bool isCache, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            if (IsTypeAudio(assetBundleName))
            {
                // 通常ロード
                yield return StartCoroutine(ResourceLoadPackingCoroutine<AudioClip>(assetBundleDir, assetBundleName, string.Empty, isCache, isRetry, (asset) =>
                {
                    asset.name = assetBundleName;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeText(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadPackingCoroutine<TextAsset>(assetBundleDir, assetBundleName, string.Empty, isCache, isRetry, (asset) =>
                {
                    asset.name = assetBundleName;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeAnimetion(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadPackingCoroutine<Script_SpriteStudio_AnimationReferenced>(assetBundleDir, assetBundleName, string.Empty, isCache, isRetry, (asset) =>
                {
                    asset.name = assetBundleName;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeTextrue(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadPackingCoroutine<Texture2D>(assetBundleDir, assetBundleName, string.Empty, isCache, isRetry, (asset) =>
                {
                    asset.name = assetBundleName;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeGameObject(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadPackingCoroutine<GameObject>(assetBundleDir, assetBundleName, string.Empty, isCache, isRetry, (asset) =>
                {
                    asset.name = assetBundleName;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
            else if (IsTypeFont(assetBundleName))
            {
                yield return StartCoroutine(ResourceLoadPackingCoroutine<Font>(assetBundleDir, assetBundleName, string.Empty, isCache, isRetry, (asset) =>
                {
                    asset.name = assetBundleName;
                    if (succeeded != null) succeeded(asset);
                }, 
                (name) => {
                    if (failed != null) failed(name);
                }));
            }
        }

        // Stringをアセットバンドル内から読み込み
        public IEnumerator LoadObfuscatedTextCoroutine(string assetPath, string assetName,
                                                              bool isCache, bool isRetry,
                                                              Action<string> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(ResourceLoadCoroutine<TextAsset>(assetPath, assetName, isCache, isRetry,
                                                                              (asset) =>
                                                                              {
                                                                                  asset.name = assetPath;
                                                                                  if (succeeded != null)
                                                                                  {
                                                                                      string result = ObfuscatedText.Decode(asset.bytes);
                                                                                      Resources.UnloadAsset(asset);
                                                                                      succeeded(result);
                                                                                  }
                                                                              },
                                                                              failed));
        }

        // 暗号化Stringをアセットバンドル内から読み込み
        public IEnumerator LoadObfuscatedPackingTextCoroutine(string assetPath, string assetName,
                                                                     string _dataId, bool isCache, bool isRetry,
                                                                     Action<string> succeeded = null, Action<string> failed = null)
        {
            // _dataId picks one entry inside a shared bundle; the entry name is assetName, an
            // underscore and the id. Example: assetName x.bytes with _dataId 12 looks up
            // x.bytes_12, and an empty id looks up x.bytes alone.
            yield return StartCoroutine(ResourceLoadPackingCoroutine<TextAsset>(assetPath, assetName, _dataId, isCache, isRetry,
                                                                                     (asset) =>
                                                                                     {
                                                                                         asset.name = assetPath;
                                                                                         if (succeeded != null)
                                                                                         {
                                                                                             string result = ObfuscatedText.Decode(asset.bytes);
                                                                                             Resources.UnloadAsset(asset);
                                                                                             succeeded(result);
                                                                                         }
                                                                                     },
                                                                                     failed));
        }

        // Binaryをアセットバンドル内から読み込み
        public IEnumerator LoadObfuscatedBinaryCoroutine(string assetPath, string assetName,
                                                                bool isCache, bool isRetry,
                                                                Action<byte[]> succeeded = null, Action<string> failed = null)
        {
            // Same flow as the text loader, but DecodeToBin yields a byte array instead of a
            // string.
            yield return StartCoroutine(ResourceLoadCoroutine<TextAsset>(assetPath, assetName, isCache, isRetry,
                                                                              (asset) =>
                                                                              {
                                                                                  asset.name = assetPath;
                                                                                  if (succeeded != null)
                                                                                  {
                                                                                      byte[] result = ObfuscatedText.DecodeToBin(asset.bytes);
                                                                                      Resources.UnloadAsset(asset);
                                                                                      succeeded(result);
                                                                                  }
                                                                              },
                                                                              failed));
        }

        // Texture2Dをアセットバンドル内から読み込み
        public IEnumerator LoadObfuscatedTextureCoroutine(string assetPath, string assetName,
                                                                 bool isCache, bool isRetry,
                                                                 Action<Texture2D> succeeded = null, Action<string> failed = null)
        {
            // Loads through ResourceLoadCoroutine<Texture2D> and renames the texture to assetPath
            // before passing it on.
            yield return StartCoroutine(ResourceLoadCoroutine<Texture2D>(assetPath, assetName, isCache, isRetry,
                                                                              (asset) =>
                                                                              {
                                                                                  asset.name = assetPath;
                                                                                  if (succeeded != null)
                                                                                      succeeded(asset);
                                                                              },
                                                                              failed));
        }

        // Prefabをアセットバンドル内から読み込み
        public IEnumerator LoadObfuscatedTransformCoroutine(string assetPath, string assetName, 
                                                                   bool isCache, bool isRetry, 
                                                                   Action<Transform> succeeded = null, Action<string> failed = null)
        {
            // Hands over the Transform of the loaded prefab asset itself; nothing is instantiated
            // here, so a caller that needs an object in the scene must instantiate it.
            yield return StartCoroutine(ResourceLoadCoroutine<GameObject>(assetPath, assetName, isCache, isRetry, 
                                                                               (asset) => 
                                                                               { 
                                                                                   asset.name = assetPath;
                                                                                   if (succeeded != null) 
                                                                                       succeeded(asset.GetComponent<Transform>()); 
                                                                               }, 
                                                                               failed));
        }

        // SSContrillerをアセットバンドルから読み込み
        public IEnumerator LoadObfuscatedSSControllerCoroutine(string assetPath, string assetName, 
                                                                      bool isCache, bool isRetry, 
                                                                      Action<SpriteStudioForUnity.SSController> succeeded = null, Action<string> failed = null)
        {
            // Uses the packing loader with an empty data id. On the download path the controller
            // therefore comes from the first asset in the bundle, and GetComponent returns null if
            // that asset has no SSController.
            yield return StartCoroutine(ResourceLoadPackingCoroutine<GameObject>(assetPath, assetName, string.Empty, isCache, isRetry, 
                                                                                      (asset) => 
                                                                                      { 
                                                                                          asset.name = assetPath;
                                                                                          if (succeeded != null) 
                                                                                              succeeded(asset.GetComponent<SpriteStudioForUnity.SSController>()); 
                                                                                      }, 
                                                                                      failed));
        }

        // Texture2Dを同期的にアセットバンドルから読み込み
        public void DirectLoadObfuscatedTexture(string assetPath, string assetName, 
                                                       Action<Texture2D> succeeded = null, Action<string> failed = null)
        {
            // Synchronous: it succeeds only when the bundle is already in the on-disk cache;
            // otherwise failed fires with the bundle name and no download is started.
            DirectResourceLoad<Texture2D>(assetPath, assetName, asset => 
                                          { 
                                              asset.name = assetPath;
                                              if (succeeded != null) 
                                                  succeeded(asset); 
                                          }, failed);
        }

        // マップ情報データの取得
        public IEnumerator LoadMapInfo(uint mapId, Action<MapInfo> succeeded, Action<string> failed)
        {
            // Map records are entries of one packed bundle, picked by map id. Example: mapId 12
            // becomes the data id "12", so the entry read is the packing bin name followed by _12.
            // Cache and retry are both on, so a failure waits on the network-error hooks and then
            // tries again.
            string assetPath = MapInfo.GetPackingBinPath();
            string assetName = MapInfo.GetPackingBinName();
            yield return StartCoroutine(LoadObfuscatedPackingTextCoroutine(assetPath, assetName, mapId.ToString(), true, true, 
                                                                          json => {
                        if (succeeded != null) {
                            MapInfo mapInfo = null;
                            try {
                                // A JSON parse error is swallowed and succeeded receives null
                                // instead. The finally block makes sure succeeded is called once
                                // whether or not parsing threw.
                                mapInfo = json.JsonToObject<MapInfo>();
                            } catch (Exception) {
                                mapInfo = null;
                            } finally {
                                succeeded(mapInfo);
                            }
                        }
                    },
                    failed));
        }

        // ミッション情報データの取得
        public IEnumerator LoadMissionInfo(uint missionId, Action<MissionInfo> succeeded, Action<string> failed)
        {
            // Unlike the map loader, the path and name are lowercased here and the name gets a
            // .bytes suffix before lowercasing. The packing loader lowercases them again, which
            // changes nothing.
            yield return StartCoroutine(LoadObfuscatedPackingTextCoroutine(MissionInfo.GetPackingAssetBinPath().ToLower(), (MissionInfo.GetPackingAssetName() + ".bytes").ToLower(), missionId.ToString(), true, true,
                                                                          json => {
                        if (succeeded != null) {
                            MissionInfo missionInfo = null;
                            try {
                                missionInfo = json.JsonToObject<MissionInfo>();
                            } catch (Exception) {
                                missionInfo = null;
                            } finally {
                                succeeded(missionInfo);
                            }
                        }
                    },
                    failed));
        }

        // 背景データの取得
        public IEnumerator LoadMapBgInfo(uint mapBgId, Action<MapBgInfo> succeeded, Action<string> failed = null)
        {
            // Same entry-by-id pattern as LoadMapInfo, for background data; failed may be omitted
            // here.
            string assetPath = MapBgInfo.GetPackingBinPath();
            string assetName = MapBgInfo.GetPackingBinName();
            yield return StartCoroutine(LoadObfuscatedPackingTextCoroutine(assetPath, assetName, mapBgId.ToString(), true, true, 
                                                                          json => {
                        if (succeeded != null) {
                            MapBgInfo mapBgInfo = null;
                            try {
                                mapBgInfo = json.JsonToObject<MapBgInfo>();
                            } catch (Exception) {
                                mapBgInfo = null;
                            } finally {
                                succeeded(mapBgInfo);
                            }
                        }
                    },
                    failed));
        }

        // 魔物セットデータの取得
        public IEnumerator LoadEnemySetData(int enemySetId, Action<EnemySetData> succeeded, Action<string> failed)
        {
            // Same entry-by-id pattern, keyed by the enemy set id turned into a string; a parse
            // failure gives succeeded a null as in LoadMapInfo.
            string assetPath = EnemySetData.GetPackingBinPath();
            string assetName = EnemySetData.GetPackingBinName();
            yield return StartCoroutine(LoadObfuscatedPackingTextCoroutine(assetPath, assetName, enemySetId.ToString(), true, true, 
                                                                          json => {
                        if (succeeded != null) {
                            EnemySetData EnemySetData = null;
                            try {
                                EnemySetData = json.JsonToObject<EnemySetData>();
                            } catch (Exception) {
                                EnemySetData = null;
                            } finally {
                                succeeded(EnemySetData);
                            }
                        }
                    },
                    failed));
        }

        /// <summary>
        /// An empty or null name ends the coroutine without calling succeeded. Every caller in this
        /// class appends .png first, so the name is never empty on those paths.
        /// </summary>
        private IEnumerator LoadTextureCoroutine(string assetPath, string assetName, Action<Texture2D> succeeded)
        {
            if (string.IsNullOrEmpty(assetName)) yield break;

            yield return StartCoroutine(LoadObfuscatedTextureCoroutine(assetPath, assetName, true, true, succeeded));
        }

        /// <summary>
        /// Same as LoadTextureCoroutine but with isCache false, so neither the disk-cache fast path
        /// nor LoadFromCache is used; an already loaded bundle is still reused.
        /// </summary>
        private IEnumerator LoadTextureNoCacheCoroutine(string assetPath, string assetName, Action<Texture2D> succeeded)
        {
            if (string.IsNullOrEmpty(assetName)) yield break;

            yield return StartCoroutine(LoadObfuscatedTextureCoroutine(assetPath, assetName, false, true, succeeded));
        }

        // 外テクスチャ取得
        public IEnumerator LoadTextureResourceCacheCoroutine(string assetPath, string assetName, Action<Texture2D> succeeded)
        {
            // The check uses Contains, so a name that already has .png anywhere in it is left as
            // it is.
            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }
            
            //キャッシュ持っていたら逃げる
            if (rm.IsDownLoadResourceCache(assetPath))
            {
                // A hit in ResourceManager's download cache, keyed by assetPath, answers at once
                // without touching any bundle.
                if (succeeded != null)
                {
                    succeeded(rm.GetDownLoadResourceCache(assetPath));
                }                    
                yield break;
            }

            yield return StartCoroutine(LoadTextureCoroutine(assetPath, assetName, texture =>
                                                             {
                                                                 // The loaded texture is stored under assetPath, so
                                                                 // the next request for the same path takes the early
                                                                 // return above.
                                                                 rm.AddDownLoadResourceCache(assetPath, texture);     
                                                                 if (succeeded != null)
                                                                 {
                                                                     succeeded(texture);
                                                                 }
                                                             }));
        }

        /// <summary>
        /// Folds both outcomes into one callback: a failure is reported as succeeded(null), so
        /// callers tell the cases apart only by the null. An empty name returns without calling
        /// back.
        /// </summary>
        private void LoadTexture(string assetPath, string assetName, Action<Texture2D> succeeded)
        {
            if (string.IsNullOrEmpty(assetName)) return;
            
            DirectLoadObfuscatedTexture(assetPath, assetName,
                                                 (texture) =>
                                                 {
                                                     if (succeeded != null)
                                                     {
                                                         if (texture == null)
                                                         {
                                                             succeeded(null);
                                                         }
                                                         else
                                                         {
                                                             succeeded(texture);
                                                         }
                                                     }
                                                 },
                                                 (name) =>
                                                 {
                                                     if (succeeded != null)
                                                     {
                                                         succeeded(null);
                                                     }
                                                 });
        }

        /// <summary>
        /// Synchronous texture fetch that hands over no null: a failed load or a bundle missing
        /// from the disk cache becomes Texture2D.whiteTexture. The result is not stored in the
        /// ResourceManager cache.
        /// </summary>
        public void LoadTextureResource(string assetPath, string assetName, Action<Texture2D> succeeded)
        {
            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }
            
            LoadTexture(assetPath, assetName, (texture) => {
                if (texture != null)
                {
                    if (succeeded != null) succeeded(texture);
                }
                else
                {
                    if (succeeded != null)  succeeded(Texture2D.whiteTexture);
                }
            });
        }

        // ユニットカード
        public IEnumerator LoadUnitCardTextureCoroutine(int imageId, Action<Texture2D> succeeded)
        {
            // Image ids below 1 yield the white texture right away, with no lookup or load.
            if (imageId < 1)
            {
                if (succeeded != null) 
                    succeeded(Texture2D.whiteTexture);

                yield break;
            }

            // Example: if rm.GetTextureAssetName returns A/B.png, assetPath becomes a/b.png and
            // assetName b, and LoadTextureResourceCacheCoroutine adds .png back to the name.
            string assetPath = rm.GetTextureAssetName(ResourceManager.TextureNamesType.Card, imageId).ToLower();
            string assetName = Path.GetFileNameWithoutExtension(assetPath).ToLower();

            yield return StartCoroutine(LoadTextureResourceCacheCoroutine(assetPath, assetName, succeeded));
        }

        // ユニットガシャ背景
        public IEnumerator LoadUnitGashaBgTextureCoroutine(int imageId, Action<Texture2D> succeeded)
        {
            // Same path and name derivation as the card loader, without the id-below-1 shortcut.
            string assetPath = rm.GetTextureAssetName(ResourceManager.TextureNamesType.UnitGashaBg, imageId).ToLower();
            string assetName = Path.GetFileNameWithoutExtension(assetPath).ToLower();

            yield return StartCoroutine(LoadTextureResourceCacheCoroutine(assetPath, assetName, succeeded));
        }

        // マップオブジェクト用のパーツ
        public IEnumerator LoadMapObjTextureCoroutine(int mapObjImageId, Action<Texture2D> succeeded)
        {
            // Goes through LoadTextureCoroutine, not the ResourceManager download cache, so each
            // call loads from the bundle. The next overload keeps map-object textures in rm
            // instead.
            string assetPath = rm.GetTextureAssetName(ResourceManager.TextureNamesType.MapObj, mapObjImageId).ToLower();
            string assetName = Path.GetFileNameWithoutExtension(assetPath).ToLower();
            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }

            yield return StartCoroutine(LoadTextureCoroutine(assetPath, assetName, succeeded));
        }

        // マップオブジェクト用のパーツを使いまわしをするために使用
        public IEnumerator LoadMapObjTextureCoroutine(int mapObjImageId, Action succeeded)
        {
            // Loads only when rm has no texture for this id, then registers it with
            // AddMapObjTexture. succeeded fires only after a fresh non-null load. If the texture
            // was already registered, or the load gave null, the coroutine ends without calling
            // it.
            if (!rm.IsLoadedMapObjTexture(mapObjImageId))
            {
                yield return StartCoroutine(LoadMapObjTextureCoroutine(mapObjImageId, (texture) =>
                {
                    if (texture != null)
                    {
                        rm.AddMapObjTexture(mapObjImageId, texture);
                        if (succeeded != null) succeeded();
                    }
                }));
            }
        }

        // ストーリープレビュー
        public IEnumerator LoadStoryEditorTextureCoroutine(string assetName, Action<Texture2D> succeeded)
        {
            // The path is resolved from the name as passed in, before .png is appended; only the
            // name used for the bundle entry gets the suffix.
            string assetPath = rm.GetTextureAssetName(assetName);
            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }            
            
            yield return StartCoroutine(LoadStoryTextureCoroutine(assetPath.ToLower(), assetName.ToLower(), succeeded));
        }

        public IEnumerator LoadStoryEditorTextureCoroutine(ResourceManager.TextureNamesType type, int imageId, Action<Texture2D> succeeded)
        {
            // Id-based variant: same derivation as the card loader, then lowercased and passed to
            // LoadStoryTextureCoroutine.
            string assetPath = rm.GetTextureAssetName(type, imageId);
            string assetName = Path.GetFileNameWithoutExtension(assetPath);
            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }

            yield return StartCoroutine(LoadStoryTextureCoroutine(assetPath.ToLower(), assetName.ToLower(), succeeded));
        }

        public IEnumerator LoadStoryTextureCoroutine(string assetPath, string assetName, Action<Texture2D> succeeded)
        {
            string path = assetPath.ToLower();
            string name = assetName.ToLower();
            
            // The cache is consulted only when there is a callback to receive the hit. Path and
            // name are lowercased first, so cache keys are lowercase.
            if (rm.IsDownLoadResourceCache(path) && succeeded != null)
            {
                succeeded(rm.GetDownLoadResourceCache(path));
                yield break;
            }

            if (!name.Contains(".png"))
            {
                name += ".png";
            }

            // An empty incoming name becomes exactly .png after the suffix step, and that case
            // returns the white texture instead of loading.
            if (name == ".png")
            {
                succeeded(Texture2D.whiteTexture);
                yield break;
            }

            yield return StartCoroutine(LoadTextureCoroutine(path, name,
                                                             texture =>
                                                             {
                                                                 rm.AddDownLoadResourceCache(path, texture);
                                                                 if (succeeded != null) 
                                                                     succeeded(texture);
                                                             }));
        }
        
        // ストーリー
        public IEnumerator LoadObfuscatedStoryCoroutine(uint story_id, Action<Transform> succeeded)
        {
            // Example: story_id 7 loads bundle story/mission_story_7.prefab and its entry
            // mission_story_7.prefab, with cache and retry on.
            string assetPath = string.Format("story/mission_story_{0}.prefab", story_id);
            string assetName = string.Format("mission_story_{0}.prefab", story_id);

            yield return StartCoroutine(LoadObfuscatedTransformCoroutine(assetPath, assetName, true, true, 
                                                                           (trans) => { 
                                                                               if (succeeded != null) 
                                                                                   succeeded(trans); 
                                                                           }));
        }

        // ヘルプ画像
        public IEnumerator LoadHomeHelpTextureCoroutine(int imageId, Action<Texture2D> succeeded)
        {
            // Same id-below-1 shortcut as the card loader, for help images.
            if (imageId < 1)
            {
                if (succeeded != null) 
                    succeeded(Texture2D.whiteTexture);
                
                yield break;
            }

            string path = rm.GetTextureAssetName(ResourceManager.TextureNamesType.HomeHelp, imageId).ToLower();
            string name = Path.GetFileNameWithoutExtension(path).ToLower();

            yield return StartCoroutine(LoadTextureResourceCacheCoroutine(path, name, succeeded));
        }

        // ヘルプの外部テクスチャを起動時に読み込んでlocal cacheに残して置く
        public IEnumerator LoadAllHelpTextures(Action succeeded)
        {
            // Walks every HomeHelp image id from rm and stores each loaded texture in rm with
            // SetHelpTexture, skipping names rm already holds; succeeded fires after the last one.
            var imageIds = rm.GetTextureIds(ResourceManager.TextureNamesType.HomeHelp);
            foreach (var imageId in imageIds)
            {
                var path = rm.GetTextureAssetName(ResourceManager.TextureNamesType.HomeHelp, imageId);
                string name = Path.GetFileNameWithoutExtension(path);
                        
                if (rm.ContainsHelpTexture(name))
                {
                    continue;
                }
                var isDone = false;
                        
                // The load is started without yield, and the isDone flag is then polled each
                // frame. This makes the loads run one at a time: the next id starts only after the
                // previous callback has run.
                StartCoroutine(LoadHomeHelpTextureCoroutine(imageId,
                                                            texture =>
                                                            {
                                                                rm.SetHelpTexture(name, texture);
                                                                isDone = true;
                                                            }));
                        
                while (!isDone)
                {
                    yield return null;
                }
            }
                    
            if (succeeded != null)
            {
                succeeded();
            }            
        }

        // 共通テクスチャ
        public IEnumerator LoadCommonTextureCoroutine(int imageId, Action<Texture2D> succeeded)
        {
            // The path is looked up before the id is checked; an id below 1 or an empty path then
            // yields the white texture instead of a load.
            string path = rm.GetTextureAssetName(ResourceManager.TextureNamesType.CommonTextures, imageId).ToLower();
            string name = Path.GetFileNameWithoutExtension(path).ToLower();
            
            if (imageId < 1 || string.IsNullOrEmpty(path))
            {
                if (succeeded != null) 
                    succeeded(Texture2D.whiteTexture);
                
                yield break;
            }

            yield return StartCoroutine(LoadTextureResourceCacheCoroutine(path, name, succeeded));
        }

        // 共通テクスチャを直接
        public void LoadCommonTexture(int imageId, Action<Texture2D> succeeded)
        {
            // Synchronous counterpart that goes through LoadTextureResource, so it finds only
            // bundles already in the disk cache and falls back to the white texture otherwise.
            string path = rm.GetTextureAssetName(ResourceManager.TextureNamesType.CommonTextures, imageId).ToLower();
            string name = Path.GetFileNameWithoutExtension(path).ToLower();
            
            if (imageId < 1 || string.IsNullOrEmpty(path))
            {
                if (succeeded != null) 
                    succeeded(Texture2D.whiteTexture);
                
                return;
            }
            
            LoadTextureResource(path, name, succeeded);
        }

        // 共通テクスチャとマテリアルを読み込んで保持
        public IEnumerator LoadCommonTextureMaterialCoroutine(CommonTextureType type, int imageId, Action<Material> succeeded)
        {
            // 共通テクスチャを探して
            ReferencedMaterial material;
            // Shared materials are keyed by image id, so every caller asking for the same id gets
            // the same Material object for as long as it is held.
            commonTextureMaterials.TryGetValue(imageId, out material);

            // 共通テクスチャに登録があったら
            if (material != null)
            {
                // その参照カウントを増やして値を返す
                material.referencedCount++;
                // A hit adds a holder. Each caller must release it with
                // UnloadCommonTextureMaterial, or the material stays alive.
                if (succeeded != null) 
                    succeeded(material.material);
                yield break;
            }

            // 共通テクスチャに登録がなかったら
            yield return StartCoroutine(LoadCommonTextureCoroutine(imageId, (texture) => {
                // マテリアルを作って登録して結果を返す
                material = new ReferencedMaterial(type, texture);
                commonTextureMaterials.Add(imageId, material);
                if (succeeded != null) 
                    succeeded(material.material);
            }));
        }


        // 共通テクスチャとマテリアルを外した
        public void UnloadCommonTextureMaterial(CommonTextureType type)
        {
            // Releases every material of the given group at once, ignoring remaining holder
            // counts. Keys are collected first and removed after the loop because removing from a
            // Dictionary while enumerating it throws.
            var unloadKeys = new List<int>();

            foreach (var key in commonTextureMaterials)
            {
                if (key.Value.type == type && key.Value.UnloadImmediate())
                {
                    unloadKeys.Add(key.Key);
                }
            }

            foreach (var key in unloadKeys)
            {
                commonTextureMaterials.Remove(key);
            }
        }

        // 共通テクスチャとマテリアペアで外した
        public void UnloadCommonTextureMaterial(int imageId)
        {
            // 共通テクスチャを探して
            ReferencedMaterial material;
            // Releases one holder of this id's material. The entry leaves the table only when that
            // release took the count to zero; unknown ids are ignored.
            commonTextureMaterials.TryGetValue(imageId, out material);

            // 共通テクスチャに登録があったら
            if (material == null) return;

            // 解除して外す
            if (material.Unload())
            {
                commonTextureMaterials.Remove(imageId);
            }
        }


        // 読み込み済みのアセット破壊
        public void DestroyTextureObject(Transform transform)
        {
            // Clears an attached UITexture's material and texture, unparents the transform and
            // destroys its GameObject.
            UITexture uiTexture = transform.gameObject.GetComponent<UITexture>();
            if (uiTexture != null)
            {
                uiTexture.material = null;
                uiTexture.mainTexture = null;
            }

            // Unparenting takes the object out of its parent's children at once, since Destroy
            // only removes it later in the frame.
            transform.parent = null;
            GameObject.Destroy(transform.gameObject);
        }

        public IEnumerator LoadGashaDetailTexture(Net.GashaFriendData friendGashaData, Action<Material[]> succeeded)
        {
            // Collects up to seven shared materials tagged GashaDetail and hands them over as one
            // array after the loop. Each material adds a holder, so
            // UnloadCommonTextureMaterial(GashaDetail) later frees them all.
            var materials = new List<Material>();

            for (int no = 0; no < 7; ++no)
            {
                int imageId = 1800;

                // Example: no = 0 gives the string 1801 and no = 6 gives 1807. The initial 1800 is
                // always overwritten by TryParse.
                var imageName = string.Format("18{0}{1}", 0, no+1);
                Int32.TryParse( imageName, out imageId );
                
                // TryParse leaves 0 when parsing fails, so any id whose string is not a number is
                // skipped.
                if( imageId != 0 )
                {
                    yield return StartCoroutine(LoadCommonTextureMaterialCoroutine(CommonTextureType.GashaDetail, imageId, (material) =>
                    {
                        materials.Add(material);
                    }));
                }
            }

            // Each load is awaited before the next starts, so the materials appear in id order.
            succeeded(materials.ToArray());
        }

        public IEnumerator LoadGashaDetailTexture(Net.GashaRareData rareGashaData, Action<Material[]> succeeded)
        {
            var materials = new List<Material>();

            for (int no = 0; no < 7; ++no)
            {
                int imageId = 1800;

                // The rare type becomes the middle digit: gasha_rare_type 3 gives 1831 to 1837.
                // Type 2 with once_consume_num below 1 switches the middle digit to 5, giving 1851
                // to 1857.
                var imageName = string.Format("18{0}{1}", rareGashaData.gasha_rare_type, no+1);
                if(rareGashaData.gasha_rare_type == 2 &&
                    rareGashaData.once_consume_num < 1)
                {
                    imageName = string.Format("18{0}{1}", 5, no+1);
                }
                Int32.TryParse( imageName, out imageId );


                if( imageId != 0 )
                {
                    yield return StartCoroutine(LoadCommonTextureMaterialCoroutine(CommonTextureType.GashaDetail, imageId, (material) =>
                    {
                        materials.Add(material);
                    }));
                }
            }

            succeeded(materials.ToArray());
        }

        // 共通UXテクスチャ
        public IEnumerator LoadCommonUXTextureCoroutine(string assetName, Action<Texture2D> succeeded)
        {
            // Looks first in rm's UX texture store via LoadUXTexture. Only a miss falls back to
            // the bundle loader, and that result is not added to the store here.
            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }

            string assetPath = rm.GetCommonUXTextureAssetPath(assetName);

            Texture2D texture = rm.LoadUXTexture(assetPath);
            if (texture != null)
            {
                if (succeeded != null)
                {
                    succeeded(texture);
                }

                yield break;
            }

            yield return StartCoroutine(LoadTextureCoroutine(assetPath, assetName, succeeded));
        }

        // 共通UX
        public IEnumerator LoadCommonUXSpriteCoroutine(string assetName, string subFolder, Action<SpriteStudioForUnity.SSController> succeeded)
        {
            // The controller is first sought in rm's UX sprite store by the subfolder path. On a
            // miss, a cache hit reads the entry by this suffixed name, while the download path
            // takes the bundle's first asset.
            if (!assetName.Contains(".prefab"))
            {
                assetName += ".prefab";
            }

            string assetPath = rm.GetCommonUXSpriteAssetPath(subFolder);

            SpriteStudioForUnity.SSController controller = rm.LoadUXSprite(assetPath);
            if (controller != null)
            {
                if (succeeded != null)
                {
                    succeeded(controller);
                }

                yield break;
            }

            yield return StartCoroutine(LoadObfuscatedSSControllerCoroutine(assetPath, assetName, true, true, succeeded));
        }

        // 言語UX
        public IEnumerator LoadLanguageUXSpriteCoroutine(string assetName, string subFolder, Action<SpriteStudioForUnity.SSController> succeeded)
        {
            if (!assetName.Contains(".prefab"))
            {
                assetName += ".prefab";
            }

            // Differs from the common UX loader only in resolving the path with
            // GetLanguageUXSpriteAssetPath.
            string assetPath = rm.GetLanguageUXSpriteAssetPath(subFolder);

            SpriteStudioForUnity.SSController controller = rm.LoadUXSprite(assetPath);
            if (controller != null)
            {
                if (succeeded != null)
                {
                    succeeded(controller);
                }

                yield break;
            }


            yield return StartCoroutine(LoadObfuscatedSSControllerCoroutine(assetPath, assetName, true, true, succeeded));
        }

        // テキストテクスチャ
        public IEnumerator LoadStringTextureCoroutine(string assetName, Action<Texture2D> succeeded)
        {
            // The bundle path is derived from the suffixed name, and the result goes through the
            // ResourceManager download cache keyed by that path.
            if (!assetName.Contains(".png"))
            {
                assetName += ".png";
            }

            string assetPath = rm.GetStringTextureAssetPath(assetName);

            yield return StartCoroutine(LoadTextureResourceCacheCoroutine(assetPath, assetName, succeeded));
        }

        #endregion

        #region MonoBehaviour

        void Awake()
        {
        }

        /// <summary>
        /// Creates the pump enumerator without StartCoroutine; Update advances it by hand once per
        /// frame.
        /// </summary>
        void Start()
        {
            // ダウンロードタスク開始
            downloadTask = DownloadTask();
        }

        /// <summary>
        /// Update only calls MoveNext and ignores Current, so any value DownloadTask yields just
        /// means "wait one frame". That is why DownloadTask polls AsyncOperation.isDone itself
        /// instead of yielding the operation. DownloadTask loops forever, so the reset to null
        /// happens only if it ever ends.
        /// </summary>
        void Update()
        {
            // ダウンロードタスク進行中
            if (this.downloadTask != null && !this.downloadTask.MoveNext())
            {
                // ダウンロードタスク終了
                this.downloadTask = null;
            }
        }

        void OnDestroy()
        {
        }

        #endregion

        #region Getter/Setter

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers see the pending set that
        /// DownloadTask processes and can change it.
        /// </summary>
        public static Dictionary<string, AssetBundleWWW> downloadingWWWs
        {
            get { return DownloadingWWWs; }
        }

        /// <summary>
        /// A null param makes every loader fetch it again before its next load. GetAssetBundleHash
        /// and GetAssetBundleCRC dereference it, so they must not run while it is null.
        /// </summary>
        public static AssetBundleParam assetBundleParam
        {
            get { return _assetBundleParam; }
            set { _assetBundleParam = value; }
        }

        /// <summary>
        /// Shorthand for the ResourceManager singleton, used for texture tables, texture stores and
        /// the download cache.
        /// </summary>
        public ResourceManager rm
        {
            get { return SingleObject<ResourceManager>.instance; }
        }

        /// <summary>
        /// NetworkManager singleton; used here only to request the bundle hash and CRC list.
        /// </summary>
        public NetworkManager nm
        {
            get { return SingleObject<NetworkManager>.instance; }
        }

        #endregion

        #region Public StaticMethods

        /// <summary>
        /// True while any download is queued, including finished ones that DownloadTask has not yet
        /// removed in its next pass.
        /// </summary>
        public static bool IsDownloading()
        {
            // 読み込み中のWWWクラスの数が 0 以上だったら true を返却
            return DownloadingWWWs.Count > 0;
        }

        /// <summary>
        /// Unloads nothing itself. It raises the counter to the threshold, so the next DownloadTask
        /// pass runs Resources.UnloadUnusedAssets and resets the counter to 0.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
            unloadedResourceCount = ABRManager.UNLOADED_RESOURCE_COUNT;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// ダウンロードタスク
        /// </summary>
        /// <returns></returns>
        private IEnumerator DownloadTask()
        {
            // ループ
            while (true)
            {
                // 削除キーリンスト
                var keysToRemove = new List<string>();

                // 読み込み中WWWリストから順番に取り出すループ
                foreach (var keyValue in ABRManager.DownloadingWWWs)
                {
                    // ダウンロード
                    var download = keyValue.Value;

                    // Each pending entry gets UpdateTime before the checks. An error text, or a
                    // timeout at or below zero, fails the entry. A finished request with a bundle
                    // registers it in LoadedAssetBundles with one reference before Succeeded runs,
                    // so callbacks can already find it; if the key is already registered, the
                    // existing entry is kept and its count is not raised. A finished request
                    // without a bundle fails. Succeeded and Failed run while this loop still
                    // enumerates DownloadingWWWs, so they must not add or remove entries
                    // synchronously, or the enumeration throws.
                    keyValue.Value.UpdateTime();

                    // エラー発生
                    if (!string.IsNullOrEmpty(download.www.error) || keyValue.Value.timeout <= 0f)
                    {
                        // 削除キーリストの中になかった場合は
                        if (!keysToRemove.Contains(keyValue.Key))
                        {
                            // 削除キーリストに追加
                            keysToRemove.Add(keyValue.Key);
                        }

                        // 失敗報告
                        download.Failed();
                    }
                    // ダウンロード完了
                    else if (download.www.isDone)
                    {
                        // アセットバンドルの取得に成功
                        if (download.www.assetBundle != null)
                        {
                            // 読み込み済みのアセットバンドリストの中になかった場合は
                            if (!ABRManager.LoadedAssetBundles.ContainsKey(keyValue.Key))
                            {
                                // 読み込み済みのアセットバンドルリストに登録
                                ABRManager.LoadedAssetBundles.Add(keyValue.Key, new LoadedAssetBundle(download.www.assetBundle));
                            }

                            // 削除キーリストの中になかった場合は
                            if (!keysToRemove.Contains(keyValue.Key))
                            {
                                // 削除キーリストに追加
                                keysToRemove.Add(keyValue.Key);
                            }

                            // 成功報告
                            download.Succeeded();
                        }
                            // アセットバンドルの取得に失敗
                        else
                        {
                            // 削除キーリストの中になかった場合は
                            if (!keysToRemove.Contains(keyValue.Key))
                            {
                                // 削除キーリストに追加
                                keysToRemove.Add(keyValue.Key);
                            }

                            // 失敗報告
                            download.Failed();
                        }
                    }
                }

                // 削除キーリストから順番に取り出すループ
                foreach (var key in keysToRemove)
                {
                    // ダウンロードキーからダウンロードを取得
                    var download = ABRManager.DownloadingWWWs[key];
                    // 読み込み中WWWリストから削除
                    ABRManager.DownloadingWWWs.Remove(key);

                    // Entries are removed only after the enumeration, because a Dictionary cannot
                    // change while it is being enumerated. The WWW is disposed only when the entry
                    // did not time out; timed-out entries leave the map without Dispose here.
                    if (!download.IsTimeout())
                    {
                        // ダウンロードをクローズ処理
                        download.www.Dispose();
                    }
                }

                // アンロード回数分岐地より大きく成った場合は
                if (ABRManager.unloadedResourceCount >= ABRManager.UNLOADED_RESOURCE_COUNT)
                {
                    // 0をセット
                    ABRManager.unloadedResourceCount = 0;

                    // 未使用のアセットのアンロード処理開始
                    var ao = Resources.UnloadUnusedAssets();
                    while (!ao.isDone) yield return null;
                }

                // 処理を行ったので 制御を戻す
                yield return null;
            }
        }

        /// <summary>
        /// 読み込み済みのアセットバンドル取得
        /// </summary>
        /// <param name="assetBundleName">アセットバンドル名</param>
        /// <returns>LoadedAssetBundle</returns>
        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName)
        {
            // 読み込み済みのアセットバンドリストからアセットバンドル名で読み込みアセットバンドルを取得
            LoadedAssetBundle loadedAssetBundle;
            // Returns null for names never loaded or already fully unloaded. Keys are the paths
            // under which downloads were queued, so lookups must use the same lowercase path.
            ABRManager.LoadedAssetBundles.TryGetValue(assetBundleName, out loadedAssetBundle);

            // アセットバンドルが見つからなかった場合は null を返却
            if (loadedAssetBundle == null)
                return null;

            // LoadedAssetBundle型で返却
            return loadedAssetBundle;
        }

        /// <summary>
        /// Both the hash and CRC lookups go straight to assetBundleParam, so LoadAssetBundleParam
        /// must have succeeded first.
        /// </summary>
        public static Hash128 GetAssetBundleHash(string assetBundleName)
        {
            return assetBundleParam.GetAssetBundleHash(assetBundleName);
        }

        public static uint GetAssetBundleCRC(string assetBundleName)
        {
            return assetBundleParam.GetAssetBundleCRC(assetBundleName);
        }

        /// <summary>
        /// Rebuilds the path so that a / precedes the file name, then checks the disk cache. Unlike
        /// the loaders, this overload does not lowercase asset_path.
        /// </summary>
        public static bool IsCached(AssetBundleAssetData assetData)
        {
            string trimedAssetBundlePath = TrimAssetBundlePath(assetData.asset_path);
            return IsCached(trimedAssetBundlePath);
        }

        /// <summary>
        /// Checks the on-disk cache using the hash and CRC that the param lists for this exact
        /// path.
        /// </summary>
        public static bool IsCached(string assetBundlePath)
        {
            Hash128 hash = GetAssetBundleHash(assetBundlePath);
            uint crc = GetAssetBundleCRC(assetBundlePath);
            return CheckCachedAssetBundle(assetBundlePath, hash, crc);
        }

        public static bool IsDownload(AssetBundleAssetData assetData)
        {
            string trimedAssetBundlePath = TrimAssetBundlePath(assetData.asset_path);
            return IsDownload(trimedAssetBundlePath);
        }

        /// <summary>
        /// Reports whether the param knows this path: it needs both a valid hash and a non-zero
        /// CRC, and it does not look at the cache.
        /// </summary>
        public static bool IsDownload(string assetBundlePath)
        {
            Hash128 hash = GetAssetBundleHash(assetBundlePath);
            uint crc = GetAssetBundleCRC(assetBundlePath);
            return hash.isValid && (crc != 0);
        }

        // アセットバンドルパスの整形
        private static string TrimAssetBundlePath(string assetBundlePath)
        {
            // Example with / separators: dir/sub/file.png is rebuilt as dir/sub, a slash and
            // file.png, giving the same string; a bare file.png has no directory part and stays as
            // it is.
            string trimedAssetBundlePath = string.Empty;

            string dirPath = System.IO.Path.GetDirectoryName(assetBundlePath);
            string fileName = System.IO.Path.GetFileName(assetBundlePath);

            if (!string.IsNullOrEmpty(dirPath))
            {
                trimedAssetBundlePath += dirPath + "/";
            }

            trimedAssetBundlePath += fileName;

            return trimedAssetBundlePath;
        }

        // AssetBundleのキャッシュ処理 (CRCチェック込み)
        private static bool CheckCachedAssetBundle(string assetBundlePath, Hash128 hash, uint crc)
        {
            // アセットバンドルパス から ファイル名を抜き出す
            string fileName = System.IO.Path.GetFileName(assetBundlePath);

            // ファイル名 から ハッシュ と CRC の状態を確認する
            var cached = AssetBundleCaching.IsVersionCached(fileName, hash, crc, false);
            // Returns IsVersionCached's answer unchanged; only the file name, not the folder, is
            // passed to that call.
            if (!cached)
                return false;

            return true;
        }

        // アセットバンドルパスが指定の単語を含んでいるかを判定
        public static bool IsContainedAssetBundlePath(string path, List<string> words)
        {
            // Every word must occur somewhere in the path; an empty word list returns true.
            foreach (var word in words)
            {
                if (!path.Contains(word))
                {
                    return false;
                }
            }

            return true;
        }

        // アニメーション
        // ファイル名から 先頭文字 + 数字4桁 の文字列を取り出す
        public static string GetAnimationAssetBundleName(string path)
        {
            string fileName;

            try
            {
                // Takes characters 2 to 5 of the file name, e.g. a1234_x.prefab gives 1234. A file
                // name shorter than five characters, or a null path, makes the call throw, and
                // that is caught and turned into an empty string.
                fileName = System.IO.Path.GetFileName(path).Substring(1, 4);
            }
            catch
            {
                fileName = string.Empty;
            }

            return fileName;
        }

        // ファイル名から 先頭から5文字目までのパスの形式に変換
        public static string GetSpriteAssetBundlePath(string path)
        {
            string fileName;

            try
            {
                // First five characters of the file name, e.g. abcdefg.png gives abcde. Shorter
                // names or a null path give an empty string. Any backslash among those characters
                // is then replaced by /.
                fileName = System.IO.Path.GetFileName(path).Substring(0, 5);
            }
            catch
            {
                fileName = string.Empty;
            };

            return fileName.Replace('\\', '/');
        }

        /// <summary>
        /// Wraps a typed load in an ABRLoadAssetOperation and hands the bundle path to the static
        /// LoadAssetBundle, relaying that layer's success and failure into the operation. Callers
        /// step the returned operation with MoveNext until it ends.
        /// </summary>
        private static ABRLoadAssetOperation LoadAssetBundle<T>(string assetBundlePath, string assetBundleName, bool isCache, Action<T> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            var operation = new ABRLoadAssetOperation(assetBundlePath, assetBundleName, typeof(T),
                                                      (o, isUnload) =>
                                                      {
                                                          if (succeeded != null)
                                                          {
                                                              // A bundle that loads but lacks a matching asset
                                                              // counts as a failure and reports the bundle name.
                                                              // With no succeeded callback, neither callback runs
                                                              // on this path.
                                                              var asset = o.GetAsset<T>();
                                                              if (asset != null)
                                                              {
                                                                  succeeded(asset);
                                                              }
                                                              else if (failed != null)
                                                              {
                                                                  failed(o.GetAssetBundleName());
                                                              }
                                                          }

                                                          // isUnload comes from the download layer. When it is
                                                          // true, one reference is dropped right after the
                                                          // callback; unloading uses Unload(false), so the
                                                          // asset already handed over stays usable.
                                                          if (isUnload)
                                                          {
                                                              UnloadAssetBundle(o.GetAssetBundleName());
                                                          }
                                                      },
                                                      (o, isUnload) =>
                                                      {
                                                          if (failed != null)
                                                          {
                                                              failed(o.GetAssetBundleName());
                                                          }

                                                          if (isUnload)
                                                          {
                                                              UnloadAssetBundle(o.GetAssetBundleName());
                                                          }
                                                      });

            LoadAssetBundle(assetBundlePath, isCache, 
                (x, isUnload) => { operation.Succeeded(x, isUnload); },
                (x, isUnload) => { operation.Failed(x, isUnload); });

            return operation;
        }

        /// <summary>
        /// Same as LoadAssetBundle&lt;T&gt; but for packed bundles, where the asset handed over
        /// comes from GetAllAsset instead of a typed lookup.
        /// </summary>
        private static ABRLoadAssetOperation LoadPackingAssetBundle<T>(string assetBundlePath, string assetBundleName, 
                                                                      bool isCache, Action<T> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            var operation = new ABRLoadAssetOperation(assetBundlePath, assetBundleName, typeof(T),
                                                            (o, isUnload) =>
                                                            {
                                                            if (succeeded != null)
                                                            {
                                                                var assets = o.GetAllAsset();
                                                                if (assets != null && assets.Length > 0)
                                                                {
                                                                    // Only the first asset counts. The as cast yields
                                                                    // null when it is not a T, and that null is passed
                                                                    // to succeeded rather than treated as a failure.
                                                                    succeeded(assets[0] as T);
                                                                }
                                                                else if (failed != null)
                                                                {
                                                                    failed(o.GetAssetBundleName());
                                                                }
                                                            }

                                                            if (isUnload)
                                                            {
                                                                UnloadAssetBundle(o.GetAssetBundleName());
                                                            }
                                                        },
                                                        (o, isUnload) =>
                                                        {
                                                            if (failed != null)
                                                            {
                                                                failed(o.GetAssetBundleName());
                                                            }

                                                            if (isUnload)
                                                            {
                                                                UnloadAssetBundle(o.GetAssetBundleName());
                                                            }
                                                        });

            LoadAssetBundle(assetBundlePath, isCache, 
                                     (x, isUnload) => { operation.Succeeded(x, isUnload); },
                                     (x, isUnload) => { operation.Failed(x, isUnload); });

            return operation;
        }

        /// <summary>
        /// One-shot public form: it waits for the cache system, makes a single fetch attempt, and
        /// reports failed without retrying if the param is still null. The loop ends after one pass
        /// either way.
        /// </summary>
        public IEnumerator LoadAssetBundleParam(Action succeeded, Action failed)
        {
            // 初期化中
            while (!AssetBundleCaching.isReady)
            {
                yield return null;
            }

            while (assetBundleParam == null)
            {
                // パラメータ読み込み開始
                var task = LoadAssetBundleParam();
                while (task.MoveNext()) yield return null;

                if (assetBundleParam == null)
                {
                    if (failed != null)
                        failed();

                    yield break;
                }
            }

            if (succeeded != null)
            {
                succeeded();
            }
        }

        /// <summary>
        /// Fetches the hash and CRC list through NetworkManager and stores it only if the response
        /// parses. Network errors and parse failures both end with the param still null, which
        /// callers check afterwards. The isDone flag lets a coroutine wait frame by frame on the
        /// callback-based request.
        /// </summary>
        private IEnumerator LoadAssetBundleParam()
        {
            var isDone = false;

            nm.GetAssetBundleCRC((res) =>
            {
                if (res != null)
                {
                    var param = new AssetBundleParam();
                    if (param.Parse(res.assetBundleCache))
                    {
                        ABRManager.assetBundleParam = param;
                    }
                }

                isDone = true;
            },
            (ex) =>
            {
                isDone = true;
            });

            while (!isDone)
            {
                yield return null;
            }

            yield break;
        }

        /// <summary>
        /// Clearing the param makes the next loader fetch a fresh list before it loads anything.
        /// </summary>
        public void UnloadAssetBundleParam()
        {
            ABRManager.assetBundleParam = null;
        }

        /// <summary>
        /// Puts a bundle into the disk cache without reading an asset from it. Unlike the public
        /// LoadAssetBundleParam, this keeps retrying the param fetch, each time after pending
        /// downloads drain and the network-error hook has been opened and closed. It returns as
        /// soon as the download is queued; completion comes through the callbacks.
        /// </summary>
        public IEnumerator CacheAssetBundle(AssetBundleAssetData assetData,
                                            Action<AssetBundleAssetData> succeeded, Action<AssetBundleAssetData> failed)
        {
            // 初期化中
            while (!AssetBundleCaching.isReady)
            {
                yield return null;
            }

            while (assetBundleParam == null)
            {
                // パラメータ読み込み開始
                var task = LoadAssetBundleParam();
                while (task.MoveNext()) yield return null;

                if (assetBundleParam == null)
                {
                    while (DownloadingWWWs.Count > 0)
                    {
                        yield return null;
                    }

                    OpenNetworkError();

                    while (IsOpenedNetworkError())
                    {
                        yield return null;
                    }
                }
            }

            // Lowercasing matches the lowercase keys the loaders use in DownloadingWWWs and
            // LoadedAssetBundles.
            string assetBundlePath = assetData.asset_path.ToLower();

            // 読み込み開始
            ABRManager.CacheAssetBundle(assetBundlePath, new Action<AssetBundleWWW, bool>((www, isUnload) =>
            {
                if (succeeded != null)
                {
                    succeeded(assetData);
                }

                if (isUnload)
                {
                    UnloadAssetBundle(assetBundlePath);
                }
            }), new Action<AssetBundleWWW, bool>((www, isUnload) =>
            {
                if (failed != null)
                {
                    failed(assetData);
                }

                if (isUnload)
                {
                    UnloadAssetBundle(assetBundlePath);
                }
            }));
        }

        /// <summary>
        /// Thin wrapper; the bool from CacheAssetBundleInternal is dropped.
        /// </summary>
        protected static void CacheAssetBundle(string assetBundlePath, Action<AssetBundleWWW, bool> succeeded = null, Action<AssetBundleWWW, bool> failed = null)
        {
            CacheAssetBundleInternal(assetBundlePath, succeeded, failed);
        }

        private static bool CacheAssetBundleInternal(string assetBundlePath, Action<AssetBundleWWW, bool> succeeded = null, Action<AssetBundleWWW, bool> failed = null)
        {
            // The URL is the base URL, the platform folder, a slash and the bundle path.
            string assetBundleURL = string.Format("{0}{1}/{2}", NetworkManager.assetbundleURL, DeviceOptions.GetPlatformDir(), assetBundlePath);

            // When the cache system is ready, the bundle goes through LoadFromCache with its
            // listed hash and CRC. Otherwise a plain WWW with an empty hash and zero CRC is used;
            // its success relay passes isUnload true and its failure relay passes false.
            AssetBundleWWW www = AssetBundleCaching.isReady ?
                        AssetBundleCaching.LoadFromCache(assetBundlePath, GetAssetBundleHash(assetBundlePath), GetAssetBundleCRC(assetBundlePath), true,
                                                  succeeded, failed) :
                        
                        new AssetBundleWWW(new WWW(assetBundleURL), Hash128.Parse(string.Empty), 0, true,
                                     (x) => { if (succeeded != null) succeeded(x, true); }, 
                                     (x) => { if (failed != null) failed(x, false); });

            // There is no check for an existing key here: queuing a path that is already pending
            // makes Dictionary.Add throw, so the same path must not be cached twice at once.
            DownloadingWWWs.Add(assetBundlePath, www);

            // Always false; the only caller ignores it.
            return false;
        }

        protected static void LoadAssetBundle(string assetBundleName, bool isCache, Action<AssetBundleWWW, bool> succeeded = null, Action<AssetBundleWWW, bool> failed = null)
        {
            LoadAssetBundleInternal(assetBundleName, isCache, succeeded, failed);
        }

        /// <summary>
        /// Three outcomes. An already loaded bundle gains a reference and returns true, with
        /// neither callback called. A bundle already downloading returns true without attaching
        /// these callbacks or adding a reference. Otherwise a new download is queued and false is
        /// returned. Example: two loads of the same uncached bundle in one frame queue one WWW, and
        /// only the first caller's callbacks are attached to it.
        /// </summary>
        private static bool LoadAssetBundleInternal(string assetBundleName, bool isCache, Action<AssetBundleWWW, bool> succeeded = null, Action<AssetBundleWWW, bool> failed = null)
        {
            // 読み込み済みのアセットバンドリストからアセットバンドル名で読み込みアセットバンドルを取得
            LoadedAssetBundle loadedAssetBundle;
            ABRManager.LoadedAssetBundles.TryGetValue(assetBundleName, out loadedAssetBundle);

            // 読み込みアセットバンドルが見つかったら
            if (loadedAssetBundle != null)
            {
                // 読み込み済みの参照カウンタを増やす
                loadedAssetBundle.ReferencedCount++;

                // 成功
                return true;
            }

            // ダウンロード中の WWW リストからアセットバンドル名でダウンロード中の WWW クラスを取得
            if (DownloadingWWWs.ContainsKey(assetBundleName)) return true;

            // LoadFromCache is chosen only when isCache is set and the cache system is ready; with
            // isCache false the bundle is always fetched by URL with an empty hash and zero CRC.
            string assetBundleURL = string.Format("{0}{1}/{2}", NetworkManager.assetbundleURL, DeviceOptions.GetPlatformDir(), assetBundleName);

            // Newとfallbackを切り替える
            AssetBundleWWW www = isCache && AssetBundleCaching.isReady ?
                        AssetBundleCaching.LoadFromCache(assetBundleName, GetAssetBundleHash(assetBundleName), GetAssetBundleCRC(assetBundleName), isCache,
                                                  succeeded, failed) :
                        
                        new AssetBundleWWW(new WWW(assetBundleURL), Hash128.Parse(string.Empty), 0, isCache,
                                     (x) => { if (succeeded != null) succeeded(x, true); }, 
                                     (x) => { if (failed != null) failed(x, false); });

            DownloadingWWWs.Add(assetBundleName, www);

            return false;
        }

        /// <summary>
        /// Returns the dispatcher enumerator without starting it; the caller must run it, for
        /// example with StartCoroutine or by yielding it inside another coroutine.
        /// </summary>
        public IEnumerator LoadAssetBundle(string assetBundlePath, string assetBundleName,
                                           bool isCache, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            return DownloadAssetBundle(assetBundlePath, assetBundleName, isCache, isRetry, succeeded, failed);
        }

        /// <summary>
        /// Starts the dispatcher as its own coroutine and waits for it to end.
        /// </summary>
        public IEnumerator LoadAssetBundleCoroutine(string assetBundlePath, string assetBundleName,
                                    bool isCache, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(DownloadAssetBundle(assetBundlePath, assetBundleName, isCache, isRetry, succeeded, failed));
        }

        /// <summary>
        /// Overloads taking AssetBundleAssetData dispatch on asset_name and rename results to
        /// asset_path.
        /// </summary>
        public IEnumerator LoadAssetBundle(AssetBundleAssetData assetData,
                                           bool isCache, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            return DownloadAssetBundle(assetData, isCache, isRetry, succeeded, failed);
        }

        public IEnumerator LoadAssetBundleCoroutine(AssetBundleAssetData assetData,
                                         bool isCache, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(DownloadAssetBundle(assetData, isCache, isRetry, succeeded, failed));
        }

        /// <summary>
        /// Packed-bundle variants: one returns the dispatcher enumerator unstarted, the other
        /// starts it and waits.
        /// </summary>
        public IEnumerator LoadAssetBundlePacking(string assetBundlePath, string assetBundleName,
                                                  bool isCache, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            return DownloadAssetBundlePacking(assetBundlePath, assetBundleName, isCache, isRetry, succeeded, failed);
        }

        public IEnumerator LoadAssetBundlePackingCoroutine(string assetBundlePath, string assetBundleName,
                                             bool isCache, bool isRetry, Action<UnityEngine.Object> succeeded = null, Action<string> failed = null)
        {
            yield return StartCoroutine(DownloadAssetBundlePacking(assetBundlePath, assetBundleName, isCache, isRetry, succeeded, failed));
        }

        /// <summary>
        /// Null or empty names are ignored; otherwise one reference is dropped as below.
        /// </summary>
        public static void UnloadAssetBundle(string assetBundleName)
        {
            if (string.IsNullOrEmpty(assetBundleName))
                return;
            
            UnloadAssetBundleInternal(assetBundleName);
        }

        protected static void UnloadAssetBundleInternal(string assetBundleName)
        {
            // Names that are not loaded are ignored.
            LoadedAssetBundle loadedAssetBundle = GetLoadedAssetBundle(assetBundleName);
            if (loadedAssetBundle == null)
            {
                return;
            }

            // アンロードした数を加算
            if(--loadedAssetBundle.ReferencedCount == 0)
            {
                // At zero, the bundle is unloaded with Unload(false), so assets already read from
                // it stay alive. It then leaves LoadedAssetBundles, and the counter moves toward
                // the 1000 that makes DownloadTask run Resources.UnloadUnusedAssets.
                loadedAssetBundle.AssetBundle.Unload(false);
                // 読み込み済みアセットバンドルリストから削除
                ABRManager.LoadedAssetBundles.Remove(assetBundleName);

                ++ABRManager.unloadedResourceCount;
            }

            return;
        }

        /// <summary>
        /// Lowercases path and name from the asset data before the string overload, which
        /// lowercases them again.
        /// </summary>
        public IEnumerator ResourceLoadCoroutine<T>(AssetBundleAssetData assetData,
                                                    bool isCache, bool isRetry, Action<T> succeeded = null, Action<string> failed = null)
            where T : UnityEngine.Object
        {
            string assetBundlePath = assetData.asset_path.ToLower();
            string assetBundleName = assetData.asset_name.ToLower();

            yield return StartCoroutine(ResourceLoadCoroutine<T>(assetBundlePath, assetBundleName, isCache, isRetry, succeeded, failed));
        }

        /// <summary>
        /// Packed-bundle loader. It waits for the cache system, obtains the param, tries the memory
        /// cache and then the disk cache, and only then queues a download, retrying after the
        /// network-error hook when isRetry is set.
        /// </summary>
        public IEnumerator ResourceLoadPackingCoroutine<T>(string assetBundlePath, string assetBundleName, string _dataId,
                                                           bool isCache, bool isRetry, Action<T> succeeded = null, Action<string> failed = null)
            where T : UnityEngine.Object
        {
            // 初期化中
            while (!AssetBundleCaching.isReady)
            {
                yield return null;
            }

            // Unlike the public LoadAssetBundleParam, this loop never gives up. After each failed
            // fetch it waits for all pending downloads to finish, opens the network error, waits
            // until that reports closed, and fetches again. With no hooks attached, both waits end
            // at once and the fetch is tried again immediately.
            while (assetBundleParam == null)
            {
                // パラメータ読み込み開始
                var task = LoadAssetBundleParam();
                while (task.MoveNext()) yield return null;

                if (assetBundleParam == null)
                {
                    while (DownloadingWWWs.Count > 0)
                    {
                        yield return null;
                    }

                    OpenNetworkError();

                    while (IsOpenedNetworkError())
                    {
                        yield return null;
                    }
                }
            }

            assetBundlePath = assetBundlePath.ToLower();
            assetBundleName = assetBundleName.ToLower();

            // The fast path needs caching enabled, the listed version on disk and a callback. The
            // bundle stays open in memoryCaches across calls, so later entries of the same packed
            // bundle skip reopening it.
            if (isCache && IsCached(assetBundlePath) && succeeded != null)
            {
                AssetBundle assetBundle;

                if (IsContainsMemoryCache(assetBundlePath))
                {
                    assetBundle = GetMemoryCache(assetBundlePath);
                }
                else
                {
                    // Opens the cached bundle by path and file name and keeps it in memory only if
                    // it opened.
                    assetBundle = AssetBundleCaching.DirectLoadFromCache(assetBundlePath, System.IO.Path.GetFileName(assetBundlePath));

                    if (assetBundle != null)
                    {
                        AddMemoryCache(assetBundlePath, assetBundle);
                    }
                }

                if (assetBundle != null)
                {
                    // Example: name x.bytes with _dataId 12 looks up x.bytes_12; with an empty id
                    // it looks up x.bytes.
                    string bundleName = string.Format("{0}{1}{2}", assetBundleName, string.IsNullOrEmpty(_dataId) ? string.Empty : "_", _dataId);
                    var asset = assetBundle.LoadAsset<T>(bundleName);
                    if (asset != null)
                    {
                        succeeded(asset);
                        yield break;
                    }else
                    {
                        // A bundle that lacks the entry is dropped from the memory cache and
                        // unloaded, and control falls through to the download path below.
                        DeleteMemoryCache(assetBundlePath);
                        assetBundle.Unload(false);
                    }
                }
            }

            // 読み込み開始
            do
            {
                // Download path: the same entry name goes to LoadPackingAssetBundle, whose success
                // handler passes the bundle's first asset to succeeded.
                string bundleName = string.Format("{0}{1}{2}", assetBundleName, string.IsNullOrEmpty(_dataId) ? string.Empty : "_" , _dataId);
                var task = LoadPackingAssetBundle<T>(assetBundlePath, bundleName, isCache, (asset) =>
                {
                    if (succeeded != null) succeeded(asset);
                    // Success clears the captured isRetry, which ends the do-while after this
                    // attempt. On failure, failed has already run, so with retry on a caller can
                    // see failed several times before a later success.
                    isRetry = false;
                }, (name) =>
                {
                    if (failed != null) failed(name);
                });
                while (task.MoveNext()) yield return null;

                // リトライ
                if (isRetry)
                {
                    // Before retrying, waits until no download is pending, opens the network
                    // error, and waits until it is closed.
                    while (DownloadingWWWs.Count > 0)
                    {
                        yield return null;
                    }

                    OpenNetworkError();

                    while (IsOpenedNetworkError())
                    {
                        yield return null;
                    }
                }
            } while (isRetry);
        }

        /// <summary>
        /// Single-asset loader with the same readiness, param and retry steps as the packing
        /// loader. Its cache fast path, however, opens the bundle, reads one entry by name and
        /// unloads the bundle each time instead of keeping it open.
        /// </summary>
        public IEnumerator ResourceLoadCoroutine<T>(string assetBundlePath, string assetBundleName,
                                                    bool isCache, bool isRetry, Action<T> succeeded = null, Action<string> failed = null)
            where T : UnityEngine.Object
        {
            // 初期化中
            while (!AssetBundleCaching.isReady)
            {
                yield return null;
            }

            while (assetBundleParam == null)
            {
                // パラメータ読み込み開始
                var task = LoadAssetBundleParam();
                while (task.MoveNext()) yield return null;

                if (assetBundleParam == null)
                {
                    while (DownloadingWWWs.Count > 0)
                    {
                        yield return null;
                    }

                    OpenNetworkError();

                    while (IsOpenedNetworkError())
                    {
                        yield return null;
                    }
                }
            }

            assetBundlePath = assetBundlePath.ToLower();
            assetBundleName = assetBundleName.ToLower();

            if (isCache && IsCached(assetBundlePath) && succeeded != null)
            {
                // DirectLoadFromCache is given the entry name. If the bundle opens, succeeded gets
                // whatever LoadAsset<T> returns for that name, null included, and the bundle is
                // unloaded with Unload(false) so the asset stays alive.
                AssetBundle assetBundle = AssetBundleCaching.DirectLoadFromCache(assetBundlePath, assetBundleName);
                if (assetBundle != null)
                {
                    succeeded(assetBundle.LoadAsset<T>(assetBundleName));
                    assetBundle.Unload(false);
                    yield break;
                }
            }

            // 読み込み開始
            do
            {
                // Download path: the static loader reuses a loaded bundle, joins a pending
                // download or queues a new one, and the operation is stepped once per frame until
                // it ends.
                var task = ABRManager.LoadAssetBundle<T>(assetBundlePath, assetBundleName, isCache, (asset) =>
                {
                    if (succeeded != null) succeeded(asset);
                    isRetry = false;
                }, (name) =>
                {
                    if (failed != null) failed(name);
                });
                while (task.MoveNext()) yield return null;

                // リトライ
                if (isRetry)
                {
                    while (DownloadingWWWs.Count > 0)
                    {
                        yield return null;
                    }

                    OpenNetworkError();

                    while (IsOpenedNetworkError())
                    {
                        yield return null;
                    }
                }
            } while (isRetry);
        }

        /// <summary>
        /// Lowercases path and name from the asset data before the string overload.
        /// </summary>
        public void DirectResourceLoad<T>(AssetBundleAssetData assetData,
                                          Action<T> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            string assetBundlePath = assetData.asset_path.ToLower();
            string assetBundleName = assetData.asset_name.ToLower();

            DirectResourceLoad<T>(assetBundlePath, assetBundleName, succeeded, failed);
        }

        /// <summary>
        /// Synchronous and disk-cache only. The param must already be loaded, since IsCached reads
        /// hashes from it. The bundle is opened, one entry read and the bundle unloaded at once;
        /// any other case, including a null succeeded, ends in failed with the bundle name.
        /// </summary>
        public void DirectResourceLoad<T>(string assetBundlePath, string assetBundleName,
                                          Action<T> succeeded = null, Action<string> failed = null) where T : UnityEngine.Object
        {
            assetBundlePath = assetBundlePath.ToLower();
            assetBundleName = assetBundleName.ToLower();


            if (IsCached(assetBundlePath) && succeeded != null)
            {
                AssetBundle assetBundle = AssetBundleCaching.DirectLoadFromCache(assetBundlePath, assetBundleName);
                if (assetBundle != null)
                {
                    succeeded(assetBundle.LoadAsset<T>(assetBundleName));
                    assetBundle.Unload(false);
                    return;
                }
            }

            if (failed != null)
                failed(assetBundleName);
        }

        /// <summary>
        /// Calls the attached hook, if any; what it shows is up to the hook.
        /// </summary>
        private static void OpenNetworkError()
        {
            if (openNetworkError != null)
            {
                openNetworkError();
            }
        }

        /// <summary>
        /// Replaces any earlier hook instead of adding to it.
        /// </summary>
        public static void AttachOpenNetworkError(Action callback)
        {
            openNetworkError = callback;
        }

        /// <summary>
        /// Without a hook this reports false, so the retry waits in the loaders end immediately.
        /// </summary>
        private static bool IsOpenedNetworkError()
        {
            if (isOpenedNetworkError != null)
            {
                return isOpenedNetworkError();
            }

            return false;
        }

        /// <summary>
        /// Replaces any earlier check instead of combining with it.
        /// </summary>
        public static void AttachIsOpenedNetworkError(Func<bool> callback)
        {
            isOpenedNetworkError = callback;
        }

        #endregion

        #region Private StaticMembers

        /// <summary>
        /// Packed bundles opened from disk, kept open under their lowercase path so several entries
        /// can be read without reopening. In this class only ResourceLoadPackingCoroutine fills it.
        /// </summary>
        private static readonly Dictionary<string, AssetBundle> memoryCaches = new Dictionary<string, AssetBundle>();

        #endregion

        #region Public StaticMethods

        /// <summary>
        /// Every accessor lowercases the path, so callers may pass any casing.
        /// </summary>
        public static bool IsContainsMemoryCache(string assetPath)
        {
            string key = assetPath.ToLower();
            return memoryCaches.ContainsKey(key);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a missing path, so check
        /// IsContainsMemoryCache first.
        /// </summary>
        public static AssetBundle GetMemoryCache(string assetPath)
        {
            string key = assetPath.ToLower();
            return memoryCaches[key];
        }

        public static void AddMemoryCache(string assetPath, AssetBundle assetBundle)
        {
            string key = assetPath.ToLower();
            // An existing entry is kept and the new bundle ignored.
            if (!memoryCaches.ContainsKey(key))
            {
                memoryCaches.Add(key, assetBundle);
            }
        }

        /// <summary>
        /// Unloads with Unload(false), so assets read from the bundle stay usable; unknown paths
        /// are ignored.
        /// </summary>
        public static void DeleteMemoryCache(string assetPath)
        {
            string key = assetPath.ToLower();
            if (memoryCaches.ContainsKey(key))
            {
                memoryCaches[key].Unload(false);
                memoryCaches.Remove(key);
            }
        }

        public static void DeleteAllCaches()
        {
            // Reading values while enumerating Keys does not change the dictionary, so each bundle
            // can be unloaded inside the loop and the map cleared afterwards.
            foreach (string key in memoryCaches.Keys)
            {
                memoryCaches[key].Unload(false);
            }

            memoryCaches.Clear();
        }

        #endregion

        #region CustomClass

        // 読み込み済みのアセットバンドルクラス
        public class LoadedAssetBundle
        {
            /// <summary>
            /// UnloadAssetBundleInternal unloads this bundle and removes the entry once the count
            /// reaches zero.
            /// </summary>
            public AssetBundle AssetBundle;
            public int ReferencedCount;

            public LoadedAssetBundle(AssetBundle assetBundle)
            {
                this.AssetBundle = assetBundle;
                // The load that completed the download counts as the first holder.
                this.ReferencedCount = 1;
            }
        }

        #endregion
    }
}
