/*
 * Arena attack, HP, defence and turn settings, defaulting to 100, 100, 100 and 10, plus a bin
 * wrapper filled from an asset.
 */
using System;
using UnityEngine;

//********************************************
// 闘技場パラメーターの管理
//********************************************

[Serializable]
public class ArenaParamData
{
	public int arenaAtk = 100;
	public int arenaHp = 100;
	public int arenaDef = 100;
	public int arenaTurn = 10;
	
	public ArenaParamData Clone()
	{
		ArenaParamData data = (ArenaParamData)this.MemberwiseClone();
		return data;
	}
}

[Serializable]
public class ArenaParamBin
{
	public ArenaParamData arenaParamData = new ArenaParamData();
	
	public ArenaParamBin() { }
	public ArenaParamBin(ArenaParamAsset asset)
	{
		if (asset != null)
		{
			// Shares the asset's object rather than cloning it; a null asset keeps the defaults.
			this.arenaParamData = asset.arenaParamData;
		}
	}
}
