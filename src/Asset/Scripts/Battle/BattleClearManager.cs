/*
 * Runs the post-battle clear sequence as a phase machine polled by ClearUpdate. GameClear,
 * accepted only during Battle, creates the clear effect through the registered factory, plays its
 * intro and mission-clear sound, and pauses the BGM. ClearUpdate then loops the effect and passes
 * touches to the input callback. GameExit plays the outro, after which the effect is destroyed and
 * the exit callback runs. Callbacks must be set before the phases that invoke them.
 */
using System;
using UnityEngine;
using GameBattle;

public class BattleClearManager : RoutineManagerBase
{
	public enum ClearPhase
	{
		Battle,
		Clear,
		Touch,
		End,

		Exit,
	}

	#region --- CALL関数 -------------------------------------------------

	public delegate SpriteEffectController CreateEffect();

	public delegate void ClearPushCallBack();

	public void SetClearEffectCallBack(CreateEffect callback)
	{
		clearEffectCall = callback;
	}
	public void SetTouchInputCallBack(Action callback)
	{
		inputCall = callback;
	}
	public void SetLoopStartCallBack(Action callback)
	{
		loopStartCall = callback;
	}
	public void SetExitCallBack(Action callback)
	{
		exitCall = callback;
	}

	#endregion	CALL関数

	#region --- 共通 -----------------------------------------------------

	public void Initialize()
	{
		input = InputManager.getInstance;
		phase = ClearPhase.Battle;
	}

	public void ClearUpdate()
	{
		switch(phase)
		{
		case ClearPhase.Battle:
			break;

		case ClearPhase.Clear:
			if(clearEffect.isPlay())
			{
				break;
			}
			// Once the intro up to "Start" finishes, the Start-to-Action segment loops and
			// loopStartCall fires once.
			clearEffect.PlayEffect(EffectLabels[0], EffectLabels[1], loop:true, addLabel:false);
			phase = ClearPhase.Touch;
			loopStartCall();
			break;

		case ClearPhase.Touch:
			// Fires on each frame a touch is reported and does not change phase; leaving Touch
			// requires GameExit.
			if(input.Action == InputManager.TouchAction.Touch)
			{
				inputCall();
			}
			break;

		case ClearPhase.End:
			if(clearEffect.isPlay())
			{
				break;
			}
			GameObject.Destroy(clearEffect.cacheObject);
			phase = ClearPhase.Exit;
			exitCall();
			break;

		case ClearPhase.Exit:
			// 外部呼び出しのための作業
			break;
		}
	}

	#endregion	共通

	#region --- ゲームクリア後の演出 -------------------------------------------------
	
	public bool IsClear()
	{
		return phase != ClearPhase.Battle;
	}

	public void GameClear()
	{
		if(phase != ClearPhase.Battle)
		{
			return;
		}
		// If the factory returns nothing, phase stays Battle so a later call can retry.
		clearEffect = clearEffectCall();
		if(!clearEffect)
		{
			return;
		}
		phase = ClearPhase.Clear;
		clearEffect.SetActive(true);
		clearEffect.PlayEffect(string.Empty, EffectLabels[0]);

		SingleObject<AudioManager>.instance.SEMissionClear(SingleObject<ExternalData>.instance.getSEVolume);
		SingleObject<AudioManager>.instance.SetPause(CriAudioManager.AudioCategory.BGM, true);
	}
	public void GameExit()
	{
		// Ignored outside Touch, so an exit request during the intro is dropped.
		if(phase != ClearPhase.Touch)
		{
			return;
		}
		// Plays from "Action" to the end; ClearUpdate's End case destroys the effect once playback
		// stops.
		clearEffect.PlayEffect(EffectLabels[1], string.Empty);
		phase = ClearPhase.End;
	}

	public void Destroy()
	{
		if(clearEffect)
		{
			GameObject.Destroy(clearEffect.cacheObject);
		}
	}

	#endregion	ゲームクリア後の演出

	#region --- ローカル変数 -------------------------------------------------

	private InputManager input;
	private ClearPhase phase = ClearPhase.Battle;
	private SpriteEffectController clearEffect;

	private CreateEffect clearEffectCall;

	/// <summary>
	/// Index 0 is "Start" and index 1 is "Action"; the phases use these labels as segment bounds.
	/// </summary>
	private readonly string[] EffectLabels = new string[]
	{
		"Start",
		"Action",
	};

	#endregion	ローカル変数

	#region --- 外部との通信 -------------------------------------------------
	
	private Action inputCall;
	private Action loopStartCall;
	private Action exitCall;
	#endregion	外部との通信

}
