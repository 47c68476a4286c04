/*
 * Component holding the arena entries, with the project paths of its prefab asset and of the
 * PvPData.tsv source table.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

//********************************************
// 闘技場データ管理用
// TSV(TLSV)から自働生成しています。
//********************************************

[Serializable]
public class ArenaDataAsset : MonoBehaviour
{
	public List<ArenaData> arenaDatas = new List<ArenaData>();

	static public string GetAssetPath()
	{
		// Joins directory and file name, giving the prefab path under
		// Assets/SourceResources/ArenaData/.
		return GetAssetDir() + GetAssetName();
	}

	static public string GetAssetDir()
	{
		return "Assets/SourceResources/ArenaData/";
	}
	
	static public string GetAssetName()
	{
		return "ArenaData.prefab";
	}

	static public string GetTSVPath()
	{
		return "Assets/../TsvData/" + GetTSVName();
	}
	
	static public string GetTSVName()
	{
		return "PvPData.tsv";
	}
}
