/*
 * Draws a non-negative integer as a row of textured quads, taking each digit's picture from a
 * texture split horizontally into ten equal cells. Awake makes sure a UILabel exists; its fontSize
 * sets the spacing between digits, and its color, effect color and alpha are passed through.
 * UpdateCounter rebuilds the mesh only when counter has changed since the last rebuild. On the
 * first rebuild, childSet creates a child object with its own material. countSet is read only at
 * that point to choose the count or hit texture.
 */
using UnityEngine;

/// <summary>
/// 画像から、数字を生成する処理
/// </summary>
public class DamageCountLabel : MonoBehaviour {
	[SerializeField]
	private Texture2D _countTexture;
	[SerializeField]
	private Texture2D _hitTexture;
	private Texture2D currentTexture;

    public Shader _shader;
	private Material _renderMat;
	private MeshFilter _filter;
	private MeshRenderer _renderer;
	/// <summary>
	/// Cell width is a tenth of the texture width, cached on first read, so a 320-pixel texture
	/// gives 32. currentTexture is assigned in childSet, so this must be read after childSet has
	/// run.
	/// </summary>
	private int width{
		get{
			if( cacheW == -1 ){
				cacheW = currentTexture.width / 10;
			}
			return cacheW;
		}
	}
	private int height{
		get{
			if( cacheH == -1 ){
				cacheH = currentTexture.height;
			}
			return cacheH;
		}
	}
	private GameObject child;
	private UILabel label;
	public int startRenderQueue = 3000;
	private Color renderColor = Color.white;

	private int cacheW = -1;
	private int cacheH = -1;
	public bool countSet = true;

	private GameObject _cacheObject;
	private Transform _cacheTrans;

	public GameObject cachedGameObject {
		get {
			if(!_cacheObject)
				_cacheObject = gameObject;
			return _cacheObject;
		}
	}

	public Transform cachedTransform {
		get {
			if(!_cacheTrans)
				_cacheTrans = transform;
			return _cacheTrans;
		}
	}
	
	void Awake ()
	{
		label = GetComponent<UILabel>();
		if (label == null) label = cachedGameObject.AddComponent<UILabel>();
		label.pivot = UIWidget.Pivot.Bottom;
	}
	
	/// <summary>
	/// Destroys the material, the child's mesh and the renderer's materials, then drops the
	/// references.
	/// </summary>
	void OnDestroy ()
	{
		if (_renderMat)
		{
			Destroy(_renderMat);
		}

		if (_filter)
		{
			Destroy(_filter.mesh);
		}

		if (_renderer)
		{
			foreach (var material in _renderer.materials)
			{
				Destroy(material);
			}
		}

		_renderMat = null;
		_filter = null;
		_renderer = null;
		_shader = null;
		_countTexture = null;
		_hitTexture = null;
	}
	
	/// <summary>
	/// このオブジェクトで使用していた Texture を強制解放します
	/// </summary>
	public void FreeTexture()
	{
		if (_countTexture)
		{
			Resources.UnloadAsset(_countTexture);
		}

		if (_hitTexture)
		{
			Resources.UnloadAsset(_hitTexture);
		}
	}

	/// <summary>
	/// Both start at -1 and the setter clamps to zero or more, so UpdateCounter builds nothing
	/// until counter has been set.
	/// </summary>
	private int _lastCounter = -1;
	private int _counter = -1;
	public int counter
	{
		get
		{
			return _counter;
		}
		set
		{
			_counter = Mathf.Max(0, value);
		}
	}

	public string text
	{
		get
		{
			return label.text;
		}
		set
		{
			label.text = value;
		}
	}

	public Color color
	{
		get
		{
			return label.color;
		}
		set
		{
			// renderColor is kept so UpdateCounter can reapply it to the mesh material on every
			// call.
			label.color = renderColor = value;
		}
	}

	public Color effectColor
	{
		get
		{
			return label.effectColor;
		}
		set 
		{
			label.effectColor = value;
		}
	}

	public float alpha
	{
		get
		{
			return label.alpha;
		}
		set
		{
			label.alpha = value;
		}
	}
	private float _labelWidth;
	public float labelWidth
	{
		get
		{
			return _labelWidth;
		}
		set
		{
			_labelWidth = value;
		}
	}

	public float labelHeight
	{
		get
		{
			return label.fontSize;
		}
	}

