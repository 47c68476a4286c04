/*
 * Switches a confirm button between its usable and disabled look; disabled tints it gray, hides
 * the time label and turns off the collider so it takes no clicks.
 */
using UnityEngine;

public class PvPConfirmButton : MonoBehaviour
{
	public UISprite bg;
	public UITexture labelObject;
	public UILabel timeLabel;
	public BoxCollider collider;
	
	private void Start ()
	{
	}

	private void Update ()
	{
	}

	public void SetEnabled (bool _isEnabled)
	{
		bg.color = _isEnabled ? Color.white : Color.gray;
		labelObject.color = _isEnabled ? Color.white : Color.gray;
		timeLabel.enabled = _isEnabled;
		collider.enabled = _isEnabled;
	}
}
