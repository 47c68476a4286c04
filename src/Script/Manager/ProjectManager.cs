/*
 * Bootstraps the app-wide singleton managers and builds or tears down the per-scene ones. Awake
 * fixes the frame rate at 60 and turns off multi-touch. It loads the version info, then sets up
 * each core singleton (audio, web view, external data, resources, multiplay, push) only when none
 * is registered yet. Create reuses a ProjectManager already in the scene or loads one from its
 * prefab path. Most Create* methods instantiate an inspector-assigned prefab and register it with
 * SetInstance, skipping when an instance exists. DestroyManagers removes those objects again.
 */
using ExitGames.Client.MultiplayCode;
using UnityEngine;

public class ProjectManager : SingleObject<ProjectManager>
{
	/// <summary>
	/// Filled once in Awake from VersionInfo.Load; the setter is private, so other classes can only
	/// read it.
	/// </summary>
	public VersionInfo versionInfo { get; private set; }

	/// <summary>
	/// Each prefab field is used only by its matching Create* method, which instantiates it and
	/// then registers the singleton.
	/// </summary>
	public GameObject preCommonManagerPrefab;

	public GameObject commonManagerPrefab;

	public GameObject systemTextManagerPrefab;

	public GameObject tutorialManagerPrefab;

	public GameObject purchaseManagerPrefab;

	public GameObject criAudioManagerPrefab;

	protected void Awake()
	{
		Application.targetFrameRate = 60;
		Input.multiTouchEnabled = false;
		versionInfo = VersionInfo.Load();
		// Every branch checks isInstance first, so an Awake that runs when these singletons
		// already exist leaves them as they are.
		if (!SingleObject<AudioManager>.isInstance)
		{
			AudioManager.Create();
		}
		if (!SingleObject<WebViewManager>.isInstance)
		{
			WebViewManager.Create();
		}
		if (!SingleObject<ExternalData>.isInstance)
		{
			SingleObject<ExternalData>.SetInstance();
		}
		if (!SingleObject<ResourceManager>.isInstance)
		{
			SingleObject<ResourceManager>.SetInstance();
		}
		if (!SingleObject<MultiplayManager>.isInstance)
		{
			SingleObject<MultiplayManager>.SetInstance();
		}
		if (!SingleObject<GrowthPushManager>.isInstance)
		{
			SingleObject<GrowthPushManager>.SetInstance();
		}
		if (!SingleObject<AdjustManager>.isInstance)
		{
			AdjustManager adjustManager = SingleObject<AdjustManager>.instance;
		}
	}

	public static ProjectManager Create()
	{
		// Reuses a ProjectManager that already exists in the scene, so repeated calls do not build
		// a second one.
		ProjectManager projectManager = Object.FindObjectOfType<ProjectManager>();
		if ((bool)projectManager)
		{
			return projectManager;
		}
		// Otherwise the prefab is loaded by resource path; the method returns the registered
		// singleton rather than the local variable.
		projectManager = ResourceManager.CreateObject<ProjectManager>("Prefabs/Manager/ProjectManager");
		projectManager.name = "ProjectManager";
		return SingleObject<ProjectManager>.instance;
	}

	public void CreatePreCommonManager()
	{
		// This method has no isInstance check, so each call instantiates the prefab and registers
		// the new object.
		ResourceManager.CreateObject<PreCommonManager>(preCommonManagerPrefab);
		SingleObject<PreCommonManager>.SetInstance();
	}

	public void DestroyPreCommonManager()
	{
		if (SingleObject<PreCommonManager>.isInstance)
		{
			Object.DestroyObject(SingleObject<PreCommonManager>.instance.gameObject);
			// The SceneManager flag is cleared only when a PreCommonManager existed and was
			// destroyed.
			SingleObject<SceneManager>.instance.isPreCommonPage = false;
		}
	}

	public void CreateCommonManager()
	{
		// The guard makes repeat calls no-ops while a CommonManager is registered; the methods
		// below follow the same pattern.
		if (!SingleObject<CommonManager>.isInstance)
		{
			ResourceManager.CreateObject<CommonManager>(commonManagerPrefab);
			SingleObject<CommonManager>.SetInstance();
		}
	}

	public void CreateSystemTextManager()
	{
		if (!SingleObject<SystemTextManager>.isInstance)
		{
			ResourceManager.CreateObject<SystemTextManager>(systemTextManagerPrefab);
			SingleObject<SystemTextManager>.SetInstance();
		}
	}

	public void CreatePurchaseManager()
	{
		if (!SingleObject<PurchaseManager>.isInstance)
		{
			ResourceManager.CreateObject<PurchaseManager>(purchaseManagerPrefab);
			SingleObject<PurchaseManager>.SetInstance();
		}
	}

	public void CreateTutorialManager()
	{
		if (!SingleObject<TutorialManager>.isInstance)
		{
			ResourceManager.CreateObject<TutorialManager>(tutorialManagerPrefab);
			SingleObject<TutorialManager>.SetInstance();
		}
	}

	public void CreateCriAudioManager()
	{
		if (!SingleObject<CriAudioManager>.isInstance)
		{
			ResourceManager.CreateObject<CriAudioManager>(criAudioManagerPrefab);
			SingleObject<CriAudioManager>.SetInstance();
		}
	}

	public void DestroyManagers()
	{
		// Each destroy is guarded by isInstance, so the method works whatever subset of managers
		// is alive.
		if (SingleObject<CommonManager>.isInstance)
		{
			Object.DestroyObject(SingleObject<CommonManager>.instance.gameObject);
		}
		if (SingleObject<SystemTextManager>.isInstance)
		{
			Object.DestroyObject(SingleObject<SystemTextManager>.instance.gameObject);
		}
		if (SingleObject<TutorialManager>.isInstance)
		{
			Object.DestroyObject(SingleObject<TutorialManager>.instance.gameObject);
		}
		if (SingleObject<PurchaseManager>.isInstance)
		{
			Object.DestroyObject(SingleObject<PurchaseManager>.instance.gameObject);
		}
		if (SingleObject<TutorialManager>.isInstance)
		{
			Object.DestroyObject(SingleObject<TutorialManager>.instance.gameObject);
		}
		if (SingleObject<CriAudioManager>.isInstance)
		{
			Object.DestroyObject(SingleObject<CriAudioManager>.instance.gameObject);
		}
		if (SingleObject<ExternalData>.isInstance)
		{
			// ExternalData itself stays alive; only its data is cleared through
			// DestroyExternalDataInfo.
			SingleObject<ExternalData>.instance.DestroyExternalDataInfo();
		}
	}
}
