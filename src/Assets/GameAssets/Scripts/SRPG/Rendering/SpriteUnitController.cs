/*
 * Drives one battle unit's sprite animation and tint. Making turns a MadeInfo into AnimRef
 * entries, hides the "_change" parts and caches the waist, head and camera transforms. The Play*
 * methods switch clips and set lastStand, which BattleUpdate reads to return to the stand clip
 * after a one-shot clip stops. BattleUpdate also picks a color each frame from the StateColor bits
 * set through SetStateMask, pulsing against the static timer that GlobalUpdate advances.
 * SetExIndex chooses the skill clips that PlayEx_Wait and PlayEx_Action play, so it has to run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using GameBattle;

public class SpriteUnitController : SpriteController
{
	/// <summary>
	/// Period of the shared pulse in seconds; cLoopTime_Inv turns gStateT into a phase, e.g. 0.2 s
	/// gives 0.5.
	/// </summary>
	private const float cLoopTime = 0.4f;
	private const float cLoopTime_Inv = (1f / cLoopTime);
	/// <summary>
	/// Blind fade speed per second: with 2, alpha goes from 1 to 0 (or back) in 0.5 s.
	/// </summary>
	private const float cBlindTimeInv = 2f;
	private Texture2D _cutInIcon;
	private Texture2D _rareCutInIcon;
	private Texture2D _chainIcon;
	public Texture2D cutInIcon { get { return _cutInIcon; } }
	public Texture2D rareCutInIcon { get { return _rareCutInIcon; } }
	public Texture2D chainIcon { get { return _chainIcon; } }

	// Animation
	AnimRef stand = null;
	AnimRef moveS = null;
	AnimRef moveU = null;
	AnimRef moveE = null;
	AnimRef attack = null;
	AnimRef attackC = null;
	AnimRef hit = null;
	AnimRef chain = null;
	/// <summary>
	/// When true, BattleUpdate replays stand once the current clip stops; only PlayHit can set it
	/// true.
	/// </summary>
	bool lastStand = false;
	// Animation : Ex
	AnimRef useEx = null;
	AnimRef exStd = null;
	AnimRef exStand = null;
	AnimRef exSStand = null;
	AnimRef[] ex = null;
	AnimRef s_motion = null;
	int exIdx = 0;
	int exLen = 0;

	// Keep
	Texture2D tex0, tex1;
	/// <summary>
	/// Remembers the current mode so that repeated ChangeNode calls with the same value do nothing.
	/// </summary>
	bool nodeChange = false;
	UnityEngine.Transform waist;
	UnityEngine.Transform head;
	UnityEngine.Transform tCamera;

	// Status
	private CharacterUnit _owner;

	public CharacterUnit owner { get { return _owner; } }

	/// <summary>
	/// Falls back to the controller's own transform when no waist part was found;
	/// safeCameraTransform falls back further, to this.
	/// </summary>
	public Transform waistTransform { get { return waist ?? cacheTrans; } }
	public Transform safeCameraTransform { get { return tCamera ?? waistTransform; } }
	public Transform cameraTransform { get { return tCamera; } }
	/// <summary>
	/// Gives Vector3.zero when SetNode found no waist part; headPosition does the same for the
	/// head.
	/// </summary>
	public Vector3 waistPosition { get { return (waist) ? waist.position : Vector3.zero; } }
	public Vector3 headPosition { get { return (head) ? head.position : Vector3.zero; } }

	public void PlayStand()
	{
		PlayAnimation(stand, false);
		lastStand = false;
	}

	public void PlayChain()
	{
		PlayAnimation(chain, false);
		lastStand = false;
	}

	/// <summary>
	/// The hit AnimRef is shared, so each call overwrites its endLabel before playing; Making set
	/// endSelect on it.
	/// </summary>
	public void PlayHit(string endLabel, bool lastStand = true)
	{
		hit.endLabel = endLabel;
		PlayAnimation(hit, true);
		this.lastStand = lastStand;
	}

	public void PlayAttack()
	{
		PlayAnimation(attack, true, true);
		lastStand = false;
	}

	public void PlayAttackChain()
	{
		PlayAnimation(attackC, true, true);
		lastStand = false;
	}
	public bool isMultiLabel() { return attack.multiLabel != false; }

	public void PlayMoveStart()
	{
		PlayAnimation(moveS, true);
		lastStand = false;
	}

	public void PlayMoveUnique()
	{
		PlayAnimation(moveU, true);
		lastStand = false;
	}

	public void PlayMove()
	{
		PlayAnimation(moveE, false);
		lastStand = false;
	}

	/// <summary>
	/// Start and end times of the "Start"-to-"Move" segment of the move data; GetMoveTime reads the
	/// segment after "Move".
	/// </summary>
	public void GetUniqueMoveTime(out float s, out float e)
	{
		this.moveU.GetTime(out s, out e);
	}

	public void GetMoveTime(out float s, out float e)
	{
		this.moveE.GetTime(out s, out e);
	}

	public void PlayEx_Wait()
	{
		PlayAnimation(exStd, false);
		lastStand = false;
	}

	public void PlayEx_Action()
	{
		PlayAnimation(useEx, true, true);
		lastStand = false;
	}

	public int GetAttackHitCount() { return attack.GetHitCount(); }
	public int GetChainAttackHitCount() { return attackC.GetHitCount(); }
	public int GetExAttackHitCount() { return useEx.GetHitCount(); }

	/// <summary>
	/// Example: index 0 waits with exStand and acts with ex[0]. Index 1 waits with exSStand if that
	/// has an animation. An index outside 0..exLen-1, or one whose entry has no animation, acts
	/// with s_motion.
	/// </summary>
	public void SetExIndex(int index)
	{
		exIdx = index;
		if(1 <= exIdx && exSStand.animation != null)
		{
			exStd = exSStand;
		}
		else
		{
			exStd = exStand;
		}
		if(0 <= exIdx && exIdx < exLen && ex[exIdx].animation != null)
		{
			useEx = ex[exIdx];
		}
		else
		{
			useEx = s_motion;
		}
	}

	public void Making(UnitSpriteCreate.MadeInfo made, bool unique)
	{
		tex0 = made.tex0;
		tex1 = made.tex1;

		_cutInIcon = made.cutinIcon;
		_rareCutInIcon = made.rareCutinIcon;
		_chainIcon = made.chainIcon;

		// The empty-string arguments mean no start or end label; the last argument is the play
		// count.
		this.stand = GetExAnimRef(made.stand, string.Empty, string.Empty, 0);
		this.attack = GetExAnimRef(made.attack, string.Empty, string.Empty, 1);
		// attackC is built from the same attack data and differs only after SetEndLabelStart
		// below.
		this.attackC = GetExAnimRef(made.attack, string.Empty, string.Empty, 1);
		this.hit = GetExAnimRef(made.hit, string.Empty, string.Empty, 1);
		this.chain = GetExAnimRef(made.chain, string.Empty, string.Empty, 0);
		// One move clip is split by its labels into three AnimRefs: up to "Start", "Start" to
		// "Move", and "Move" onward.
		this.moveS = GetExAnimRef(made.move, string.Empty, "Start", 1);
		this.moveU = GetExAnimRef(made.move, "Start", "Move", 1);
		this.moveE = GetExAnimRef(made.move, "Move", string.Empty, 0);

		this.exStand = GetExAnimRef(made.sStand, string.Empty, string.Empty, 0);
		this.exSStand = GetExAnimRef(made.ssStand, string.Empty, string.Empty, 0);
		exLen = made.exs.Length;
		ex = new AnimRef[exLen];
		for(int j = 0;j < exLen;++j)
		{
			this.ex[j] = GetExAnimRef(made.exs[j]);
		}
		this.s_motion = GetExAnimRef(made.s_motion, "Start", string.Empty, 1);

		this.attackC.SetEndLabelStart();
		this.uvReverse = !attack.isChangeAnimation();
		hit.endSelect = true;
		PlayStand();

		{
			SpriteStudioForUnity.SSPart part = null;
			// Hides each part whose name contains "_change", leaving the base parts visible until
			// ChangeNode(true).
			for(int i = root.partList.Count - 1; 0 <= i; i--)
			{
				part = root.partList[i];
				if(!part.name.Contains("_change"))
					continue;

				part.cachedGameObject.SetActive(false);
			}
		}
		// Runs after the hiding because SetNode skips inactive parts.
		SetNode();
	}

	/// <summary>
	/// On true, shows each "_change" part and hides its base part, e.g. "arm_change" shown and
	/// "arm" hidden. On false, hides every "_change" part and reactivates the others.
	/// </summary>
	public void ChangeNode(bool change)
	{
		if(nodeChange == change)
			return;

		nodeChange = change;

		if(change)
		{
			SpriteStudioForUnity.SSPart partA = null;
			// A separate second pass is needed because a base part can come before or after its
			// "_change" part in the list.
			List<string> unvisibleNameList = new List<string>();
			for(int i = root.partList.Count - 1; 0 <= i; i--)
			{
				partA = root.partList[i];
				if(partA.name.Contains("_change"))
				{
					unvisibleNameList.Add(partA.name.Replace("_change", string.Empty));
					partA.cachedGameObject.SetActive(true);
				}
			}

			for(int i = root.partList.Count - 1; 0 <= i; i--)
			{
				partA = root.partList[i];
				if(unvisibleNameList.Contains(partA.name))
				{
					partA.cachedGameObject.SetActive(false);
				}
			}
		}
		else
		{
			SpriteStudioForUnity.SSPart partA = null;
			for(int i = root.partList.Count - 1; 0 <= i; i--)
			{
				partA = root.partList[i];
				if(partA.name.Contains("_change"))
				{
					partA.cachedGameObject.SetActive(false);
				}
				else if(!partA.cachedGameObject.activeSelf)
				{
					partA.cachedGameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Scans parts from the end, skipping inactive ones, and matches names case-insensitively; it
	/// stops early once all three are found, and any that are not found stay null.
	/// </summary>
	public void SetNode()
	{
		waist = null;
		head = null;
		tCamera = null;

		#region Serching
		{
			SpriteStudioForUnity.SSPart part = null;
			for(int i = root.partList.Count - 1; 0 <= i; i--)
			{
				part = root.partList[i];
				if(!part.isActiveAndEnabled)
					continue;
				if(!waist)
				{
					if(string.Compare("C_waist", part.name, true) == 0 || string.Compare("waist", part.name, true) == 0)
						waist = part.cachedTransform;
				}
				if(!head)
				{
					if(string.Compare("C_head", part.name, true) == 0 || string.Compare("head", part.name, true) == 0)
						head = part.cachedTransform;
				}
				if(!tCamera)
				{
					if(string.Compare("C_camera", part.name, true) == 0)
						tCamera = part.cachedTransform;
				}
				if(waist && head && tCamera)
					break;
			}
		}
		#endregion
	}

	/// <summary>
	/// A skill clip starts at the "Start" label, plays once and carries its effect name.
	/// </summary>
	AnimRef GetExAnimRef(UnitSpriteCreate.ExAnimSetSkill sample)
	{
		AnimRef ret = GetExAnimRef(sample, "Start", string.Empty, 1);
		ret.useEf = true;
		ret.ef = sample.ef;
		return ret;
	}

	/// <summary>
	/// A single anim serves both sides; otherwise a missing side copies the other, so the AnimRef
	/// gets nulls only when all three are missing.
	/// </summary>
	AnimRef GetExAnimRef(UnitSpriteCreate.ExAnimSet sample, string startLabel, string endLabel, int playCount)
	{
		UnityEngine.Object animR;
		UnityEngine.Object animL;
		if(sample.anim)
		{
			animR = sample.anim;
			animL = sample.anim;
		}
		else
		{
			animR = sample.animR;
			animL = sample.animL;
			if(animL == null)
				animL = animR;
			if(animR == null)
				animR = animL;
		}
		return new AnimRef((SSTRData)animR, (SSTRData)animL, startLabel, endLabel, playCount);
	}

	/// <summary>
	/// Shares the sample's stand and moveE AnimRef objects and copies its parent, scale, render
	/// queue, reversal and textures. Texture 1 is set only when this root has none. Every part's
	/// rotation is reset to identity.
	/// </summary>
	public void CopyShadow(SpriteUnitController sample)
	{
		stand = sample.stand;
		moveE = sample.moveE;

		this.SetRoot(this.GetComponentsInChildren<SpriteStudioForUnity.SSController>(true)[0]);
		this.cacheTrans.parent = sample.cacheTrans.parent;
		this.cacheTrans.localScale = sample.cacheTrans.localScale;
		this.SetRenderQueue(sample.GetRenderQueue());
		this.CopyReverse(sample);
		root.SetTexture(0, sample.tex0);
		if(!root.IsTexture(1))
			root.SetTexture(1, sample.tex1);
		for(int i = root.partList.Count - 1; 0 <= i; i--)
		{
			root.partList[i].cachedTransform.localRotation = Quaternion.identity;
		}
		SetNode();
	}

	SpriteEffectController blindLinkEffect = null;
	public void SetBlindLinkEffect(SpriteEffectController effect) { blindLinkEffect = effect; }

	protected override void FunctionUserData(string value)
	{
		base.FunctionUserData(value);
	}

	public void SetOwner(CharacterUnit _owner)
	{
		this._owner = _owner;
	}
	
	#region Battle Update
	float blindBlend = 1f;
	/// <summary>
	/// Static, so every unit's Target and Select pulses stay in step.
	/// </summary>
	static float gStateT = 0;
	/// <summary>
	/// Bit set of StateColor flags; StateColor values are combined as bits.
	/// </summary>
	int StateBit = 0;
	/// <summary>
	/// Color priority: Target, Select, Translucent, Shadow, Blind, then a fade back from blind,
	/// then plain white. Select doubles the phase input, so it runs 0..2 over one loop.
	/// </summary>
	public void BattleUpdate()
	{
		if(null == root)
			return;

		if(!isPlay() && lastStand)
		{
			PlayStand();
		}

		if(IsStateMask(StateColor.PauseLock))
		{
			Pause(false);
		}

		if(IsStateMask(StateColor.Target))
		{
			root.SetColorAndAddition(Color.white, Color.Lerp(GameUtility.cClearWhite, GameUtility.cHalfClear, 1f - GameUtility.EaseCircle(gStateT * cLoopTime_Inv)));
		}
		else if(IsStateMask(StateColor.Select))
		{
			root.SetColorAndAddition(Color.white, Color.Lerp(GameUtility.cClearWhite, GameUtility.cHalfClear, 1f - GameUtility.EaseCircle(gStateT * cLoopTime_Inv * 2)));
		}
		else if(IsStateMask(StateColor.Translucent))
		{
			root.SetColorAndAddition(GameUtility.cTranslucent, Color.clear);
		}
		else if(IsStateMask(StateColor.Shadow))
		{
			root.SetColorAndAddition(Color.gray, Color.clear);
		}
		#region Blind
		else if(IsStateMask(StateColor.Blind))
		{
			// Example: at a delta time of 0.1 s, blindBlend drops from 1 to 0.8; the same alpha is
			// copied to the linked effect.
			blindBlend = Mathf.Clamp01(blindBlend - (Time.deltaTime * cBlindTimeInv));
			Color col = new Color(1f, 1f, 1f, blindBlend);
			root.SetColorAndAddition(col, Color.clear);
			if(blindLinkEffect)
			{
				blindLinkEffect.mulColor = col;
			}
		}
		else if(blindBlend < 1)
		{
			blindBlend = Mathf.Clamp01(blindBlend + (Time.deltaTime * cBlindTimeInv));
			Color col = new Color(1, 1, 1, blindBlend);
			root.SetColorAndAddition(new Color(1,1,1, blindBlend), Color.clear);
			if(blindLinkEffect)
			{
				blindLinkEffect.mulColor = col;
			}
		}
		#endregion
		else
		{
			root.SetColorAndAddition(Color.white, Color.clear);
		}
	}
	
	public void StateMaskClear()
	{
		StateBit = 0;
	}
	public void SetStateMask(StateColor state)
	{
		if(IsStateMask(state))
			return;

		StateBit |= (int)state;
	}
	public void RemoveStateMask(StateColor state)
	{
		if(!IsStateMask(state))
			return;

		StateBit &= ~(int)state;
	}
	public bool IsStateMask(StateColor state)
	{
		return (StateBit & (int)state) != 0;
	}
	public void SetReverse(bool reverse)
	{
		this.reverse = reverse;
	}
	public bool GetReverse()
	{
		return this.reverse;
	}
	/// <summary>
	/// Meant to run once per frame for all units. It wraps the timer into (0, 0.4], e.g. 0.35 + 0.1
	/// = 0.45 becomes 0.05.
	/// </summary>
	public static void GlobalUpdate()
	{
		gStateT += UnityEngine.Time.deltaTime;
		while(cLoopTime < gStateT)
			gStateT -= cLoopTime;
	}
	/// <summary>
	/// Drops references to animations, textures and icons when the object is destroyed.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		stand = null;
		moveS = null;
		moveU = null;
		moveE = null;
		attack = null;
		hit = null;
		chain = null;
		useEx = null;
		exStd = null;
		exStand = null;
		exSStand = null;
		ex = null;
		s_motion = null;

		tex0 = null;
		tex1 = null;

		_cutInIcon = null;
		_rareCutInIcon = null;
		_chainIcon = null;
	}
	#endregion
}
