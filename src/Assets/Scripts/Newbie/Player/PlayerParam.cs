/*
 * Unity component holding one PlayerParamInfo instance, with static helpers that return the asset
 * folders, prefab path and bin name used for player data.
 */
using UnityEngine;

//=========================================================================
// PlayerParam
//=========================================================================
public class PlayerParam : MonoBehaviour
{
	public PlayerParamInfo playerParamInfo = new PlayerParamInfo();

	//===================================================
	// エディター用
	//===================================================
	static public string GetAssetDir()
	{
		return "Assets/SourceResources/PlayerData/";
	}
	
	static public string GetAssetBinDir()
	{
		return "Assets/ImportAssets/PlayerDataBin/";
	}
	
	static public string GetAssetPath()
	{
		// Joins the asset folder with the file name, giving
		// Assets/SourceResources/PlayerData/PlayerParam.prefab.
		return GetAssetDir() + "PlayerParam.prefab";
	}
	
	static public string GetBinName()
	{
		return "PlayerDataBin/playerParam";
	}
}
