/*
 * Describes a reward given to a range of rankings: currencies, gems and up to four unit slots.
 * ArenaRankingRewardAsset keeps a list of these along with fixed directory and file-prefix
 * strings. GetUnits converts the filled slots into ArenaRewardUnit values, and Clone copies the
 * slots so a copy can be edited without touching the source.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ArenaRankingReward
{
	public int rankingStart = 1;
	public int rankingEnd = 1;

	public string name = string.Empty;
	public string langId = string.Empty;

	public int jewel = 0;
	public int coin = 0;
	public int fp = 0;
	public int gemNormal = 0;
	public int gemRare = 0;
	public int gemSpecial = 0;

	[System.Serializable]
	public class Unit
	{
		public uint unitId = 0;
		public uint unitLv = 0;
		public int unitNum = 0;

		public int ability = 0;
        public int plus_s = 0;
        public int plus_a = 0;
        public int plus_d = 0;
        public int luck = 0;

		public Unit Clone()
		{
			return MemberwiseClone() as Unit;
		}
	}

	/// <summary>
	/// Four slots, each filled with an empty Unit by the constructor. A slot whose unitId is 0
	/// counts as unused.
	/// </summary>
	public Unit[] units = new Unit[4];

	public ArenaRankingReward()
	{
		for(int i = 0; i < 4; ++i)
		{
			units[i] = new Unit();
		}
	}

	/// <summary>
	/// Skips slots whose unitId is 0 and passes only the id and level on. For example, ids {10, 0,
	/// 0, 7} give two results, in slot order.
	/// </summary>
	public ArenaRewardUnit[] GetUnits()
	{
		List<ArenaRewardUnit> results = new List<ArenaRewardUnit>();
		foreach(Unit unit in units)
		{
			if(unit.unitId > 0)
			{
				results.Add(new ArenaRewardUnit(unit.unitId, unit.unitLv));
			}
		}
		return results.ToArray();
	}

	/// <summary>
	/// MemberwiseClone would share the units array, so a new array of the same length is made and
	/// each slot is cloned into it. Strings are still shared, which is harmless because they are
	/// immutable.
	/// </summary>
	public ArenaRankingReward Clone()
	{
		ArenaRankingReward newData = (ArenaRankingReward)this.MemberwiseClone();
		newData.units = new Unit[this.units.Length];
		for(int i = 0; i < this.units.Length; ++i)
		{
			newData.units[i] = this.units[i].Clone();
		}
		return newData;
	}
}

[System.Serializable]
public class ArenaRankingRewardAsset : MonoBehaviour {
	
	public List<ArenaRankingReward>	arenaRankingRewards = new List<ArenaRankingReward>();

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/ArenaData/";
	}

	public static string GetAssetFile()
	{
		return "PvPRankingReward_";
	}

	public static string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}

}
