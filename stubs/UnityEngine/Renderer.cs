// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer and Rendering.ShadowCastingMode: the materials and draw settings set on a renderer.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		readonly List<Material> owned = new List<Material>();

		public bool enabled { get; set; } = true;
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public bool useLightProbes { get; set; } = true;

		/// <summary>The material shared with other renderers (the first one).</summary>
		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { shared = new[] { value }; }
		}

		/// <summary>This renderer's own copies of its materials (made on first use, as Unity does; a clone of the renderer makes its own).</summary>
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < shared.Length; i++)
				{
					if (shared[i] == null || owned.Contains(shared[i])) continue;
					shared[i] = Instantiate(shared[i]);
					owned.Add(shared[i]);
				}
				return (Material[])shared.Clone();
			}
			set
			{
				shared = (Material[])(value ?? new Material[0]).Clone();
				owned.AddRange(shared);
			}
		}

		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { materials = new[] { value }; }
		}
	}

	public sealed class MeshRenderer : Renderer { }
}
