/*
 * Holds per-boss HP rate thresholds (warning 50 and danger 20 by default) in a list with a deep
 * Clone. A MonoBehaviour holds that list together with its prefab, binary and TSV paths.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BossList
{
	public int bossId;

	//どよどよ
	public int		warningHpRate = 50;

	//やっちゃえ
	public int		dangerHpRate = 20;

	public BossList Clone()
	{
		var ret = (BossList)MemberwiseClone();

		return ret;
	}
}

[System.Serializable]
public class BossListData
{
	//各ボスの情報
	public List<BossList> bosses = new List<BossList>();

	public BossListData Clone()
	{
		var ret = new BossListData();
		ret.bosses = new List<BossList>();
		foreach( var boss in bosses ) 
		{
			// Each BossList is cloned; a memberwise copy is enough there because all its fields
			// are ints.
			ret.bosses.Add( boss.Clone() );
		}
		return ret;
	}
}

[System.Serializable]
public class BossListAsset : MonoBehaviour
{
	public BossListData bld = new BossListData();

	static public string GetAssetPath() { return GetAssetDir() + GetAssetName(); }
	static public string GetAssetDir() { return "Assets/SourceResources/BossBattle/"; }
	/// <summary>
	/// This name already includes ".prefab", so GetAssetPath adds no extension.
	/// </summary>
	static public string GetAssetName() { return "BossList.prefab"; }

	static public string GetBinSavePath() { return GetBinDir() + GetBinName(); }
	static public string GetBinDir() { return "Assets/ImportAssets/BossBattleBin/"; }
	static public string GetBinName() { return "BossList.bytes"; }

	static public string GetTSVPath() { return "Assets/../TsvData/" + GetTSVName(); }
	static public string GetTSVName() { return "BossList.tsv"; }
}
