/*
 * Keeps jewel rewards as a list of entries, each holding an id, its mission ids and a reward
 * amount, and holds that list on a MonoBehaviour for editing. A linear search finds an entry by
 * id, and Add appends an entry with a single mission id.
 */
using UnityEngine;
using System.Collections.Generic;

//マスターインスペクタで設定するだけのクラス
[System.Serializable]
public class RewardJewelAsset : MonoBehaviour
{
	public RewardJewelDataList rewardJewelDataList;
}


//毎回再生工程がめんどくさいのでListになおしたやつ
[System.Serializable]
public class RewardJewelDataList
{
	public List<RewardJewelData> rewardJewelList = new List<RewardJewelData>();

	static public string GetAssetDir() { return "Assets/SourceResources/MissionRewardData/"; }
	static public string GetAssetBinDir() { return "Assets/ImportAssets/MissionDataBin/"; }
	static public string GetPrefix() { return "MissionRewardJewel"; }
	static public string GetAssetPath() { return GetAssetDir() + GetPrefix() + ".prefab"; }
	static public string GetAssetBinPath() { return "MissionDataBin/" + GetPrefix() + ".bytes"; }


	//とりあえず美しくない実装はここで解決。 (ここで隠蔽しているうちが華。
	public RewardJewelData GetKey(int key)
	{
		// Linear scan that returns the first entry whose id matches, or null when none does; with
		// duplicate ids, the later entries are never found.
		for (int i = 0; i < rewardJewelList.Count; i++)
		{
			if (rewardJewelList[i].id == key)
			{
				return rewardJewelList[i];
			}
		}
		return null;
	}
	
	
	public void Add(int id, string missionId, int reward)
	{
		RewardJewelData data = new RewardJewelData();
		data.id = id;
		data.missionIdList.Add (missionId);
		data.reward = reward;
		rewardJewelList.Add (data);
	}
}


[System.Serializable]
public class RewardJewelData
{
	/// <summary>
	/// Until it is set, id stays -1, so GetKey(-1) would match such an entry.
	/// </summary>
	public int id = -1;
	public List<string> missionIdList = new List<string>();
	public int reward;
};
