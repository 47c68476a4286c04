/*
 * Serializable records naming story textures by path and name, grouped per asset name, plus a
 * component that holds the groups. The static helpers give its fixed prefab and binary paths; for
 * example, GetAssetBinPath returns
 * "Assets/ImportAssets/StoryTextureDataListBin/StoryTextureDataList.bytes".
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CombinedStoryTexture {
    public string path;
    public string name;

    public CombinedStoryTexture() {}
    public CombinedStoryTexture(string path, string name) {
        this.path = path;
        this.name = name;
    }
}

[System.Serializable]
public class CombinedStoryTextureData {
    public string assetName;
    public List<CombinedStoryTexture> storyTextures;

    public CombinedStoryTextureData() {}
    /// <summary>
    /// Keeps the caller's list itself, so later changes to that list show through here.
    /// </summary>
    public CombinedStoryTextureData(string assetName, List<CombinedStoryTexture> storyTextures) {
        this.assetName = assetName;
        this.storyTextures = storyTextures;
    }
}

[System.Serializable]
public class StoryTextureDataList : MonoBehaviour
{
	/// <summary>
	/// One entry per combined asset, empty until filled by serialization or code.
	/// </summary>
	public List<CombinedStoryTextureData> textureDatas = new List<CombinedStoryTextureData>();

	public static string GetAssetPath() {
		return GetAssetDir() + GetAssetName() + ".prefab";
	}

	public static string GetAssetBinPath() {
		return GetAssetBinDir() + GetAssetName() + ".bytes";
	}

	public static string GetAssetDir() {
		return "Assets/SourceResources/StoryTextureDataList/";
	}

	public static string GetAssetBinDir() {
		return "Assets/ImportAssets/StoryTextureDataListBin/";
	}

	public static string GetAssetName() {
		return "StoryTextureDataList";
	}
}
