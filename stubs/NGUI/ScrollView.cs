// Stand-in for NGUI's UIScrollView, UIDragScrollView, SpringPanel and UICenterOnChild: a clipped panel whose content is dragged and sprung into place.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	/// <summary>Called when a press turns into a drag.</summary>
	public OnDragNotification onDragStarted;
	/// <summary>The UICenterOnChild that recenters the content when a drag ends (it registers itself).</summary>
	public UICenterOnChild centerOnChild;

	UIPanel mPanel;
	bool mPressed, mDragStarted, mCalculatedBounds;
	Vector2 mBoundsMin, mBoundsMax;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool isDragging { get { return mPressed && mDragStarted; } }

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }

	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	/// <summary>The rectangle around the content's widgets, in the scroll view's space (cached until recalculated).</summary>
	void CalculateBounds()
	{
		if (mCalculatedBounds) return;
		mCalculatedBounds = true;
		bool any = false;
		Vector2 min = Vector2.zero, max = Vector2.zero;
		foreach (UIWidget w in gameObject.GetComponentsInChildren<UIWidget>())
		{
			foreach (Vector3 corner in w.worldCorners)
			{
				Vector3 p = transform.InverseTransformPoint(corner);
				if (!any) { min = max = p; any = true; continue; }
				min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
			}
		}
		mBoundsMin = min;
		mBoundsMax = max;
	}

	/// <summary>Moves the content so that it shows from its top-left.</summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		SetDragAmount(0f, 0f, false);
	}

	/// <summary>Scrolls to a place given as 0..1 across the content (x: left to right, y: top to bottom).</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		CalculateBounds();
		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float left = mBoundsMin.x + hx, right = mBoundsMax.x - hx;
		float bottom = mBoundsMin.y + hy, top = mBoundsMax.y - hy;
		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= p.clipSoftness.x;
			right += p.clipSoftness.x;
			bottom -= p.clipSoftness.y;
			top += p.clipSoftness.y;
		}
		float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
		Vector3 pos = transform.localPosition;
		Vector2 offset = p.clipOffset;
		if (canMoveHorizontally)
		{
			pos.x += clip.x - ox;
			offset.x = ox - p.baseClipRegion.x;
		}
		if (canMoveVertically)
		{
			pos.y += clip.y - oy;
			offset.y = oy - p.baseClipRegion.y;
		}
		if (!updateScrollbars) transform.localPosition = pos;
		p.clipOffset = offset;
		if (updateScrollbars) UpdateScrollbars(false);
	}

	/// <summary>Brings the scroll bars up to date with the content; recalculateBounds measures the content again first.</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (recalculateBounds) mCalculatedBounds = false;
		CalculateBounds();
	}

	/// <summary>Moves the content by relative while the clip region stays where it is on screen.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = p.clipOffset - new Vector2(relative.x, relative.y);
	}

	/// <summary>A touch went down on (or up from) the content: going down stops any spring, coming up recenters.</summary>
	public void Press(bool pressed)
	{
		if (pressed)
		{
			mPressed = true;
			mDragStarted = false;
			mCalculatedBounds = false;
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
			return;
		}
		bool wasDragging = mDragStarted;
		mPressed = false;
		mDragStarted = false;
		if (wasDragging && centerOnChild != null) centerOnChild.Recenter();
	}

	/// <summary>The pressed touch moved: the content follows the touch's delta along the allowed axes.</summary>
	public void Drag()
	{
		if (!mPressed || !enabled) return;
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null) onDragStarted();
		}
		Vector2 delta = UICamera.currentTouch.delta;
		Vector3 scale = transform.lossyScale;
		Vector3 move = new Vector3(canMoveHorizontally ? delta.x / (scale.x != 0f ? scale.x : 1f) : 0f,
			canMoveVertically ? delta.y / (scale.y != 0f ? scale.y : 1f) : 0f, 0f);
		MoveRelative(move);
	}
}

/// <summary>Passes the presses and drags that land on its object on to the scroll view above it.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(transform);
	}

	void OnPress(bool pressed)
	{
		if (scrollView != null && enabled) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled) scrollView.Drag();
	}
}

/// <summary>Springs a scroll view's panel to a target position, keeping its clip region in place; calls onFinished on arrival.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.unscaledDeltaTime);
		bool arrived = (target - after).sqrMagnitude < 0.01f;
		if (arrived) after = target;
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = panel.clipOffset - new Vector2(after.x - before.x, after.y - before.y);
		if (!arrived) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

/// <summary>Centers the scroll view on one of its object's children (by default the one nearest the middle when a drag ends).</summary>
public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	/// <summary>Called when the spring has brought the child to the center.</summary>
	public SpringPanel.OnFinished onFinished;

	UIScrollView mScrollView;

	UIScrollView scrollView
	{
		get
		{
			if (mScrollView == null)
			{
				mScrollView = NGUITools.FindInParents<UIScrollView>(transform);
				if (mScrollView != null) mScrollView.centerOnChild = this;
			}
			return mScrollView;
		}
	}

	void OnEnable()
	{
		if (scrollView != null) Recenter();
	}

	/// <summary>Centers on the active child nearest to the middle of the panel.</summary>
	public void Recenter()
	{
		UIScrollView sv = scrollView;
		if (sv == null || sv.panel == null) return;
		Vector3 center = PanelCenter(sv.panel);
		Transform closest = null;
		float best = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeInHierarchy) continue;
			float d = (child.position - center).sqrMagnitude;
			if (d < best)
			{
				best = d;
				closest = child;
			}
		}
		if (closest != null) CenterOn(closest);
	}

	static Vector3 PanelCenter(UIPanel panel)
	{
		Vector3[] corners = panel.worldCorners;
		return (corners[0] + corners[2]) * 0.5f;
	}

	/// <summary>Springs the panel so that target ends in its middle.</summary>
	public void CenterOn(Transform target)
	{
		UIScrollView sv = scrollView;
		if (target == null || sv == null || sv.panel == null) return;
		Transform panelTrans = sv.panel.transform;
		Vector3 offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(PanelCenter(sv.panel));
		if (!sv.canMoveHorizontally) offset.x = 0f;
		if (!sv.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		SpringPanel.Begin(sv.panel.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
	}
}
