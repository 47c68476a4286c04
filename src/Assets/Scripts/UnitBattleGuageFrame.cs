/*
 * Drives the battle gauge frame around a unit: a player-number badge, a chakura effect, four
 * attribute icons and a rotating cloud ring. Callers trigger effects with PushFrame,
 * MultiScaleFrame and CloudRotate. Update then animates them each frame from shared timers:
 * pushLT, the eased push value, scales both the frame and the cloud ring. The attribute methods
 * forward to BattleAttributeIcon in the order AttrInit, AttrChange, AttrUpdate, AttrEnd.
 */
using UnityEngine;

public class UnitBattleGuageFrame : MonoBehaviour
{
	/// <summary>
	/// These are rates per second, so each duration is the inverse. A push lasts 0.5 s, a cloud
	/// fade lasts 0.5 s, one cloud turn takes 3 s, and a multi-scale pulse decays in 0.3 s.
	/// </summary>
	private const float
		cPushTInv = 2f,
		cCloudTInv = 2f,
		cOneTimeInv = 1f / 3f,
		cMultiTInv = 10f / 3f;

	private static readonly string[] cNumberSprites = new string[] { "06_1p", "06_2p", "06_3p" };

	[SerializeField]
	private BattleAttributeIcon
		mainAttr1,
		mainAttr2,
		subAttr1,
		subAttr2;
	
	public UISprite chakuraEffect;
	public UISprite playerNumber;
	public Transform underFrame;
	public UITexture addFrame;
	public UITexture addFire;
	public UISprite cloudFrame;

	private Transform _cachedTransform;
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
	
	private GameObject _cachedGameObject;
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

	public Vector2 attrPosition
	{
		get
		{
			return mainAttr1.cachedTransform.position;
		}
	}

	private GameManager.BuddyUnit buddy;

	private bool
		cloudRotate,
		_cloudRotate;

	private float
		cloudT,
		oneLoop,
		pushT,
		pushLT,
		multiT,
		multiFrom = 1f,
		multiScale = 1f;

	public void SetChakura(bool _isChakura)
	{
		chakuraEffect.gameObject.SetActive(_isChakura);
	}
	
	public void SetPlayerNumber(int number)
	{
		// Clamp leaves in-range values unchanged, so any number outside 1..3 (for example 0 or 4)
		// hides the badge instead of indexing past the array.
		if (number != Mathf.Clamp(number, 1, cNumberSprites.Length))
		{
			playerNumber.cachedGameObject.SetActive(false);
			return;
		}
		
		playerNumber.cachedGameObject.SetActive(true);
		playerNumber.spriteName = cNumberSprites[number - 1];
	}

	public void CloudRotate(bool rotate)
	{
		cloudRotate = rotate;
		cloudFrame.cachedGameObject.SetActive(true);
		cloudFrame.cachedTransform.localScale = cloudRotate ? Vector3.zero : Vector3.one;
	}

	public void SetCloudParent(Transform parent)
	{
		cloudFrame.cachedTransform.parent = parent;
	}

	public void PushFrame()
	{
		// An idle frame starts at 1. A value of 0.5 or less is mirrored, so 0.3 becomes 0.7, and a
		// value above 0.5 is left as it is.
		pushT = (pushT <= 0f) ? 1f : (pushT <= 0.5f) ? 1f - pushT : pushT;
	}

	public void MultiScaleFrame(float multi)
	{
		// The new pulse starts from the current scale, so calls during a pulse compound: a current
		// scale of 1.2 with multi 1.5 starts at 1.8 and decays back to 1.
		multiFrom = multiScale * multi;
		multiT = 1f;
	}

	void Update()
	{
		if (0f < multiT)
		{
			multiT = Mathf.Max(0f, multiT - Time.deltaTime * cMultiTInv);
			multiScale = 1f + (multiFrom - 1f) * multiT;
			// While a push runs, the push branch below writes the scale and already multiplies by
			// multiScale, so this write is skipped to avoid being overwritten.
			if (pushT <= 0f)
			{
				cachedTransform.localScale = Vector3.one * multiScale;
			}
		}
		if (0f < pushT)
		{
			pushT = Mathf.Max(0f, pushT - Time.deltaTime * cPushTInv);
			pushLT = GameBattle.GameUtility.EaseQuadRoundTrip(pushT);
			
			// At pushLT 1 the frame is 80% of multiScale.
			cachedTransform.localScale = Vector3.one * (1f - pushLT * 0.2f) * multiScale;
		}

		if (cloudRotate != _cloudRotate)
		{
			cloudT = Mathf.Clamp01(cloudT + Time.deltaTime * (cloudRotate ? cCloudTInv : -cCloudTInv));
			
			// _cloudRotate only takes the requested state once cloudT reaches the end of its
			// range, which ends the transition. The ring is hidden only after both flags are
			// false.
			_cloudRotate = cloudRotate ? 1f <= cloudT : 0f < cloudT;
			cloudFrame.cachedGameObject.SetActive(_cloudRotate || cloudRotate);
			
			cloudFrame.cachedTransform.localScale = Vector3.one * (0.5f + GameBattle.GameUtility.EaseOutBack(cloudT) * 0.5f + pushLT * 0.2f);
		}

		if (_cloudRotate && cloudRotate)
		{
			// pushLT adds to the spin speed, and the loop keeps oneLoop in 0..1 so the angle stays
			// within one turn.
			oneLoop += Time.deltaTime * (cOneTimeInv + pushLT);
			while (1f < oneLoop)
			{
				oneLoop--;
			}
			
			cloudFrame.cachedTransform.localRotation = Quaternion.AngleAxis(oneLoop * 2f * Mathf.PI * Mathf.Rad2Deg, Vector3.forward);
			
			cloudFrame.cachedTransform.localScale = Vector3.one * (1f + pushLT * 0.2f);
		}
	}

	/// <summary>
	/// Stores buddy for AttrChange, so this overload must run before AttrChange. A missing front or
	/// back side gives attribute 0.
	/// </summary>
	public void AttrInit(GameManager.BuddyUnit buddy)
	{
		this.buddy = buddy;
		
		bool _isFront = buddy.isFront;
		mainAttr1.Init(_isFront ? buddy.front.attribute : 0);
		mainAttr2.Init(_isFront ? buddy.front.attribute2 : 0);
		
		_isFront = buddy.isBack;
		subAttr1.Init(_isFront ? buddy.back.attribute : 0);
		subAttr2.Init(_isFront ? buddy.back.attribute2 : 0);
	}
	
	/// <summary>
	/// Does not set buddy, so AttrChange after this overload has no buddy to read.
	/// </summary>
	public void AttrInit(Unit unit)
	{
		mainAttr1.Init(unit.attr);
		mainAttr2.Init(unit.attr2);
		subAttr1.Init(0);
		subAttr2.Init(0);
	}
	
	public void AttrChange()
	{
		// Main icons move to the back unit's attributes and sub icons to the front unit's,
		// swapping the two pairs.
		mainAttr1.IconChange(buddy.back.attribute);
		mainAttr2.IconChange(buddy.back.attribute2);
		subAttr1.IconChange(buddy.front.attribute);
		subAttr2.IconChange(buddy.front.attribute2);
	}
	
	public void AttrUpdate(float t)
	{
		mainAttr1.IconUpdate(t);
		mainAttr2.IconUpdate(t);
		subAttr1.IconUpdate(t);
		subAttr2.IconUpdate(t);
	}
	
	public void AttrEnd()
	{
		mainAttr1.IconEnd();
		mainAttr2.IconEnd();
		subAttr1.IconEnd();
		subAttr2.IconEnd();
	}
}
