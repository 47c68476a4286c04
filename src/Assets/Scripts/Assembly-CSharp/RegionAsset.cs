/*
 * RegionAssetData holds one region's id, name, language id, URL and Photon app id. RegionAsset is
 * a MonoBehaviour carrying a serialized list of these entries, so the list can be filled in on a
 * prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RegionAssetData
{
	public int regionId;

	public string regionName;

	public string regionLangId;

	public string regionUrl;

	public string photonAppId;

	public RegionAssetData(int _regionId, string _regionName, string _regionLangId, string _regionUrl, string _photonAppId)
	{
		regionId = _regionId;
		regionName = _regionName;
		regionLangId = _regionLangId;
		regionUrl = _regionUrl;
		photonAppId = _photonAppId;
	}
}

public class RegionAsset : MonoBehaviour
{
	public List<RegionAssetData> regionList = new List<RegionAssetData>();
}
