/*
 * Holds a rank table as a list of rows with rank, exp, total exp, cost and stamina values, plus
 * static helpers for its prefab, binary and TSV locations.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RankTableData
{
	public int rank;
	public uint exp;
	public uint totalExp;
	public uint cost;
	public uint stamina;

	public RankTableData Clone()
	{
		// A memberwise copy is a full copy here, because every field is a value type.
		var ret = (RankTableData)MemberwiseClone();
		return ret;
	}
}

[System.Serializable]
public class RankTableAsset : MonoBehaviour
{
	public List<RankTableData> rankTableDatas = new List<RankTableData>();

	static public string GetAssetBinDir() { return "Assets/ImportAssets/RankTableBin/"; }
	static public string GetAssetDir() { return "Assets/SourceResources/RankTable/"; }
	static public string GetAssetFile() { return "RankTable"; }

	static public string GetTSVDir() { return "Assets/../TsvData/"; }

	static public string GetAssetPath() { return GetAssetDir() + GetAssetFile() + ".prefab"; }
}
