/*
 * Replaces the map content in the scene when the map changes, reaching every manager, prefab, root
 * transform and shared object list through an IDestinationAdaptor. Load copies the previous map's
 * object, effect and attacker lists, then requests background info. In the callback it initialises
 * the map and drops cache entries and effect objects the new map no longer uses. It then runs the
 * back, sort and environment-effect creation coroutines in that order. Unload tears down spawned
 * objects, caches and textures, while Flash destroys only the back and sort objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using AssetBundleResource;

public partial class MapLoader
{
	public enum CallerType
	{
		Battle,
		StoryEvent,
	}

	/// <summary>
	/// Gives the loader everything it reads or writes; the three List properties and
	/// rm.cacheMapObjects are mutated in place, so the caller shares that state with this loader.
	/// </summary>
	public interface IDestinationAdaptor
	{
		CallerType callerType { get; }
		GameReferenceContainer grc { get; }
		ExternalData ed { get; }
		ResourceManager rm { get; }
        ABRManager abrm { get; }
        MapObjSpriteCreate mosc { get; }
		uint mapId{ get; }
		MapInfo mapInfo { get; }
		EnemySetData enemySetData { get; }
		Map map { get; }
		/// <summary>
		/// Written by Load only after map.Init succeeds, so it holds the background id of the last
		/// map that initialised without error.
		/// </summary>
		uint prevMapBgId { get; set; }
		Transform mapInCharaRoot { get; }
		GameObject mapObjSortTexturePrefab { get; }
		GameObject mapObjSortSpriteStudioPrefab { get; }
		List<EnvEffect> mapEffects { get; set; }
		List<MapObjSort> mapObjSorts { get; set; }
		List<MapObjSort> mapObjBacks { get; set; }
		Transform mapEffectBackRoot { get; }
		Transform mapEffectFloorRoot { get; }
		Transform mapEffectFrontRoot { get; }
		GameObject mapEffectPrefab { get; }
	}
	IDestinationAdaptor adaptor;

    MapLoader prevMapLoader;
    /// <summary>
    /// True only when a previous loader exists and its adaptor reports the same mapId as this one.
    /// </summary>
    private bool loadAsFlyweight
    {
        get
        {
            return (prevMapLoader != null && prevMapLoader.adaptor.mapId == adaptor.mapId);
        }
    }
	public MapLoader(IDestinationAdaptor adaptor)
	{
		this.adaptor = adaptor;
	}
	public IEnumerator Load(MonoBehaviour coroutineRunner, System.Action<List<WaveInfo>> callback)
	{
		// Set before Init runs, so the map already carries the requested id during initialisation.
		adaptor.map.mapId = adaptor.mapId;
		MapInfo mapInfo = adaptor.mapInfo;
		if (mapInfo == null)
		{
			throw new System.NullReferenceException("MapLoader is not support Null Map.");
		}

		// Copied before map.Init, so the diff below compares the previous map's entries with
		// whatever Init leaves in these lists; the attacker copy is what the callback finally
		// receives.
		List<MapObj> oldMapObjList = new List<MapObj>(adaptor.map.mapObjList);
		List<EnvEff> oldMapEnvEffectList = new List<EnvEff>(adaptor.map.mapEffList);
		List<WaveInfo> oldAttackerSet = new List<WaveInfo>(adaptor.map.attackerSet);

		// The bundle callback cannot return an exception through the coroutine, so it records the
		// error here and clears the flag; Load polls the flag and rethrows afterwards.
		bool wait = true;
		Exception initError = null;

		yield return coroutineRunner.StartCoroutine(adaptor.abrm.LoadMapBgInfo(mapInfo.mapBgId,
		delegate(MapBgInfo mapBgInfo)
		{
			if (mapBgInfo == null)
			{
				throw new System.NullReferenceException("MapLoader is not support Null MapBgInfo.");
			}
			try
			{
				adaptor.map.Init(mapInfo, mapBgInfo, adaptor.enemySetData, adaptor.callerType);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				initError = e;
				wait = false;
				return;
			}

			// Runs only on the success path; the catch above returns early and leaves prevMapBgId
			// unchanged.
			adaptor.prevMapBgId = adaptor.mapInfo.mapBgId;
			Resources.UnloadUnusedAssets();

			var mapObjInfoList = new List<MapObj>(adaptor.map.mapObjList);

			// 破棄
			Dictionary<int, ResourceManager.CacheMapObject> removeCacheMapObjectDictBack = new Dictionary<int, ResourceManager.CacheMapObject>();
			Dictionary<int, ResourceManager.CacheMapObject> removeCacheMapObjectDictSS = new Dictionary<int, ResourceManager.CacheMapObject>();
			Dictionary<int, ResourceManager.CacheMapObject> removeCacheMapObjectDictEffect = new Dictionary<int, ResourceManager.CacheMapObject>();
			// An old object's cache is released only when no new object matches on mapObjId,
			// isEffect and isSpriteStudio together, and a cache entry with that triple exists. For
			// example, old id 5 as an effect with new id 5 as a plain object still frees the
			// effect cache. Each bucket keeps the first cache found per id.
			foreach (MapObj oldMapObjInfo in oldMapObjList)
			{
				MapObj searchResult = mapObjInfoList.Find(
                    delegate(MapObj x)
					{
						return (
							x.mapObjId == oldMapObjInfo.mapObjId &&
							x.isEffect == oldMapObjInfo.isEffect &&
							x.isSpriteStudio == oldMapObjInfo.isSpriteStudio);
					}
				);
				if (searchResult != null)
				{
					continue;
				}

                ResourceManager.CacheMapObject searchCacheResult = null;
                
                searchCacheResult = adaptor.rm.cacheMapObjects.Find(
                    delegate(ResourceManager.CacheMapObject x)
                    {
                        return (
                            x.mapObjId == oldMapObjInfo.mapObjId &&
							x.isEffect == oldMapObjInfo.isEffect &&
							x.isSpriteStudio == oldMapObjInfo.isSpriteStudio);
                    }
                );
				if (searchCacheResult == null)
				{
					continue;
				}

				if (oldMapObjInfo.isEffect)
				{
					if (!removeCacheMapObjectDictEffect.ContainsKey(oldMapObjInfo.mapObjId))
					{
						removeCacheMapObjectDictEffect.Add(oldMapObjInfo.mapObjId, searchCacheResult);
					}
				}
				else if (oldMapObjInfo.isSpriteStudio)
				{
					if (!removeCacheMapObjectDictSS.ContainsKey(oldMapObjInfo.mapObjId))
					{
						removeCacheMapObjectDictSS.Add(oldMapObjInfo.mapObjId, searchCacheResult);
					}
				}
				else
				{
					if (!removeCacheMapObjectDictBack.ContainsKey(oldMapObjInfo.mapObjId))
					{
						removeCacheMapObjectDictBack.Add(oldMapObjInfo.mapObjId, searchCacheResult);
					}
				}
			}
			List<EnvEff> mapEnvEffectInfoList = new List<EnvEff>(adaptor.map.mapEffList);
			// 背面エフェクトの削除を行う
			foreach (EnvEff oldMapEnvEffectInfo in oldMapEnvEffectList)
			{
				EnvEff searchResult = mapEnvEffectInfoList.Find(
                     delegate(EnvEff x)
					{
						return (x.mapObjId == oldMapEnvEffectInfo.mapObjId);
					}
				);
				if (searchResult != null)
				{
					continue;
				}

                ResourceManager.CacheMapObject removeSearchResult = null;

                removeSearchResult = adaptor.rm.cacheMapObjects.Find(
                    delegate(ResourceManager.CacheMapObject x)
                    {
                        return (x.mapObjId == oldMapEnvEffectInfo.mapObjId);
                    }
                    );
                
				if (removeSearchResult == null)
				{
					continue;
				}
                if (!removeCacheMapObjectDictBack.ContainsKey(oldMapEnvEffectInfo.mapObjId))
				{
					removeCacheMapObjectDictBack.Add(oldMapEnvEffectInfo.mapObjId, removeSearchResult);
				}
			}

			// FindAll collects the matching effects first, so mapEffects is not modified while it
			// is being searched; then the cache is cleared and dropped from the manager's list.
			foreach (ResourceManager.CacheMapObject removeCache in removeCacheMapObjectDictBack.Values)
			{
				if (removeCache == null)
				{
					continue;
				}
					List<EnvEffect> searchedEnvEffectList = adaptor.mapEffects.FindAll(
						delegate(EnvEffect target)
						{
							return target.envEff.mapObjId == removeCache.mapObjId;
						}
					);
					foreach (EnvEffect s in searchedEnvEffectList)
					{
						UnityEngine.Object.DestroyObject(s.gameObject);
						adaptor.mapEffects.Remove(s);
					}

				removeCache.Clear();
                adaptor.rm.cacheMapObjects.Remove(removeCache);
			}

			// Sprite Studio and effect caches own no EnvEffect instances here, so they are only
			// cleared and removed.
			foreach (ResourceManager.CacheMapObject removeSSCache in removeCacheMapObjectDictSS.Values)
			{
				if (removeSSCache == null)
				{
					continue;
				}

                removeSSCache.Clear();
                adaptor.rm.cacheMapObjects.Remove(removeSSCache);
			}

			foreach (ResourceManager.CacheMapObject removeEffCache in removeCacheMapObjectDictEffect.Values)
			{
				if (removeEffCache == null)
				{
					continue;
				}

                removeEffCache.Clear();
                adaptor.rm.cacheMapObjects.Remove(removeEffCache);
			}
			// Reached only when init and cleanup both complete, and this releases the polling loop
			// below.
			wait = false;
		}));

		while (wait)
		{
			yield return null;
		}
		// Rethrowing here stops Load before any creation coroutine runs, so a failed Init spawns
		// nothing.
		if (initError != null)
		{
			throw initError;
		}
		// Each yield waits for the coroutine to finish, so backs exist before sorts, and sorts
		// before environment effects. The callback gets the previous map's attacker set, not the
		// new one.
		yield return coroutineRunner.StartCoroutine(CreateMapObjBacks(coroutineRunner));
		yield return coroutineRunner.StartCoroutine(CreateMapObjSorts(coroutineRunner));
		yield return coroutineRunner.StartCoroutine(CreateEnvEffects(coroutineRunner));
		callback(oldAttackerSet);
	}

    /// <summary>
    /// Integer division snaps to 32-unit tiles and shifts by one, so x=96 gives gx=2 and sx =
    /// 2*37.5 - width/2 + 18.75 = 93.75 - width/2. Likewise y=32 gives gy=0 and sy = height/2.
    /// Inputs below 32 give index -1, one column or row outside the origin.
    /// </summary>
    Vector2 ConvertMapPosition(int x, int y)
    {
        int tipSize = 32;
        float xPixel = 37.5f;
        float yPixel = adaptor.grc.mapFieldHeight / 20f;

        int gx = (x / tipSize) - 1;
        int gy = (y / tipSize) - 1;

        float sx = (gx * xPixel) - (SystemConfig.virtualScreenWidth / 2f) + (xPixel / 2f);
        float sy = (-gy * yPixel) + (SystemConfig.virtualScreenHeight / 2f);

        return new Vector2(sx, sy);
    }

    /// <summary>
    /// Uses the same formula as ConvertMapPosition, so both return identical positions for
    /// identical input.
    /// </summary>
    Vector2 ConvertBossPosition(int x, int y)
    {
        int tipSize = 32;
        float xPixel = 37.5f;
        float yPixel = adaptor.grc.mapFieldHeight / 20f;

        int gx = (x / tipSize) - 1;
        int gy = (y / tipSize) - 1;

        float sx = (gx * xPixel) - (SystemConfig.virtualScreenWidth / 2f) + (xPixel / 2f);
        float sy = (-gy * yPixel) + (SystemConfig.virtualScreenHeight / 2f);

        return new Vector2(sx, sy);
    }

    /// <summary>
    /// Every cache entry is cleared before the list is emptied, and texture unloading comes last,
    /// after all objects that use the textures have been destroyed.
    /// </summary>
    public void Unload()
    {
        for (int i = 0; i < adaptor.mapObjSorts.Count; ++i)
        {
            UnityEngine.Object.DestroyObject(adaptor.mapObjSorts[i].gameObject);
        }
        adaptor.mapObjSorts.Clear();

        for (int i = 0; i < adaptor.mapObjBacks.Count; ++i)
        {
            UnityEngine.Object.DestroyObject(adaptor.mapObjBacks[i].gameObject);
        }
        adaptor.mapObjBacks.Clear();

        for (int i = 0; i < adaptor.rm.cacheMapObjects.Count; ++i)
        {
            adaptor.rm.cacheMapObjects[i].Clear();
        }
        
        adaptor.rm.cacheMapObjects.Clear();
        
        for (int i = 0; i < adaptor.mapEffects.Count; ++i)
        {
            UnityEngine.Object.DestroyObject(adaptor.mapEffects[i].gameObject);
        }
        adaptor.mapEffects.Clear();

        adaptor.rm.UnloadMapEffTextureAll();
        adaptor.rm.UnloadMapObjTextureAll();
    }

    /// <summary>
    /// マップオブジェクトのスプライトだけ削除するメソッド
    /// </summary>
    public void Flash()
    {
        // Unlike Unload, this leaves mapEffects, the resource manager's cache and loaded textures
        // in place.
        for (int i = 0; i < adaptor.mapObjSorts.Count; ++i)
        {
            UnityEngine.Object.DestroyObject(adaptor.mapObjSorts[i].gameObject);
        }

        adaptor.mapObjSorts.Clear();

        for (int i = 0; i < adaptor.mapObjBacks.Count; ++i)
        {
            UnityEngine.Object.DestroyObject(adaptor.mapObjBacks[i].gameObject);
        }
        
        adaptor.mapObjBacks.Clear();
    }
}
