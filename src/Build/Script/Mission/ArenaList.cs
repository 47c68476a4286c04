/*
 * Groups one arena's data with its point, floor reward and ranking reward lists. It also wraps
 * those groups in a prefab component and in a serializable bin form whose save and load paths the
 * component supplies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//********************************************
// 闘技場パラメーターの管理
//********************************************

[Serializable]
public class ArenaList
{
	public ArenaData arenaData;
	public List<ArenaPoint> arenaPoints = new List<ArenaPoint>();
	public List<ArenaFloorReward> arenaFloorRewards = new List<ArenaFloorReward>();
	public List<ArenaRankingReward> arenaRankingRewards = new List<ArenaRankingReward>();
}

[Serializable]
public class ArenaListBin
{
	public List<ArenaList> arenaLists = new List<ArenaList>();

	public ArenaListBin() { }
	/// <summary>
	/// Copies the references of the asset's groups into a new list; a null asset leaves the list
	/// empty.
	/// </summary>
	public ArenaListBin(ArenaListAsset asset)
	{
		if (asset != null)
		{
			foreach (ArenaList list in asset.arenaLists)
			{
				this.arenaLists.Add(list);
			}
		}
	}
}

[Serializable]
public class ArenaListAsset : MonoBehaviour
{
	public List<ArenaList> arenaLists = new List<ArenaList>();

	static public string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName();
	}

	static public string GetAssetDir()
	{
		return "Assets/SourceResources/ArenaData/";
	}
	
	static public string GetAssetName()
	{
		return "ArenaList.prefab";
	}

	static public string GetBinSavePath()
	{
		return GetBinDir() + GetBinName();
	}

	/// <summary>
	/// The load path differs from GetBinSavePath: it has no Assets/ImportAssets prefix and no
	/// .bytes extension.
	/// </summary>
	static public string GetBinLoadPath()
	{
		return "ArenaDataBin/ArenaList";
	}
	
	static public string GetBinDir()
	{
		return "Assets/ImportAssets/ArenaDataBin/";
	}
	
	static public string GetBinName()
	{
		return "ArenaList.bytes";
	}
}
