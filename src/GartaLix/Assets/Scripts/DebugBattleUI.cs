/*
 * Keeps a debug battle panel hidden: on Start it deactivates the root object and the window
 * sprite.
 */
using UnityEngine;

/// <summary>
/// デバッグ用バトルUI
/// </summary>
public class DebugBattleUI : MonoBehaviour {

	[SerializeField]
	private	Transform		root;

	[SerializeField]
	private	UIAtlas			commonAtlas;

	[SerializeField]
	private	UISprite		window;


	private void Start() 
	{
		root.gameObject.SetActive (false);

		this.window.cachedGameObject.SetActive (false);	
	}
}
