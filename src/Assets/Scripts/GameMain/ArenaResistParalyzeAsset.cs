/*
 * Stores three integer percentages, one for each skill range type, and turns them into
 * multipliers. Both Clone methods copy the inner array, so a cloned setting can be edited on its
 * own.
 */
using UnityEngine;

[System.Serializable]
public class ArenaResistParalyze
{
	[System.Serializable]
	public class DampingEffect
	{
		public int[] m_Array = new int[3];

		public DampingEffect Clone()
		{
			// The base clone would share m_Array, so a fresh array is allocated and filled element
			// by element.
			DampingEffect clone = (DampingEffect)base.MemberwiseClone();
			int length = this.m_Array.Length;
			clone.m_Array = new int[length];
			for(int i = 0; i < length; ++i)
			{
				clone.m_Array[i] = this.m_Array[i];
			}
			return clone;
		}

		public int Length
		{
			get { return m_Array.Length; }
		}

		public int this[int indexer]
		{
			get { return m_Array[indexer]; }
			set { m_Array[indexer] = value; }
		}
	}
	
	public DampingEffect m_DampingEffect = new DampingEffect();

	public ArenaResistParalyze Clone()
	{
		ArenaResistParalyze clone = (ArenaResistParalyze)base.MemberwiseClone();
		clone.m_DampingEffect = this.m_DampingEffect.Clone();
		return clone;
	}

	/// <summary>
	/// The range type is clamped to 0..2, so any value outside that range uses the first or last
	/// slot. A stored 50 gives 0.5.
	/// </summary>
	public float GetDampingEffectRatio(Skill.RangeType type)
	{
		int index = Mathf.Clamp((int)type, 0, 2);
		return m_DampingEffect[index] * 0.01f;
	}

	public DampingEffect _DampingEffect
	{
		get { return m_DampingEffect; }
	}
}
