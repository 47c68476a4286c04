// Stand-in for Unity's UnityEngine.Material and Shader: a shader by name and the property values set on the material.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Shader.Find here makes a shader for any name that is not empty, unlike Unity, which returns
	/// null for a shader it does not have.
	/// </summary>
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		/// <summary>The shader of that name (one object a name).</summary>
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> values = new Dictionary<string, object>();
		int queue = -1;

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }

		public Shader shader { get; set; }

		/// <summary>The draw order: the value set, else the shaders' default queue "Geometry" (2000).</summary>
		public int renderQueue
		{
			// With no queue set, this stub always gives 2000, unlike Unity, which takes the queue
			// from the material's shader.
			get { return queue >= 0 ? queue : 2000; }
			set { queue = value; }
		}

		T Get<T>(string name, T fallback) { object v; return values.TryGetValue(name, out v) && v is T t ? t : fallback; }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", Vector2.one); } set { values["_MainTex_Scale"] = value; } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_Offset", Vector2.zero); } set { values["_MainTex_Offset"] = value; } }

		public void SetTexture(string name, Texture value) { values[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetColor(string name, Color value) { values[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetVector(string name, Vector4 value) { values[name] = value; }

		internal override Object CloneObject()
		{
			Material copy = (Material)base.CloneObject();
			copy.values = new Dictionary<string, object>(values);
			return copy;
		}
	}
}
