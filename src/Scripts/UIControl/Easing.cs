/*
 * Interpolates between two values along an easing curve: elapsed time becomes a clamped 0..1
 * fraction of the duration, and every curve gives the start value at 0 and the end value at 1.
 */
using UnityEngine;

/// <summary>
/// イージング計算. Solution(式, 経過時間, 開始値, 終了値, 全体時間) で途中の値を返す.
/// </summary>
public static class Easing
{
	public enum Equations
	{
		Linear = 0,
		CircEaseIn,
		CircEaseOut,
		BackEaseOut,
	}

	private const float BACK_OVERSHOOT = 1.70158f;

	/// <summary>_time 秒経ったときの値 (_from 〜 _to).</summary>
	public static float Solution(Equations _equations, float _time, float _from, float _to, float _duration)
	{
		float change = _to - _from;
		// A zero or negative duration returns the end value at once instead of dividing by zero.
		if (_duration <= 0f) {
			return _to;
		}
		// Clamping holds times past the duration at _to; Linear from 0 to 10 at 1 of 4 seconds
		// gives t = 0.25 and so 2.5.
		float t = Mathf.Clamp01(_time / _duration);
		switch (_equations) {
			case Equations.CircEaseIn:
				return -change * (Mathf.Sqrt(1f - t * t) - 1f) + _from;
			case Equations.CircEaseOut:
				t = t - 1f;
				return change * Mathf.Sqrt(1f - t * t) + _from;
			case Equations.BackEaseOut:
				// This curve passes beyond _to before settling: from 0 to 10 at 0.8 of the
				// duration it gives about 10.46.
				t = t - 1f;
				return change * (t * t * ((BACK_OVERSHOOT + 1f) * t + BACK_OVERSHOOT) + 1f) + _from;
			default:
				return change * t + _from;
		}
	}

	/// <summary>Vector3 の各成分に Solution をかけた値.</summary>
	public static Vector3 Solution(Equations _equations, float _time, Vector3 _from, Vector3 _to, float _duration)
	{
		return new Vector3(
			Solution(_equations, _time, _from.x, _to.x, _duration),
			Solution(_equations, _time, _from.y, _to.y, _duration),
			Solution(_equations, _time, _from.z, _to.z, _duration));
	}
}
