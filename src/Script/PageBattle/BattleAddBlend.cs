/*
 * Each frame fades target's alpha toward maxAlpha while blend is set, or toward 0 otherwise, and
 * disables the widget at 0.
 */
using UnityEngine;

/// <summary>
/// 倍速中に画面へ加算色を重ねる (blend の切り替えでフェードする)
/// </summary>
public class BattleAddBlend : MonoBehaviour
{
	[SerializeField] UIWidget target;
	[SerializeField] float maxAlpha = 0.3f;
	[SerializeField] float fadeTime = 0.25f;

	/// <summary>
	/// 加算色を出すか
	/// </summary>
	public bool blend { get; set; }

	void Update()
	{
		if (!target)
		{
			return;
		}
		float to = blend ? maxAlpha : 0f;
		// A fadeTime of 0 or less jumps in one frame; with the defaults alpha moves 0.3 / 0.25 =
		// 1.2 per second.
		float step = fadeTime <= 0f ? maxAlpha : Time.deltaTime * maxAlpha / fadeTime;
		target.alpha = Mathf.MoveTowards(target.alpha, to, step);
		target.enabled = 0f < target.alpha;
	}
}
