/*
 * Pairs an enemy set id with a rate; MapInfo.GetWaveString prints a rate of 1000 as the bare id.
 */
using System;

[Serializable]
public class EnemySet
{
	public int enemySetId;
	public int rate;

	public EnemySet()
	{
	}

	public EnemySet(int enemySetId, int rate)
	{
		this.enemySetId = enemySetId;
		this.rate = rate;
	}

	public EnemySet Clone()
	{
		EnemySet obj = (EnemySet)MemberwiseClone();
		return obj;
	}
}
