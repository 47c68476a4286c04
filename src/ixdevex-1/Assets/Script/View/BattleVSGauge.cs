/*
 * Draws two slanted horizontal bars as one mesh and stretches their right edges to show two
 * fractions of a fixed width. Start builds the mesh, a material from a named shader, and cached
 * vertex and UV arrays. After that, UpdateGauge moves only the right-hand vertices and their U
 * coordinates and uploads both arrays again. The lower strip (vertices 0–3, V 0 to 0.5, z 0)
 * follows the sub value. The upper strip (vertices 4–7, V 0.5 to 1, z 1) follows the main value.
 * Update copies later changes of the public renderQueue to the material, and OnDestroy frees what
 * Start created.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class BattleVSGauge : MonoBehaviour {

	private Mesh sharedMesh;
	private Material sharedMaterial;
	private Vector3[] vtxs;
	private Vector2[] uvs;

	[SerializeField] private Texture2D mainTexture;
	
	/// <summary>
	/// Last queue value pushed to the material; Update compares it with renderQueue to spot
	/// changes.
	/// </summary>
	private int _renderQueue = 3000;
	public int renderQueue = 3000;
	
	[SerializeField] private int textureWidth = 64;
	[SerializeField] private float width = 500.0f;
	[SerializeField] private float height = 15.0f;
	[SerializeField] private float rot = 25.0f;
	
	private float texInvWidth = 1.0f;
	private float rotTan;
	
	void Start () {
		GetComponent<MeshFilter>().sharedMesh = sharedMesh = new Mesh();

		MeshRenderer mr = GetComponent<MeshRenderer>();
		mr.material = sharedMaterial = new Material(Shader.Find("NT/Custom/ParticleVtxColor"));
		mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		mr.receiveShadows = false;

		sharedMaterial.mainTexture = mainTexture;
		sharedMaterial.renderQueue = renderQueue;
		_renderQueue = renderQueue;

		// The clamp keeps the tangent finite. For example, rot 25 and height 15 give rotTan ≈
		// 0.466 × 15 ≈ 7, the X shift of each top edge against its bottom edge.
		rot = Mathf.Clamp(rot, -89.0f, 89.0f);
		rotTan = Mathf.Tan(rot * Mathf.Deg2Rad) * height;
		texInvWidth = 1.0f / textureWidth;
		
		vtxs = new Vector3[8];
		uvs = new Vector2[8];
		Color[] cols = new Color[8];
		int[] tris = new int[12];
		for (int p = 0; p < 2; p++) {
			int vi = p * 4;
			int ti = p * 6;
			// Within each strip, +0/+1 are the bottom-left and bottom-right corners and +2/+3 the
			// top ones; all start at the left edge, so the bar has zero length until UpdateGauge
			// runs.
			vtxs[vi + 2] = vtxs[vi + 3] = (Vector3.up * 0.5f * height + Vector3.forward * p);
			vtxs[vi + 0] = vtxs[vi + 1] = (Vector3.down * 0.5f * height + Vector3.forward * p);
			vtxs[vi + 2].x += rotTan * 0.5f;
			vtxs[vi + 0].x -= rotTan * 0.5f;

			uvs[vi + 2] = uvs[vi + 3] = (Vector2.up * (p +1) * 0.5f);
			uvs[vi + 0] = uvs[vi + 1] = (Vector2.up * p * 0.5f);
			// U equals (x + rotTan/2) / textureWidth, so the bottom-left corner maps to U 0 and U
			// grows by 1 every textureWidth units.
			uvs[vi + 2].x += rotTan * texInvWidth;
			cols[vi + 0] = cols[vi + 1] = cols[vi + 2] = cols[vi + 3] = Color.white;
			
			tris[ti + 0] = vi + 0;
			tris[ti + 1] = vi + 2;
			tris[ti + 2] = vi + 1;
			tris[ti + 3] = vi + 3;
			tris[ti + 4] = vi + 1;
			tris[ti + 5] = vi + 2;
		}
		// Vertices are assigned before triangles because Unity rejects triangle indices beyond the
		// current vertex count.
		UpdateMesh();
		sharedMesh.colors = cols;
		sharedMesh.triangles = tris;
	}

	private void UpdateMesh() {
		sharedMesh.vertices = vtxs;
		sharedMesh.uv = uvs;
	}

	/// <summary>
	/// main and sub are fractions of width. With main 0.5, width 500 and rotTan 7, vertex 7 (top
	/// right) moves to 253.5 and vertex 5 (bottom right) to 246.5, keeping the slant parallel to
	/// the left edge.
	/// </summary>
	public void UpdateGauge(float main, float sub) {
		float mainw = main * width;
		vtxs[7].x = mainw + rotTan * 0.5f;
		vtxs[5].x = mainw - rotTan * 0.5f;
		uvs[7].x = (mainw + rotTan) * texInvWidth;
		uvs[5].x = mainw * texInvWidth;
		
		float subw = sub * width;
		vtxs[3].x = subw + rotTan * 0.5f;
		vtxs[1].x = subw - rotTan * 0.5f;
		uvs[3].x = (subw + rotTan) * texInvWidth;
		uvs[1].x = subw * texInvWidth;
		UpdateMesh();
	}
	
	void Update () {
		if (_renderQueue != renderQueue) {
			sharedMaterial.renderQueue = renderQueue;
			_renderQueue = renderQueue;
		}
	}
	
	void OnDestroy()
	{
		// Releases the serialized texture through Resources and destroys the material and mesh
		// that Start allocated.
		if (mainTexture) Resources.UnloadAsset(mainTexture);
		mainTexture = null;
		
		if (sharedMaterial) {
			if (sharedMaterial.mainTexture) Resources.UnloadAsset(sharedMaterial.mainTexture);
			sharedMaterial.mainTexture = null;
			Destroy(sharedMaterial);
			sharedMaterial = null;
		}
		
		if (sharedMesh) {
			Destroy(sharedMesh);
			sharedMesh = null;
		}
	}
}
