/*
 * Holds the references for one footer button and its force-flash flag. SetFlashOn and SetFlashOff
 * show or hide the flash sprite, reset the icon and flash colours to white and stop the alpha
 * tween.
 */
using UnityEngine;

public class CommonFooterObject : MonoBehaviour
{
	public SceneList[] scene;

	public UISprite footerIcon;

	public UILabel footerLabel;

	public UISprite footerFlash;

	public TweenAlpha tweenAlpha;

	public BoxCollider footerCollider;

	public bool isForceFlash;

	public void SetFlashOn()
	{
		footerFlash.enabled = true;
		footerIcon.color = Color.white;
		footerFlash.color = Color.white;
		tweenAlpha.enabled = false;
	}

	public void SetFlashOff()
	{
		footerFlash.enabled = false;
		footerIcon.color = Color.white;
		footerFlash.color = Color.white;
		tweenAlpha.enabled = false;
	}
}
