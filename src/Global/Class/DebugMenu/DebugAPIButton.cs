/*
 * Loads the DebugAPIButton prefab from Resources, instantiates it and returns its DebugAPIButton
 * component, or null when the prefab cannot be loaded; sm and ed expose singletons.
 */
using UnityEngine;

/// <summary>
/// デバッグ用の画面左にずらっとボタンが並んでるやつ
/// </summary>
public class DebugAPIButton : MonoBehaviour {

	public SceneManager sm{
		get{ return SingleObject<SceneManager>.instance; }
	}

	public ExternalData ed{
		get{ return SingleObject<ExternalData>.instance; }
	}

	static public DebugAPIButton Create(){
		
		GameObject original = Resources.Load ("Prefabs/Manager/DebugAPIButton", typeof(GameObject)) as GameObject;
		
		if (original != null) {

			return ( Instantiate( original ) as GameObject ).GetComponent<DebugAPIButton>();
		}
		return null;
	}


}
