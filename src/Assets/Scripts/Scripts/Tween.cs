/*
 * Drives a 0 to 1 phase toward 1 while isOn is set and toward 0 while it is cleared, moving by
 * deltaTime/duration each frame after an optional entry delay. When isAutoColors is on, registered
 * widgets copy their alpha from the phase. The in or out callback fires on the frame the phase
 * reaches its end. SetOnImmediate jumps straight to an end with no delay and no callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ページのパーツにつけるイン/アウトのアニメーション.
/// isOn を立てると phase が 0 から 1 へ、落とすと 1 から 0 へ duration 秒で進む.
/// 登録したウィジェットのアルファは phase に合わせる.
/// </summary>
public class Tween : MonoBehaviour
{
	/// <summary>イン/アウトにかける秒数.</summary>
	public float duration = 0.2f;
	/// <summary>インを始めるまでの待ち秒数.</summary>
	public float delay = 0f;
	/// <summary>ページの切り替えで自動的に動かすかどうか (PageBase が拾う).</summary>
	public bool isAutoPanelEnable = true;
	/// <summary>AddAlphaList で登録したウィジェットのアルファを phase に合わせるかどうか.</summary>
	public bool isAutoColors = false;

	/// <summary>インし終わった時に呼ばれる.</summary>
	public Action callWhenTweenIn;
	/// <summary>アウトし終わった時に呼ばれる.</summary>
	public Action callWhenTweenOut;

	private bool _isOn = false;
	private float phase = 0f;
	private float delayTime = 0f;
	private List<UIWidget> alphaList = new List<UIWidget>();

	/// <summary>イン(true)/アウト(false)の向き.</summary>
	public bool isOn {
		get { return _isOn; }
		set {
			if (_isOn == value) {
				return;
			}
			_isOn = value;
			// Only turning on restarts the delay; turning off starts at once, and setting the same
			// value again keeps a running delay.
			delayTime = _isOn ? delay : 0f;
		}
	}

	/// <summary>進み具合 (0:アウトしきった 〜 1:インしきった).</summary>
	public float getPhase { get { return phase; } }

	/// <summary>表示されている (インしている か アウトの途中) かどうか.</summary>
	public bool isAlive { get { return _isOn || phase > 0f; } }

	/// <summary>動いている途中かどうか.</summary>
	public bool IsActive { get { return _isOn ? phase < 1f : phase > 0f; } }

	/// <summary>アニメーションなしで状態を決めます.</summary>
	public void SetOnImmediate(bool _on)
	{
		_isOn = _on;
		delayTime = 0f;
		phase = _on ? 1f : 0f;
		ApplyAlpha();
	}

	/// <summary>アルファを phase に合わせるウィジェットを登録します.</summary>
	public void AddAlphaList(UIWidget _widget)
	{
		if (_widget == null || alphaList.Contains(_widget)) {
			return;
		}
		alphaList.Add(_widget);
		// A new widget takes the current phase right away, even when isAutoColors is off.
		_widget.alpha = phase;
	}

	private void Update()
	{
		// Once the phase rests at the end for the current direction nothing runs, so each callback
		// fires once per transition.
		if (!IsActive) {
			return;
		}
		if (delayTime > 0f) {
			delayTime -= Time.deltaTime;
			return;
		}
		// A zero or negative duration finishes in a single step; e.g. duration 0.2 at 60 fps moves
		// about 0.083 per frame.
		float step = (duration > 0f) ? Time.deltaTime / duration : 1f;
		if (_isOn) {
			phase = Mathf.Min(1f, phase + step);
		} else {
			phase = Mathf.Max(0f, phase - step);
		}
		ApplyAlpha();

		if (_isOn && phase >= 1f) {
			if (callWhenTweenIn != null) {
				callWhenTweenIn();
			}
		} else if (!_isOn && phase <= 0f) {
			if (callWhenTweenOut != null) {
				callWhenTweenOut();
			}
		}
	}

	private void ApplyAlpha()
	{
		if (!isAutoColors) {
			return;
		}
		foreach (UIWidget widget in alphaList) {
			if (widget != null) {
				widget.alpha = phase;
			}
		}
	}
}
