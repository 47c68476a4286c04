/*
 * Holds one arena floor's rewards: four unit slots plus currency and gem counts. GetUnits turns
 * the filled slots into ArenaRewardUnit objects, and Clone copies the floor with its own Unit
 * array, so editing the copy's slots leaves the original unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//********************************************
// 闘技場フロアごとの報酬の管理
//********************************************

[Serializable]
public class ArenaFloorReward
{
	[Serializable]
	public class Unit
	{
		public uint unitId;		// ユニットのID(CSVのままint型だと、マイナス1の時オーバーフローを起こす
		public uint unitLv;		// ユニットのレベル
		public int unitNum;		// CSV上の上から何番目か

		// ユニットタイプ
		public int ability;		// アビリティ
		public int plus_s;		// Sランクへの＋数値
		public int plus_a;		// Aランクへの＋数値
		public int plus_d;		// Dランクへの＋数値
		public int luck;		// ドロップ確率ＵＰ
		
		// ディープコピー作るため
		public Unit Clone()
		{
			// Every field of Unit is a value type, so this shallow copy shares nothing with the
			// source.
			return this.MemberwiseClone() as Unit;
		}
	}

	public int floor;			// フロア段数
	public bool feature;		// 特別かどうか(CSV未表記)
	public string name = string.Empty;	// フロアの名前
	public string langId = string.Empty;
	public string title = string.Empty;	// ローカライズで変更されたとき用
	public string langId2 = string.Empty;

	// ユニット報酬(4体枠)
	public Unit[] units = new Unit[4];

	// 経緯値
	public int jewel;			// ジュエルの数
	public int coin;			// コインの枚数
	public int fp;				// フレンドポイントの数
	public int gemNormal;		// 下級ジェムの数
	public int gemRare;			// 中級ジェムの数
	public int gemSpecial;		// 上級ジェムの数

	// デフォルトコンストラクタ
	public ArenaFloorReward()
	{
		for (int i = 0; i < 4; i++)
		{
			this.units[i] = new Unit();
		}
	}

	public ArenaRewardUnit[] GetUnits()
	{
		List<ArenaRewardUnit> list = new List<ArenaRewardUnit>();
		foreach (Unit unit in this.units)
		{
			// The int cast turns an id stored from -1 (4294967295) back into -1, so such slots and
			// id 0 are both skipped.
			if ((int)unit.unitId > 0)
			{
				list.Add(new ArenaRewardUnit(unit.unitId, unit.unitLv));
			}
		}
		return list.ToArray();
	}

	public ArenaFloorReward Clone()
	{
		ArenaFloorReward reward = (ArenaFloorReward)this.MemberwiseClone();
		// MemberwiseClone alone would share the units array, so a fresh array of cloned Units
		// replaces it.
		reward.units = new Unit[this.units.Length];
		for (int i = 0; i < this.units.Length; i++)
		{
			reward.units[i] = this.units[i].Clone(); 
		}
		return reward;
	}
}
