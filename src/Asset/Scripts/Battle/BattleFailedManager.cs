/*
 * Plays the defeat or give-up effect and reports back when it ends. GameFailed and GameGiveUp are
 * accepted only in the Battle phase. Each creates the effect through the factory, plays it with
 * the fail sound and pauses the BGM. FailedUpdate waits for playback to stop, calls the matching
 * callback once and parks in End. Continue returns to Battle and destroys the effect so another
 * failure can start.
 */
using System;
using UnityEngine;
using GameBattle;

public class BattleFailedManager : RoutineManagerBase
{
	public delegate SpriteEffectController CreateEffect();

	public delegate void FailedPushCallBack();

	public enum FailedPhase
	{
		Battle,
		Failed,
		GiveUp,
		End
	}

	public void SetFailedEffectCallBack(CreateEffect callback)
	{
		FailedEffectCall = callback;
	}
	public void SetFailedCallBack(Action callback)
	{
		failedCall = callback;
	}
	public void SetGiveUpCallBack(Action callback)
	{
		giveupCall = callback;
	}

	public void Initialize()
	{
		phase = FailedPhase.Battle;
	}

	public void FailedUpdate()
	{
		switch(phase)
		{
		case FailedPhase.Battle:
			break;

		case FailedPhase.Failed:
			if(FailedEffect.isPlay())
			{
				break;
			}
			// Phase moves to End right after, so the callback fires only once per failure.
			failedCall();
			phase = FailedPhase.End;
			break;

		case FailedPhase.GiveUp:
			if(FailedEffect.isPlay())
			{
				break;
			}
			giveupCall();
			phase = FailedPhase.End;
			break;

		case FailedPhase.End:
			// 外部呼び出しのための作業
			break;
		}
	}

	public bool IsFailed()
	{
		return phase != FailedPhase.Battle;
	}
	public void GameFailed()
	{
		if(phase != FailedPhase.Battle)
		{
			return;
		}
		// A missing effect leaves phase at Battle, so the call can be retried.
		FailedEffect = FailedEffectCall();
		if(!FailedEffect)
		{
			return;
		}
		phase = FailedPhase.Failed;
		FailedEffect.SetActive(true);
		FailedEffect.PlayEffect();

		SingleObject<AudioManager>.instance.SEMissionFail(SingleObject<ExternalData>.instance.getSEVolume);
		SingleObject<AudioManager>.instance.SetPause(CriAudioManager.AudioCategory.BGM, true);
	}
	public void GameGiveUp()
	{
		if(phase != FailedPhase.Battle)
		{
			return;
		}
		FailedEffect = FailedEffectCall();
		if(!FailedEffect)
		{
			return;
		}
		phase = FailedPhase.GiveUp;
		FailedEffect.SetActive(true);
		FailedEffect.PlayEffect();

		SingleObject<AudioManager>.instance.SEMissionFail(SingleObject<ExternalData>.instance.getSEVolume);
		SingleObject<AudioManager>.instance.SetPause(CriAudioManager.AudioCategory.BGM, true);
	}

	public void Continue()
	{
		// Resets from any phase, so IsFailed turns false and GameFailed or GameGiveUp are accepted
		// again.
		phase = FailedPhase.Battle;
		if(FailedEffect)
		{
			GameObject.Destroy(FailedEffect.cacheObject);
		}
	}
	public void Destroy()
	{
		if(FailedEffect)
		{
			GameObject.Destroy(FailedEffect.cacheObject);
		}
	}

	#region --- ローカル変数 -------------------------------------------------

	private FailedPhase phase = FailedPhase.Battle;
	private SpriteEffectController FailedEffect;

	private CreateEffect FailedEffectCall;
	#endregion	ローカル変数

	#region --- 外部との通信 -------------------------------------------------
	
	private Action failedCall;
	private Action giveupCall;

	#endregion	外部との通信
}
