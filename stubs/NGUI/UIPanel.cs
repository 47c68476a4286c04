// Stand-in for NGUI's UIPanel, UIDrawCall and UIRoot: panels keep their alpha, depth, render queue and clipping; the root scales the UI.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public enum RenderQueue { Automatic, StartAt, Explicit }

	/// <summary>The widgets this panel draws.</summary>
	[System.NonSerialized] public List<UIWidget> widgets = new List<UIWidget>();

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	public bool generateNormals;
	/// <summary>Widgets of a static panel do not move, so their geometry is not rebuilt each frame.</summary>
	public bool widgetsAreStatic;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public override float finalAlpha
	{
		get
		{
			UIPanel p = parentPanel;
			return p != null ? mAlpha * p.finalAlpha : mAlpha;
		}
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>The clip region without the offset: center x, y and size z (width), w (height).</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	/// <summary>The older name of baseClipRegion.</summary>
	public Vector4 clipRange
	{
		get { return baseClipRegion; }
		set { baseClipRegion = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	/// <summary>The clip region moved by the clip offset.</summary>
	public Vector4 finalClipRegion
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
	}

	public float width { get { return mClipRange.z; } }

	public float height { get { return mClipRange.w; } }

	public override Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f, y0 = cr.y - cr.w * 0.5f, x1 = x0 + cr.z, y1 = y0 + cr.w;
			return new[]
			{
				transform.TransformPoint(new Vector3(x0, y0)), transform.TransformPoint(new Vector3(x0, y1)),
				transform.TransformPoint(new Vector3(x1, y1)), transform.TransformPoint(new Vector3(x1, y0))
			};
		}
	}

	/// <summary>The panel that holds trans (the nearest above it); when there is none and createIfMissing, one is added to the root.</summary>
	public static UIPanel Find(Transform trans, bool createIfMissing, int layer)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(trans);
		if (panel == null && createIfMissing && trans != null)
		{
			GameObject root = trans.root.gameObject;
			panel = root.AddComponent<UIPanel>();
			if (layer >= 0) root.layer = layer;
		}
		return panel;
	}

	internal void AddWidget(UIWidget w)
	{
		if (!widgets.Contains(w)) widgets.Add(w);
	}

	internal void RemoveWidget(UIWidget w) { widgets.Remove(w); }

	/// <summary>Collects again the enabled widgets that this panel draws, in depth order.</summary>
	public void Refresh()
	{
		widgets.Clear();
		foreach (UIWidget w in gameObject.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			w.Invalidate(false);
			if (w.panel == this) widgets.Add(w);
		}
		widgets.Sort((a, b) => a.depth.CompareTo(b.depth));
	}

	public override void Invalidate(bool includeChildren)
	{
		base.Invalidate(includeChildren);
		if (includeChildren) Refresh();
	}

	void OnEnable() { Refresh(); }
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }

	/// <summary>The material instance the draw call renders with.</summary>
	public Material dynamicMaterial;
}

public class UIRoot : MonoBehaviour
{
	/// <summary>The virtual screen height in pixels: the root scales the UI so that this many pixels fill the screen height (2 units).</summary>
	public int manualHeight = 720;

	void Start() { UpdateScale(); }

	void Update() { UpdateScale(); }

	void UpdateScale()
	{
		if (manualHeight <= 0) return;
		float s = 2f / manualHeight;
		transform.localScale = new Vector3(s, s, s);
	}
}
