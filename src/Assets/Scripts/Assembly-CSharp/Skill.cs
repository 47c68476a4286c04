/*
 * Describes one active skill's range shape and size, target type, scripts and explanation texts,
 * stored as raw ints with enum views over them.
 */
using UnityEngine;

[System.Serializable]
public class Skill
{
	public enum RangeType
	{
		Circle,
		Box,
		Cross,
		Max
	}

	public enum Series
	{
		NoType,
		Attack,
		Support,
		Heal,
		Max
	}

	public enum TargetType
	{
		Self,
		MineAll,
		EnemyAll,
		All,
		Mine,
		Enemy,
		Max
	}

	public uint id;

	public string nameJP = string.Empty;

	public string langNameID = string.Empty;

	public int rangeType;

	public int range1;

	public int range2;

	public int turn;

	public int push;

	public int type;

	public string filter;

	public int skillBoneId;

	public string script = string.Empty;

	public string secondScript = string.Empty;

	public uint circleId;

	public string explanationJP = string.Empty;

	public string langInfoID = string.Empty;

	public string effectExplanationJP = string.Empty;

	public string langEffectInfo1ID = string.Empty;

	/// <summary>
	/// The casts do no range check, so an out-of-range int yields an unnamed enum value.
	/// </summary>
	public RangeType hitRangeType => (RangeType)rangeType;

	public TargetType targetType => (TargetType)type;

	public Skill Clone()
	{
		// Every field is a value type or an immutable string, so this shallow copy is independent
		// of the original.
		return (Skill)MemberwiseClone();
	}
}
