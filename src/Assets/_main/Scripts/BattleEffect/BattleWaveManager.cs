/*
 * Deploys queued units at battle start one at a time, playing each unit's mount effect before
 * handing it to GameManager. Own units enter through MyDeckEmit and enemies through EmDeckEmit.
 * WaveUpdate, called each frame, dequeues the next unit when none is in progress and waits for its
 * effect to stop. It then plays a second "Start" phase before pushing the unit; units without an
 * effect enter at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戦闘開始時に出撃までの演出を管理
/// </summary>
public class BattleWaveManager : RoutineManagerBase
{
	public delegate SpriteEffectController MountUnit(CharacterUnit unit);
	
	public enum MountType{Emit,Mount,}
	
	public class WaveEmit{
		public CharacterUnit	unit;
		public bool				wave;

        public WaveEmit(CharacterUnit unit, bool wave) {
            this.unit = unit;
            this.wave = wave;
        }
    }
	Queue<WaveEmit>	waveUnit  = new Queue<WaveEmit>();
	MountUnit       mountWave, mountUnit;
	WaveEmit		current;
	/// <summary>
	/// Incremented when WaveUpdate finishes the current unit with the queue empty, so it counts
	/// drained waves.
	/// </summary>
	int				count;
	SpriteEffectController emit;
	MountType mount;

	public int waveCount { get { return count; } }

	public void Initialize ()
	{

	}

	public void SetMountWaveUnitCall(MountUnit callback) { mountWave = callback; }
	public void SetMountUnitCall(MountUnit callback) { mountUnit = callback; }

	public bool IsWave(){return 0!=waveUnit.Count || current!=null;}

	public void MyDeckEmit(CharacterUnit unit) {
        Enqueue(unit, false);
    }

    public void EmDeckEmit(CharacterUnit unit) {
		Enqueue(unit, true);
    }

    private void Enqueue(CharacterUnit unit, bool wave) {
        waveUnit.Enqueue(new WaveEmit(unit,wave));
    }

	public void WaveUpdate(){
		if(!IsWave())return;
		if(current==null){
            if (emit) {
				UnityEngine.Object.Destroy (emit.gameObject);
			}
			emit=null;
            EnterUnit();
        }
		// Each phase advances only after the previous animation stops: Emit plays "Start" and
		// mounts the unit, then Mount destroys the effect and pushes the unit.
		if(emit){
			if(!emit.isPlay()){
				switch(mount){
					case MountType.Emit:{
						emit.PlayEffect("Start", string.Empty);
						current.unit.MountController();
						mount=MountType.Mount;
					}break;
					case MountType.Mount:{
						GameObject.Destroy(emit.gameObject);
                        GameManager.instance.AddPushUnit(current.unit);
						current=null;
					}break;
				}
			}
		}
        else if(current!=null){
			// Without an effect, boss parts are mounted and pushed at once while other units move
			// in.
			if(current.unit.isBossParts){
				current.unit.MountController();
				GameManager.instance.AddPushUnit(current.unit);
			}
			else{
				GameManager.instance.MoveInUnit(current.unit);
			}
			current=null;
		}
        // Only the call that finishes the last unit reaches this with an empty queue, because
        // later calls return at the top.
        if(!IsWave()){
			count++;
		}
	}

	void EnterUnit(){
		current=waveUnit.Dequeue();
		if(current.wave)emit=mountWave(current.unit);
		else emit=mountUnit(current.unit);
		if(emit){
			emit.PlayEffect(string.Empty,"Start");
			SingleObject<AudioManager>.instance.SEPlay("SE_58_escape_2",SingleObject<ExternalData>.instance.getSEVolume);
		}
		mount=MountType.Emit;
	}
	
	//	現在出撃中でないターゲット中の敵機を数える
	public int GetTargetEmUnitCount(){
		// Counts only units still waiting in the queue, not the one being deployed.
		int num=0;
		foreach(var item in waveUnit.ToArray()){
			if(item.unit is CharacterEnemy && item.unit.isTarget)num++;
		}
		return num;
	}

	public void Destroy(){
		
	}
}
