/*
 * Draws a full-screen wipe as a mesh of horizontal rows, each with a solid band and a
 * colour-blended edge, and slides the rows sideways to cover the screen (WipeIn) or uncover it
 * (WipeOut). WipeIn and WipeOut go through SetWipeAction, which picks a random easing curve per
 * row and prepares row colours. Update then moves the vertices each frame until the wipeTime
 * countdown reaches zero, sets the finished state and fires the matching one-shot callback. Start
 * builds the mesh and replays any wipe requested before it ran.
 */
using UnityEngine;
using System;

public class BattleWipe : MonoBehaviour
{
	/// <summary>
	/// Number of rows, spaced evenly over the virtual screen height; each row follows its own
	/// easing curve.
	/// </summary>
	const int cutWipe = 72;

	private float width;
	private float halfWidth;
	private float blendWidth;

	private float wipeTime;

	private float wipeTimeInv = 1.0f;
	/// <summary>
	/// Per-row index into widths, from 0 to 3, chosen in SetWipeAction.
	/// </summary>
	private int[] wipeTs = new int[cutWipe];

	enum WipeType
	{
		In, InEnd, Out, OutEnd,
	};
	/// <summary>
	/// Starting in OutEnd means the first accepted request is WipeIn.
	/// </summary>
	WipeType type = WipeType.OutEnd;
	public bool isWipeIdle{ get { return type == WipeType.OutEnd || type == WipeType.InEnd; } }
	public bool isWipeIn{ get { return type == WipeType.In; } }
	public bool isWipeInEnd{ get { return type == WipeType.InEnd; } }
	public bool isWipeOut{ get { return type == WipeType.Out; } }
	public bool isWipeOutEnd{ get { return type == WipeType.OutEnd; } }

	Color[] updateColor;

	float[] widths = new float[5];

	Transform _cacheTrans;
	GameObject _cacheObject;
	public Transform cacheTrans { get { if(!_cacheTrans) _cacheTrans = this.transform; return _cacheTrans; } }
	public GameObject cacheObject { get { if(!_cacheObject) _cacheObject = this.gameObject; return _cacheObject; } }


	Mesh mesh;
	MeshFilter mf;
	MeshRenderer mr;
	Texture2D tex;
	Material mat;

	public Color wipeBlend = new Color(0.5f, 0.5f, 0.5f, 0.0f);

	public Color wipeBackColor = Color.black;

	public Action wipeInEndCallBack;
	public Action wipeOutEndCallBack;

	public int startRenderQueue = 3000;

	void Start ()
	{

		mf = this.cacheObject.AddComponent<MeshFilter> ();
		mr = this.cacheObject.AddComponent<MeshRenderer> ();

		mesh = new Mesh ();

		mat = new Material (Shader.Find ("Sprites/Default"));
		tex = new Texture2D (1, 1);
		tex.name = "wipeTexture";
		tex.SetPixel (0, 0, Color.white);
		tex.Apply ();

		mat.mainTexture = tex;
		mat.renderQueue = startRenderQueue;

		mr.material = mat;
		mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		mr.receiveShadows = false;

		// With a virtual height of 720, rows are 720/71 ≈ 10.14 apart, from y = 360 for row 0 down
		// to y = -360 for row 71.
		float hsplit = (SystemConfig.virtualScreenHeight / (float)(cutWipe - 1));
		float hpos = -SystemConfig.virtualScreenHeight / 2.0f;
		width = SystemConfig.virtualScreenWidth * 1.5f;
		halfWidth = SystemConfig.virtualScreenWidth / 2.0f;
		// With a virtual width of 1280: width 1920, halfWidth 640, blendWidth 640.
		blendWidth = this.width - SystemConfig.virtualScreenWidth;

		Vector3[] verts = new Vector3[cutWipe * 3];
		Color[] colors = new Color[cutWipe * 3];
		Vector2[] uvs = new Vector2[cutWipe * 3];
		int[] triangles = new int[(cutWipe - 1) * 12];


		// Each row has three vertices at the same y, for the left, middle and right columns;
		// Update sets their x.
		for (int i = 0; i < cutWipe; i++) {
			int vi = i * 3;
			verts [vi + 0] = verts [vi + 1] = verts [vi + 2] = -Vector2.up * (hpos + i * hsplit);
			colors [vi + 0] = colors [vi + 1] = colors [vi + 2] = wipeBackColor;
			uvs [vi + 0] = uvs [vi + 1] = uvs [vi + 2] = Vector2.zero;

			// The last row has no row below it to join with triangles.
			if (i >= cutWipe - 1)
				break;

			// Two quads join this row to the next: columns 0–1 form the blended edge and columns
			// 1–2 form the solid band.
			int ti = i * 12;
			triangles [ti + 0] = vi + 0;
			triangles [ti + 1] = vi + 3;
			triangles [ti + 2] = vi + 1;
			triangles [ti + 3] = vi + 4;
			triangles [ti + 4] = vi + 1;
			triangles [ti + 5] = vi + 3;
			triangles [ti + 6] = vi + 1;
			triangles [ti + 7] = vi + 5;
			triangles [ti + 8] = vi + 2;
			triangles [ti + 9] = vi + 5;
			triangles [ti + 10] = vi + 1;
			triangles [ti + 11] = vi + 4;
		}
		mesh.vertices = verts;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mf.sharedMesh = mesh;
		
		// A wipe requested before Start only recorded its type and time. The type is reset to the
		// matching end state so the call passes the state check again and now builds the colours.
		if (type == WipeType.OutEnd) {
			this.cacheObject.SetActive (false);
		} else if (type == WipeType.In) {
			this.type = WipeType.OutEnd;
			this.WipeIn (wipeTime);
		} else {
			this.type = WipeType.InEnd;
			this.WipeOut (wipeTime);
		}
	}

