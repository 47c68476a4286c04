/*
 * Scene component holding a story's data: its StoryDataList entries, default parameter tracks per
 * named object, key-to-value tables for colours, text speeds, default positions and scales, and a
 * default atlas and font. The static helpers build the fixed resource, bin and asset bundle paths
 * a story is stored under. StoryDefaultDataList groups StoryDefaultParam tracks by a type string
 * and looks them up by key.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StoryList : MonoBehaviour {
	[System.Serializable]
	public class ColorList {
		public string key;
		public Color color;
	};
	[System.Serializable]
	public class TextSpeedList {
		public string key;
		public int speed;
	};
	[System.Serializable]
	public class PositionList {
		public string key;
		public float x;
		public float y;
	}

	public UIAtlas defaultAtlas;
	public Font defaultFont;
	public int defaultFontSize;
	public List<StoryDataList> storyDataList = new List<StoryDataList>();
	public List <StoryDefaultDataList> storyDefaultData = new List<StoryDefaultDataList>();

	public List<ColorList> colorList = new List<ColorList>();
	public List<TextSpeedList> textSpeedList = new List<TextSpeedList>();
	public List<PositionList> defaultPosition = new List<PositionList>();
	public List<PositionList> defaultScale = new List<PositionList>();

	public static string GetResourcesPath() {
		return "Assets/SourceResources/"+"Story/";
	}
	public static string GetAssetPath() {
		return "Prefabs/Story/";
	}
	public static string GetAssetDir() {
		return "Assets/Resources/"+GetAssetPath();
	}
	public static string GetAssetBinDir() {
		return "Prefabs/Story/&StoryBin/";
	}
	/// <summary>
	/// Story id 12 gives "story/mission_story_12.prefab"; GetBundleName gives the same name without
	/// the folder.
	/// </summary>
	public static string GetBundlePath( uint _story_id ){
		return string.Format("story/mission_story_{0}.prefab", _story_id);
	}
	public static string GetBundleName( uint _story_id ){
		return string.Format("mission_story_{0}.prefab", _story_id);
	}
	public static string GetPrefixList() {
		return "Storys";
	}

	/// <summary>
	/// Builds a new list from each element's own Clone result, so the component's list is left
	/// untouched.
	/// </summary>
	public List<StoryDataList> Clone() {
		int i;
		List<StoryDataList> storyDataList = new List<StoryDataList>();
		for(i = 0; i < this.storyDataList.Count; i++) {
			storyDataList.Add(this.storyDataList[i].Clone());
		}
		return storyDataList;
	}
}

[System.Serializable]
public class StoryDefaultDataList {
	public string name = string.Empty;
	public string type = string.Empty;
	public List<DefaultParam> m_defaultDataParam = new List<DefaultParam>();

	[System.Serializable]
	public class DefaultParam {
		public string type = string.Empty;
		public List<StoryDefaultParam> param = new List<StoryDefaultParam>();
	}

	/// <summary>
	/// The getter returns the first group whose type equals key, or null if none does.
	/// </summary>
	public List<StoryDefaultParam> this[string key] {
		get {
			for (int i = 0; i < m_defaultDataParam.Count; i++) {
				if (m_defaultDataParam[i].type == key) {
					return m_defaultDataParam[i].param;
				}
			}
			return null;
		}
		// The setter only adds a new group; if the key already exists, the assignment is ignored
		// and the old list stays.
		set {
			for (int i=0; i<m_defaultDataParam.Count; i++) {
				if (m_defaultDataParam[i].type == key) return;
			}
			DefaultParam param = new DefaultParam();
			param.type = key;
			param.param = value;
			m_defaultDataParam.Add(param);
		}
	}
}
