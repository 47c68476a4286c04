/*
 * Turns the header and footer cloud layers on or off. The footer sits at height 85 or at 0, and
 * the camera depth is 20 in front or -50 behind.
 */
using UnityEngine;

public class CommonBgObject : MonoBehaviour
{
	public Camera camera;

	public GameObject headerCloudParent;

	public GameObject footerCloudParent;

	public void DisableBgObjectSetting()
	{
		SetHeaderCloud(false);
		SetFooterCloud(false);
	}

	public void SetBgObjectSetting(bool _enabledHeader, bool _enabledFooter, bool _isOverFooter = false, bool _isfooterHigh = true)
	{
		SetHeaderCloud(_enabledHeader);
		SetFooterCloud(_enabledFooter, _isfooterHigh);
		// The camera depth changes only when the footer is shown. Otherwise it keeps its previous
		// value.
		if (_enabledFooter)
		{
			SetCameraLayer(_isOverFooter);
		}
	}

	private void SetHeaderCloud(bool _enabled)
	{
		headerCloudParent.SetActive(_enabled);
	}

	/// <summary>
	/// _ishigh defaults to false here, so DisableBgObjectSetting also moves the footer back to 0.
	/// </summary>
	private void SetFooterCloud(bool _enabled, bool _ishigh = false)
	{
		footerCloudParent.SetActive(_enabled);
		footerCloudParent.transform.localPosition = ((!_ishigh) ? new Vector3(0f, 0f) : new Vector3(0f, 85f));
	}

	private void SetCameraLayer(bool _isFront = false)
	{
		camera.depth = ((!_isFront) ? (-50) : 20);
	}
}
