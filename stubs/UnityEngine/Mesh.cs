// Stand-in for Unity's UnityEngine.Mesh, MeshFilter and Bounds: vertex data kept as set, sub-mesh triangles, bounds computed from the vertices.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		Vector2[] uvArray = new Vector2[0];
		Color[] colorArray = new Color[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };

		public Vector3[] vertices { get { return (Vector3[])vertexArray.Clone(); } set { vertexArray = (Vector3[])(value ?? new Vector3[0]).Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvArray.Clone(); } set { uvArray = (Vector2[])(value ?? new Vector2[0]).Clone(); } }
		public Color[] colors { get { return (Color[])colorArray.Clone(); } set { colorArray = (Color[])(value ?? new Color[0]).Clone(); } }

		public Color32[] colors32
		{
			get { return Array.ConvertAll(colorArray, c => (Color32)c); }
			set { colorArray = Array.ConvertAll(value ?? new Color32[0], c => (Color)c); }
		}

		/// <summary>The triangles of every sub-mesh, one after the other; setting them makes one sub-mesh.</summary>
		public int[] triangles
		{
			get { List<int> all = new List<int>(); foreach (int[] t in subMeshes) all.AddRange(t); return all.ToArray(); }
			set { subMeshes = new List<int[]> { (int[])(value ?? new int[0]).Clone() }; }
		}

		public int subMeshCount
		{
			get { return subMeshes.Count; }
			set
			{
				while (subMeshes.Count < value) subMeshes.Add(new int[0]);
				if (value >= 1 && subMeshes.Count > value) subMeshes.RemoveRange(value, subMeshes.Count - value);
			}
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			foreach (int i in triangles)
			{
				if (i >= 0 && i < vertexArray.Length) continue;
				Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
				return;
			}
			subMeshes[submesh] = (int[])triangles.Clone();
		}

		public Bounds bounds { get; set; }

		/// <summary>The box around the vertices.</summary>
		public void RecalculateBounds()
		{
			if (vertexArray.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = vertexArray[0], max = vertexArray[0];
			foreach (Vector3 v in vertexArray) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		/// <summary>Reorders the data for a GPU's vertex cache; with no GPU here the data stays as set.</summary>
		public void Optimize() { }

		public void Clear()
		{
			vertexArray = new Vector3[0];
			uvArray = new Vector2[0];
			colorArray = new Color[0];
			subMeshes = new List<int[]> { new int[0] };
			bounds = new Bounds();
		}

		internal override Object CloneObject()
		{
			Mesh copy = (Mesh)base.CloneObject();
			copy.subMeshes = new List<int[]>(subMeshes);
			return copy;
		}
	}

	/// <summary>Holds the mesh its renderer draws; "mesh" gives this filter its own copy of a shared mesh, as Unity does.</summary>
	public sealed class MeshFilter : Component
	{
		Mesh shared;
		readonly Mesh[] owned = new Mesh[1];

		public Mesh sharedMesh { get { return shared; } set { shared = value; } }

		public Mesh mesh
		{
			get
			{
				if (shared == null || !ReferenceEquals(shared, owned[0])) shared = owned[0] = shared != null ? Instantiate(shared) : new Mesh();
				return shared;
			}
			set { shared = owned[0] = value; }
		}
	}
}
