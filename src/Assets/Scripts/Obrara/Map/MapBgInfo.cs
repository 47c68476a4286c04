/*
 * Holds one map background's attribute grid, shear-shadow settings, placed objects and environment
 * effects. Clone makes a copy with its own lists. GetSortedMapObjList and GetBossMapObjList pick
 * objects by their layer value. The static helpers build the prefab and binary paths from a
 * background id, or name the single packed file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//-----------------------------
[System.Serializable]
public class MapBgInfo {
	public MapArray attr = new MapArray();
	public int shearShadowHeight = 128;
	public int shearShadowSlide;
	public int shearShadowAlpha = 192;
	public int shearShadowHeadAlpha = 255;
	public List<MapObj> mapObjList = new List<MapObj>();
	public List<EnvEff> envEffList = new List<EnvEff>();

	//----
	public MapBgInfo Clone() {
		// MemberwiseClone copies the int shadow settings. Every reference field is then replaced
		// with attr.Clone() or a freshly filled list, so the copy never shares these list
		// instances with the original.
		MapBgInfo mapBgInfo = (MapBgInfo)MemberwiseClone();
		mapBgInfo.attr = attr.Clone();
		mapBgInfo.mapObjList = new List<MapObj>();
		foreach (var mapObj in mapObjList) {
			mapBgInfo.mapObjList.Add(mapObj.Clone());
		}
		mapBgInfo.envEffList = new List<EnvEff>();
		foreach (var envEff in envEffList) {
			mapBgInfo.envEffList.Add(envEff.Clone());
		}
		return mapBgInfo;
	}

	//--------------------------------------------------------------------------------
	public List<SortMapObj> GetSortedMapObjList() {
		List<SortMapObj> l = new List<SortMapObj>();
		for (int i = 0; i < mapObjList.Count; i++) {
			if (mapObjList[i].layer == 2 || mapObjList[i].layer == 3) {
				// Only layers 2 and 3 are kept. Sorting this new list leaves the order of
				// mapObjList unchanged.
				l.Add(new SortMapObj(mapObjList[i], i));
			}
		}
		l.Sort(new SortMapObj.Comparer());
		return l;
	}

	//--------------------------------------------------------------------------------
	public List<MapObj> GetBossMapObjList() {
		List<MapObj> l = new List<MapObj>();
		for (int i = 0; i < mapObjList.Count; i++) {
			if (mapObjList[i].layer == 5 || mapObjList[i].layer == 6) {
				l.Add(mapObjList[i]);
			}
		}
		return l;
	}

	//--------------------------------------------------------------------------------
	public static string GetAssetDir() {
		return "Assets/SourceResources/MapBgData/";
	}

	public static string GetAssetBinDir() {
		return "Assets/ImportAssets/MapBgDataBin/";
	}

	public static string GetAssetName(uint mapBgId) {
		return "MapBg_" + mapBgId.ToString();
	}

	public static string GetAssetPath(uint mapBgId) {
		return GetAssetPath(GetAssetName(mapBgId));
	}

	public static string GetAssetPath(string name) {
		return GetAssetDir() + name + ".prefab";
	}

	public static string GetBinPath(uint mapBgId) {
		// ToLower covers the whole path, so id 7 gives "mapbgdatabin/mapbg_7.bytes", while
		// GetAssetPath keeps the mixed-case "MapBg_7".
		return ("MapBgDataBin/" + GetAssetName(mapBgId) + ".bytes").ToLower();
	}

	public static string GetBinName(uint mapBgId) {
		return (GetAssetName(mapBgId) + ".bytes").ToLower();
	}

	public static string GetPackingAssetName() {
		return "MapBg";
	}

	public static string GetPackingBinPath() {
		// Unlike the per-id binary paths, the packed path has no ".bytes" extension.
		return "MapBgDataBin/" + GetPackingAssetName().ToLower();
	}

	public static string GetPackingBinName() {
		return GetPackingAssetName().ToLower();
	}

}
