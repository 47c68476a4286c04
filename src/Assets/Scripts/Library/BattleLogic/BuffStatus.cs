/*
 * Tracks one battle unit's buffs and debuffs as counters that Add methods raise, Exec methods
 * consume, Reset methods clear and TurnUpdate counts down. Attack-up, protect, barrier,
 * attack-down and slip each pair a strength with a turn count in TurnValue, while the binds and
 * transform are plain turn counters. Every Add method clamps through AddLimit to static limits
 * that DefaultSetting loads from PlayerParamInfo, so DefaultSetting must run before effects are
 * added or rates are read. Add methods also raise a per-effect update flag, which makes the next
 * TurnUpdate skip counting that effect down; CleanUp then lowers the flags. InterruptedBuff copies
 * the counters out and back in.
 */
using UnityEngine;
using System.Collections.Generic;	// List
using System.Runtime.InteropServices;

namespace BattleCompute
{
	[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Unicode )]
	public struct TurnValue
	{
		/// <summary>
		/// Strength of the effect: a rank index for attack-up, attack-down and slip, a charge count
		/// for protect, and an entry of gBarrierRanks for barrier.
		/// </summary>
		public int value;
		public int turn;

		/// <summary>
		/// Keeps the pair consistent from the turn side: when the last turn runs out, the strength
		/// is dropped too, so a value of 0 with turns left or the reverse cannot come from this
		/// path.
		/// </summary>
		public void TurnDecrement() {
			turn = Mathf.Max(0,turn-1);
			if( turn == 0 )
				value = 0;
		}
		
		/// <summary>
		/// Mirror of TurnDecrement: once the strength is used up, the turns are cleared so the
		/// effect stops reporting as active.
		/// </summary>
		public void SubValue( int v ) {
			value = Mathf.Max(0, value - v );
			if( value == 0 )
				turn = 0;
		}
		
		public void Reset() {
			value = 0;
			turn = 0;
		}
	}

	//Server から渡す。
	public class BuffStatus {
		private TurnValue atkUp = new TurnValue();
		private TurnValue protect = new TurnValue();
		private TurnValue barrier = new TurnValue();
		private TurnValue atkDown = new TurnValue();
		private TurnValue slip = new TurnValue();
		
		private int healBind = 0;
		private int bind = 0;
		private int skillBind = 0;
		private int changeBind = 0;
		private int chakraBind = 0;

		private int transform = 0;

		/// <summary>
		/// Each flag is set by the matching Add method when the effect changed, and makes
		/// TurnUpdate skip the countdown for that effect once.
		/// </summary>
		private bool updateAtkUp = false;
		private bool updateProtect = false;
		private bool updateBarrier = false;
		private bool updateAtkDown = false;
		private bool updateSlip = false;
		private bool updateHealBind = false;
		private bool updateBind = false;
		private bool updateSkillBind = false;
		private bool updateChangeBind = false;
		private bool updateChakraBind = false;
		private bool updateTransform=false;

		private bool isTransformExit=false;

		private int sharedId = -1;

		/// <summary>
		/// Rank tables filled by DefaultSetting; they stay null until then, so the rate getters
		/// would fail before it runs.
		/// </summary>
		private static float[] gAtkUpRanks = null;
		private static int[] gBarrierRanks = null;
		private static float[] gAtkDownRanks = null;
		private static float[] gSlipRanks = null;

		private static int gAtkUpLength = 0;
		/// <summary>
		/// Protect has no table; its limit is the ProtectMaxRank count itself.
		/// </summary>
		private static int gProtectLength = 0;
		private static int gBarrierLength = 0;
		private static int gAtkDownLength = 0;
		private static int gSlipLength = 0;

		/// <summary>
		/// Upper bound for every turn counter; 99 holds until DefaultSetting replaces it.
		/// </summary>
		private static int gMaxBuffTurn = 99;

		public static void DefaultSetting() {
			PlayerParamInfo	info = SingleObject<ExternalData>.instance.playerParamInfo;

			gMaxBuffTurn		= info.maxBuffTurn;
			gAtkUpRanks			= info.AtkUpRanks;
			gBarrierRanks		= info.BarrierRanks;
			gAtkDownRanks		= info.AtkDownRanks;
			gSlipRanks			= info.SlipRanks;

			gAtkUpLength		= gAtkUpRanks.Length;
			gProtectLength		= info.ProtectMaxRank;
			gBarrierLength		= gBarrierRanks.Length;
			gAtkDownLength		= gAtkDownRanks.Length;
			gSlipLength			= gSlipRanks.Length;
		}

		public BuffStatus () {

		}

		//バフ・デバフの総数を取得する
		public int buffCount {
			// Counts active effects by their turn counters, not their strengths; transform is not
			// included.
			get {
				int count = 0;
				count += atkUp.turn  != 0 ? 1 : 0;
				count += protect.turn!= 0 ? 1 : 0;
				count += barrier.turn != 0 ? 1 : 0;
				count += atkDown.turn!= 0 ? 1 : 0;
				count += slip.turn   != 0 ? 1 : 0;
				count += healBind    !=  0 ? 1 : 0;
				count += bind        !=  0 ? 1 : 0;
				count += skillBind   !=  0 ? 1 : 0;
				count += changeBind  !=  0 ? 1 : 0;
				count += chakraBind  !=  0 ? 1 : 0;
				return count;
			}
		}

		//戦闘終了後時のバフターン更新 (ロジックからは呼ばないでください
		public void TurnUpdate() {
			// An effect applied or raised since the last update keeps its full turn count through
			// this one, so a 3-turn effect still shows 3 here.
			if( !updateAtkUp ) atkUp.TurnDecrement();
			if( !updateProtect ) protect.TurnDecrement();
			if( !updateBarrier ) barrier.TurnDecrement();
			if( !updateAtkDown ) atkDown.TurnDecrement();
			if( !updateSlip ) slip.TurnDecrement();
			if( !updateHealBind ) healBind = Mathf.Max( 0, healBind - 1 );
			if( !updateBind ) bind = Mathf.Max( 0, bind - 1 );
			if( !updateSkillBind ) skillBind = Mathf.Max( 0, skillBind - 1 );
			if( !updateChangeBind ) changeBind = Mathf.Max( 0, changeBind - 1 );
			if( !updateChakraBind ) chakraBind = Mathf.Max( 0, chakraBind - 1 );

			// The shared id only lives as long as the bind, so it is reset to -1 when bind runs
			// out.
			if( bind == 0 )
				sharedId = -1;

			if( !updateTransform ){
				// Marks the update in which transform goes from 1 to 0; refreshing transform this
				// turn keeps the exit flag false.
				isTransformExit = transform == 1;
				transform = Mathf.Max( 0, transform - 1 );
			}
			else{
				isTransformExit=false;
			}
			// Flags must be lowered after the countdown, otherwise the next update would skip the
			// same effects again.
			CleanUp();
		}
		
		//Buff 情報クリンアップ
		public void CleanUp() {
			updateAtkUp = false;
			updateProtect = false;
			updateBarrier = false;
			updateAtkDown = false;
			updateSlip = false;
			updateHealBind = false;
			updateBind = false;
			updateSkillBind = false;
			updateChangeBind = false;
			updateChakraBind = false;
			updateTransform=false;
		}

		//Status 値
		private static bool AddLimit( int add, ref int destination, int limit )
		{
			// Adds a signed amount and clamps the result to 0..limit, reporting whether it
			// changed. With destination 3, add 2 and limit 4 the result is 4 and true; adding 1
			// more leaves 4 and returns false.
			int	prev = destination;
			destination = Mathf.Clamp( add + destination, 0, limit );
			return prev != destination;
		}
		
		//ここからBuff　付与---------------------------------------------------
		public bool AddAtkUp( int value, int turn ) {
			// The non-short-circuit | makes both the value and the turn get added even when the
			// first call already reports a change.
			return updateAtkUp = AddLimit( value, ref atkUp.value, gAtkUpLength ) | AddLimit( turn, ref atkUp.turn, gMaxBuffTurn );
		}
		
		public bool AddProtect( int value, int turn ) {
			return updateProtect = AddLimit( value, ref protect.value, gProtectLength ) | AddLimit( turn, ref protect.turn, gMaxBuffTurn );
		}

		/// <summary>
		/// Barrier stores the table entry itself, so the current entry is first turned back into a
		/// 1-based rank, the rank is raised, then the entry for the new rank is stored.
		/// </summary>
		public bool AddBarrier( int value, int turn ) {

			int index = 0;

			if( 0 < barrier.value ) {	//現在位置検索

				index = gBarrierLength - 1;
				
				// Scans down for the highest entry not above the current value; the loop never
				// tests index 0, so any positive value lands on at least rank 1. With ranks
				// {100,200,300} and value 200 the scan stops at index 1, giving rank 2.
				for( ; 0 < index; --index ) {

					if( gBarrierRanks[index] <= barrier.value )
						break;
				}

				index += 1;
			}

			bool	isUpdate;

			// Continuing that example, adding 1 gives rank 3, clamped to gBarrierLength.
			isUpdate = updateBarrier = AddLimit(  value, ref index, gBarrierLength ) | AddLimit( turn, ref barrier.turn, gMaxBuffTurn );

			// Rank 3 stores gBarrierRanks[2], 300. If the rank stays 0 the value is left as it
			// was.
			if( 0 < index ) {

				// A barrier worn down by ExecBarrier (say to 150 at rank 2) is restored to the
				// full entry, 200, which counts as a change for the return value; updateBarrier is
				// assigned before this check.
				isUpdate |= gBarrierRanks[ --index ] != barrier.value;

				barrier.value = gBarrierRanks[index];
			}
			
			return isUpdate;
		}
		//ここからDeBuff付与----------------------------------------------
		public bool AddAtkDown( int value, int turn ) {
			return updateAtkDown = AddLimit( value, ref atkDown.value, gAtkDownLength ) | AddLimit( turn, ref atkDown.turn, gMaxBuffTurn );
		}

		public bool AddSlip( int value, int turn ) {
			return updateSlip = AddLimit( value, ref slip.value, gSlipLength ) | AddLimit( turn, ref slip.turn, gMaxBuffTurn );
		}

		public bool AddHealBind( int turn ) {
			return updateHealBind = AddLimit( turn, ref healBind, gMaxBuffTurn );
		}

		public bool AddBind( int turn ) {
			return updateBind = AddLimit( turn, ref bind, gMaxBuffTurn );
		}

		public bool AddSkillBind( int turn ) {
			return updateSkillBind = AddLimit( turn, ref skillBind, gMaxBuffTurn );
		}

		public bool AddChangeBind( int turn ) {
			return updateChangeBind = AddLimit( turn, ref changeBind, gMaxBuffTurn );
		}

		public bool AddChakraBind( int turn ) {
			return updateChakraBind = AddLimit( turn, ref chakraBind, gMaxBuffTurn );
		}

		/// <summary>
		/// A negative id also clears the bind counter.
		/// </summary>
		public void SetSharedId( int id ) {
			sharedId = id;
			if( id < 0 ) bind = 0;
		}

		public bool AddTransform( int turn ) {
			return updateTransform = AddLimit( turn, ref transform, gMaxBuffTurn );
		}

		//ここから実行関数
		public void ExecProtect() {
			// Each call uses one protect charge; using the last one ends the effect.
			protect.SubValue(1);
		}

		/// <summary>
		/// Subtracts absorbed amount v from the barrier, ending it when it reaches 0.
		/// </summary>
		public void ExecBarrier( int v ) {
			barrier.SubValue(v);
		}
		
		//ここから解除
		public void AtkUpReset() {
			atkUp.Reset();
		}
		
		public void ProtectReset() {
			protect.Reset();
		}
		
		public void BarrierReset() {
			barrier.Reset();
		}
		
		public void AtkDownReset() {
			atkDown.Reset();
		}
		
		public void SlipReset() {
			slip.Reset();
		}
		
		public void HealBindReset() {
			healBind = 0;
		}
		
		public void BindReset() {
			bind = 0;
		}

		public void SkillBindReset() {
			skillBind = 0;
		}

		public void ChangeBindReset() {
			changeBind = 0;
		}

		public void ChakraBindReset() {
			chakraBind = 0;
		}
		
		/// <summary>
		/// Clears only the three buffs; update flags and transform are left as they are.
		/// </summary>
		public void BuffReset() {
			atkUp.Reset();
			protect.Reset();
			barrier.Reset();
		}
		
		/// <summary>
		/// Also resets sharedId, matching what TurnUpdate does when bind runs out; transform is not
		/// touched.
		/// </summary>
		public void DebuffReset() {
			atkDown.Reset();
			slip.Reset();
			healBind = 0;
			bind = 0;
			skillBind = 0;
			changeBind = 0;
			chakraBind = 0;
			sharedId = -1;
		}
		//------------------------------------------------------

		//status 先取得関数
		public bool isAtkUp() { return atkUp.turn != 0; }
		public bool isProtect() { return protect.turn != 0; }
		public bool isBarrier() { return barrier.turn != 0; }
		public bool isAtkDown() { return atkDown.turn != 0; }
		public bool isSlip() { return slip.turn != 0; }
		
		public bool isHealBind() { return healBind != 0; }
		public bool isBind() { return bind != 0; }
		public bool isSkillBind() { return skillBind != 0; }
		public bool isChangeBind() { return changeBind != 0;}
		public bool isChakraBind() { return chakraBind != 0;}
		public bool isTransExit() { return isTransformExit;}
		//サーバからのバフフラグ
		public bool isBuff() { return atkUp.turn != 0 || protect.turn != 0 || barrier.turn != 0; }
		public bool isDebuff() {
			return atkDown.turn != 0 || slip.turn != 0 || healBind != 0 || bind != 0 || skillBind != 0 || changeBind != 0 || chakraBind != 0;
		}
			

		//Serverの状態を参照する場合
		public int GetAtkUpIdx() { return atkUp.value; }
		/// <summary>
		/// Charge count, unlike the rank indexes returned by the other getters here.
		/// </summary>
		public int GetProtect() { return protect.value; }
		/// <summary>
		/// Returns the barrier table entry, not a rank index.
		/// </summary>
		public int GetBarrier() { return barrier.value; }
		public int GetAtkDownIdx() { return atkDown.value; }
		public int GetSlipIdx() { return slip.value; }
		
		public int GetHealBind() { return healBind; }
		public int GetBind() { return bind; }
		public int GetSkillBind() { return skillBind; }
		public int GetChangeBind() { return changeBind; }
		public int GetChakraBind() { return chakraBind;}
		public int GetSharedId() { return sharedId; }

		//参照する指標からパーセンテージを求めるための関数
		public static float gGetAtkUpRate( int index ) { return index <= 0 ? 1.0f : gAtkUpRanks[ Mathf.Min( index, gAtkUpLength ) - 1 ]; }
		/// <summary>
		/// Index 0 or below means no effect and gives a neutral multiplier of 1; an index past the
		/// table uses its last entry, so index 5 with a 3-entry table reads entry 2.
		/// </summary>
		public static float gGetAtkDownRate( int index ) { return index <= 0 ? 1.0f : gAtkDownRanks[ Mathf.Min( index, gAtkDownLength ) - 1 ]; }
		/// <summary>
		/// Slip's neutral value is 0 rather than 1.
		/// </summary>
		public static float gGetSlipRate( int index ) { return index <= 0 ? 0.0f : gSlipRanks[ Mathf.Min( index, gSlipLength ) - 1 ]; }
		
		//Turntimeの表示のために追加
		public int GetAtkUpTurn() { return atkUp.turn; }
		public int GetProtectTurn() { return protect.turn; }
		public int GetBarrierTurn() { return barrier.turn; }
		public int GetAtkDownTurn() { return atkDown.turn; }
		public int GetSlipTurn() { return slip.turn; }

		/// <summary>
		/// Snapshot of every counter plus sharedId; the update flags and the transform-exit flag
		/// are not part of it.
		/// </summary>
		[System.Serializable]
		public class InterruptedBuff{
			//通知されたくない、現在のBuff状態.
			public int atkUp;
			public int atkUpTurn;
			public int protect;
			public int protectTurn;
			public int barrier;
			public int barrierTurn;
			public int atkDown;
			public int atkDownTurn;
			public int slip;
			public int slipTurn;
			public int healBind;
			public int bind;
			public int skillBind;
			public int changeBind;
			public int chakraBind;
			public int transform;
			public int sharedId;
			
			/// <summary>
			/// sharedId is not set here and keeps the int default 0.
			/// </summary>
			public InterruptedBuff() {
				atkUp=atkUpTurn=0;
				protect=protectTurn=0;
				barrier=barrierTurn=0;
				atkDown=atkDownTurn=0;
				slip=slipTurn=0;
				healBind=0;
				bind=0;
				skillBind=0;
				changeBind=0;
				chakraBind=0;
				transform=0;
			}
			
			//BuffStatusからのコピー(セット
			public void Get( BuffStatus status ){
				// Reads BuffStatus's private fields directly, which the nested class is allowed to
				// do.
				atkUp			=	status.atkUp.value;
				atkUpTurn		=	status.atkUp.turn;
				protect			=	status.protect.value;
				protectTurn		=	status.protect.turn;
				barrier			=	status.barrier.value;
				barrierTurn		=	status.barrier.turn;
				atkDown			=	status.atkDown.value;
				atkDownTurn		=	status.atkDown.turn;
				slip			=	status.slip.value;
				slipTurn		=	status.slip.turn;
				healBind		=	status.healBind;
				bind			=	status.bind;
				skillBind		=	status.skillBind;
				changeBind		=	status.changeBind;
				chakraBind		=	status.chakraBind;
				sharedId		=	status.sharedId;
				transform		=	status.transform;
			}
			
			//BuffStatusへのコピー(戻し
			public void Set( BuffStatus status ){
				// Writes the saved counters straight back without clamping or setting update
				// flags, so the next TurnUpdate counts them all down.
				status.atkUp.value	=	atkUp;
				status.atkUp.turn	=	atkUpTurn;
				status.protect.value=	protect;
				status.protect.turn =	protectTurn;
				
				status.barrier.value=	barrier;
				status.barrier.turn	=	barrierTurn;
				
				status.atkDown.value=	atkDown;
				status.atkDown.turn	=	atkDownTurn;
				status.slip.value	=	slip;
				status.slip.turn	=	slipTurn;
				status.healBind		= healBind;
				status.bind			= bind;
				status.skillBind	= skillBind;
				status.changeBind	= changeBind;
				status.chakraBind	=chakraBind;
				status.sharedId		=	sharedId;
				status.transform	=	transform;
			}
		}
	}
}
