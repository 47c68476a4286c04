/*
 * Data records for subject rewards. SubjectPoint adds points for a subject, and SubjectReward ties
 * a subject id to a SubjectRewardData. SubjectRewardData holds currency and gem counts plus fixed
 * unit slots, and its units property returns only the filled slots.
 */
using System.Collections.Generic;

namespace Arena
{
[System.Serializable]
public class SubjectPoint
{
	public int    m_SubjectId;
	public int    m_AddPoint;
}

[System.Serializable]
public class SubjectReward
{
	public int                   m_SubjectId;
	public SubjectRewardData     m_Reward;

	public SubjectReward()
	{
		m_Reward = new SubjectRewardData(Subject.MAX_REWARD_DATA);
	}
}



[System.Serializable]
public class SubjectRewardUnit
{
	public uint		m_UnitId = 0;
	/// <summary>
	/// An unused slot defaults to id 0, level 1 and count 1.
	/// </summary>
	public uint		m_Lv = 1;
	public int		m_Num = 1;

	public SubjectRewardUnit()
	{}

	public SubjectRewardUnit(uint unitId, uint lv, int num)
	{
		m_UnitId	= unitId;
		m_Lv		= lv;
		m_Num		= num;
	}
}

[System.Serializable]
public class SubjectRewardData
{
	public int		m_Jewel;
	public int		m_Ring;
	public int		m_Fp;
	public int		m_NormalGem;
	public int		m_RareGem;
	public int		m_SpGem;
	public SubjectRewardUnit[]	m_Units;

	/// <summary>
	/// This constructor leaves m_Units null, so the units property needs the array to be assigned
	/// before it is read.
	/// </summary>
	public SubjectRewardData()
	{
	}

	public SubjectRewardData(int maxUnits)
	{
		m_Units = new SubjectRewardUnit[maxUnits];
		for(int i = 0; i < maxUnits; ++i)
		{
			m_Units[i] = new SubjectRewardUnit();
		}
	}

	/// <summary>
	/// Builds a new array on every read and keeps only slots with a non-zero unit id. For example,
	/// five slots with two ids set give an array of two.
	/// </summary>
	public SubjectRewardUnit[] units
	{
		get
		{
			List<SubjectRewardUnit> subjectUnits = new List<SubjectRewardUnit>();
			foreach(var unit in m_Units)
			{
				if(unit.m_UnitId != 0)
				{
					subjectUnits.Add(unit);
				}
			}
			return subjectUnits.ToArray();
		}
	}
}
}
