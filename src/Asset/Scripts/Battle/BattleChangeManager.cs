/*
 * Animates the swap of a buddy pair's front and back character units. SetChangeBuddy either swaps
 * the pair at once and starts an eased move, or, when a swap is not allowed, only eases the
 * current units toward the buddy's icon slots. Update is then called each frame: it advances the
 * shared timer, moves both units, and at the end either hands the new front unit to the end
 * callback or waits for the swap effect before mounting its controller. Drag helpers offset a unit
 * toward its partner while no swap is running.
 */
using System;
using UnityEngine;

using GameBattle;

public class BattleChangeManager : RoutineManagerBase
{
	#region --- FROM TO 用 -------------------------------------------------

	/// <summary>
	/// Stores a start point and an offset, so Set(a, b) followed by Lerp(0) gives a and Lerp(1)
	/// gives b; lenY is the absolute vertical distance.
	/// </summary>
	public class frontToVector
	{
		private Vector3 _from;
		private Vector3 _len;

		public float lenY { get{ return Mathf.Abs(_len.y); } }

		public Vector3 from	{ get{ return _from; } }
		public Vector3 to	{ get{ return _from + _len; } }

		public frontToVector(){}
		public void Set(Vector3 fromV, Vector3 toV)
		{
			_from = fromV;
			_len = toV - fromV;
		}
		/// <summary>
		/// t is not clamped, so values outside 0..1 extrapolate past either end.
		/// </summary>
		public Vector3 Lerp(float t)
		{
			return _from + (_len * t);
		}
	}

	#endregion	FROM TO 用

	#region --- 共通 -----------------------------------------------------

	public void Initialize()
	{

	}
	public void SetInEffectCreateCall(Func<SpriteEffectController> callback)
	{
		inEffectCall = callback;
	}
	public void SetEndMountCall(Action<CharacterUnit> callback)
	{
		endMountCall = callback;
	}

	/// <summary>
	/// Emit waits for the effect's first label to finish; Mount means the controller is already
	/// mounted.
	/// </summary>
	public enum MountType
	{
		Emit,
		Mount,
	}

	#endregion	共通

	#region --- 入れ替え -------------------------------------------------

	private SpriteEffectController	inEffect;
	private MountType				mountType;

	private GameManager.BuddyUnit	changeBuddy;
	private CharacterUnit			frontUnit;
	private CharacterUnit			backUnit;
	/// <summary>
	/// True from the moment SetChangeBuddy stores a buddy until Update's no-effect path or Destroy
	/// clears it.
	/// </summary>
	public bool isChange()
	{
		return (changeBuddy != null);
	}

