/*
 * MatchBonusReward links match counts to ArenaFloorReward values through a list of
 * MatchBonusRewardData entries. MatchBonusaAsset keeps one such set along with its fixed file and
 * directory strings. Clone and the count-based Add copy the rewards, so stored entries are not
 * tied to objects the caller still holds.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MatchBonusReward
{
	public List<MatchBonusRewardData>	rewardData = new List<MatchBonusRewardData>();

	/// <summary>
	/// Returns the reward of the first entry whose matchNum equals key, or null when none matches.
	/// Duplicate counts stay hidden behind the first one.
	/// </summary>
	public ArenaFloorReward this[int key]
	{
		get 
		{
			if(rewardData.Exists( (p) => p.matchNum == key ))
			{
				return rewardData.Find((p) => p.matchNum == key).reward;
			}
			return null;
		}
	}

	public void Add(MatchBonusRewardData data)
	{
		rewardData.Add(data);
	}

	public void Add(int matchNum,ArenaFloorReward reward)
	{
		var data = new MatchBonusRewardData();
		data.matchNum = matchNum;
		// Stores a copy, so later changes to the caller's reward are not seen here.
		data.reward = reward.Clone();
		rewardData.Add(data);
	}
	
	public MatchBonusReward Clone()
	{
		var newData = (MatchBonusReward)this.MemberwiseClone();
		newData.rewardData = new List<MatchBonusRewardData>();
		foreach(var data in rewardData)
		{
			// Each entry, including its reward, is cloned into the new list, so the copy shares no
			// entries with the source.
			newData.Add(data.Clone());
		}
		return newData;
	}

}

[System.Serializable]
public class MatchBonusRewardData
{
	public int					matchNum;

	public ArenaFloorReward		reward;

	public MatchBonusRewardData Clone()
	{
		var newData = (MatchBonusRewardData)this.MemberwiseClone();
		newData.reward = reward.Clone();
		return newData;

	}
}

[System.Serializable]
public class MatchBonusaAsset : MonoBehaviour {
	
	public MatchBonusReward	matchBonusReward = new MatchBonusReward();

	public static string GetAssetFile()
	{
		return "MatchBonus";
	}
	public static string GetAssetPath()
	{
		return "Assets/ImportAssets/MatchBonusBin/" + GetAssetFile() + ".bytes";
	}
	
	public static string GetResourcesPath()
	{
		return "Assets/SourceResources/MatchBonusData/";
	}
	
	public static string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}
}
