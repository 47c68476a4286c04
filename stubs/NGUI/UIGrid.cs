// Stand-in for NGUI's UIGrid and UIWrapContent: children laid out in cells, and a row of items that wraps around as it scrolls.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Cells in a line before the next line starts (0: one endless line).</summary>
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Which point of the laid out block sits at the grid's origin.</summary>
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public bool hideInactive = true;

	void Start() { Reposition(); }

	/// <summary>The children that take a cell (the active ones when hideInactive), in order.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		return list;
	}

	/// <summary>Places the children cell by cell: along a line (a row when Horizontal, a column when Vertical), maxPerLine to a line.</summary>
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		if (pivot == UIWidget.Pivot.TopLeft || list.Count == 0) return;
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		float fx, fy;
		if (arrangement == Arrangement.Horizontal)
		{
			fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
			fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
		}
		else
		{
			fx = Mathf.Lerp(0f, maxY * cellWidth, po.x);
			fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
		}
		foreach (Transform t in list)
		{
			Vector3 pos = t.localPosition;
			t.localPosition = new Vector3(pos.x - fx, pos.y - fy, pos.z);
		}
	}
}

public class UIWrapContent : MonoBehaviour
{
	/// <summary>Distance between two items along the scroll direction.</summary>
	public int itemSize = 100;
	/// <summary>The range of item indices the row may wrap to (minIndex == maxIndex: no limit).</summary>
	public int minIndex;
	public int maxIndex;

	UIScrollView mScroll;
	readonly List<Transform> mChildren = new List<Transform>();

	bool horizontal { get { return mScroll == null || mScroll.movement != UIScrollView.Movement.Vertical; } }

	void Start()
	{
		mScroll = NGUITools.FindInParents<UIScrollView>(transform);
		SortBasedOnScrollMovement();
		WrapContent();
	}

	void Update() { WrapContent(); }

	/// <summary>Lines the active children up one itemSize apart along the scroll direction, in their current order.</summary>
	public void SortBasedOnScrollMovement()
	{
		mChildren.Clear();
		foreach (Transform child in transform)
			if (child.gameObject.activeInHierarchy) mChildren.Add(child);
		if (horizontal) mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < mChildren.Count; i++)
		{
			float z = mChildren[i].localPosition.z;
			mChildren[i].localPosition = horizontal ? new Vector3(i * itemSize, 0f, z) : new Vector3(0f, -i * itemSize, z);
		}
	}

	/// <summary>Moves the items that scrolled out past one end of the row to the other end (within minIndex..maxIndex).</summary>
	public void WrapContent()
	{
		UIPanel panel = mScroll != null ? mScroll.panel : null;
		if (panel == null || mChildren.Count == 0) return;
		float extents = itemSize * mChildren.Count * 0.5f;
		Vector3[] corners = panel.worldCorners;
		Vector3 center = transform.InverseTransformPoint((corners[0] + corners[2]) * 0.5f);
		foreach (Transform t in mChildren)
		{
			if (t == null) continue;
			Vector3 pos = t.localPosition;
			float distance = horizontal ? pos.x - center.x : pos.y - center.y;
			float shift = distance < -extents ? extents * 2f : distance > extents ? -extents * 2f : 0f;
			if (shift == 0f) continue;
			if (horizontal) pos.x += shift;
			else pos.y += shift;
			int realIndex = horizontal ? Mathf.RoundToInt(pos.x / itemSize) : -Mathf.RoundToInt(pos.y / itemSize);
			if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex)) t.localPosition = pos;
		}
	}
}
