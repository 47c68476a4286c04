/*
 * Plays a three-part SpriteStudio awakening animation under this object and reports when it has
 * finished. StartPlay loads the prefab once through the asset bundle manager and reuses it on
 * later runs. It then instantiates the prefab here and plays it up to "loop". Update moves Start →
 * Loop → Exit whenever the player stops or a touch ends. Callers poll isEnd, may set the card
 * textures once the instance exists, and call End to reset. OnDestroy frees the loaded prefab and
 * the before texture.
 */
using UnityEngine;

using SpriteStudioForUnity;

using AssetBundleResource;

public class EvolveUXManager : MonoBehaviour 
{
	/// <summary>
	/// Phases run StandBy → Sync while loading → Start → Loop → Exit. A failed load goes from Sync
	/// straight to Exit.
	/// </summary>
	private enum Phase
	{
		StandBy,
		Sync,
		Start,
		Loop,
		Exit,
	}

	private const string cUXPathName = "09_00003_kakusei.prefab";

	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
	public ExternalData ed{ get { return SingleObject<ExternalData>.instance; } }
	
	private Transform _cachedTransform = null;
	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
			{
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}
	private GameObject _cachedGameObject = null;
	public GameObject cachedGameObject
	{
		get
		{
			if (_cachedGameObject == null)
			{
				_cachedGameObject = gameObject;
			}
			return _cachedGameObject;
		}
	}


	SSController evolvePrefab = null;

	Phase phase = Phase.StandBy;
	InputManager input = null;
	/// <summary>
	/// Set when StartPlay had to create the InputManager, so End deletes only an instance this
	/// object made.
	/// </summary>
	bool inputCreate = false;
	SSController evolve = null;
	SSTRPlayer evolvePlayer = null;
	/// <summary>
	/// Kept so OnDestroy can unload the texture given to SetBeforeCardTexture.
	/// </summary>
	Texture2D beforeLoadTexture = null;



	void LoadUX()
	{
		if (evolvePrefab)
		{
			PlayUX();
		}
		else
		{
			StartCoroutine( SingleObject<ABRManager>.instance.LoadCommonUXSpriteCoroutine( cUXPathName, "UX", (SSController controller)=>
				{
					ReceiveController(controller);
				}));
		}
	}

	void ReceiveController(SSController controller)
	{
		if (controller == null)
		{
			// With no controller nothing can play, so isEnd reports true at once. Update's Exit
			// case then finds no player and does nothing.
			phase = Phase.Exit;
			return;
		}
		evolvePrefab = controller;
		PlayUX();
	}

	void PlayUX()
	{
		// The instance is created once and reused. A replay only resets the labels and plays from
		// the start again.
		if (!evolve)
		{
			evolve = Instantiate(evolvePrefab) as SSController;

			evolve.cachedTransform.parent = cachedTransform;
			evolve.cachedTransform.localPosition = Vector3.back;
			evolve.cachedTransform.localScale = Vector3.one;
			evolve.SetLayer( 12);
			evolvePlayer = evolve.cachedSSTRPlayer;
		}
		evolvePlayer.startLabel = string.Empty;
		evolvePlayer.endLabel = "loop";
		evolvePlayer.Play(null, 1, false);
		phase = Phase.Start;
	}

	public void StartPlay()
	{
		phase = Phase.Sync;
		LoadUX();
		// Input is fetched after LoadUX. With a cached prefab, PlayUX has already set Start, but
		// Update reads input only on a later frame.
		input = InputManager.getInstance;
		if (!input)
		{
			inputCreate = true;
			InputManager.Create();
			input = InputManager.getInstance;
		}
	}

	public bool isEnd()
	{
		return phase == Phase.Exit;
	}

	public void End()
	{
		phase = Phase.StandBy;
		if (inputCreate)
		{
			InputManager.Delete();
			input = null;
		}
		if (evolve)
		{
			Destroy(evolve.cachedGameObject);
			evolve = null;
			evolvePlayer = null;
		}
	}

	public void SetBeforeCardTexture(Texture2D cardTexture)
	{
		// Does nothing until PlayUX has created the instance. Slot 0 takes the before card and
		// slot 1 the after card.
		if (evolve)
		{
			evolve.SetTexture(0, cardTexture);
			evolve.SetTextureScale(0, MixUXcontroller.GetCardTextureScale(cardTexture));
			beforeLoadTexture = cardTexture;
		}
	}

	public void SetAfterCardTexture(Texture2D cardTexture)
	{
		if (evolve)
		{
			evolve.SetTexture(1, cardTexture);
			evolve.SetTextureScale(1, MixUXcontroller.GetCardTextureScale(cardTexture));
			ed.SetSelectCharaTexture(cardTexture);
		}
	}
	
	private void Update() 
	{
		switch (phase) {
		case Phase.StandBy:
		case Phase.Sync:
			break;
		case Phase.Start:
			// Either the section reaching its end label or a finished tap advances, so a tap skips
			// the rest of the section.
			if (input.isTouch_End() || evolvePlayer.stop)
			{
				evolvePlayer.startLabel = "loop";
				evolvePlayer.endLabel = "result";
				evolvePlayer.Play(null,1,false);
				phase = Phase.Loop;
			}
			break;
		case Phase.Loop:
			if (input.isTouch_End() || evolvePlayer.stop)
			{
				evolvePlayer.startLabel = "result";
				evolvePlayer.endLabel = string.Empty;
				evolvePlayer.Play(null,1,false);
				phase = Phase.Exit;
			}
			break;
		case Phase.Exit:
			// The player is null here when loading failed or the instance was already destroyed on
			// an earlier frame.
			if (evolvePlayer && evolvePlayer.stop)
			{
				Destroy( evolve.cachedGameObject);
				evolve = null;
				evolvePlayer = null;
			}
			break;
		}
	}

	private void OnDestroy()
	{
		if (evolve)
		{
			Destroy( evolve.cachedGameObject);
		}
		if (evolvePrefab)
		{
			evolvePrefab.Free();
		}
		if (beforeLoadTexture)
		{
			Resources.UnloadAsset(beforeLoadTexture);
		}
		beforeLoadTexture = null;
		evolvePrefab = null;
	}
}
