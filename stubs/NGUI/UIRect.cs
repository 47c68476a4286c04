// Stand-in for NGUI's UIRect: the base of widgets and panels, with cached transform, alpha and the four anchors.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>One side's anchor: a point of the target's rectangle (relative 0..1) plus a pixel offset (absolute).</summary>
	public struct AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		internal UIRect rect;

		public AnchorPoint(float relative)
		{
			target = null;
			this.relative = relative;
			absolute = 0;
			rect = null;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	UIPanel mParentPanel;
	Transform mCachedParent;

	public GameObject cachedGameObject { get { return gameObject; } }

	public Transform cachedTransform { get { return transform; } }

	public abstract float alpha { get; set; }

	/// <summary>The alpha this rectangle is drawn with: its own times its panels'.</summary>
	public abstract float finalAlpha { get; }

	/// <summary>The panel above this one (for a widget: the panel that draws it).</summary>
	protected UIPanel parentPanel
	{
		get
		{
			if (mParentPanel == null || transform.parent != mCachedParent)
			{
				mCachedParent = transform.parent;
				Transform start = this is UIPanel ? transform.parent : transform;
				mParentPanel = NGUITools.FindInParents<UIPanel>(start);
			}
			return mParentPanel;
		}
	}

	protected bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	/// <summary>Forgets the cached panel link so that it is looked up again; includeChildren does the same below.</summary>
	public virtual void Invalidate(bool includeChildren)
	{
		mParentPanel = null;
		if (!includeChildren) return;
		foreach (UIRect r in gameObject.GetComponentsInChildren<UIRect>(true))
			if (r != this) r.Invalidate(false);
	}

	/// <summary>Anchors all four sides to t: the rectangle fills t's rectangle.</summary>
	public void SetAnchor(Transform t)
	{
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
		leftAnchor.relative = bottomAnchor.relative = 0f;
		rightAnchor.relative = topAnchor.relative = 1f;
		leftAnchor.absolute = rightAnchor.absolute = bottomAnchor.absolute = topAnchor.absolute = 0;
		ResetAnchors();
		UpdateAnchors();
	}

	/// <summary>Looks the anchor targets' rectangles up again.</summary>
	public void ResetAnchors()
	{
		leftAnchor.rect = Lookup(leftAnchor.target);
		rightAnchor.rect = Lookup(rightAnchor.target);
		bottomAnchor.rect = Lookup(bottomAnchor.target);
		topAnchor.rect = Lookup(topAnchor.target);
	}

	static UIRect Lookup(Transform t) { return t != null ? t.GetComponent<UIRect>() : null; }

	/// <summary>Places the anchored sides against their targets.</summary>
	public void UpdateAnchors()
	{
		if (isAnchored) OnAnchor();
	}

	protected virtual void OnAnchor() { }

	/// <summary>The rectangle's corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public abstract Vector3[] worldCorners { get; }

	/// <summary>Where an anchor's side lies along one axis, in the space of the given parent (x when horizontal).</summary>
	protected float AnchorSide(AnchorPoint anchor, Transform parent, bool horizontal)
	{
		UIRect rect = anchor.rect != null && anchor.rect.transform == anchor.target ? anchor.rect : Lookup(anchor.target);
		float min, max;
		if (rect != null)
		{
			Vector3[] corners = rect.worldCorners;
			Vector3 bl = ToLocal(parent, corners[0]), tr = ToLocal(parent, corners[2]);
			min = horizontal ? bl.x : bl.y;
			max = horizontal ? tr.x : tr.y;
		}
		else
		{
			Vector3 p = ToLocal(parent, anchor.target.position);
			min = max = horizontal ? p.x : p.y;
		}
		return Mathf.LerpUnclamped(min, max, anchor.relative) + anchor.absolute;
	}

	static Vector3 ToLocal(Transform parent, Vector3 world) { return parent != null ? parent.InverseTransformPoint(world) : world; }

	protected void Start()
	{
		ResetAnchors();
		UpdateAnchors();
		OnStart();
	}

	protected virtual void OnStart() { }

	public void Update()
	{
		UpdateAnchors();
		OnUpdate();
	}

	protected virtual void OnUpdate() { }
}
