/*
 * Draws a brush-stroke ribbon as a runtime mesh: either a trail that follows added points, or a
 * short fixed-length stroke that fades out over half a second. Each instance registers itself in a
 * static pool on Awake. Get hands out and activates any pooled line that is not playing, and
 * StopSumiBlur returns a line to the pool by clearing it and deactivating its object. Begin
 * creates the mesh, renderer and material on first use, and UpdateMesh rebuilds the whole strip
 * whenever the points or the fade change.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バトルの墨の線. キャラの動きを追う残像 (SetSumiBlur / AddSumiBlur) と、ダメージ時の一筆 (SumiWordDamage) を描く.
/// 作ったものは使い回す (Get で空いているものを取り、Free で全て捨てる).
/// </summary>
public class SumiLine : MonoBehaviour
{
	/// <summary>墨のテクスチャ (スクリプトの textureNo).</summary>
	public enum SumiType {
		Texture0 = 0,
		Texture1,
		Texture2,
		Texture3,
	}

	// 幅 1 の時の太さ.
	private const float baseWidth = 16f;
	// ダメージの一筆が消えるまでの秒数.
	private const float damageLifeTime = 0.5f;

	/// <summary>
	/// Textures indexed by SumiType, set in the inspector and unloaded by FreeTexture.
	/// </summary>
	[SerializeField] private Texture2D[] sumiTextures;

	/// <summary>
	/// Copied to the material in Update whenever it differs from the last value applied.
	/// </summary>
	[HideInInspector]
	public int renderQueue = 3000;
	/// <summary>
	/// -1 makes the first Update apply renderQueue.
	/// </summary>
	private int lastRenderQueue = -1;

	/// <summary>
	/// Pool shared by every instance: Awake adds to it and OnDestroy removes from it.
	/// </summary>
	private static List<SumiLine> sumiLines = new List<SumiLine>();

	private Material material;
	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;
	private Mesh lineMesh;

	private List<Vector2> points = new List<Vector2>();
	/// <summary>
	/// A trail keeps at most this many points, never fewer than 2.
	/// </summary>
	private int maxPoints = 2;
	private float startWidth = 1f;
	private float endWidth = 1f;
	private Color lineColor = Color.white;
	private SumiType sumiType = SumiType.Texture0;
	private int splashCount = 0;
	private float life = 0f;
	private bool isDamage = false;
	private bool _isPlaying = false;

	private GameObject _cacheGameObject;
	private Transform _cacheTransform;

	public GameObject cacheGameObject {
		get {
			// Unity's null check also catches a destroyed object and fetches the reference again.
			if (!_cacheGameObject) {
				_cacheGameObject = gameObject;
			}
			return _cacheGameObject;
		}
	}

	public Transform cacheTransform {
		get {
			if (!_cacheTransform) {
				_cacheTransform = transform;
			}
			return _cacheTransform;
		}
	}

	/// <summary>使っていない墨の線を返します (なければ null).</summary>
	public static SumiLine Get()
	{
		// Returns null when every pooled line is playing; this method never creates new lines.
		foreach (SumiLine line in sumiLines) {
			if (line && !line._isPlaying) {
				line.cacheGameObject.SetActive(true);
				return line;
			}
		}
		return null;
	}

	/// <summary>全ての墨の線を捨てます.</summary>
	public static void Free()
	{
		foreach (SumiLine line in sumiLines) {
			if (line) {
				Destroy(line.cacheGameObject);
			}
		}
		// Destroy takes effect at the end of the frame, so OnDestroy doesn't change the list
		// during the loop above; clearing here empties the pool at once.
		sumiLines.Clear();
	}

	void Awake()
	{
		sumiLines.Add(this);
	}

	void OnDestroy()
	{
		sumiLines.Remove(this);
		if (lineMesh) {
			Destroy(lineMesh);
		}
		if (material) {
			// Only the material is destroyed; its texture belongs to sumiTextures and is released
			// separately through FreeTexture.
			material.mainTexture = null;
			Destroy(material);
		}
		lineMesh = null;
		material = null;
	}

	/// <summary>テクスチャを解放します.</summary>
	public void FreeTexture()
	{
		if (sumiTextures == null) {
			return;
		}
		foreach (Texture2D texture in sumiTextures) {
			if (texture) {
				Resources.UnloadAsset(texture);
			}
		}
	}

	/// <summary>残像の線を始めます. _origin から AddSumiBlur で点を足していき、最大 _maxPoints 点まで残す.</summary>
	public void SetSumiBlur(SumiType _type, Color _color, int _maxPoints, Vector2 _origin, float _startWidth, float _endWidth, int _splashMin, int _splashMax)
	{
		Begin(_type, _color, _startWidth, _endWidth);
		// Fewer than 2 points can't form a segment, so the limit is raised to 2.
		maxPoints = Mathf.Max(2, _maxPoints);
		// Integer Random.Range excludes its upper bound, hence the +1; a swapped min and max are
		// accepted.
		splashCount = Random.Range(Mathf.Min(_splashMin, _splashMax), Mathf.Max(_splashMin, _splashMax) + 1);
		// Only the origin is added, so UpdateMesh draws nothing until AddSumiBlur supplies a
		// second point.
		points.Add(_origin);
		UpdateMesh();
	}

	/// <summary>残像の線に点を足します.</summary>
	public void AddSumiBlur(Vector2 _position)
	{
		// Ignored while the line is idle or a damage stroke is running.
		if (!_isPlaying || isDamage) {
			return;
		}
		points.Add(_position);
		// The oldest points drop first; e.g. with a limit of 5, the sixth point pushes out the
		// origin.
		while (points.Count > maxPoints) {
			points.RemoveAt(0);
		}
		UpdateMesh();
	}

	/// <summary>線を止めて空きにします.</summary>
	public void StopSumiBlur()
	{
		_isPlaying = false;
		isDamage = false;
		points.Clear();
		UpdateMesh();
		// Deactivated lines stay in the pool for Get.
		cacheGameObject.SetActive(false);
	}

	/// <summary>ダメージの一筆を _length の長さで描きます. 少しの間で消える.</summary>
	public void SumiWordDamage(SumiType _type, Color _color, float _startWidth, float _endWidth, float _length)
	{
		Begin(_type, _color, _startWidth, _endWidth);
		isDamage = true;
		life = damageLifeTime;
		maxPoints = 2;
		// The damage stroke is a straight line along local x from 0 to _length.
		points.Add(Vector2.zero);
		points.Add(new Vector2(_length, 0f));
		UpdateMesh();
	}

	void Update()
	{
		if (material != null && renderQueue != lastRenderQueue) {
			material.renderQueue = renderQueue;
			lastRenderQueue = renderQueue;
		}
		// Trails stay until they are stopped; only damage strokes count down and fade.
		if (!_isPlaying || !isDamage) {
			return;
		}
		life -= Time.deltaTime;
		// Once the half second has passed, the stroke returns itself to the pool.
		if (life <= 0f) {
			StopSumiBlur();
			return;
		}
		UpdateMesh();
	}

	private void Begin(SumiType _type, Color _color, float _startWidth, float _endWidth)
	{
		InitLine();
		sumiType = _type;
		lineColor = _color;
		startWidth = _startWidth;
		endWidth = _endWidth;
		isDamage = false;
		splashCount = 0;
		points.Clear();
		_isPlaying = true;
		int index = (int)sumiType;
		// An out-of-range type or a missing texture array leaves the material untextured.
		material.mainTexture = (sumiTextures != null && index >= 0 && index < sumiTextures.Length) ? sumiTextures[index] : null;
	}

	private void InitLine()
	{
		// The mesh components and the material are made once per object; later calls reuse them.
		if (meshFilter != null) {
			return;
		}
		lineMesh = new Mesh();
		meshFilter = gameObject.AddComponent<MeshFilter>();
		meshFilter.sharedMesh = lineMesh;
		meshRenderer = gameObject.AddComponent<MeshRenderer>();
		// Each line gets its own material instance, which OnDestroy destroys.
		material = new Material(Shader.Find("Custom/PolyLine"));
		meshRenderer.material = material;
	}

	// 点の列を、始点の幅 startWidth から終点の幅 endWidth の帯にする.
	private void UpdateMesh()
	{
		// No mesh exists before the first Begin, so earlier calls, such as a stop, do nothing
		// here.
		if (lineMesh == null) {
			return;
		}
		lineMesh.Clear();
		int count = points.Count;
		// A single point leaves the mesh empty.
		if (count < 2) {
			return;
		}
		// Damage strokes fade linearly; e.g. 0.25 s left of 0.5 gives half the line's alpha.
		float alpha = isDamage ? Mathf.Clamp01(life / damageLifeTime) : 1f;
		Color color = new Color(lineColor.r, lineColor.g, lineColor.b, lineColor.a * alpha);

		Vector3[] vertices = new Vector3[count * 2];
		Vector2[] uv = new Vector2[count * 2];
		Color[] colors = new Color[count * 2];
		int[] triangles = new int[(count - 1) * 6];
		for (int i = 0; i < count; i++) {
			// The direction at each point comes from its neighbours, one-sided at the ends; a
			// zero-length direction falls back to +x.
			Vector2 prev = points[Mathf.Max(0, i - 1)];
			Vector2 next = points[Mathf.Min(count - 1, i + 1)];
			Vector2 dir = (next - prev).normalized;
			if (dir.sqrMagnitude <= 0f) {
				dir = Vector2.right;
			}
			// t runs from 0 to 1 along the line and drives both the width and the texture's u
			// coordinate; e.g. widths 1 and 0.5 give half-widths 8 and 4 at the two ends.
			float t = (float)i / (count - 1);
			float half = Mathf.Lerp(startWidth, endWidth, t) * baseWidth * 0.5f;
			Vector2 normal = new Vector2(-dir.y, dir.x) * half;
			// Two vertices per point, offset either side along the normal: even indices on one
			// side, odd on the other.
			vertices[i * 2] = points[i] + normal;
			vertices[i * 2 + 1] = points[i] - normal;
			uv[i * 2] = new Vector2(t, 1f);
			uv[i * 2 + 1] = new Vector2(t, 0f);
			colors[i * 2] = color;
			colors[i * 2 + 1] = color;
		}
		// Each segment is a quad of two triangles over the four vertices of points i and i+1.
		for (int i = 0; i < count - 1; i++) {
			int v = i * 2;
			int k = i * 6;
			triangles[k] = v;
			triangles[k + 1] = v + 2;
			triangles[k + 2] = v + 1;
			triangles[k + 3] = v + 1;
			triangles[k + 4] = v + 2;
			triangles[k + 5] = v + 3;
		}
		// Vertices are set before triangles so that every index refers to an existing vertex after
		// Clear.
		lineMesh.vertices = vertices;
		lineMesh.uv = uv;
		lineMesh.colors = colors;
		lineMesh.triangles = triangles;
	}
}
