/*
 * Builds and animates a nine-cell quad mesh over a 4x4 vertex grid that draws a scrolling,
 * edge-faded texture effect described by an EnvEff record. Init(EnvEff, int) clones the record,
 * creates the mesh, material and renderer, loads the texture, and fixes vertex positions, colours
 * and base UV offsets in uvs0. MyFixedUpdate advances the frame counter and scroll offset, which
 * Update turns into fresh UVs and an optional sliding offset on top of the stored position.
 * Init(int) only changes depth and relies on originalLocalPosition set by the full Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvEffect : MonoBehaviour {
	private Mesh mesh;
	Vector3 [] vertices = new Vector3[16];
	Color [] colors = new Color[16];
	Vector2 [] uvs = new Vector2[16];
	private Vector2 [] uvs0 = new Vector2[16];
	int [] triangles = new int[54];
	private float textureWidth;
	private float textureHeight;
	private float textureInvWidth;
	private float textureInvHeight;

	EnvEff _envEff;
	public EnvEff envEff { get { return _envEff; } set { _envEff = value; } }
	float texScale;
	float texInvScale;
	Vector2 deltaUv;
	Vector2 animUv;
	int animFrame = 0;
	Vector3 position;
	Vector3 originalLocalPosition;

	public void Init(int z)
	{
        position = originalLocalPosition + new Vector3(0, 0, z);
	}

	//--------------------------------------------------------------------------------
	public void Init(EnvEff envEff, int z) {
		var resourceManager = SingleObject<ResourceManager>.instance;
		Renderer renderer = GetComponent<Renderer>();
		this.envEff = envEff.Clone();
		// Scale and velocities are divided by 0x10000, so a scale of 0x8000 gives texScale 0.5 and
		// texInvScale 2.
		texScale     = envEff.scale / (float)0x10000;
		texInvScale  = 1 / texScale;
		animFrame = 0;
		animUv    = new Vector2(0, 0);
		deltaUv   = new Vector2(envEff.vu, envEff.vv) / (float)0x10000;
		//-----
		originalLocalPosition = transform.localPosition;
        position = transform.localPosition + new Vector3(0, 0, z);
		//-----
		MeshFilter mf = gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
		mesh = new Mesh();
		mf.mesh = mesh;
		//-----
		Material material = new Material(Shader.Find(EnvEff.GetBlendShaderNames()[envEff.blend]));
		renderer = gameObject.AddComponent<MeshRenderer>();
		renderer.material = material;
		//-----
		Texture2D tex = resourceManager.LoadMapObjTexture( envEff.mapObjId );
		// With no texture, the size fields keep their earlier values, zero on a fresh component.
		if (tex != null) {
			renderer.material.mainTexture = tex;
			textureWidth  = tex.width;
			textureHeight = tex.height;
			textureInvWidth  = 1 / (float)tex.width;
			textureInvHeight = 1 / (float)tex.height;
			tex.wrapMode  = TextureWrapMode.Repeat;
		}
		//-----
		Color normalColor = envEff.color.ToColor();
		Color blackColor = new Color(normalColor.r, normalColor.g, normalColor.b, 0);
		// The outer ring of vertices gets alpha 0 so the effect fades at its border. Columns sit
		// at 0,0,w,w with the inner two pulled in by left and right: w 100, left 10, right 20
		// gives 0,10,80,100. uvs0 keeps this unshifted layout before x,y offset and FlipY.
		for (int y = 0; y <= 3; y++) {
			for (int x = 0; x <= 3; x++) {
				int i = y * 4 + x;
				colors[i] = (x == 0 || x == 3 || y == 0 || y == 3) ? blackColor : normalColor;
				Vector3 v = new Vector3((x <= 1 ? 0 : envEff.w), (y <= 1 ? 0 : envEff.h), 0);
				if (x == 1) { v.x += envEff.left; }
				if (x == 2) { v.x -= envEff.right; }
				if (y == 1) { v.y += envEff.top; }
				if (y == 2) { v.y -= envEff.bottom; }
				uvs0[i] = v;
				v.x += envEff.x;
				v.y += envEff.y;
				vertices[i] = v.FlipY();
			}
		}
		List<int> triList = new List<int>();
		for (int y = 0; y < 3; y++) {
			for (int x = 0; x < 3; x++) {
				// These two corner cells use the other diagonal, so every corner cell leaves its
				// inner vertex off the split line. Nine cells of six indices fill 54 entries.
				if ((x == 2 && y == 0) || (x == 0 && y == 2)) {
					triList.Add(y * 4 + x + 0);
					triList.Add((y + 1) * 4 + x + 1);
					triList.Add((y + 1) * 4 + x + 0);
					triList.Add(y * 4 + x + 0);
					triList.Add(y * 4 + x + 1);
					triList.Add((y + 1) * 4 + x + 1);
				}
				else {
					triList.Add(y * 4 + x + 0);
					triList.Add(y * 4 + x + 1);
					triList.Add((y + 1) * 4 + x + 0);
					triList.Add((y + 1) * 4 + x + 0);
					triList.Add(y * 4 + x + 1);
					triList.Add((y + 1) * 4 + x + 1);
				}
			}
		}
		triangles = triList.ToArray();
		//-----
		mesh.vertices  = vertices;
		mesh.colors    = colors;
		// uvs is still zero here; the first Update fills it.
		mesh.uv        = uvs;
		mesh.triangles = triangles;
	}

	//--------------------------------------------------------------------------------
	public void MyFixedUpdate() {
		animFrame++;
		// Repeat keeps the offset within one texture period in scaled units, so it never grows
		// without bound.
		animUv.x = Mathf.Repeat(animUv.x + deltaUv.x, textureWidth  * texScale);
		animUv.y = Mathf.Repeat(animUv.y + deltaUv.y, textureHeight * texScale);
	}

	//--------------------------------------------------------------------------------
	void Update() {
		for (int y = 0; y <= 3; y++) {
			for (int x = 0; x <= 3; x++) {
				int i = y * 4 + x;
				// V counts from h downward. Dividing by texture size and texScale makes a 64-wide
				// texture with texScale 0.5 map x 32 to U 1.
				uvs[i] = new Vector2((uvs0[i].x - animUv.x) * textureInvWidth, (envEff.h - uvs0[i].y + animUv.y) * textureInvHeight) * texInvScale;
			}
		}
		mesh.uv = uvs;
		Vector3 localPosition = Vector3.zero;
		if (envEff.isMove) {
			// Sawtooth: the masked frame modulo mtx, minus mtx/2, times mx/65536. With mtx 60,
			// frame 75 gives 15−30 = −15.
			if (envEff.mtx != 0) { localPosition.x = envEff.mx / (float)0x10000 * (((animFrame & 0x7FFFFFFF) % envEff.mtx) - envEff.mtx / 2); }
			if (envEff.mty != 0) { localPosition.y = envEff.my / (float)0x10000 * (((animFrame & 0x7FFFFFFF) % envEff.mty) - envEff.mty / 2); }
		}
		transform.localPosition = position + localPosition;
	}

	//--------------------------------------------------------------------------------
	void OnDestroy() {
		DestroyImmediate(mesh);
		// Unload must run before the material is destroyed because it reads the material's
		// texture.
		Unload();
		DestroyImmediate(GetComponent<Renderer>().material);
	}

	//--------------------------------------------------------------------------------
	void Unload() {
		Renderer renderer = GetComponent<Renderer>();
		Destroy(renderer.material.mainTexture);
		renderer.material.mainTexture = null;
	}
}
