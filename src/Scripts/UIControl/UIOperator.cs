using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// UIの出し入れの動き. Slide は位置を from から to へ、Fade はアルファを from.x から to.x へ動かす.
/// Open で出して (終わると enableCallBack)、Close で戻す (終わると disableCallBack).
/// </summary>
public class UIOperator : MonoBehaviour
{
	public enum eAnime
	{
		Slide = 0,
		Fade,
	}

	public enum eOperation
	{
		/// <summary>何もしていない</summary>
		Idle = 0,
		/// <summary>出している</summary>
		Enable,
		/// <summary>戻している</summary>
		Disable,
		/// <summary>止めている</summary>
		Stop,
	}

	public float animeTimeIn = 0.25f;
	public float animeTimeOut = 0.25f;
	public Easing.Equations equationsIn = Easing.Equations.Linear;
	public Easing.Equations equationsOut = Easing.Equations.Linear;
	public eOperation operation = eOperation.Idle;

	private eAnime anime = eAnime.Slide;
	private Vector3 from = Vector3.zero;
	private Vector3 to = Vector3.zero;
	private Action enableCallBack;
	private Action disableCallBack;
	private float timer = 0f;
	private int closeCount = 0;

	/// <summary>動きの種類と始点・終点、終わった時のコールバックを決めます.</summary>
	public void Initialize(eAnime _anime, Vector3 _from, Vector3 _to, Action _enableCallBack, Action _disableCallBack)
	{
		anime = _anime;
		from = _from;
		to = _to;
		enableCallBack = _enableCallBack;
		disableCallBack = _disableCallBack;
		timer = 0f;
		// Starts at from, so the first Open moves from the hidden state.
		operation = eOperation.Idle;
		Apply(from);
	}

	/// <summary>from から to へ動かし始めます.</summary>
	public void Open()
	{
		// Bumping closeCount makes any running Close coroutine end at its next frame, so an
		// earlier Close cannot undo this Open.
		++closeCount;
		timer = 0f;
		operation = eOperation.Enable;
		Apply(from);
	}

	/// <summary>to から from へ戻します. 戻し終わると _callBack (なければ Initialize の disableCallBack) を呼ぶ. 新しい Close が始まると古い Close は止まる.</summary>
	public IEnumerator Close(Action _callBack = null)
	{
		// This is the Close's own number. A later Open or Close changes closeCount and ends this
		// loop without calling back.
		int close = ++closeCount;
		timer = 0f;
		operation = eOperation.Disable;
		while (timer < animeTimeOut) {
			// Setting operation to Stop from outside also ends the loop, leaving the UI where it
			// was and skipping the callback.
			if (operation == eOperation.Stop || close != closeCount) {
				yield break;
			}
			timer += Time.deltaTime;
			Apply(Easing.Solution(equationsOut, timer, to, from, animeTimeOut));
			yield return null;
		}
		// The last frame can stop short of from, so the end value is set exactly before the
		// callback.
		Apply(from);
		operation = eOperation.Idle;
		Action callBack = (_callBack != null) ? _callBack : disableCallBack;
		if (callBack != null) {
			callBack();
		}
	}

	private void Update()
	{
		// Opening is driven here rather than by a coroutine, and only the Enable state moves it.
		if (operation != eOperation.Enable) {
			return;
		}
		timer += Time.deltaTime;
		if (timer < animeTimeIn) {
			Apply(Easing.Solution(equationsIn, timer, from, to, animeTimeIn));
			return;
		}
		Apply(to);
		operation = eOperation.Idle;
		if (enableCallBack != null) {
			enableCallBack();
		}
	}

	private void Apply(Vector3 _value)
	{
		switch (anime) {
			case eAnime.Slide:
				transform.localPosition = _value;
				break;
			case eAnime.Fade: {
					// Fade uses only x, and a UIWidget and a UIPanel on this object both get that
					// alpha.
					UIWidget widget = GetComponent<UIWidget>();
					if (widget != null) {
						widget.alpha = _value.x;
					}
					UIPanel panel = GetComponent<UIPanel>();
					if (panel != null) {
						panel.alpha = _value.x;
					}
				}
				break;
		}
	}
}
