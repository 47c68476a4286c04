/*
 * Draws a curved arrow as a textured triangle strip. SetArrow must run first: it creates the mesh,
 * MeshFilter, MeshRenderer and material once. UpdateArrow then samples a quadratic Bezier into 23
 * center points, and TransformArrowMesh widens each point into a left/right vertex pair. Update
 * scrolls the texture along U over time so the pattern moves. A static list of initialized lines
 * lets Free destroy them all together.
 */
using UnityEngine;
using System.Collections.Generic;

public class PolyLine : MonoBehaviour
{
	public enum ArrowType {
		Red,
		Blue,
	}

	private const int polyLineDiv = 20;
	
	/// <summary>
	/// These counts are tied: 23 center points give 46 vertices (one pair per point) and 22
	/// segments, and 22×2 = 44 triangles. 22 is also the Bezier step count and the U divisor.
	/// </summary>
	private const int polyLineVertexCount = 46;
	private const int polyLineTriangleCount = 44;
	private const int polyLinePositionCount = 23;
	private const int polyLineUVCount = 22;

	private const float polyLineScaleU = 2f;
	private const float betweenMinLength = 50f;
	private const float betweenMaxLength = 450f;
	private const float betweenLength = 500f;
	private const float controllPosLength = 200f;

	[SerializeField] private Texture2D arrowTextureRed;
	[SerializeField] private Texture2D arrowTextureBlue;

	private bool isInitialized;
	
	private Material material;
	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;
	private Shader shader;

	private Mesh arrowMesh;

	[HideInInspector]
	public int renderQueue = 3000;
	private int lastRenderQueue = 3000;

	[HideInInspector]
	public float scrollSpeed = -3f;

	private GameObject _cacheGameObject;
	private Transform _cacheTransform;

	static private List<PolyLine> polyLines = new List<PolyLine>();

	/// <summary>
	/// Write-only; it sets horizontal tiling, and SetArrowType sets the tiling back to 2.
	/// </summary>
	public float arrowScale {
		set {
			if (material) {
				material.mainTextureScale = new Vector2(value, 1f);
			}
		}
	}

