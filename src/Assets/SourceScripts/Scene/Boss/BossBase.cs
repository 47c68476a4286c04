/*
 * Holds the state shared by a boss: which camp it belongs to, the two body-HP percentage
 * thresholds, the map object it draws on and the list of character units that make it up. Destroy
 * releases the map object reference and empties the unit list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossBase
{
	public enum Camp
	{
		Friend,
		Foe
	}

	public enum Parts
	{
		Invalid,
		Body,
		Destructible
	}

	protected BossBase.Camp camp;

	protected int warningHpRate;

	protected int dangerHpRate;

	protected MapObjSort bossMapObj;

	protected List<BossCharacterUnit> bossUnits;

	protected GameManager gm
	{
		get
		{
			return GameManager.instance;
		}
	}

	public BossBase(BossBase.Camp camp, int warningHpRate, int dangerHpRate)
	{
		this.camp = camp;
		this.warningHpRate = warningHpRate;
		this.dangerHpRate = dangerHpRate;
		bossMapObj = null;
		bossUnits = new List<BossCharacterUnit>();
	}

	/// <summary>
	/// Invalid marks a character unit that is not part of any boss. Every other part value counts
	/// as a boss part.
	/// </summary>
	public static bool IsValidParts(BossBase.Parts part)
	{
		return part != BossBase.Parts.Invalid;
	}

	/// <summary>
	/// KillAllBossUnits runs before the unit list is cleared, so it can still reach every unit.
	/// </summary>
	public void Destroy()
	{
		KillAllBossUnits();
		bossMapObj = null;
		bossUnits.Clear();
	}

	public void KillAllBossUnits()
	{
	}
}
