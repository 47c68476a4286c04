/*
 * Mirrors an EndlessScroller on a bar. The thumb length is set once in Initalize; its position is
 * recomputed every Update from the list's y. The thumb moves downward, to negative y, as the list
 * scrolls.
 */
using UnityEngine;

/// <summary>
/// EndlessScroller の位置に合わせて動くスクロールバー. つまみ (thumb) の長さは見えている割合、位置はスクロールの割合.
/// </summary>
public class InfiniteScrollBar : MonoBehaviour
{
	/// <summary>つまみ.</summary>
	public UISprite thumb;

	private EndlessScroller table;
	private float barHeight;

	/// <summary>対象のリストとバーの長さ (パネルの高さ) を決めます.</summary>
	public void Initalize(EndlessScroller _table, float _barHeight)
	{
		table = _table;
		barHeight = _barHeight;
		if (thumb != null && table != null && table.totalHeight > 0f) {
			// Bar 400 over total 1600 gives 400 × 0.25 = 100; a list shorter than the bar fills
			// the bar; the length is never below 1.
			thumb.height = Mathf.Max(1, Mathf.RoundToInt(barHeight * Mathf.Min(1f, barHeight / table.totalHeight)));
		}
		UpdateThumb();
	}

	private void Update()
	{
		UpdateThumb();
	}

	private void UpdateThumb()
	{
		if (thumb == null || table == null) {
			return;
		}
		float max = table.scrollMax;
		float rate = (max > 0f) ? Mathf.Clamp01(table.transform.localPosition.y / max) : 0f;
		// Bar 400 with thumb 100 leaves 300 to travel; half scrolled puts the thumb at -150.
		float movable = Mathf.Max(0f, barHeight - thumb.height);
		Vector3 pos = thumb.transform.localPosition;
		thumb.transform.localPosition = new Vector3(pos.x, -movable * rate, pos.z);
	}
}
