/*
 * Keeps one ArenaParamData on a MonoBehaviour and supplies fixed paths. The prefab path is built
 * from its directory plus its file name, and the binary save path is built from its directory plus
 * its file name in the same way.
 */
using UnityEngine;

[System.Serializable]
public class ArenaParamAsset : MonoBehaviour {

	public ArenaParamData	arenaParamData = new ArenaParamData();

	// prefab path
	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName();
	}

	// prefab dir
	public static string GetAssetDir()
	{
		return "Assets/SourceResources/ArenaData/";
	}

	// prefab 
	public static string GetAssetName()
	{
		return "ArenaParamData.prefab";
	}

	// binary path
	public static string GetBinSavePath()
	{
		return GetBinDir() + GetBinName();
	}

	/// <summary>
	/// Unlike the save path, this one has no leading Assets directory and no .bytes extension.
	/// </summary>
	public static string GetBinLoadPath()
	{
		return "ArenaDataBin/ArenaParamData";
	}

	// binary dir
	public static string GetBinDir()
	{
		return "Assets/ImportAssets/ArenaDataBin/";
	}

	// binary file
	public static string GetBinName()
	{
		return "ArenaParamData.bytes";
	}
}
