/*
 * Builds a map's visuals from adaptor.map: back and floor objects, objects that sort with
 * characters (front and boss layers included), and background effects. Each builder first destroys
 * what its list held before, then walks the map's list in order. For each entry it waits on that
 * entry's asset load through the given coroutine runner before creating the object, so objects are
 * created one after another. CreateMapObjSort is the shared step: it loads one object, registers
 * it through AddCache, creates and positions it, and appends it to the given list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// マップオブジェクト・背景エフェクトの生成
/// </summary>
public partial class MapLoader
{
	/// <summary>
	/// 最背面・床面のマップオブジェクトを作る (キャラより後ろ)
	/// </summary>
	IEnumerator CreateMapObjBacks(MonoBehaviour coroutineRunner)
	{
		// Clearing first means a second call replaces the previous objects instead of adding to
		// them.
		DestroyMapObjSorts(adaptor.mapObjBacks);
		foreach (MapObj obj in adaptor.map.mapObjList)
		{
			MapObj.Layer layer = (MapObj.Layer)obj.layer;
			if (layer != MapObj.Layer.Back && layer != MapObj.Layer.Floor)
			{
				continue;
			}
			// Back goes under the back effect root; the only other layer that reaches this line is
			// Floor.
			Transform parent = (layer == MapObj.Layer.Back) ? adaptor.mapEffectBackRoot : adaptor.mapEffectFloorRoot;
			yield return coroutineRunner.StartCoroutine(CreateMapObjSort(obj, parent, adaptor.mapObjBacks));
		}
	}

	/// <summary>
	/// キャラと前後するマップオブジェクト・前面・ボスを作る
	/// </summary>
	IEnumerator CreateMapObjSorts(MonoBehaviour coroutineRunner)
	{
		DestroyMapObjSorts(adaptor.mapObjSorts);
		foreach (MapObj obj in adaptor.map.mapObjList)
		{
			MapObj.Layer layer = (MapObj.Layer)obj.layer;
			// This is the exact complement of the filter in CreateMapObjBacks, so no map object is
			// built by both builders.
			if (layer == MapObj.Layer.Back || layer == MapObj.Layer.Floor)
			{
				continue;
			}
			// Front goes under the front effect root; every other remaining layer, bosses
			// included, goes under the character root.
			Transform parent = (layer == MapObj.Layer.Front) ? adaptor.mapEffectFrontRoot : adaptor.mapInCharaRoot;
			yield return coroutineRunner.StartCoroutine(CreateMapObjSort(obj, parent, adaptor.mapObjSorts));
		}
	}

	/// <summary>
	/// 背景エフェクト (流れる水面など) を作る
	/// </summary>
	IEnumerator CreateEnvEffects(MonoBehaviour coroutineRunner)
	{
		for (int i = 0; i < adaptor.mapEffects.Count; ++i)
		{
			if (adaptor.mapEffects[i])
			{
				UnityEngine.Object.DestroyObject(adaptor.mapEffects[i].gameObject);
			}
		}
		adaptor.mapEffects.Clear();

		foreach (EnvEff envEff in adaptor.map.mapEffList)
		{
			yield return coroutineRunner.StartCoroutine(adaptor.abrm.LoadMapObjTextureCoroutine(envEff.mapObjId, (Action)null));
			// Registered as an effect entry, so AddCache stores no texture for it.
			AddCache(envEff.mapObjId, true, false);

			Transform parent;
			switch ((EnvEff.Layer)envEff.layer)
			{
				case EnvEff.Layer.Back: parent = adaptor.mapEffectBackRoot; break;
				case EnvEff.Layer.Floor: parent = adaptor.mapEffectFloorRoot; break;
				// Any layer other than Back or Floor ends up under the front root.
				default: parent = adaptor.mapEffectFrontRoot; break;
			}
			GameObject go = ResourceManager.CreateObject(adaptor.mapEffectPrefab, parent);
			go.transform.localPosition = ConvertMapPosition(envEff.x, envEff.y);
			EnvEffect effect = go.GetComponent<EnvEffect>();
			if (effect == null)
			{
				effect = go.AddComponent<EnvEffect>();
			}
			effect.Init(envEff, 0);
			adaptor.mapEffects.Add(effect);
		}
	}

	/// <summary>
	/// マップオブジェクトを1つ作って list に加える
	/// </summary>
	IEnumerator CreateMapObjSort(MapObj obj, Transform parent, List<MapObjSort> list)
	{
		MapObj.Layer layer = (MapObj.Layer)obj.layer;
		// SpriteStudio objects and effects both take the sprite path; everything else is a plain
		// texture.
		bool isSprite = obj.isSpriteStudio || obj.isEffect;
		MapObjSpriteController controller = null;
		if (isSprite)
		{
			adaptor.mosc.AddLoadList(obj.mapObjId);
			IEnumerator load = adaptor.mosc.LoadMapObj(() => { });
			// The loader's enumerator is stepped by hand and each value is yielded out, so its
			// waits happen inside this coroutine instead of a separately started one.
			while (load.MoveNext())
			{
				yield return load.Current;
			}
			controller = adaptor.mosc.CreateMapObj(obj.mapObjId);
		}
		else
		{
			IEnumerator load = adaptor.abrm.LoadMapObjTextureCoroutine(obj.mapObjId, (Action)null);
			while (load.MoveNext())
			{
				yield return load.Current;
			}
		}
		AddCache(obj.mapObjId, obj.isEffect, obj.isSpriteStudio);

		GameObject prefab = isSprite ? adaptor.mapObjSortSpriteStudioPrefab : adaptor.mapObjSortTexturePrefab;
		GameObject go = ResourceManager.CreateObject(prefab, parent);
		MapObjSort sort = go.GetComponent<MapObjSort>();
		if (sort == null)
		{
			sort = go.AddComponent<MapObjSort>();
		}
		sort.layer = layer;
		sort.baseLine = obj.baseLine;
		// The two boss layers use ConvertBossPosition; every other layer uses the normal map
		// conversion.
		sort.mapPosition = (layer == MapObj.Layer.FriendBoss || layer == MapObj.Layer.FoeBoss)
			? ConvertBossPosition(obj.x, obj.y) : ConvertMapPosition(obj.x, obj.y);
		go.transform.localPosition = sort.mapPosition;
		// isFlip mirrors the object with a negative x scale.
		go.transform.localScale = new Vector3(obj.isFlip ? -1f : 1f, 1f, 1f);

		if (isSprite)
		{
			sort.format = MapObj.Format.SpriteStudio;
			sort.spriteController = controller;
			if (controller)
			{
				// This only runs when CreateMapObj returned a controller; otherwise the sort keeps
				// a null spriteController and nothing is played.
				GameBattle.GameUtility.SetTransIdentity(controller.cacheTrans, go.transform);
				controller.PlayEffect(obj.action, string.Empty, true);
			}
		}
		else
		{
			sort.format = MapObj.Format.Texture;
			// The child search only runs when the prefab's component has no texture assigned.
			if (sort.objTexture == null)
			{
				sort.objTexture = go.GetComponentInChildren<UITexture>();
			}
			if (sort.objTexture)
			{
				sort.objTexture.mainTexture = adaptor.rm.LoadMapObjTexture(obj.mapObjId);
				sort.objTexture.MakePixelPerfect();
			}
		}
		list.Add(sort);
	}

	/// <summary>
	/// 読んだ素材をキャッシュに登録する (次のマップで使わなければ Load で解放される)
	/// </summary>
	void AddCache(int mapObjId, bool isEffect, bool isSpriteStudio)
	{
		ResourceManager.CacheMapObject cache = adaptor.rm.cacheMapObjects.Find(
			x => x.mapObjId == mapObjId && x.isEffect == isEffect && x.isSpriteStudio == isSpriteStudio);
		if (cache != null)
		{
			return;
		}
		cache = new ResourceManager.CacheMapObject();
		cache.mapObjId = mapObjId;
		cache.isEffect = isEffect;
		cache.isSpriteStudio = isSpriteStudio;
		// Only plain textures keep a texture reference; effect and SpriteStudio entries store
		// null.
		cache.objTex = (isEffect || isSpriteStudio) ? null : adaptor.rm.LoadMapObjTexture(mapObjId);
		adaptor.rm.cacheMapObjects.Add(cache);
	}

	static void DestroyMapObjSorts(List<MapObjSort> list)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			// Entries whose objects were already destroyed test false and are skipped, but the
			// list is still emptied.
			if (list[i])
			{
				UnityEngine.Object.DestroyObject(list[i].gameObject);
			}
		}
		list.Clear();
	}
}
