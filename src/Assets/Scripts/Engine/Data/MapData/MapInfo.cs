/*
 * Holds everything one map needs: background id, clear and marutai settings, the chip grid, enemy
 * waves, item placements, titles, damage values, deploy ways and map skills. Clone deep-copies the
 * grid and every list and array, so edits to the copy leave the source untouched, while
 * GetWaveString and GetMaxCoin summarize the waves and coins. Static helpers build asset and
 * binary paths from a map id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MapInfo
{
	public uint mapBgId;
	public int clearCond;
	public int marutai;
	public uint vipUnitId; //VIPユニットのID

	public MapArray map = new MapArray();
	public List<EnemySet> enemySetList = new List<EnemySet>();
	public List<MapItemInfo> mapItemList = new List<MapItemInfo>();

	public string title = string.Empty;
	public string langMapTitleId = string.Empty;
	public string subTitle = string.Empty;
	public string langMapSubTitleId = string.Empty;
	public int poisonDamage = 10;
	public int spDamage = 5;
	public int hp = 1;
	public int[] deployWays = new int[6];
	public int vipWay = 5;
	public List<uint> mapSkill = new List<uint>();

	public enum ClearCond
	{
		DestroyAll,
		DestroyBoss,
	}

	public static string[] GetClearCondNames()
	{
		return new string[]
		{
			"全滅",
			"ボス討伐",
		};
	}

	public enum Marutai
	{
		Goal,
		Leader,
		Vip,
		None,
	}

	public static string[] GetMarutaiNames()
	{
		return new string[]
		{
			"出口",
			"リーダー",
			"VIP",
			"なし",
		};
	}

	//マップ上で回収可能な最大コイン数を取得する
	public int GetMaxCoin()
	{
		int totalCoin = 0;
		foreach (MapItemInfo item in mapItemList)
		{
			// Filters on item rather than mainType; an empty list yields 0.
			if (item.item != MapItem.Item.Coin)
				continue;
			totalCoin += item.coin;
		}
		return totalCoin;
	}

	public string GetWaveString()
	{
		List<string> waveStringList = new List<string>();

		foreach (EnemySet enemySet in enemySetList)
		{
			// Rate 1000 is written as the bare id and any other rate as id@rate, so ids 4 at 1000
			// and 9 at 500 give "4/9@500", and no sets give an empty string.
			if (enemySet.rate == 1000)
				waveStringList.Add(string.Format("{0}", enemySet.enemySetId));
			else
				waveStringList.Add(string.Format("{0}@{1}", enemySet.enemySetId, enemySet.rate));
		}

		return string.Join("/", waveStringList.ToArray());
	}

	public MapInfo Clone()
	{
		// MemberwiseClone copies the value fields and shares the strings, which are immutable; the
		// reference fields below are then replaced with fresh copies.
		MapInfo info = (MapInfo)MemberwiseClone();
		info.map = map.Clone();

		info.mapItemList = new List<MapItemInfo>();
		foreach (MapItemInfo item in mapItemList)
			info.mapItemList.Add(item.Clone());

		info.deployWays = new int[6];
		for (var i = 0; i < deployWays.Length; ++i)
		{
			info.deployWays[i] = deployWays[i];
		}

		info.enemySetList = new List<EnemySet>();
		foreach (EnemySet es in enemySetList)
		{
			info.enemySetList.Add(es.Clone());
		}

		info.mapSkill = new List<uint>();
		foreach (uint mapSkillVal in mapSkill)
		{
			info.mapSkill.Add(mapSkillVal);
		}
		return info;
	}

	public bool Optimize()
	{
		bool isUpdate = false;
		foreach (MapItemInfo mapItemInfo in mapItemList)
		{
			// The |= operator runs every item's Optimize without short-circuiting, and the result
			// is true if any one item reported a change.
			isUpdate |= mapItemInfo.Optimize();
		}
		return isUpdate;
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/MapData/";
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/MapDataBin/";
	}

	public static string GetAssetName(uint mapId)
	{
		return "Map_" + mapId.ToString();
	}

	public static string GetAssetPath(uint mapId)
	{
		return GetAssetPath(GetAssetName(mapId));
	}

	public static string GetAssetPath(string name)
	{
		return GetAssetDir() + name + ".prefab";
	}

	public static string GetBinPath(uint mapId)
	{
		// The whole string is lowercased, so map 12 gives "mapdatabin/map_12.bytes", while
		// GetAssetPath(12) keeps its case as "Assets/SourceResources/MapData/Map_12.prefab".
		return ("MapDataBin/" + GetAssetName(mapId) + ".bytes").ToLower();
	}

	public static string GetBinName(uint mapId)
	{
		return (GetAssetName(mapId) + ".bytes").ToLower();
	}

    public static string GetPackingAssetName()
    {
        const string PackingAssetName = "Map";
        return PackingAssetName;
    }

    public static string GetPackingAssetPath()
    {
        return GetAssetPath(GetPackingAssetName());
    }

    public static string GetPackingBinPath()
    {
        // Unlike GetBinPath, this adds no ".bytes" extension, so it gives "mapdatabin/map".
        return ("MapDataBin/" + GetPackingAssetName()).ToLower();
    }

    public static string GetPackingBinName()
    {
        return (GetPackingAssetName()).ToLower();
    }
}
