/*
 * Page selector. Renew sets the page count and clamps the selection. Each frame, Update steps
 * index by one per flick, clamped to the pages, then syncs dispIndex.
 */
using UnityEngine;

/// <summary>
/// 左右のフリックでページ (index) を切り替えるメニュー. dispIndex は表示中のページ.
/// </summary>
public class FlickMenuBase : MonoBehaviour
{
	/// <summary>選んでいるページ.</summary>
	public int index = 0;
	/// <summary>表示しているページ.</summary>
	public int dispIndex = 0;

	private int _count = 0;

	/// <summary>ページの数.</summary>
	public int count { get { return _count; } }

	/// <summary>ページの数を決め直します (選択は範囲内に収める).</summary>
	public void Renew(int _pageCount)
	{
		_count = Mathf.Max(0, _pageCount);
		// With count 0 the upper bound is 0, so index becomes 0; index 5 with count 3 becomes 2.
		index = Mathf.Clamp(index, 0, Mathf.Max(0, _count - 1));
		dispIndex = index;
	}

	protected virtual void Update()
	{
		InputManager input = InputManager.getInstance;
		if (input == null || _count <= 0) {
			return;
		}
		switch (input.FlickDir) {
			case PageFlickDir.Left:
				// A left flick moves to the next page, a right flick to the previous one.
				index = Mathf.Min(index + 1, _count - 1);
				break;
			case PageFlickDir.Right:
				index = Mathf.Max(index - 1, 0);
				break;
		}
		dispIndex = index;
	}
}
