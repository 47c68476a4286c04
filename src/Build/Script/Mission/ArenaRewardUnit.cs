/*
 * Describes a unit granted as an arena reward.
 */
using UnityEngine;

//********************************************
// 報酬で使うユニット情報
//********************************************
public class ArenaRewardUnit
{
	 // ユニットID
	public uint uid;
	// ユニットのレベル
	public uint ulv;
	// 経験値(常時0)
	public int uexp;
	// ユニットの進化レベル(常時1)
	public int uslv;

	/// <summary>
	/// Leaves every field at 0, unlike the other constructors, which set the evolution level to 1
	/// and the level to 1 unless a level is given.
	/// </summary>
	public ArenaRewardUnit(){}

	public ArenaRewardUnit(uint unitId)
	{
		this.uid = unitId;
		this.ulv = 1;
		this.uexp = 0;
		this.uslv = 1;
	}

	public ArenaRewardUnit(uint unitId, uint lv)
	{
		this.uid = unitId;
		this.ulv = lv;
		this.uexp = 0;
		this.uslv = 1;
	}
}
