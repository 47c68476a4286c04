/*
 * A component that holds the CircleData list. Its static helpers give the binary import folder,
 * the prefab folder and the file name, and GetAssetPath joins them into the full prefab path.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CircleDataAsset : MonoBehaviour
{
	public List<CircleData> circleDatas = new List<CircleData>();

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/CircleDataBin/";
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/CircleData/";
	}

	public static string GetAssetFile()
	{
		return "CircleData";
	}

	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}
}
