// Stand-in for Unity's UnityEngine.Resources and TextAsset: assets from the "Resources" folder under the working directory, and prefabs the start registers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Action<GameObject>> prefabBuilders = new Dictionary<string, Action<GameObject>>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static GameObject prefabHolder;

		/// <summary>Stand-in only: a prefab at that path; build adds its components and children (they stay asleep until Instantiate clones them).</summary>
		public static void RegisterPrefab(string path, Action<GameObject> build) { prefabBuilders[path] = build; }

		/// <summary>Stand-in only: a prefab at that path holding one component of each type.</summary>
		public static void RegisterPrefab(string path, params Type[] components)
		{
			RegisterPrefab(path, go => { foreach (Type t in components) go.AddComponent(t); });
		}

		/// <summary>Forgets the registered prefabs and the loaded assets (EngineLoop.Reset).</summary>
		internal static void Reset()
		{
			prefabBuilders.Clear();
			loaded.Clear();
			prefabHolder = null;
		}

		/// <summary>The folder the assets are read from: "Resources" under the working directory.</summary>
		static string Folder { get { return Path.Combine(Environment.CurrentDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>The asset at the path (without extension): a registered prefab, else a file (see FromFile).</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (!loaded.TryGetValue(path, out asset) || asset == null)
			{
				asset = Create(path);
				if (asset == null) return null;
				loaded[path] = asset;
			}
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : (asset as GameObject)?.GetComponent(systemTypeInstance);
		}

		static Object Create(string path)
		{
			if (prefabBuilders.TryGetValue(path, out Action<GameObject> build))
			{
				GameObject prefab = NewPrefab(Path.GetFileName(path));
				build(prefab);
				return prefab;
			}
			string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path)) return FromFile(file);
			return null;
		}

		/// <summary>A new prefab, asleep under an inactive holder that outlives scene loads.</summary>
		static GameObject NewPrefab(string name)
		{
			if (prefabHolder == null)
			{
				prefabHolder = new GameObject("Resources (prefabs)");
				prefabHolder.SetActive(false);
				prefabHolder.hideFlags = HideFlags.HideAndDontSave;
				Object.DontDestroyOnLoad(prefabHolder);
			}
			GameObject prefab = new GameObject(name);
			prefab.transform.SetParent(prefabHolder.transform, false);
			return prefab;
		}

		/// <summary>A prefab from its text form: a line a component, its type name, a space and its serialized fields as JSON.</summary>
		static GameObject PrefabFromText(string name, string text)
		{
			GameObject prefab = NewPrefab(name);
			foreach (string line in text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
			{
				int space = line.IndexOf(' ');
				string typeName = space < 0 ? line : line.Substring(0, space);
				Type type = null;
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
					if ((type = assembly.GetType(typeName)) != null) break;
				if (type == null)
				{
					Debug.LogWarning("The referenced script (" + typeName + ") on this Behaviour is missing!");
					continue;
				}
				Component component = prefab.AddComponent(type);
				if (space >= 0) JsonUtility.FromJsonOverwrite(line.Substring(space + 1), component);
			}
			return prefab;
		}

		/// <summary>A file as an asset: images as Texture2D, fonts as Font, sounds as AudioClip, prefabs (text form) as GameObject, anything else as TextAsset.</summary>
		internal static Object FromFile(string file) { return FromBytes(Path.GetFileName(file), File.ReadAllBytes(file)); }

		internal static Object FromBytes(string fileName, byte[] data)
		{
			string ext = Path.GetExtension(fileName).ToLowerInvariant();
			Object asset;
			if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
			{
				Texture2D texture = new Texture2D(2, 2);
				texture.LoadImage(data);
				asset = texture;
			}
			else if (ext == ".ttf" || ext == ".otf") asset = new Font();
			else if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") asset = new AudioClip();
			else if (ext == ".prefab") asset = PrefabFromText(fileName, System.Text.Encoding.UTF8.GetString(data));
			else asset = new TextAsset(data);
			asset.name = Path.GetFileNameWithoutExtension(fileName);
			return asset;
		}

		/// <summary>Every asset of the type in the folder at the path: registered prefabs under it, then files.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			string prefix = path.TrimEnd('/') + "/";
			foreach (string key in new List<string>(prefabBuilders.Keys))
				if (key.StartsWith(prefix, StringComparison.Ordinal) && key.IndexOf('/', prefix.Length) < 0 && Load(key, typeof(T)) is T found) list.Add(found);
			string dir = Path.Combine(Folder, path);
			if (Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir))
					if (Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file), typeof(T)) is T found && !list.Contains(found)) list.Add(found);
			return list.ToArray();
		}

		/// <summary>Forgets the loaded asset: the next Load reads it afresh.</summary>
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(loaded))
				if (ReferenceEquals(pair.Value, assetToUnload)) loaded.Remove(pair.Key);
		}

		/// <summary>Forgets the loaded files (registered prefabs stay); done at once.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(loaded))
				if (!(pair.Value is GameObject)) loaded.Remove(pair.Key);
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}
	}

	/// <summary>A text or binary file asset.</summary>
	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }

		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}
}
