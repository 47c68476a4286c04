/*
 * Pairs each mission id with its MissionInfo and keeps the pairs in a list on a MonoBehaviour,
 * with static helpers for the list's prefab and binary paths.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CombinedMissionData
{
	public uint missionId;
	public MissionInfo missionInfo;

	public CombinedMissionData() { }
	public CombinedMissionData( uint id, MissionInfo info ) {
		missionId = id;
		missionInfo = info;
	}
}


[System.Serializable]
public class MissionDataList : MonoBehaviour
{
	public List<CombinedMissionData> missionInfos = new List<CombinedMissionData>();

	/// <summary>
	/// This gives "Assets/SourceResources/MissionDataList/MissionDataList.prefab"; the binary path
	/// differs only in its folder and extension.
	/// </summary>
	static public string GetAssetPath() { return GetAssetDir() + GetAssetName() + ".prefab"; }
	static public string GetAssetBinPath() { return GetAssetBinDir() + GetAssetName() + ".bytes"; }
	static public string GetAssetDir() { return "Assets/SourceResources/MissionDataList/"; }
	static public string GetAssetBinDir() { return "Assets/ImportAssets/MissionDataListBin/"; }
	static public string GetAssetName() { return "MissionDataList"; }

}
