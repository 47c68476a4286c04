/*
 * Each ArenaPoint holds integer values for one floor, and ArenaPointAsset keeps a list of them
 * along with fixed directory and file-prefix strings for the asset and its TSV source.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ArenaPoint
{
	public int floor = 0;

	public int apt = 0;
    public int abase = 500;

	/// <summary>
	/// A shallow MemberwiseClone is a full copy here because every field is an int.
	/// </summary>
	public ArenaPoint Clone()
	{
		ArenaPoint newData = (ArenaPoint)this.MemberwiseClone();
		return newData;
	}
}

[System.Serializable]
public class ArenaPointAsset : MonoBehaviour {
	
	public List<ArenaPoint>	arenaPoints = new List<ArenaPoint>();

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/ArenaData/";
	}

	public static string GetAssetFile()
	{
		return "PvPPoint_";
	}

	public static string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}

}
