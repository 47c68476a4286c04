/*
 * Static helpers that write movie data as .usm files into a folder under the asset bundle cache
 * path, check for them, and clear that folder. DeployUsm names each file after the asset with its
 * extension replaced by .usm. GetUsmFileName builds the same name, which ExistUsm can then look
 * up.
 */
using UnityEngine;
using System;

/// <summary>
/// ムービー全体の管理クラス
/// </summary>
public class CriMovieManager : SingleObject<CriMovieManager>
{
	private const string usmOutputFolder = "/CriMovie/";
	private const string assetBundlePath = "CriMovie/";

	protected void Awake() {
	}

	protected void Start() {
	}

	
	public static string GetUsmPath() {
		return FileUtility.AssetBundle.CachePath() + usmOutputFolder;
	}

	/// <summary>
	/// Only the file name is kept: "dir/intro.bytes" gives "intro.usm".
	/// </summary>
	public static string GetUsmFileName(string path) {
		string outFileName = System.IO.Path.GetFileNameWithoutExtension(path);
		return outFileName + ".usm";
	}

	public static void DeployUsm(UnityEngine.Object asset) {
		
		//保存先フォルダの準備
		TextAsset ta = asset as TextAsset;
		string outputPath = FileUtility.AssetBundle.CachePath() + usmOutputFolder;
		string fileName = System.IO.Path.GetFileNameWithoutExtension(asset.name);
		if (!System.IO.Directory.Exists(outputPath))
		{
			System.IO.Directory.CreateDirectory(outputPath);
		}
		string filePath = outputPath + fileName + ".usm"; 
		// The asset must be a TextAsset. Its bytes are written as they are and replace any
		// existing file of that name.
		System.IO.File.WriteAllBytes(filePath, ta.bytes);
	}

	/// <summary>
	/// Determines whether exists usm file.
	/// </summary>
	public static bool ExistUsm(string name) {
		string path = GetUsmPath();
		// The name is appended directly, so it must already carry the .usm extension, as
		// GetUsmFileName produces.
		path += name;
		return System.IO.File.Exists(path);
	}

	/// <summary>
	/// Deletes the cashed all usm files.
	/// </summary>
	public static void DeleteAllUsm() {
		string cashed = FileUtility.AssetBundle.CachePath() + usmOutputFolder;
		if ( System.IO.Directory.Exists( cashed ) ) {
			System.IO.Directory.Delete( cashed, true );
		}
	}
}