	public GameObject cacheGameObject {
		get { 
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

	void Awake()
	{
	}

	void Start()
	{
	}

	private void InitPolyLine(float startAlpha, float endAlpha)
	{
		// Runs once per component; later calls with other alpha values change nothing, because the
		// vertex colors are baked into the mesh here.
		if (isInitialized) return;

		meshFilter = gameObject.AddComponent<MeshFilter>();
		meshFilter.sharedMesh = CreateArrowMesh(startAlpha, endAlpha);
		
                if( !shader ) {
                        shader = Shader.Find("Custom/PolyLine");
                }
		meshRenderer = gameObject.AddComponent<MeshRenderer>();

	    	material = new Material(shader);
		material.mainTexture = null;
		meshRenderer.material = material;
		meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		meshRenderer.receiveShadows = false;
	
		// Registration lets the static Free reach every initialized line.
		polyLines.Add(this);

		isInitialized = true;
	}


	void Update()
	{
		if (renderQueue != lastRenderQueue) {
			// The material is drawn one queue slot after the requested value.
			material.renderQueue = renderQueue+1;
			lastRenderQueue = renderQueue;
		}

		// With scrollSpeed -3, the U offset falls by 3 per second, and the tiling of 2 repeats the
		// texture twice along the strip.
		material.mainTextureOffset = new Vector2(Time.time * scrollSpeed, 0f);
	}

	void OnDestroy()
	{
		if (meshRenderer) {
			foreach (Material mtl in meshRenderer.materials) {
				mtl.mainTexture = null;
				Destroy(mtl);
			}
		}
		if (meshFilter) {
			meshFilter.sharedMesh = null;
		}
		if (arrowMesh) {
			Destroy(arrowMesh);
		}

                if( material ) {
			material.mainTexture = null;
                	Destroy(material);
		}

		meshRenderer = null;
		meshFilter = null;
		arrowMesh = null;
		material = null;
		arrowTextureRed = null;
		arrowTextureBlue = null;
	}

	public void FreeTexture()
	{
		if (arrowTextureRed) {
			Resources.UnloadAsset(arrowTextureRed);
		}
		if (arrowTextureBlue) {
			Resources.UnloadAsset(arrowTextureBlue);
		}
	}

	public static void Free()
	{
		foreach (var ln in polyLines) {
			if (ln) {
				// Destroys the PolyLine component; its OnDestroy frees the materials and mesh.
				Destroy(ln);
			}
		}
		polyLines.Clear();
	}

	private Mesh CreateArrowMesh(float startAlpha, float endAlpha)
	{
		if (arrowMesh != null) {
			return arrowMesh;
		}

		arrowMesh = new Mesh();

		var colors = new List<Color>();
		var uv = new List<Vector2>();
		var triangles = new List<int>();

		float height = 1f;
		float stride = height / polyLineUVCount;

		// initialize position 
		var positions = new List<Vector2>();
		for (int i = 0; i < polyLinePositionCount; i++)
		{
			positions.Add (new Vector2 (0f, i * stride));
		}
		// A vertical line of height 1 and width 1 is set first, because Unity rejects triangle
		// indices beyond the current vertex count.
		TransformArrowMesh (ref arrowMesh, positions, height, height);

		for (int i = 0; i < polyLineVertexCount; i++)
		{
			if (i < 2)
			{
				// Only the first pair (vertices 0–1) and the last pair (44–45) carry the given
				// alphas; all others are opaque white.
				colors.Add( new Color(1f, 1f, 1f, startAlpha) );
			} else if (i >= polyLineTriangleCount) {
				colors.Add( new Color(1f, 1f, 1f, endAlpha) );
			} else {
				colors.Add(Color.white);
			}

			int index = i >> 1;
			// Both vertices of pair k get u = k/22. Even vertices get v = 1 and odd ones v = 0, so
			// U runs along the arrow and V across it.
			float v = (i&0x1)^1;
			float u = 1f * index / polyLineUVCount;

			uv.Add(new Vector2(u, v));
		}

		for (int j = 0; j < polyLineTriangleCount; j+=2)
		{
			// Each pass joins pair j/2 to the next pair with two triangles; j stops at 42, so the
			// last quad uses vertices 42–45.
			triangles.Add(j+1);
			triangles.Add(j+3);
			triangles.Add(j);
			triangles.Add(j+2);
			triangles.Add(j);
			triangles.Add(j+3);
		}

		arrowMesh.colors = colors.ToArray();
		arrowMesh.uv = uv.ToArray();
		arrowMesh.triangles = triangles.ToArray();

		return arrowMesh;
	}

	private static void TransformArrowMesh(ref Mesh mesh, List<Vector2> positions, float startWidth, float endWidth)
	{
		var verticles = new List<Vector3>();

		int index = 0;
		float startWidthHalf = startWidth * 0.5f;
		float endWidthHalf = endWidth * 0.5f;
		// Width grows linearly with the vertex index i, which steps by 2. For example, half widths
		// 5 and 28 give div 0.5, so the pair at i=10 gets half width 10.
		float div = (endWidthHalf - startWidthHalf) / polyLineVertexCount;

		// first position dummy
		Vector2 prePos = positions[0] + (positions[0] - positions[1]);
		for (int i = 0; i < polyLineVertexCount; i+=2)
		{
			Vector2 position = positions[index++];
			Vector2 between = (position - prePos).normalized;

			// Coincident points normalize to zero; falling back to straight up keeps the pair from
			// collapsing onto one point.
			if (between.sqrMagnitude <= 0f) between = new Vector2(0f, 1f);

			between *= startWidthHalf + div*i;

			// (x+by, y-bx) and (x-by, y+bx) are offsets perpendicular to direction b, one on each
			// side of the center point.
			verticles.Add(new Vector3(position.x + between.y, position.y - between.x));
			verticles.Add(new Vector3(position.x - between.y, position.y + between.x));

			prePos = position;
		}

		mesh.vertices = verticles.ToArray();
	}

	// 矢印のPolyLineを設定する
	public void SetArrow(ArrowType type, Vector2 startPos, Vector2 endPos, float startWidth, float endWidth, float startAlpha, float endAlpha) 
	{
		InitPolyLine(startAlpha, endAlpha);

		UpdateArrow(startPos, endPos, startWidth, endWidth);

		cacheTransform.localScale = Vector3.one;

		SetArrowType (type);
	}

	// 矢印のテクスチャを設定する 
	public void SetArrowType(ArrowType type)
	{
		switch (type) {
		case ArrowType.Red:
			material.mainTexture = arrowTextureRed;
			material.mainTextureScale = new Vector2(polyLineScaleU, 1f);
			break;
		case ArrowType.Blue:
			material.mainTexture = arrowTextureBlue;
			material.mainTextureScale = new Vector2(polyLineScaleU, 1f);
			break;
		}
	}

	public void UpdateArrow(Vector2 startPos, Vector2 endPos, float startWidth, float endWidth) 
	{
		var positionList = new List<Vector2>();

		Vector2 controllPoint;
		Vector2 vector = endPos - startPos;
		Vector2 midPoint = startPos + (vector * 0.5f);
		
		// The control offset shrinks as the arrow lengthens: length 100 gives (1 - 100/500)*200 =
		// 160, and any length of 450 or more gives 20.
		float then = (1f - Mathf.Clamp(vector.magnitude, betweenMinLength, betweenMaxLength) / betweenLength) * controllPosLength;
		float diffVectorY = Mathf.Abs(vector.y);
		vector = vector.normalized * then;

		// Both branches add the absolute value of x, so the curve bows upward whether the arrow
		// points left or right.
		if (vector.x >= 0f){
			controllPoint = new Vector3(midPoint.x, midPoint.y + vector.x);
		} else {
			controllPoint = new Vector3(midPoint.x, midPoint.y - vector.x);
		}

		float maxYPosition = Mathf.Max(startPos.y, endPos.y);

		// if not enough height, extends
		if (controllPoint.y - maxYPosition < (controllPosLength)) {
			controllPoint.y = maxYPosition + controllPosLength;
		}

		// Start (0,0) and end (0,100) give control y = 50, raised to 300, then plus 100*0.5 = 350.
		if (vector.y >= 0f) {
			controllPoint.y += diffVectorY * 0.5f;
		}
		
		// The start, 21 interior samples at t = i/22 and the end make exactly the 23 points that
		// TransformArrowMesh reads.
		positionList.Add(startPos);
		float step = 1f / polyLineUVCount;

		// beziar curve
		for (int i = 1; i < polyLineUVCount; i++) {
			Vector2 point = CalculateBezier(startPos, controllPoint, endPos, i*step);
			positionList.Add(point);
		}

		positionList.Add(endPos);

		TransformArrowMesh(ref arrowMesh, positionList, startWidth, endWidth);
	}

	private Vector2 CalculateBezier(Vector2 pos0, Vector2 pos1, Vector2 pos2, float t)
	{
		// (1-t)²P0 + 2(1-t)tP1 + t²P2; at t = 0.5 this is 0.25P0 + 0.5P1 + 0.25P2.
		float tt = t*t;
		float ut = 1f - t;
		float utut = ut*ut;
		
		float x = utut*pos0.x + 2f*ut*t*pos1.x + tt*pos2.x;
		float y = utut*pos0.y + 2f*ut*t*pos1.y + tt*pos2.y;
		
		return new Vector2(x, y);
	}
}
