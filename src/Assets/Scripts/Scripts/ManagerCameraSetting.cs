/*
 * Gathers the scene's child cameras, sets each one's draw depth from its layer, and turns the UI
 * cameras on or off together for a scene object. Awake rebuilds cameraList from child UICameras on
 * layers other than 19 and 5, then runs SetCameraDepth over every child Camera. SetParam names the
 * object after the scene, registers its ManagerPageBase with the scene manager and resets its
 * transform. It also seeds a boot transition when no scene has been recorded yet. SceneStart and
 * SetEnableMainUICamera then enable mainCamera plus the listed cameras, and can hand a callback to
 * the common fade-out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ManagerCameraSetting : MonoBehaviour
{
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
	public PreCommonManager pcm { get { return SingleObject<PreCommonManager>.instance; } }
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
	/// <summary>
	/// Unlike the other accessors, this one creates the SystemTextManager when no instance exists
	/// yet, so reading it has a side effect.
	/// </summary>
	public SystemTextManager stm { get { if (!SingleObject<SystemTextManager>.isInstance) SystemTextManager.Create(); return SingleObject<SystemTextManager>.instance; } }
	public PurchaseManager pm { get { return SingleObject<PurchaseManager>.instance; } }
	public TutorialManager tutorial { get { return SingleObject<TutorialManager>.instance; } }
	public NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
	public UIManager um { get { return SingleObject<UIManager>.instance; } }
	public ResourceManager rm { get { return SingleObject<ResourceManager>.instance; } }
	public AssetBundleResource.ABRManager abrm { get { return SingleObject<AssetBundleResource.ABRManager>.instance; } }
	public AudioManager am { get { return SingleObject<AudioManager>.instance; } }

	/// <summary>
	/// Null until GetTransform first runs and caches the component's transform.
	/// </summary>
	public Transform m_transform { get; private set; }

	public UICamera mainCamera;
	[HideInInspector]
	public List<UICamera> cameraList;

	public Transform contents;

	public bool isCache;

	public enum CameraType
	{
		BackCamera,
		MainCamera,
	}

	public virtual void Initialize()
	{
	}

	public virtual void Awake()
	{
		// The list is cleared first so entries stored on the object are replaced by the cameras
		// found now.
		cameraList.Clear();
		// Includes a UICamera on this object itself; with the default arguments, components on
		// inactive children are not returned.
		UICamera[] list = GetComponentsInChildren<UICamera>();
		for (int i = 0; i < list.Length; i++)
		{
			// Cameras on layers 19 and 5 stay out of the list, so SetEnableMainUICamera never
			// toggles them.
			if (list[i].gameObject.layer != 19 && list[i].gameObject.layer != 5)
			{
				cameraList.Add(list[i]);
			}
		}
		SetCameraDepth();
	}

	protected void SetCameraDepth()
	{
		// Works on plain Camera components, so the excluded layers 5 and 19 still get a depth; a
		// higher depth draws later, on top. Layers without a case keep their current depth. Some
		// layers share a depth: 9 and 13 get 50, 19 and 23 get 95, and 12, 22 and 25 get 0.
		Camera[] cameras = GetComponentsInChildren<Camera>();
		for (int i = 0; i < cameras.Length; i++)
		{
			switch (cameras[i].gameObject.layer)
			{
				case 5:
					cameras[i].depth = 99f;
					break;
				case 8:
					cameras[i].depth = -80f;
					break;
				case 9:
					cameras[i].depth = 50f;
					break;
				case 10:
					cameras[i].depth = 96f;
					break;
				case 11:
					cameras[i].depth = -20f;
					break;
				case 12:
					cameras[i].depth = 0f;
					break;
				case 13:
					cameras[i].depth = 50f;
					break;
				case 14:
					cameras[i].depth = 30f;
					break;
				case 15:
					cameras[i].depth = 70f;
					break;
				case 16:
					cameras[i].depth = 90f;
					break;
				case 17:
					cameras[i].depth = 98f;
					break;
				case 18:
					cameras[i].depth = 20f;
					break;
				case 19:
					cameras[i].depth = 95f;
					break;
				case 20:
					cameras[i].depth = 72f;
					break;
				case 21:
					cameras[i].depth = 97f;
					break;
				case 22:
					cameras[i].depth = 0f;
					break;
				case 23:
					cameras[i].depth = 95f;
					break;
				case 24:
					cameras[i].depth = 100f;
					break;
				case 25:
					cameras[i].depth = 0f;
					break;
				case 26:
					cameras[i].depth = 80f;
					break;
				default:
					break;
			}
		}
	}

	public Transform GetTransform()
	{
		// Resolves transform once and reuses the cached reference on later calls.
		if (m_transform == null)
			m_transform = transform;
		return m_transform;
	}

	public void SetParam(SceneList _scene)
	{
		gameObject.name = _scene.ToString();
		// GetComponent returns null when no ManagerPageBase is attached, and that null is what
		// gets passed on.
		sm.SetSceneObject(GetComponent<ManagerPageBase>());
		SetParent();
		SetStartScene();
		// Only fills in a boot transition when nothing is set, so a scene already recorded is
		// kept.
		if (sm.nowScene == null)
			sm.nowScene = new TransitParam(SceneList.SceneBoot, TransitMode.Boot_Top);
	}

	public void DefaultCahce()
	{
		// Deactivating the GameObject also stops its Update and LateUpdate callbacks.
		SetActive(false);
	}

	private void SetStartScene()
	{
	}

	private void SetParent()
	{
		// Applies the same scale on all three axes and puts the object at its parent's origin.
		GetTransform().localScale = new Vector3(0.00149925f, 0.00149925f, 0.00149925f);
		GetTransform().localPosition = Vector3.zero;
	}

	protected void SetActive(bool _active)
	{
		gameObject.SetActive(_active);
	}

	protected void SceneStart(bool _isFadeOut = true, Action _callback = null)
	{
		// Without mainCamera nothing happens: no cameras are enabled, no fade runs and _callback
		// is never invoked.
		if (mainCamera != null)
		{
			SetEnableMainUICamera(true);
			if (_isFadeOut)
				cm.SceneFadeOut(_callback);
		}
	}

	public void SetEnableMainUICamera(bool _enable)
	{
		if (mainCamera != null)
			mainCamera.enabled = _enable;
		
		// Null entries are skipped; in Unity a destroyed camera also compares equal to null.
		for (int i = 0; i < cameraList.Count; ++i)
		{
			if (cameraList[i] != null)
				cameraList[i].enabled = _enable;
		}
	}
}