	void OnDestroy ()
	{
		if (mesh) {
			UnityEngine.Object.Destroy (mesh);
		}
		if (mf) {
			UnityEngine.Object.Destroy (mf.mesh);
		}
		if (mr) {
			foreach (var m in mr.materials) {
				UnityEngine.Object.Destroy (m);
			}
		}
		if (tex) {
			UnityEngine.Object.Destroy (tex);
		}
		if (mat) {
			UnityEngine.Object.Destroy (mat);
		}
		mesh = null;
		mf = null;
		mr = null;
		tex = null;
		mat = null;
	}

	public bool WipeIn (float time)
	{
		return this.SetWipeAction (time, WipeType.In, WipeType.OutEnd);
	}



	public bool WipeOut (float time)
	{
		return this.SetWipeAction (time, WipeType.Out, WipeType.InEnd);
	}

	bool SetWipeAction (float time, WipeType wipeType, WipeType endType)
	{
		// A wipe starts only from the opposite finished state, so WipeIn needs OutEnd and WipeOut
		// needs InEnd.
		if (type != endType) {
			return false;
		}

		// The clamp keeps wipeTimeInv finite and makes every wipe last at least 0.1 seconds.
		time = Mathf.Max (0.1f, time);

		this.type = wipeType;
		this.wipeTime = time;

		// The mesh does not exist yet, so Start replays this call.
		if (mesh == null) {
			return true;
		}

		this.wipeTimeInv = 1.0f / time;

		bool isIn = this.isWipeIn;

		Color[] colors = this.mesh.colors;
		Color c0, c1, c2;
		// The blend colour sits on the outer edge that leads the motion: column 0 when wiping in,
		// column 2 when wiping out.
		if (isIn) {
			c0 = wipeBlend;
			c1 = c2 = wipeBackColor;
		} else {
			c2 = wipeBlend;
			c0 = c1 = wipeBackColor;
		}

		//1つ前と同じ時数を返さないようにランダム設定
		bool next = false;
		int bt = 0;
		for (int i = 0; i < cutWipe; i++) {
			// When a row matches the one before, the next row adds 1 or 2 modulo 4, which always
			// differs from the previous value.
			int t = next ? (bt + UnityEngine.Random.Range (1, 3)) % 4 : UnityEngine.Random.Range (0, 3);
			wipeTs [i] = t;
			next = bt == t;
			bt = t;

			int ci = i * 3;
			colors [ci + 0] = c0;
			colors [ci + 1] = c1;
			colors [ci + 2] = c2;
		}

		// Update applies these colours together with the first new vertex positions.
		this.updateColor = colors;
		
		this.cacheObject.SetActive (true);
		return true;
	}

	void Update ()
	{
		float t;

		// A zero countdown marks the component as idle.
		if (0.0f >= wipeTime)
			return;

		this.wipeTime = Mathf.Max (0.0f, wipeTime - Time.deltaTime);
		// t rises from 0 to 1 as the countdown runs out.
		t = 1.0f - wipeTime * wipeTimeInv;
		float e = GameBattle.GameUtility.EaseOutQuad (t);
		widths [0] = GameBattle.GameUtility.EaseInQuad (e) * width;
		widths [1] = GameBattle.GameUtility.EaseInCubic (e) * width;
		widths [2] = GameBattle.GameUtility.EaseInQuart (e) * width;
		widths [3] = GameBattle.GameUtility.EaseInQuint (e) * width;

		Vector3[] verts = mesh.vertices;

		bool isIn = this.isWipeIn;


		for (int i = 0; i < cutWipe; i++) {
			float v1, v2, v3;
			if (isIn) {
					// With width 1280: v3 stays at 1280, and v2 reaches -640 when widths equals
					// 1920, so the solid band covers the screen from -640 to 640.
					v3 = (-halfWidth + width);
				v2 = (-halfWidth + width) - widths [wipeTs [i]];
					v1 = v2 - this.blendWidth;
			} else {
					// The left edge stays at -1280, and v2 moves left from 640, shrinking the
					// solid band.
					v1 = halfWidth - width;
				v2 = halfWidth - widths[wipeTs[i]];
					v3 = v2 + this.blendWidth;
			}
			int vi = i * 3;
			verts [vi + 0].x = v1;
			verts [vi + 1].x = v2;
			verts [vi + 2].x = v3;
		}
		mesh.vertices = verts;
		if (this.updateColor != null) {
			mesh.colors = this.updateColor;
			this.updateColor = null;
		}

		// The type is set before the callback runs, so the callback can start the opposite wipe at
		// once.
		if (this.wipeTime <= 0.0f) {
			if (!isIn) {
				this.cacheObject.SetActive (false);
			}

			if (isIn) {
				this.type = WipeType.InEnd;
				if (this.wipeInEndCallBack != null) {
					this.wipeInEndCallBack ();
					this.wipeInEndCallBack = null;
				}
			} else {
				this.type = WipeType.OutEnd;
				if (this.wipeOutEndCallBack != null) {
					this.wipeOutEndCallBack ();
					this.wipeOutEndCallBack = null;
				}
			}
		}
	}

}
