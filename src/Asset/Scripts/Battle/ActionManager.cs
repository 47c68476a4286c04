/*
 * Runs battle actions one at a time and drives the cut-in, chain and label effects they show.
 * Callers queue ActionInfo objects with SetInfo or InsertInfo, then poll ActionUpdate each frame.
 * ActionUpdate takes inserted actions ahead of regular ones and steps the current action's
 * Wait/Update/End state machine until it ends and is destroyed. Effects come from factory
 * callbacks that must be registered before an action needs them. They are stored in fields that
 * the nested ActionInfo reaches through its manager reference. IsEffectUpdate, polled separately,
 * unpauses live effects and advances the secret cut-in phases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameBattle;

public class ActionManager : RoutineManagerBase
{
	#region --- 共通 -----------------------------------------------------

	/// <summary>
	/// The action being stepped; null between actions, which is the signal for ActionUpdate to
	/// dequeue the next one.
	/// </summary>
	private ActionInfo currentInfo;

	private Queue<ActionInfo> infos = new Queue<ActionInfo>();
	/// <summary>
	/// Priority queue: whenever currentInfo is free it is drained before infos, so an action
	/// inserted while another runs goes next.
	/// </summary>
	private Queue<ActionInfo> inserts = new Queue<ActionInfo>();

	public void Initialize()
	{
		// Reset runs first so a reused manager starts with empty queues.
		Reset();

		// Builds a 1x1 transparent texture that StartCutIn puts into texture slot 0 of the secret
		// cut-in before a movie plays; Apply uploads the pixel, and Destroy frees it.
		clearTex = new Texture2D(1,1);
		clearTex.SetPixel(0,0,Color.clear);
		clearTex.name = "clearTex";
		clearTex.Apply();
	}
	/// <summary>
	/// Drops the current and queued actions without calling their Destroy; effects and callbacks
	/// are kept.
	/// </summary>
	public void Reset()
	{
		currentInfo = null;
		infos.Clear();
		inserts.Clear();
	}

	#region Call Create

	public void SetCutInEffectCreate(Func<SpriteEffectController> callback)
	{
		cutInCreateCall = callback;
	}
	public void SetRareCutInEffectCreate(Func<SpriteEffectController> callback)
	{
		rareCutInCreateCall = callback;
	}
	public void SetSecretCutInEffectCreate(Func<SpriteEffectController> callback)
	{
		secretCutInCreateCall = callback;
	}
	public void SetCRIMovieCreate(Func<CriMovieViewer> callback)
	{
		secretCRICreateCall = callback;
	}
	public void SetChainEffectCreate(Func<SpriteEffectController> callback)
	{
		chainCreateCall = callback;
	}
	public void SetChainEnemyEffectCreate(Func<SpriteEffectController> callback)
	{
		chainEnemyCreateCall = callback;
	}
	public void SetCutInLabelCreate(Func<CutInLabel> callback)
	{
		cutInLabelCreateCall = callback;
	}
	/// <summary>
	/// The bool is true when the chain has one partner unit and false for two (see
	/// EmitChainCutInEffect).
	/// </summary>
	public void SetChainCutInEffectCreate(Func<bool,SpriteEffectController> callback)
	{
		chainCutInEffectCall = callback;
	}

	#endregion	Call Create

	/// <summary>
	/// Both are invoked without a null check, but only for non-Normal attacks, so they must be set
	/// before such an action runs.
	/// </summary>
	public void SetBlindControl(Action beginBlindCall, Action endBlindCall)
	{
		this.beginBlindCall = beginBlindCall;
		this.endBlindCall = endBlindCall;
	}
	public void SetComboCallback(Action<int> callback)
	{
		comboBonusCall = callback;
	}
	public void SetAllDeckEnumerable(IEnumerable<CharacterUnit> allDeck)
	{
	}

	#endregion	共通

	#region --- 独自効果系 -------------------------------------------------

	/// <summary>
	/// Returns true while the normal, rare, secret or chain cut-in effect still tests true, and
	/// only then runs EffectUpdate. A chain effect or label on its own does not make this true.
	/// </summary>
	public bool IsEffectUpdate()
	{
		bool isUpdate = cutInEffect
			|| rareCutInEffect
			|| secretCutInEffect
			|| chainCutInEffect
		;

		if(isUpdate)
		{
			EffectUpdate();
		}

		return isUpdate;
	}

	#region Local

	/// <summary>
	/// Created on first use, or again once the field tests false. SetPlayEndDestroy(true) lets the
	/// effect remove itself after playing.
	/// </summary>
	private SpriteEffectController LocalGet_CutInEffect()
	{
		if(!cutInEffect)
		{
			cutInEffect = cutInCreateCall();
			cutInEffect.SetPlayEndDestroy(true);
		}

		cutInEffect.SetActive(true);
		return cutInEffect;
	}
	private SpriteEffectController LocalGet_RareCutInEffect()
	{
		if(!rareCutInEffect)
		{
			rareCutInEffect = rareCutInCreateCall();
			rareCutInEffect.SetPlayEndDestroy(true);
		}

		rareCutInEffect.SetActive(true);
		return rareCutInEffect;
	}
	/// <summary>
	/// Not set to destroy itself here; SecretCutInUpdate destroys it at the End phase, or
	/// StartCutIn sets play-end destroy in its non-movie branch.
	/// </summary>
	private SpriteEffectController LocalGet_SecretCutInEffect()
	{
		if(!secretCutInEffect)
		{
			secretCutInEffect = secretCutInCreateCall();
		}

		secretCutInEffect.SetActive(true);
		return secretCutInEffect;
	}
	private CriMovieViewer LocalGet_SecretCRIMovie()
	{
		if(!secretCRI)
		{
			secretCRI = secretCRICreateCall();
		}

		return secretCRI;
	}
	/// <summary>
	/// Unlike the cut-ins, a new chain effect is created on every call and replaces the field. The
	/// enemy variant is used when the target is an attacker.
	/// </summary>
	private SpriteEffectController LocalGet_ChainEffect(CharacterUnit targetUnit)
	{
		chainEffect = (targetUnit.isAttacker)
			? chainEnemyCreateCall()
			: chainCreateCall()
		;

		chainEffect.SetPlayEndDestroy(true);
		chainEffect.SetActive(true);
		return chainEffect;
	}
	/// <summary>
	/// Also created anew on every call, and playback starts immediately.
	/// </summary>
	private SpriteEffectController LocalGet_ChainCutInEffect(bool countFirst)
	{
		chainCutInEffect = chainCutInEffectCall(countFirst);
		chainCutInEffect.SetPlayEndDestroy(true);
		chainCutInEffect.SetActive(true);
		chainCutInEffect.PlayEffect();

		return chainCutInEffect;
	}
	private CutInLabel LocalGet_CutInLabel()
	{
		if(!cutInLabel)
		{
			cutInLabel = cutInLabelCreateCall();
		}

		return cutInLabel;
	}

	#endregion	Local

	/// <summary>
	/// A null info queues nothing and returns false. AddStatus binds the unit and this manager
	/// after enqueueing, and that also runs the subclass AddEnd hook.
	/// </summary>
	public bool SetInfo(CharacterUnit unit, ActionInfo info)
	{
		if(info == null)
		{
			return false;
		}

		infos.Enqueue(info);
		info.AddStatus(unit, this);
		return true;
	}
	/// <summary>
	/// Same as SetInfo but into the priority queue; ActionInfo.InsertInfo routes here so a running
	/// action can schedule follow-ups.
	/// </summary>
	public void InsertInfo(CharacterUnit unit, ActionInfo info)
	{
		if(info == null)
		{
			return;
		}

		inserts.Enqueue(info);
		info.AddStatus(unit, this);
	}

	/// <summary>
	/// EffectUpdate unpauses these same effects, so pause(true) only holds while IsEffectUpdate is
	/// not being polled.
	/// </summary>
	public void ActionPauseUpdate(bool pause)
	{
		if(cutInEffect)		{ cutInEffect.Pause(pause); }
		if(rareCutInEffect)	{ rareCutInEffect.Pause(pause); }
		if(secretCutInEffect)	{ secretCutInEffect.Pause(pause); }
		if(secretCRI)			{ secretCRI.PlayPause(pause); }
		if(chainEffect)		{ chainEffect.Pause(pause); }
		if(chainCutInEffect)	{ chainCutInEffect.Pause(pause); }
		if(cutInLabel)			{ cutInLabel.Pause(pause); }
	}
	private void EffectUpdate()
	{
		if(secretCutInEffect)
		{
			SecretCutInUpdate();
		}
		if(cutInEffect)
		{
			cutInEffect.Pause(false);
		}
		if(rareCutInEffect)
		{
			rareCutInEffect.Pause(false);
		}
		if(chainEffect)
		{
			ChainUpdate();
		}
		if(chainCutInEffect)
		{
			chainCutInEffect.Pause(false);
		}
		if(cutInLabel)
		{
			cutInLabel.Pause(false);
		}
	}

	/// <summary>
	/// Returns true only when nothing is running or queued, and advances one action step per call.
	/// Example: inserts holds B, infos holds A → B runs until its IsEnd, is destroyed, then A runs.
	/// The call on which the last action ends still returns false; the next call returns true.
	/// </summary>
	public bool ActionUpdate()
	{
		if(currentInfo == null && infos.Count == 0 && inserts.Count == 0)
		{
			return true;
		}

		if(currentInfo == null)
		{
			currentInfo = (inserts.Count != 0)
				? inserts.Dequeue()
				: infos.Dequeue()
			;
		}

		currentInfo.RouteUpdate();
		if(currentInfo.IsEnd())
		{
			currentInfo.Destroy();
			currentInfo = null;
		}

		return false;
	}
	
	/// <summary>
	/// Forwards to the running action so a subclass can sync its own work with the chain effect.
	/// </summary>
	private void ChainUpdate()
	{
		chainEffect.Pause(false);
		if(currentInfo != null)
		{
			currentInfo.ChainUpdate();
		}
	}

	/// <summary>
	/// Phases: Start waits for the intro (played up to the "Start" label by StartCutIn), then loops
	/// the Start-to-End segment and unpauses the movie. Loop keeps the movie running until it ends
	/// or is absent, then plays from "End". End waits for playback, then destroys the effect
	/// object. Exit idles.
	/// </summary>
	private void SecretCutInUpdate()
	{
		secretCutInEffect.Pause(false);
		switch(secretPhase)
		{
		case SecretPhase.Start:
			if(secretCutInEffect.isPlay())
			{
				return;
			}
			secretCutInEffect.PlayEffect("Start", "End", loop:true, addLabel:false);
			secretPhase = SecretPhase.Loop;
			if(secretCRI)
			{
				secretCRI.PlayPause(false);
			}
			break;

		case SecretPhase.Loop:
			if(!secretCRI || secretCRI.IsPlayEnd())
			{
				// An empty end label here plays from "End" through to the finish.
				secretCutInEffect.PlayEffect("End", string.Empty);
				secretPhase = SecretPhase.End;
			}
			else
			{
				secretCRI.PlayPause(false);
			}
			break;

		case SecretPhase.End:
			if(secretCutInEffect.isPlay())
			{
				return;
			}
			// secretPhase is set back to Start only by StartCutIn's movie branch.
			GameObject.Destroy(secretCutInEffect.cacheObject);
			secretPhase = SecretPhase.Exit;
			break;

		case SecretPhase.Exit:
			break;
		}
	}

	/// <summary>
	/// Releases the clear texture and drops every callback. After this, any action that needs a
	/// factory, blind or combo callback would throw, so call it only once actions have stopped.
	/// </summary>
	public void Destroy()
	{
		if(clearTex)
		{
			GameObject.Destroy(clearTex);
		}

		cutInCreateCall = null;
		rareCutInCreateCall = null;
		secretCutInCreateCall = null;
		secretCRICreateCall = null;
		chainCreateCall = null;
		chainEnemyCreateCall = null;
		chainCutInEffectCall = null;
		cutInLabelCreateCall = null;

		beginBlindCall = null;
		endBlindCall = null;
		comboBonusCall = null;

		infos.Clear();
	}

	#region Action State Machine

	/// <summary>
	/// Base for one queued action. Subclasses implement Start, which can return false to skip
	/// straight to End. They also implement Update and call SetEnd when finished. The protected
	/// helpers reach the manager's effects and callbacks.
	/// </summary>
	public abstract class ActionInfo
	{
		public enum CurrentActionType
		{
			Wait,
			Update,
			End,
		}
		private CurrentActionType _current;
		private ActionManager _manager;

		public CharacterUnit unit { get; private set; }
		public CurrentActionType current { get { return _current; } }

		/// <summary>
		/// 0.5 seconds for attacker units (set in AddStatus), otherwise 0. During Wait it counts
		/// down with the unit in select state unless _isIgnoreWait.
		/// </summary>
		private float _selectTimer;

		#region --- Action バトル内表現系 -------------------------------------------------

		/// <summary>
		/// Shows the skill or secret text only for Skill and Secret attacks; the label object is
		/// shared and reused across actions.
		/// </summary>
		protected void StartSkillLabel()
		{
			CutInLabel cutInLabel = null;
			switch(unit.attackType)
			{
			case CharacterBase.UseAttackType.Skill:
				cutInLabel = _manager.LocalGet_CutInLabel();
				cutInLabel.SetText(unit.skillText);
				break;
			case CharacterBase.UseAttackType.Secret:
				cutInLabel = _manager.LocalGet_CutInLabel();
				cutInLabel.SetText(unit.secretText);
				break;
			default:
				return;
			}

			cutInLabel.Initialize();
			cutInLabel.AutoDestroy(true);
			cutInLabel.AutoPlay(false);
		}
		/// <summary>
		/// A Skill attack prefers the rare cut-in over the normal one. A Secret attack takes the
		/// movie branch when criIcon names an existing movie. For example, icon "abc" checks
		/// "abc.usm" and loads GetUsmPath()+"abc.usm".
		/// </summary>
		protected void StartCutIn()
		{
			SpriteEffectController cutInEffect = null;
			switch(unit.attackType)
			{
			case CharacterBase.UseAttackType.Skill:
				if(unit.IsRareCutInIcon())
				{
					cutInEffect = _manager.LocalGet_RareCutInEffect();
					unit.SetRareCutInEffect(cutInEffect);
					cutInEffect.PlayEffect();
				}
				else if(unit.IsCutInIcon())
				{
					cutInEffect = _manager.LocalGet_CutInEffect();
					unit.SetCutInEffect(cutInEffect);
					cutInEffect.PlayEffect();
				}
				break;
			case CharacterBase.UseAttackType.Secret:
				{
					string cri = unit.criIcon;
					if(!string.IsNullOrEmpty(cri) && CriMovieManager.ExistUsm(cri+".usm"))
					{
						cutInEffect = _manager.LocalGet_SecretCutInEffect();
						cutInEffect.PlayEffect(string.Empty, "Start");
						cutInEffect.TextureChange(0, _manager.clearTex);
						// Restarts the phase machine in SecretCutInUpdate; the movie stays paused
						// until the Start phase moves to Loop.
						_manager.secretPhase = SecretPhase.Start;

						CriMovieViewer viewer = _manager.LocalGet_SecretCRIMovie();
						viewer.SetParent(cutInEffect.GetBoneNode("cri").cachedTransform, 10);
						viewer.SetMoviePath(CriMovieManager.GetUsmPath() + cri+".usm");
						viewer.PlayMovie();
						viewer.movieScale.y = 2;
						viewer.PlayPause(true);
					}
					else if(unit.IsCutInIcon())
					{
						cutInEffect = _manager.LocalGet_SecretCutInEffect();
						cutInEffect.PlayEffect();
						cutInEffect.SetPlayEndDestroy(true);
						unit.SetCutInEffect(cutInEffect);
						// Without a movie the Start and Loop phases are skipped, so
						// SecretCutInUpdate only waits for this playback and then destroys it.
						_manager.secretPhase = SecretPhase.End;
					}
				}
				break;
			default:
				return;
			}
		}
		protected void BeginBlindScreen()
		{
			if(unit.attackType == CharacterBase.UseAttackType.Normal)
			{
				return;
			}

			// After the blind is applied, the acting unit and any _noBlindTargets have their blind
			// cleared.
			_manager.beginBlindCall();

			unit.BlindClear();
			if(_noBlindTargets != null)
			{
				foreach(var target in _noBlindTargets)
				{
					target.BlindClear();
				}
			}
		}
		protected void EndBlindScreen()
		{
			if(unit.attackType == CharacterBase.UseAttackType.Normal)
			{
				return;
			}

			_manager.endBlindCall();
		}

		protected void EmitChainEffect(CharacterUnit target)
		{
			SpriteEffectController chain = _manager.LocalGet_ChainEffect(target);
			// The target's pause is locked and one BattleUpdate is run before the effect is
			// placed.
			target.SetPauseLockState(true);
			target.BattleUpdate();
			if(unit.isAttacker)
			{
				SingleObject<AudioManager>.instance.SEPlay("SE_104_enemy_coop", SingleObject<ExternalData>.instance.getSEVolume, false);
			}

			chain.cacheTrans.position = target.WaistPosition;
			// Vector3.back shifts the effect one unit along negative z in local space after
			// placing it at the target's waist.
			chain.cacheTrans.localPosition += Vector3.back;

			chain.SetActive(true);
			chain.PlayEffect();
		}
		protected void EmitChainCutInEffect(List<CharacterUnit> list)
		{
			// Runs at most once per action via _chainCutIn, and is skipped for attacker units.
			if(unit.isAttacker || _chainCutIn)
			{
				_chainCutIn = true;
				return;
			}

			SpriteEffectController cutIn = null;
			// One partner → countFirst true; two → false. Any other count shows no cut-in, but the
			// flag is still set.
			switch(list.Count)
			{
			case 1:
				cutIn = _manager.LocalGet_ChainCutInEffect(true);
				break;
			case 2:
				cutIn = _manager.LocalGet_ChainCutInEffect(false);
				break;
			default:
				break;
			}

			if(cutIn)
			{
				// Slot 0 is the acting unit; partners take slots 1 and 2 in list order.
				unit.SetChainEffect(cutIn, 0);
				if(0 < list.Count) { list[0].SetChainEffect(cutIn, 1); }
				if(1 < list.Count) { list[1].SetChainEffect(cutIn, 2); }
			}

			_chainCutIn = true;
		}
		#endregion	Action バトル内表現系

		protected bool _chainCutIn;
		protected List<CharacterUnit> _noBlindTargets;
		protected bool _isIgnoreWait;

		protected void ComboBonusCall(int combo)
		{
			// Invoked without a null check, so SetComboCallback must have run.
			_manager.comboBonusCall(combo);
		}

		public void AddStatus(CharacterUnit unit, ActionManager manager)
		{
			this.unit = unit;
			_manager = manager;

			AddEnd();
			if(this.unit.isAttacker)
			{
				_selectTimer = 0.5f;
			}
		}

		protected void InsertInfo(CharacterUnit unit, ActionInfo info)
		{
			_manager.InsertInfo(unit, info);
		}
		protected virtual void AddEnd()		{}
		protected abstract bool Start();
		protected abstract void Update();
		public virtual void ChainUpdate()	{}
		public virtual void Destroy()		{}

		/// <summary>
		/// Moves to End only from Update (or End). During Wait it just resets the line and the
		/// action stays pending.
		/// </summary>
		protected void SetEnd()
		{
			unit.ResetSumiLine();
			if(_current != CurrentActionType.Wait)
			{
				_current = CurrentActionType.End;
				unit.AnimIdle();
			}
		}

		public bool IsEnd()
		{
			return _current == CurrentActionType.End;
		}
		/// <summary>
		/// Called once per ActionUpdate step. From Wait, the select timer runs down first. While
		/// the unit reports IsActionWait, StartAddAction is called and the action stays in Wait.
		/// Then it moves to Update, closes the tutorial view and calls Start. A false result ends
		/// the action; otherwise the first Update runs on the same step.
		/// </summary>
		public void RouteUpdate()
		{
			// 死んだらローカルステートをEndにして処理	
			// クリティカル表示後、ダメージを受けて死ぬ可能性がある
			if(unit && !unit.isAlive)
			{
				_current = CurrentActionType.End;
			}

			unit.SetPauseLockState(false);
			unit.ResetReactiveType();
			switch(current)
			{
			case CurrentActionType.Wait:
				if(_selectTimer > 0 && !_isIgnoreWait)
				{
					_selectTimer -= Time.deltaTime;
					unit.SetSelectState(true);
					break;
				}
				else if(unit.IsActionWait())
				{
					unit.StartAddAction();
					break;
				}

				_current = CurrentActionType.Update;
				GameManager.instance.TutorialViewClose();
				if(!Start())
				{
					_current = CurrentActionType.End;
					break;
				}
				Update();
				break;

			case CurrentActionType.Update:
				Update();
				break;

			// End stays End; ActionUpdate sees IsEnd and destroys the action.
			case CurrentActionType.End:
			default:
				_current = CurrentActionType.End;
				break;
			}
		}

		#endregion	Action State Machine
	}

	#endregion	独自効果系

	#region --- 暗転 -----------------------------------------------------

	public enum SecretPhase
	{
		Start,
		Loop,
		End,

		Exit,
	}

	#endregion	暗転

	#region --- ローカル変数 -------------------------------------------------

	private Texture2D clearTex;

	/// <summary>
	/// Shared between StartCutIn, which sets it, and SecretCutInUpdate, which advances it.
	/// </summary>
	private SecretPhase secretPhase = ActionManager.SecretPhase.Start;

	//--------------------------------------

	private SpriteEffectController				cutInEffect;
	private Func<SpriteEffectController>		cutInCreateCall;

	private SpriteEffectController				rareCutInEffect;
	private Func<SpriteEffectController>		rareCutInCreateCall;

	private SpriteEffectController				secretCutInEffect;
	private Func<SpriteEffectController>		secretCutInCreateCall;

	private CriMovieViewer						secretCRI;
	private Func<CriMovieViewer>				secretCRICreateCall;

	private SpriteEffectController				chainEffect;
	private Func<SpriteEffectController>		chainCreateCall;
	private Func<SpriteEffectController>		chainEnemyCreateCall;

	private SpriteEffectController				chainCutInEffect;
	private Func<bool, SpriteEffectController>	chainCutInEffectCall;

	private CutInLabel cutInLabel;
	private Func<CutInLabel>		cutInLabelCreateCall;

	#endregion	ローカル変数

	#region --- 外部との通信 -------------------------------------------------
	
	private Action		beginBlindCall;
	private Action		endBlindCall;

	private Action<int>	comboBonusCall;

	#endregion	外部との通信
}
