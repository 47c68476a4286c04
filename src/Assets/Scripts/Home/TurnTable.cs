/*
 * Lays cards out on a horizontal circle, driven by one angle in degrees. Every frame Update reads
 * InputManager: a drag adds to the angle, and a long hold calls the hold callback with the front
 * card. When no drag is active, Snap eases the angle to the nearest card slot and reports a card
 * once it has settled. Arrange then sets each card's x position, scale and depth from the angle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ホームのカードを円く並べて回す台. 横にドラッグすると回り、離すと一番手前のカードで止まって選択になる.
/// 手前のカードを長押しすると長押しのコールバックを呼ぶ. カードの番号は AddTrans した順.
/// </summary>
public class TurnTable : MonoBehaviour
{
	/// <summary>円の半径 (横).</summary>
	public float radius = 200f;
	/// <summary>奥のカードの縮み具合 (手前 1 〜 奥 1 - depthScale).</summary>
	public float depthScale = 0.4f;
	/// <summary>ドラッグ 1 ピクセルで回る角度 (度).</summary>
	public float dragAngle = 0.3f;
	/// <summary>止まる位置へ寄る速さ (1秒あたり).</summary>
	public float snapSpeed = 8f;
	/// <summary>長押しとみなす秒数.</summary>
	public float longPressTime = 0.5f;
	/// <summary>一番奥のカードの深度 (手前ほど大きくなる).</summary>
	public int baseDepth = 10;

	private List<UIWidget[]> items = new List<UIWidget[]>();
	private float angle = 0f;
	private int selectIndex = -1;
	private bool isDrag = false;
	private bool isHoldCalled = false;
	private Action<int> holdCallback;
	private Action<int> selectCallback;

	/// <summary>一番手前のカードの番号.</summary>
	public int frontIndex {
		get {
			int count = items.Count;
			if (count < 1) {
				return -1;
			}
			float step = 360f / count;
			// Card i sits at angle + i*step, so the front card is the one whose offset cancels
			// angle; e.g. with 4 cards (step 90) and angle -100, round(1.11) = 1. Adding count
			// before the final modulo turns negative remainders positive.
			int index = Mathf.RoundToInt(-angle / step) % count;
			return (index + count) % count;
		}
	}

	/// <summary>回転を最初に戻します.</summary>
	public void ResetTurnTable()
	{
		angle = 0f;
		selectIndex = -1;
		isDrag = false;
		isHoldCalled = false;
	}

	/// <summary>子 (並べたカード) を全て捨てます.</summary>
	public void DestroyChild()
	{
		items.Clear();
		transform.DestroyChildren();
	}

	/// <summary>並べているカードの数.</summary>
	public int GetChildCount()
	{
		return items.Count;
	}

	/// <summary>カードを1枚足します (そのカードのウィジェット).</summary>
	public void AddTrans(UIWidget[] _widgets)
	{
		items.Add(_widgets);
		Arrange();
	}

	public void SetHoldCallback(Action<int> _callback)
	{
		holdCallback = _callback;
	}

	public void SetSelectCallback(Action<int> _callback)
	{
		selectCallback = _callback;
	}

	private void Update()
	{
		if (items.Count < 1) {
			return;
		}
		InputManager input = InputManager.getInstance;
		if (input != null) {
			switch (input.Action) {
				case InputManager.TouchAction.Touch:
					isHoldCalled = false;
					break;
				case InputManager.TouchAction.Hold:
					// isHoldCalled allows one hold callback per touch; the next Touch resets it.
					if (!isHoldCalled && input.HoldTime >= longPressTime) {
						isHoldCalled = true;
						if (holdCallback != null) {
							holdCallback(frontIndex);
						}
					}
					break;
				case InputManager.TouchAction.Move:
					isDrag = true;
					angle += input.Move.x * dragAngle;
					break;
				case InputManager.TouchAction.End:
					isDrag = false;
					break;
			}
		}
		if (!isDrag) {
			Snap();
		}
		Arrange();
	}

	// 一番近いカードの位置へ寄せて、止まったら選択を知らせる.
	private void Snap()
	{
		float step = 360f / items.Count;
		float target = -frontIndex * step;
		float diff = Mathf.DeltaAngle(angle, target);
		float move = diff * Mathf.Clamp01(snapSpeed * Time.deltaTime);
		// Within half a degree the angle jumps onto the target, so the exact angle == target test
		// below can pass.
		angle = (Mathf.Abs(diff) < 0.5f) ? target : angle + move;
		// selectIndex keeps the last settled card, so the callback fires only when a different
		// card settles; ResetTurnTable sets it back to -1 so the next settle is reported.
		if (angle == target && selectIndex != frontIndex) {
			selectIndex = frontIndex;
			if (selectCallback != null) {
				selectCallback(selectIndex);
			}
		}
	}

	// カードを円の上に置く. 手前ほど大きく、上に重なる.
	private void Arrange()
	{
		int count = items.Count;
		if (count < 1) {
			return;
		}
		float step = 360f / count;
		for (int i = 0; i < count; i++) {
			float rad = (angle + i * step) * Mathf.Deg2Rad;
			// front is 1 for a card at angle 0 and 0 at the back; with depthScale 0.4 the back
			// card gets scale 0.6.
			float front = (Mathf.Cos(rad) + 1f) * 0.5f;
			float scale = 1f - depthScale * (1f - front);
			foreach (UIWidget widget in items[i]) {
				if (widget == null) {
					continue;
				}
				Transform trans = widget.transform;
				trans.localPosition = new Vector3(Mathf.Sin(rad) * radius, 0f, 0f);
				trans.localScale = new Vector3(scale, scale, 1f);
				// Depth rises with front, so nearer cards draw over farther ones.
				widget.depth = baseDepth + Mathf.RoundToInt(front * count);
			}
		}
	}
}
