/*
 * Holds the bonus definitions for arena subjects: point gains per subject, rewards per subject,
 * and rewards for reaching a number of clears. It also holds a player's clear state.
 * SubjectClearData.Set resets the point and bonus fields before it records the achieved ids that
 * IsClear and GetAchieved read.
 */
using System.Collections.Generic;
using System.Linq;

namespace Arena
{
[System.Serializable]
public class SubjectAchieve
{
	public SubjectRewardData		m_Reward = null;
	/// <summary>
	/// The number of clears needed before this reward is granted.
	/// </summary>
	public int						m_NumClear = 1;

	public SubjectAchieve()
	{
		// Allocates MAX_REWARD_DATA empty unit slots.
		m_Reward = new SubjectRewardData(Subject.MAX_REWARD_DATA);
	}
}

[System.Serializable]
public class SubjectBonus
{
	public List<SubjectPoint>		m_Point = new List<SubjectPoint>();
	public List<SubjectReward>		m_Reward = new List<SubjectReward>();
	public List<SubjectAchieve>		m_Achieve = new List<SubjectAchieve>();

		public bool CheckValidPoint()           { return m_Point.Any();   }

		public bool CheckValidReward()          { return m_Reward.Any();  }

		public bool CheckValidAchieve()         { return m_Achieve.Any(); }

		public int GetCountSubjectReward()      { return m_Reward.Count(); }

	public SubjectReward FindSubjectReward(int subjectId)
	{
		return m_Reward.Find(reward => (reward.m_SubjectId == subjectId));
	}

	/// <summary>
	/// Returns achievements whose clear count lies in (currentAchieve, newAchieve], meaning ones
	/// newly reached. Example: current 2 and new 5 select counts 3, 4 and 5, but not 2.
	/// </summary>
	public List<SubjectAchieve> FindSubjectAchieve(int currentAchieve, int newAchieve)
	{
		return m_Achieve.FindAll(reward => (reward.m_NumClear > currentAchieve && reward.m_NumClear <= newAchieve));
	}

	/// <summary>
	/// The achievement list is not counted here; only point or reward entries make this true.
	/// </summary>
	public bool ValidAny()
	{
		return CheckValidPoint() || CheckValidReward();
	}
}

public class SubjectClearData 
{
	private List<int>			m_AchievedBonus = new List<int>();

		public int Point { get; set; }

		public int[] NowBonus { get; set; }

		public int[] NewBonus { get; set; }

		/// <summary>
		/// Every call starts from a cleared state, so Point, NowBonus and NewBonus are reset to 0
		/// and null. A null array leaves the id list empty.
		/// </summary>
		public void Set(int[] achieve)
		{
			Clear();

			if(achieve != null)
			{
				m_AchievedBonus.AddRange(achieve);
			}
		}

		private void Clear()
		{
			this.Point      = 0;
			this.NowBonus   = null;
			this.NewBonus   = null;

			m_AchievedBonus.Clear();
		}

		public bool IsAnyBonusPoint()
		{
			return this.Point > 0;
		}

		public bool IsAnyNewReward()
		{
			return this.NewBonus != null && this.NewBonus.Length > 0;
		}

		public int[] GetAchieved()
		{
			return m_AchievedBonus.ToArray();
		}

		public bool IsClear(int id)
		{
			if(m_AchievedBonus == null)
			{
				return false;
			}

			return m_AchievedBonus.Contains(id);
		}
	}
}
