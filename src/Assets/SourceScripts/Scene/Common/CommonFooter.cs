/*
 * Applies one setting to every footer button at once: stopping the flashes, the force-flash flag,
 * a highlight based on the current scene, a greyed colour and collider enablement.
 */
using System.Collections.Generic;

public class CommonFooter : UnityEngine.MonoBehaviour
{
	public CommonTips tips;

	public List<CommonFooterObject> footerObjects = new List<CommonFooterObject>();

	public void ResetFooter()
	{
		foreach (CommonFooterObject footerObject in footerObjects)
		{
			footerObject.tweenAlpha.enabled = false;
			footerObject.footerFlash.enabled = false;
			footerObject.isForceFlash = false;
		}
	}

	public void ForceFooter()
	{
		foreach (CommonFooterObject footerObject in footerObjects)
		{
			footerObject.isForceFlash = true;
		}
	}

	/// <summary>
	/// Passing false leaves each tween and flash as they are and only clears the force-flash flag.
	/// </summary>
	public void SetSceneFooter(bool _enabled)
	{
		foreach (CommonFooterObject footerObject in footerObjects)
		{
			if (_enabled)
			{
				TransitParam nowScene = SingleObject<SceneManager>.instance.nowScene;
				// When there is no current scene, the highlight state is left unchanged.
				if (nowScene != null)
				{
					bool flag = false;
					// Compares the name of each SceneList value with the current scene string. The
					// button lights up if any of its scenes matches.
					for (int i = 0; i < footerObject.scene.Length; i++)
					{
						if (nowScene.scene == footerObject.scene[i].ToString())
						{
							flag = true;
						}
					}
					footerObject.tweenAlpha.enabled = flag;
					footerObject.footerFlash.enabled = flag;
				}
			}
			footerObject.isForceFlash = false;
		}
	}

	public void SetIconColor(bool _enabled)
	{
		foreach (CommonFooterObject footerObject in footerObjects)
		{
			// Passing true greys the icon and label. Passing false returns them to white. In both
			// cases the alpha tween is stopped.
			footerObject.footerIcon.color = (_enabled ? UnityEngine.Color.gray : UnityEngine.Color.white);
			footerObject.footerLabel.color = (_enabled ? UnityEngine.Color.gray : UnityEngine.Color.white);
			footerObject.tweenAlpha.enabled = false;
		}
	}

	public void SetIconEnabled(bool _enabled)
	{
		foreach (CommonFooterObject footerObject in footerObjects)
		{
			footerObject.footerCollider.enabled = _enabled;
		}
	}

	/// <summary>
	/// Matches entries to footer objects by position. Objects beyond the end of the list are left
	/// alone, and extra entries are ignored.
	/// </summary>
	public void SetIconColorEach(List<bool> _enabled)
	{
		int num = 0;
		foreach (CommonFooterObject footerObject in footerObjects)
		{
			if (num < _enabled.Count)
			{
				footerObject.footerIcon.color = (_enabled[num] ? UnityEngine.Color.gray : UnityEngine.Color.white);
				footerObject.footerLabel.color = (_enabled[num] ? UnityEngine.Color.gray : UnityEngine.Color.white);
				footerObject.tweenAlpha.enabled = false;
			}
			num++;
		}
	}
}
