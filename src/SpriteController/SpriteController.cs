/*
 * Wraps an SSController sprite and its SSTRPlayer to play labelled animations, mirror the sprite
 * and spawn effect sprites in front of it and behind it. SetRoot must come first: it stores the
 * root, routes its string events to FunctionUserData and takes the player that most methods use
 * without a check. PlayAnimation uses AnimRef to pick left or right data, sets the label range and
 * play count, and replaces the effects through EffectSpriteCreate. Update applies mirroring,
 * follows the pause state of the parentLink chain and disables or destroys the object once
 * playback stops. Callbacks are stored by setters and run by the matching public methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SpriteStudioForUnity;

public class SpriteController : MonoBehaviour
{
	protected SSController root;
	protected SSTRPlayer player;

	/// <summary>
	/// Last value given to SetRenderQueue; CreateEffect copies it to each spawned effect.
	/// </summary>
	private int _renderQueue;
	/// <summary>
	/// The front effect sits at z -50 and _bgEf at z +50; PlayAnimation replaces both.
	/// </summary>
	private SpriteEffectController _effect;
	private SpriteEffectController _bgEf;
	private AnimRef lastAnimation;
	/// <summary>
	/// Raw play count of the last AnimRef; isPlayLoop treats 0 or less as looping.
	/// </summary>
	private int lastPlayCount;
	private bool stopDisable;
	private bool playDestroy;
	private Action destroyEndCall;
	/// <summary>
	/// Hits left in the current label range; isLastHit counts it down.
	/// </summary>
	private int hitCount;
	protected bool uvReverse;
	/// <summary>
	/// reverse asks for the mirrored state; Update compares it with lastReverse so the change is
	/// applied only once.
	/// </summary>
	protected bool reverse;
	private bool lastReverse;
	private Func<CharacterUnit, SpriteUserSettingManager.HitType, string, bool, bool> hitCallBack;
	private Action cutinCallBack;
	private Action<SpriteUserSettingManager.SumiData> sumiBlurOnCallback;
	private Action sumiBlurOffCallback;
	private Action<SpriteUserSettingManager.SumiData> sumiDamageSplashCallerCallback;
	private Action<SpriteUserSettingManager.SumiData, bool> sumiDamageSplashTargetCallback;
	private Action<SpriteUserSettingManager.BossData> bossAnimationCallback;
	private Action bossDamageCallback;
	private SpriteController _parentLink;

	private string[] _voices;
	private SpriteController[] targets;

	private Transform _cacheTrans;
	public Transform cacheTrans
	{
		get
		{
			if (_cacheTrans == null)
			{
				_cacheTrans = transform;
			}
			return _cacheTrans;
		}
	}
	private GameObject _cacheObject;
	public GameObject cacheObject
	{
		get
		{
			if (_cacheObject == null)
			{
				_cacheObject = gameObject;
			}
			return _cacheObject;
		}
	}

	/// <summary>
	/// Self-assignment is ignored; Update also stops walking the chain if it leads back to this
	/// object.
	/// </summary>
	public SpriteController parentLink
	{
		get { return _parentLink; }
		set
		{
			if (value != this)
			{
				_parentLink = value;
			}
		}
	}

	/// <summary>
	/// Null when there are no voices; otherwise one entry, chosen at random when there are several
	/// (the int Random.Range excludes len), with its spaces removed.
	/// </summary>
	public string getVoice
	{
		get
		{
			if (_voices == null)
				return null;

			int len = _voices.Length;
			switch (len)
			{
				case 0:
					return null;
				case 1:
					return _voices[0].Replace(" ", string.Empty);
				default:
					return _voices[UnityEngine.Random.Range(0, len)].Replace(" ", string.Empty);
			}
		}
	}

	public SpriteController[] getTargets
	{
		get
		{
			return targets;
		}
	}

	public void SetVoice(params string[] voices)
	{
		_voices = voices;
	}
	/// <summary>
	/// Swaps the player's data to the side that matches the current reverse, but only when the left
	/// and right data differ.
	/// </summary>
	protected void ChangeLastPlayer()
	{
		if (lastAnimation != null && lastAnimation.isChangeAnimation())
		{
			root.cachedSSTRPlayer.ChangeSSTRData(lastAnimation.animation);
		}
	}

	public void SetTarget(params SpriteController[] target)
	{
		targets = target;
	}

	public void Pause(bool pause)
	{
		if (player)
		{
			player.pause = pause;
		}
	}

	public void Stop()
	{
		if (player)
		{
			player.Stop();
		}
	}

	/// <summary>
	/// E.g. a last play count of 0 means looping, while 2 gives false; with no animation played yet
	/// it is false.
	/// </summary>
	public virtual bool isPlayLoop()
	{
		return lastAnimation != null && lastPlayCount <= 0;
	}

	public bool isPause()
	{
		if (player)
		{
			return player.pause;
		}
		return false;
	}

	public bool isPlay()
	{
		if (player)
		{
			return !player.stop;
		}
		return false;
	}

	/// <summary>
	/// Needs SetRoot first; unlike Pause and Stop, it does not check the player.
	/// </summary>
	public void SetPlaySpeed(float speed)
	{
		player.playSpeed = speed;
	}

	public void SetLerpPlayer(float lerpT)
	{
		player.SetPlayType(SSTRPlayer.PlayType.Lerp);
		player.SetLerpT(lerpT);
	}

	/// <summary>
	/// Makes this player follow the parent's player; ResetSyncPlayer undoes this.
	/// </summary>
	public void SetSyncPlayer(SpriteController parent)
	{
		player.SetPlayType(SSTRPlayer.PlayType.Sync);
		player.SetSyncParent(parent.player);
	}

	public void ResetSyncPlayer()
	{
		player.SetPlayType(SSTRPlayer.PlayType.Normal);
		player.SetSyncParent(null);
	}

	public virtual void SetActive(bool enable)
	{
		root.cachedGameObject.SetActive(enable);
	}

	public void SetPlayEndDestroy(bool destroy)
	{
		playDestroy = destroy;
	}

	public void SetDestroyEndCallback(Action callback)
	{
		destroyEndCall = callback;
	}

	public void SetStopDisable(bool disable)
	{
		stopDisable = disable;
	}

	public virtual bool isActive
	{
		get
		{
			return root.cachedGameObject.activeInHierarchy;
		}
	}

	public SpriteUserSettingManager.UserDataDetail GetCurrentAnimDetail()
	{
		return SpriteUserSettingManager.GetUserDataDetail(lastAnimation.animation);
	}

	/// <summary>
	/// Only the first non-null root is taken; later calls do nothing, so the event hook and the
	/// player stay the same.
	/// </summary>
	public void SetRoot(SSController root)
	{
		if (this.root != null || root == null)
			return;

		this.root = root;
		root.OnStringEvent = FunctionUserData;

		player = root.cachedSSTRPlayer;
	}

	public void SetLayer(int layer)
	{
		cacheObject.layer = layer;
		root.SetLayer(layer);
	}

	public void SetRenderQueue(int renderQueue)
	{
		root.SetRenderQueue(renderQueue);
		_renderQueue = renderQueue;
	}

	public int GetRenderQueue()
	{
		return _renderQueue;
	}

	/// <summary>
	/// Names are tried in order, and the first name with a case-insensitive part match wins, so
	/// earlier names take priority.
	/// </summary>
	public SSPart GetBoneNode(params string[] names)
	{
		foreach (string name in names)
		{
			foreach (SSPart part in root.partList)
			{
				if (string.Compare(part.name, name, true) == 0)
				{
					return part;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Label names, with "_start" before them and "_end" after.
	/// </summary>
	public List<string> GetAnimationNameList()
	{
		List<string> list = new List<string>();
		list.Add("_start");
		if (player.animeData != null)
		{
			foreach (var label in player.animeData.labels)
			{
				list.Add(label.label);
			}
		}
		list.Add("_end");

		return list;
	}

	private void Update()
	{
		// Flips the transform on X; with uvReverse the texture UV is also shifted by -0.5 in V,
		// and the animation data swaps to the other side.
		if (lastReverse != reverse)
		{
			cacheTrans.localScale = new Vector3(reverse ? -1 : 1, 1, 1);
			if (uvReverse)
			{
				root.SetTextureUV(1, -1, reverse ? new Vector2(0, -0.5f) : Vector2.zero);
			}
			ChangeLastPlayer();
			lastReverse = reverse;
		}

		// Walks up the parentLink chain, and the last link decides: an active link passes on its
		// pause state, an inactive one unpauses. E.g. this → A (active, paused) → B (inactive)
		// gives false.
		SpriteController parentLink = _parentLink;
		bool pause = isPause();
		bool result = pause;
		while (parentLink != null)
		{
			if (parentLink == this)
				break;

			if (parentLink.isActive)
			{
				result = parentLink.isPause();
			}
			else
			{
				result = false;
			}

			parentLink = parentLink._parentLink;
		}

		if (pause != result)
		{
			Pause(result);
		}

		// Both flags are checked every frame once the player reports stopped.
		if (stopDisable && player.stop)
			SetActive(false);
		if (playDestroy && player.stop)
		{
			UnityEngine.Object.Destroy(cacheObject);
		}
	}

	protected void CopyReverse(SpriteController sample)
	{
		uvReverse = sample.uvReverse;
		lastReverse = sample.lastReverse;
		reverse = sample.reverse;
	}

	/// <summary>
	/// owner is set first so animation and efLR follow this controller's reverse; the same AnimRef
	/// is skipped unless restart is true.
	/// </summary>
	protected void PlayAnimation(AnimRef animation, bool restart, bool lastHitSet = false)
	{
		if (animation == null)
			return;

		animation.owner = this;
		SSTRData anim = animation.animation;
		if (lastAnimation != null && lastAnimation == animation && !restart)
			return;

		// ChangeEndLabel rewrites start and end from endLabel before they reach the player.
		if (animation.endSelect)
		{
			animation.ChangeEndLabel();
		}

		if (uvReverse)
		{
			root.SetTextureUV(1, -1, reverse ? new Vector2(0, -0.5f) : Vector2.zero);
		}
		else
		{
			root.SetTextureUV(1, -1, Vector2.zero);
		}

		player.startLabel = animation.start;
		player.endLabel = animation.end;
		player.SetPlayType(SSTRPlayer.PlayType.Normal);
		// Negative play counts are passed as 0, while lastPlayCount keeps the raw value.
		player.Play(anim, Mathf.Max(0, animation.playCount), false);

		// Old effects are destroyed on every call, even when the new animation spawns none.
		if (_effect)
		{
			UnityEngine.Object.Destroy(_effect.cacheObject);
		}
		if (_bgEf)
		{
			UnityEngine.Object.Destroy(_bgEf.cacheObject);
		}
		if (animation.useEf)
		{
			string efLR = animation.efLR;
			// Tries ef, then ef with "L" or "R"; the back effect adds "B" to both, e.g. ef "atk"
			// when mirrored tries "atkB", then "atkRB".
			_effect = CreateEffect(animation.ef, efLR, false);
			_bgEf = CreateEffect(animation.ef + "B", efLR + "B", true);
		}

		// With lastHitSet, hitCount becomes the hit count of the label range in the user data, or
		// 0 if there is none.
		if (lastHitSet)
		{
			SpriteUserSettingManager.UserDataDetail userdata = SpriteUserSettingManager.GetUserDataDetail(anim);
			hitCount = userdata != null ? userdata.GetLabelHitCount(animation.start, animation.end) : 0;
		}
		else
		{
			hitCount = 0;
		}

		lastAnimation = animation;
		lastPlayCount = animation.playCount;
	}

	/// <summary>
	/// Returns null when neither name exists; otherwise parents the effect here, places it 50 units
	/// in front or behind, copies the render queue and layer, syncs its playback to this player and
	/// starts it.
	/// </summary>
	private SpriteEffectController CreateEffect(string efName, string efNameLR, bool isBack)
	{
		var spriteEffectCreate = SingleObject<EffectSpriteCreate>.instance;
		var target = efName;
		if (!spriteEffectCreate.IsEffect(target))
		{
			target = efNameLR;
			if (!spriteEffectCreate.IsEffect(target))
			{
				return null;
			}
		}

		var controller = spriteEffectCreate.CreateEffect(target);
		controller.cacheTrans.parent = cacheTrans;
		controller.cacheTrans.localPosition = (isBack ? Vector3.forward : Vector3.back) * 50;
		controller.cacheTrans.localScale = Vector3.one;
		controller.cacheTrans.localRotation = Quaternion.identity;
		controller.SetRenderQueue(_renderQueue);
		controller.SetLayer(cacheObject.layer);
		controller.SetSyncPlayer(this);
		controller.PlayEffect();

		return controller;
	}

	/// <summary>
	/// destroyEndCall runs once and is then cleared.
	/// </summary>
	protected virtual void OnDestroy()
	{
		lastAnimation = null;

		if (destroyEndCall != null)
		{
			destroyEndCall();
			destroyEndCall = null;
		}

		_parentLink = null;
		root = null;
		player = null;
	}

	/// <summary>
	/// Receives string events from the root given to SetRoot; empty strings are dropped.
	/// </summary>
	protected virtual void FunctionUserData(string value)
	{
		if (string.IsNullOrEmpty(value))
			return;

		SpriteUserSettingManager.SetUserTextCall(value, this);
	}

	public void SetHitCallBack(Func<CharacterUnit, SpriteUserSettingManager.HitType, string, bool, bool> callback)
	{
		hitCallBack = callback;
	}

	public void SetCutInCallBack(Action callback)
	{
		cutinCallBack = callback;
	}

	public void SetSumiBlurOnCallback(Action<SpriteUserSettingManager.SumiData> callback)
	{
		sumiBlurOnCallback = callback;
	}

	public void SetSumiBlurOffCallback(Action callback)
	{
		sumiBlurOffCallback = callback;
	}

	public void SetSumiDamageSplashCallerCallback(Action<SpriteUserSettingManager.SumiData> callback)
	{
		sumiDamageSplashCallerCallback = callback;
	}

	public void SetSumiDamageSplashTargetCallback(Action<SpriteUserSettingManager.SumiData, bool> callback)
	{
		sumiDamageSplashTargetCallback = callback;
	}

	public void SetBossAnimationCallback(Action<SpriteUserSettingManager.BossData> callback)
	{
		bossAnimationCallback = callback;
	}

	public void SetBossDamageCallback(Action callback)
	{
		bossDamageCallback = callback;
	}

	public bool HitCallBack(CharacterUnit caller, SpriteUserSettingManager.HitType hitType, string endLabel, bool lastHit)
	{
		if (hitCallBack == null)
			return false;

		return hitCallBack(caller, hitType, endLabel, lastHit);
	}

	/// <summary>
	/// Runs once: the callback is cleared after it is called.
	/// </summary>
	public void CutInCallBack()
	{
		if (cutinCallBack != null)
		{
			cutinCallBack();
		}

		cutinCallBack = null;
	}

	/// <summary>
	/// Decrements first, so from hitCount 3 the third call returns true; starting from 0 it returns
	/// false.
	/// </summary>
	public bool isLastHit()
	{
		return (--hitCount) == 0;
	}

	public void SumiBlurOnCallback(SpriteUserSettingManager.SumiData sumiData)
	{
		if (sumiBlurOnCallback != null)
		{
			sumiBlurOnCallback(sumiData);
		}
	}

	public void SumiBlurOffCallback()
	{
		if (sumiBlurOffCallback != null)
		{
			sumiBlurOffCallback();
		}
	}

	public void SumiDamageSplashCallerCallback(SpriteUserSettingManager.SumiData sumiData)
	{
		if (sumiDamageSplashCallerCallback != null)
		{
			sumiDamageSplashCallerCallback(sumiData);
		}
	}

	public void SumiDamageSplashTargetCallback(SpriteUserSettingManager.SumiData sumiData, bool isFlipX)
	{
		if (sumiDamageSplashTargetCallback != null)
		{
			sumiDamageSplashTargetCallback(sumiData, isFlipX);
		}
	}

	public void BossAnimationCallback(SpriteUserSettingManager.BossData bossData)
	{
		if (bossAnimationCallback != null)
		{
			bossAnimationCallback(bossData);
		}
	}

	public void BossDamageCallback()
	{
		if (bossDamageCallback != null)
		{
			bossDamageCallback();
		}
	}

	/// <summary>
	/// Pairs right and left animation data with a label range and play count; owner's reverse picks
	/// the side.
	/// </summary>
	public class AnimRef
	{
		public SpriteController owner;
		public SSTRData animation_l;
		public SSTRData animation_r;
		public string start;
		public string end;
		public int playCount;
		public bool useEf;
		public string ef;
		public bool endSelect;
		public string endLabel;
		public bool multiLabel;

		/// <summary>
		/// Uses the same data for both sides, with no labels and a play count of 0.
		/// </summary>
		public AnimRef(SSTRData anim) : this(anim, anim, null, null, 0) { }
		public AnimRef(SSTRData anim, string start, string end, int playCount) : this(anim, anim, start, end, playCount) { }
		public AnimRef(SSTRData anim_r, SSTRData anim_l, string start, string end, int playCount)
		{
			animation_l = anim_l;
			animation_r = anim_r;
			this.start = start;
			this.end = end;
			this.playCount = playCount;
			if (animation_l)
			{
				multiLabel = animation_l.labels.Length != 0;
			}
			else if (animation_r)
			{
				multiLabel = animation_r.labels.Length != 0;
			}
		}

		public SSTRData animation
		{
			get
			{
				// A reversed owner gets animation_r; no owner, or an owner not reversed, gets
				// animation_l.
				return owner ? (owner.reverse ? animation_r : animation_l) : animation_l;
			}
		}

		public string efLR
		{
			get
			{
				return owner ? (owner.reverse ? ef + "R" : ef + "L") : ef + "L";
			}
		}

		public SSTRData.LabelData[] labels
		{
			get
			{
				SSTRData anim = animation;
				return anim == null ? null : anim.labels;
			}
		}

		/// <summary>
		/// No label data gives 0 to 0.01; a missing start label maps to 0, a missing end label to
		/// the full length.
		/// </summary>
		public void GetTime(out float startTime, out float endTime)
		{
			SSTRData.LabelData[] ls = labels;
			if (ls == null)
			{
				startTime = 0.0f;
				endTime = 0.01f;
			}
			else
			{
				startTime = GetLabelTime(start, ls);
				endTime = GetLabelTime(end, ls);
				if (startTime < 0)
				{
					startTime = 0.0f;
				}

				if (endTime < 0)
				{
					endTime = animation.length;
				}
			}
		}

		private float GetLabelTime(string text, SSTRData.LabelData[] ls)
		{
			if (text == null)
				return -1;

			foreach (SSTRData.LabelData label in ls)
			{
				if (label.label.ToLower() == text.ToLower())
				{
					return label.time;
				}
			}
			return -1;
		}

		public bool isChangeAnimation()
		{
			return animation_r != animation_l;
		}

		public int GetHitCount()
		{
			SSTRData anim = animation;
			SpriteUserSettingManager.UserDataDetail userdata = SpriteUserSettingManager.GetUserDataDetail(anim);
			return userdata != null ? userdata.GetLabelHitCount(start, end) : 0;
		}

		/// <summary>
		/// Uses the latest label: if it ends more than 0.06666667 before the end, play from it to
		/// the end, otherwise play up to it. E.g. with length 2.0, a label at 1.5 becomes start and
		/// one at 1.95 becomes end.
		/// </summary>
		public void SetEndLabelStart()
		{
			SSTRData anim = animation;
			SSTRData.LabelData label = GetLabelEnd(anim);
			if (label == null)
			{
				start = end = string.Empty;
			}
			else if (label.time + 0.06666667f < anim.length)
			{
				start = label.label;
				end = string.Empty;
			}
			else
			{
				start = string.Empty;
				end = label.label;
			}
		}

		public void SetLastLabelEndL()
		{
			SSTRData anim = animation;
			SSTRData.LabelData label = GetLabelEnd(anim);
			start = string.Empty;
			end = label != null ? label.label : string.Empty;
		}

		/// <summary>
		/// Scans backwards and keeps the greatest time; only strictly greater times replace it, so
		/// ties keep the higher index. Empty data gives null.
		/// </summary>
		private static SSTRData.LabelData GetLabelEnd(SSTRData anim)
		{
			if (anim == null)
				return null;

			SSTRData.LabelData[] data = anim.labels;
			float maxTime = -1.0f;
			SSTRData.LabelData result = null;
			for (int i = data.Length - 1; 0 <= i; --i)
			{
				if (data[i].time <= maxTime)
					continue;

				result = data[i];
				maxTime = result.time;
			}
			return result;
		}

		/// <summary>
		/// Finds endLabel without regard to case and plays from the label before it to it; if it is
		/// not found, or is at index 0, it plays from the beginning to the first label. E.g. labels
		/// [a,b,c] with endLabel "C" give start b, end c.
		/// </summary>
		public void ChangeEndLabel()
		{
			SSTRData.LabelData[] ds = labels;
			if (ds == null)
				return;

			int length = ds.Length;
			if (length == 0)
				return;

			int findIndex = -1;

			if (endLabel != null)
			{
				for (int i = 0; i < length; ++i)
				{
					if (string.Compare(ds[i].label, endLabel, true) == 0)
					{
						findIndex = i;
						break;
					}
				}
			}

			if (findIndex <= 0)
			{
				start = string.Empty;
				end = ds[0].label;
			}
			else
			{
				start = ds[findIndex - 1].label;
				end = ds[findIndex].label;
			}
		}
	}
}