	/// <summary>
	/// Returns true only for an immediate swap; the deferred branch returns false but still sets
	/// changeBuddy, so Update must run either way.
	/// </summary>
	public bool SetChangeBuddy(GameManager.BuddyUnit buddy)
	{
		const bool dataChange = true;

		if(changeBuddy != null || buddy == null)
		{
			return false;
		}
		else if(isChange() || !buddy.isBack || buddy.front.buff.isChangeBind())
		{
			// 途中なら後で入れ替えます
			// 途中ではない入れ替え不可能なら演出なしで後で入れ替えます
			changeTime = 1;
			// Timer runs from 1 to 0 at changeTimeInv per second, so this deferred move lasts 0.1
			// s.
			changeTimeInv = 10;
			frontUnit = buddy.front;
			backUnit = buddy.back;

			// Units ease from their current transforms toward the buddy's icon slots without
			// changing roles.
			frontIconP.Set(frontUnit.cacheTrans.localPosition,	buddy.frontIconP);
			frontIconS.Set(frontUnit.cacheTrans.localScale,		buddy.frontIconS);
			backIconP.Set(backUnit.cacheTrans.localPosition,	buddy.backIconP);
			backIconS.Set(backUnit.cacheTrans.localScale,		buddy.backIconS);
			changeBuddy = buddy;

			return false;
		}
		else
		{
			// 今すぐ入れ替えます

			frontUnit = buddy.back;
			backUnit  = buddy.front;

			frontIconP.Set(frontUnit.cacheTrans.localPosition,	buddy.frontIconP);
			frontIconS.Set(frontUnit.cacheTrans.localScale,		buddy.frontIconS);
			backIconP.Set(backUnit.cacheTrans.localPosition,	buddy.backIconP);
			backIconS.Set(backUnit.cacheTrans.localScale,		buddy.backIconS);

			// 今すぐ場所を代える
			buddy.change ^= dataChange; //tumカウントなのでflagと逆です。

			// 後でUnMountControllerするとBackが消えるので先に入れ替え
			buddy.back.mapPosition = buddy.front.mapPosition;
			// Moves the outgoing unit 2000 units along x, clear of the incoming one.
			buddy.front.mapPosition = (2000*Vector3.right);

			// 基底との向きの対応
			buddy.back.dir = buddy.front.dir;

			buddy.front.UnMountController();
			buddy.back.UnMountController();

			frontUnit.line_marker.enable = true;
			backUnit.line_marker.enable = false;
			buddy.frame.AttrChange();

			// 入れ替えUIを動かす
			// 入れ替えUI終了後にカードを動かし始める
			if(buddy.isFront)
			{
				inEffect = inEffectCall();
				inEffect.PlayEffect(string.Empty, "Start");
				changeTime = 1;
				// Duration follows the effect's label time, floored at 0.1 s: a 0.5 s label gives
				// rate 2, a 0.05 s label gives rate 10.
				changeTimeInv = 1f / Mathf.Max(0.1f, inEffect.GetCurrentLabelTime());
				mountType = MountType.Emit;
				// The effect is flipped horizontally for reversed units.
				inEffect.cacheTrans.localPosition = frontUnit.mapPosition.FlipY();
				inEffect.cacheTrans.localScale = new Vector3(frontUnit.isReverse? -1:1, 1, 1);
			}

			// 入れ替えの構造も完成させておく
			changeBuddy = buddy;
			frontUnit.PlateEffectDestroy();
			backUnit.PlateEffectDestroy();
			// The pair is written back last, after the transform targets were taken from the new
			// roles.
			buddy.front = frontUnit;
			buddy.back = backUnit;

			return true;
		}
	}

	/// <summary>
	/// Swaps at once with no animation, effect or timer, and leaves changeBuddy untouched; does
	/// nothing when the buddy has no back unit.
	/// </summary>
	public void NoUpdateChangeBuddy(GameManager.BuddyUnit buddy)
	{
		const bool dataChange = true;

		if(!buddy.isBack) return;

		CharacterUnit frontUnit = buddy.front;
		CharacterUnit backUnit  = buddy.back;

		// 今すぐ場所を代える
		buddy.back.mapPosition = buddy.front.mapPosition;
		buddy.front.mapPosition = (2000*Vector3.right);
		buddy.back.dir = buddy.front.dir;

		frontUnit.line_marker.enable = false;
		backUnit.line_marker.enable = true;
		buddy.change ^= dataChange; //tumカウントなのでflagと逆です。

		// The two transforms trade position and scale directly.
		Vector3 preFrontPos = frontUnit.cacheTrans.localPosition;
		Vector3 preFrontScale = frontUnit.cacheTrans.localScale;
		frontUnit.cacheTrans.localPosition	= backUnit.cacheTrans.localPosition;
		frontUnit.cacheTrans.localScale		= backUnit.cacheTrans.localScale;
		backUnit.cacheTrans.localPosition	= preFrontPos;
		backUnit.cacheTrans.localScale		= preFrontScale;

		// 入れ替えの構造も完成させておく
		buddy.front = backUnit;
		buddy.back = frontUnit;
	}