	public void UpdateCounter()
	{
		if (_renderMat)
		{
			_renderMat.color = renderColor;
		}

		// The material color is updated above even when the digits are unchanged and the rebuild
		// is skipped.
		if (_lastCounter == _counter)
		{
			return;
		}
		_lastCounter = _counter;

		// Clears the label text so only the mesh digits are drawn.
		text = string.Empty;
		childSet();

		Mesh mesh = _filter.sharedMesh ?? new Mesh();
		mesh.Clear();
		_filter.sharedMesh = mesh;

		int _cellWidth = width;
		int _cellHeight = height;

		int digit = 0;
		var digiStack = new System.Collections.Generic.Stack<int>();
		// Digits are pushed least significant first, so popping gives them in reading order: 305
		// pushes 5, 0, 3 and pops 3, 0, 5. Zero pushes nothing here and is handled below.
		for (int val = _counter; 0 < val; val /= 10)
		{
			digiStack.Push(val % 10);
		}

		if (digiStack.Count == 0)
		{
			digiStack.Push(0);
		}
		digit = digiStack.Count;

		Vector3[] vertices = new Vector3[digit * 4];
		Vector2[] uv = new Vector2[digit * 4];
		Color[] colors = new Color[digit * 4];
		int[] indices = new int[digit * 6];

		// Digits are spaced fontSize apart and centered on the origin. For 3 digits with fontSize
		// 40, offsetX is 60 and the quads start at -60, -20 and 20.
		int cellOffset = label.fontSize;
		float offsetX = digit * cellOffset / 2f;
		float offsetY = _cellHeight / 2f;
		_labelWidth = digit * cellOffset;

		for (int i = 0; i < digit; i++)
		{
			int number = digiStack.Pop();
			int vertexOffset = i * 4;
			int indexOffset = i * 6;

			vertices[vertexOffset] = new Vector3(-offsetX + cellOffset * i, -offsetY);
			vertices[vertexOffset + 1] = new Vector3(-offsetX + cellOffset * i, offsetY);
			vertices[vertexOffset + 2] = new Vector3(-offsetX + cellOffset * i + _cellWidth, -offsetY);
			vertices[vertexOffset + 3] = new Vector3(-offsetX + cellOffset * i + _cellWidth, offsetY);

			// U runs from 0.1 times the digit to 0.1 more, so digit 3 samples 0.3 to 0.4.
			uv[vertexOffset] = new Vector2(0.1f * number, 0f);
			uv[vertexOffset + 1] = new Vector2(0.1f * number, 1f);
			uv[vertexOffset + 2] = new Vector2(0.1f * number + 0.1f, 0f);
			uv[vertexOffset + 3] = new Vector2(0.1f * number + 0.1f, 1f);

			// Vertex colors stay white; the tint comes from the material color.
			colors[vertexOffset] = colors[vertexOffset + 1] = colors[vertexOffset + 2] = colors[vertexOffset + 3] = Color.white;

			// Each quad is two triangles: (0,2,1) and (3,1,2).
			indices[indexOffset] = vertexOffset;
			indices[indexOffset + 1] = vertexOffset + 2;
			indices[indexOffset + 2] = vertexOffset + 1;

			indices[indexOffset + 3] = vertexOffset + 3;
			indices[indexOffset + 4] = vertexOffset + 1;
			indices[indexOffset + 5] = vertexOffset + 2;
		}

		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.colors = colors;
		mesh.triangles = indices;
	}

	/// <summary>
	/// Only the first call does any work. The child gets an identity local transform and this
	/// object's layer, and falls back to Sprites/Default if no shader is assigned.
	/// </summary>
	private void childSet ()
	{
		if (child == null)
		{
			child = new GameObject("countMesh", new System.Type[] { typeof(MeshFilter), typeof(MeshRenderer) });
			_filter = child.GetComponent<MeshFilter>();
			_renderer = child.GetComponent<MeshRenderer>();

			Transform t = child.transform;
			t.parent = cachedTransform;
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
			t.localRotation = Quaternion.identity;
			child.gameObject.layer = cachedGameObject.layer;

			if (_shader == null)
			{
				_shader = Shader.Find("Sprites/Default");
			}

			_renderMat = new Material(_shader);
			_renderMat.mainTexture = currentTexture = countSet ? _countTexture : _hitTexture;
			_renderMat.color = renderColor;
			_renderer.material = _renderMat;
			_renderMat.renderQueue = startRenderQueue;
			_renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			_renderer.receiveShadows = false;
		}
	}
}
