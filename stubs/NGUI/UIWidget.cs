// Stand-in for NGUI's UIWidget and UIBasicSprite: a drawn rectangle that keeps its colour, alpha, depth, size and pivot.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	/// <summary>The draw call that renders this widget; none is built in this stand-in, so it stays null.</summary>
	[System.NonSerialized] public UIDrawCall drawCall;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public override float finalAlpha
	{
		get
		{
			UIPanel p = panel;
			return p != null ? mColor.a * p.finalAlpha : mColor.a;
		}
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	public virtual int minWidth { get { return 2; } }

	public virtual int minHeight { get { return 2; } }

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(value, minWidth); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(value, minHeight); }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// <summary>The panel that draws this widget (the nearest one above it).</summary>
	public UIPanel panel { get { return parentPanel; } }

	/// <summary>Corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]);
			return c;
		}
	}

	/// <summary>Rounds the position to whole pixels (subclasses also size the widget to its content).</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 ls = transform.localScale;
		transform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}

	/// <summary>Moves and sizes the widget so its anchored sides sit on their targets.</summary>
	protected override void OnAnchor()
	{
		Transform parent = transform.parent;
		Vector3 pos = transform.localPosition;
		Vector2 po = pivotOffset;
		float left = pos.x - po.x * mWidth, bottom = pos.y - po.y * mHeight;
		float right = left + mWidth, top = bottom + mHeight;
		if (leftAnchor.target != null) left = AnchorSide(leftAnchor, parent, true);
		if (rightAnchor.target != null) right = AnchorSide(rightAnchor, parent, true);
		if (bottomAnchor.target != null) bottom = AnchorSide(bottomAnchor, parent, false);
		if (topAnchor.target != null) top = AnchorSide(topAnchor, parent, false);
		mWidth = Mathf.Max(Mathf.RoundToInt(right - left), minWidth);
		mHeight = Mathf.Max(Mathf.RoundToInt(top - bottom), minHeight);
		transform.localPosition = new Vector3(Mathf.Lerp(left, right, po.x), Mathf.Lerp(bottom, top, po.y), pos.z);
	}

	UIPanel mRegistered;

	/// <summary>Keeps the widget in the widgets list of the panel that draws it (it may have moved to another one).</summary>
	void Register(UIPanel p)
	{
		if (mRegistered == p) return;
		if (mRegistered != null) mRegistered.RemoveWidget(this);
		mRegistered = p;
		if (p != null) p.AddWidget(this);
	}

	void OnEnable()
	{
		mRegistered = null;
		Register(panel);
	}

	void OnDisable() { Register(null); }

	protected override void OnUpdate() { Register(panel); }
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected Flip mFlip = Flip.Nothing;

	public virtual Type type
	{
		get { return mType; }
		set { mType = value; }
	}

	public Flip flip
	{
		get { return mFlip; }
		set { mFlip = value; }
	}
}
