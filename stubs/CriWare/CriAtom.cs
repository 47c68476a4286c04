// Stand-in for CRI ADX2's CriAtom, CriAtomEx and CriAtomExAcb: the audio library set up on a folder, and its cue sheets (.acb) by name.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CriAtom : MonoBehaviour
{
	static readonly Dictionary<string, CriAtomExAcb> cueSheets = new Dictionary<string, CriAtomExAcb>();

	/// <summary>Folder that holds the .acf and .acb files.</summary>
	public string assetsPath = "";

	/// <summary>Starts the library and loads every cue sheet (.acb) in assetsPath under its file name.</summary>
	public void Setup()
	{
		if (string.IsNullOrEmpty(assetsPath) || !Directory.Exists(assetsPath)) return;
		foreach (string acb in Directory.GetFiles(assetsPath, "*.acb"))
		{
			string name = Path.GetFileNameWithoutExtension(acb);
			if (!cueSheets.ContainsKey(name)) cueSheets.Add(name, new CriAtomExAcb(name, acb));
		}
	}

	/// <summary>The loaded cue sheet with that name, or null.</summary>
	public static CriAtomExAcb GetAcb(string cueSheetName)
	{
		CriAtomExAcb acb;
		return cueSheetName != null && cueSheets.TryGetValue(cueSheetName, out acb) ? acb : null;
	}

	void OnDestroy()
	{
		cueSheets.Clear();
	}
}

public static class CriAtomEx
{
	public struct CueInfo
	{
		public string name;
		/// <summary>Length in milliseconds; -1 for a cue that loops until stopped.</summary>
		public long length;
	}
}

/// <summary>A loaded cue sheet. The stand-in does not decode the .acb binary: its cue list is what was added to cueInfos.</summary>
public class CriAtomExAcb
{
	public readonly string name;
	public readonly string acbPath;
	public readonly List<CriAtomEx.CueInfo> cueInfos = new List<CriAtomEx.CueInfo>();

	public CriAtomExAcb(string name, string acbPath)
	{
		this.name = name;
		this.acbPath = acbPath;
	}

	public CriAtomEx.CueInfo[] GetCueInfoList() { return cueInfos.ToArray(); }

	public bool GetCueInfo(string cueName, out CriAtomEx.CueInfo info)
	{
		foreach (CriAtomEx.CueInfo c in cueInfos)
		{
			if (c.name == cueName)
			{
				info = c;
				return true;
			}
		}
		info = default(CriAtomEx.CueInfo);
		return false;
	}
}
