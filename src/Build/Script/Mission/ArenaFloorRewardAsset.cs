/*
 * Component holding floor reward rows, with the asset directory, the PvPReward_ file-name prefix
 * and the TSV source directory.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

//********************************************
// 闘技場データ管理用
// TSVから自働生成しています。
//********************************************

[Serializable]
public class ArenaFloorRewardAsset : MonoBehaviour
{
	public List<ArenaFloorReward> arenaFloorRewards = new List<ArenaFloorReward>();

	static public string GetAssetDir()
	{
		return "Assets/SourceResources/ArenaData/";
	}

	static public string GetAssetFile()
	{
		return "PvPReward_";
	}
	
	static public string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}
}