	/// <summary>
	/// Needs a prior SetChangeBuddy; frontUnit, backUnit and changeBuddy are read without null
	/// checks.
	/// </summary>
	public void Update()
	{
		// 1s - t -> 1-t : 0s - (1s - t) -> t - 1 : 下がる
		changeTime = Mathf.Max(changeTime - Time.deltaTime * changeTimeInv, 0);
		float t = (1 - changeTime);
		t = GameUtility.EaseOutQuart(t);
		frontUnit.cacheTrans.localPosition	= frontIconP.Lerp(t);
		frontUnit.cacheTrans.localScale		= frontIconS.Lerp(t);

		backUnit.cacheTrans.localPosition	= backIconP.Lerp(t);
		backUnit.cacheTrans.localScale		= backIconS.Lerp(t);
		changeBuddy.frame.AttrUpdate(t);

		if(changeTime == 0)
		{
			changeBuddy.frame.AttrEnd();

			// Only while no effect was stored does the swap finish here, clearing changeBuddy and
			// reporting the new front unit.
			if(inEffect == null)
			{ // 無演出や演出を使わないならどちらも0(advance1ならMountしない)
				changeBuddy = null;
				endMountCall(frontUnit);
				backUnit.BattleUpdate();
				return;
			}

			// 動かし終わったらカードを動かしはじめる
			switch(mountType)
			{
			case MountType.Emit:
				// The controller is mounted only after the first effect label stops, then the
				// effect plays on from "Start" and destroys itself when done.
				if(!inEffect.isPlay())
				{
					inEffect.PlayEffect("Start", string.Empty);
					mountType = MountType.Mount;
					frontUnit.MountController();
					inEffect.SetPlayEndDestroy(true);
				}
				break;
			case MountType.Mount:
				break;
			}
		}

		backUnit.BattleUpdate();
	}
	/// <summary>
	/// SetDrag and ResetDrag switch a unit's drag state on or off, and are ignored while a swap
	/// runs.
	/// </summary>
	public void SetDrag(GameManager.BuddyUnit buddy, bool isFront)
	{
		if(isChange()) // 連続で入れ替わらないように
		{
			return;
		}
		if(buddy == null)
		{
			return;
		}
		if(isFront)
		{
			buddy.front.DragBuddy(true, true);
		}
		else
		{
			buddy.back.DragBuddy(false, true);
		}
	}
	public void ResetDrag(GameManager.BuddyUnit buddy, bool isFront)
	{
		if(isChange()) // 連続で入れ替わらないように
		{
			return;
		}
		if(buddy == null)
		{
			return;
		}
		if(isFront)
		{
			buddy.front.DragBuddy(true, false);
		}
		else
		{
			buddy.back.DragBuddy(false, false);
		}
	}

	// 同じ方向に引っ張れる制限
	public void Drag(GameManager.BuddyUnit buddy, bool isFront, float t)
	{
		if(isChange()) // 連続で入れ替わらないように
		{
			return;
		}
		if(buddy == null)
		{
			return;
		}

		if(isFront)
		{
			// The offset is fraction t of the 2D gap to the partner, so t = 0.5 moves halfway; z
			// is dropped.
			Vector2 diff = (buddy.back.cacheTrans.localPosition - buddy.front.cacheTrans.localPosition);
			Vector2 ar = diff * t;
			buddy.front.DragBuddy(true, true, ar);
		}
		else
		{
			Vector2 diff = (buddy.front.cacheTrans.localPosition - buddy.back.cacheTrans.localPosition);
			Vector2 ar = diff * t;
			buddy.back.DragBuddy(false, true, ar);
		}

		buddy.back.BattleUpdate();
	}

	/// <summary>
	/// Clearing changeBuddy makes isChange false, and the callbacks are released.
	/// </summary>
	public void Destroy()
	{
		changeBuddy = null;
		inEffectCall = null;
		endMountCall = null;
	}

	#endregion 入れ替え

	#region --- ローカル変数 -------------------------------------------------

	/// <summary>
	/// Timer value and rate per second; the duration in seconds is 1 / changeTimeInv.
	/// </summary>
	private float changeTime	= 1;
	private float changeTimeInv	= 1;

	private frontToVector frontIconP = new frontToVector();
	private frontToVector frontIconS = new frontToVector();
	private frontToVector backIconP = new frontToVector();
	private frontToVector backIconS = new frontToVector();

	#endregion	ローカル変数

	#region --- 外部との通信 -------------------------------------------------
	
	/// <summary>
	/// Both must be set before a swap: inEffectCall is used when the buddy is front, and
	/// endMountCall is used when a swap ends without an effect.
	/// </summary>
	private Func<SpriteEffectController>	inEffectCall;
	private Action<CharacterUnit>			endMountCall;

	#endregion	外部との通信
}
