// Stand-in for Unity's UnityEngine.AssetBundle and AssetBundleRequest: a bundle is a folder, or a zip file, whose assets are its files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		readonly SortedDictionary<string, Func<byte[]>> files = new SortedDictionary<string, Func<byte[]>>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		AssetBundle(string name) { this.name = name; }

		/// <summary>Opens the folder or zip file at path; null when it is missing or (crc != 0) the file's CRC-32 differs.</summary>
		public static AssetBundle LoadFromFile(string path, uint crc)
		{
			if (Directory.Exists(path))
			{
				AssetBundle bundle = new AssetBundle(Path.GetFileName(path));
				foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
				{
					bundle.files[Path.GetRelativePath(path, file).Replace('\\', '/')] = () => File.ReadAllBytes(file);
				}
				return bundle;
			}
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			byte[] data = File.ReadAllBytes(path);
			// The CRC-32 is taken over the raw file bytes here, whereas Unity compares the value
			// with the bundle's uncompressed content.
			if (crc != 0 && Crc32(data) != crc)
			{
				Debug.LogError("CRC Mismatch. Provided " + crc.ToString("x8") + ", calculated " + Crc32(data).ToString("x8") + " from data. Will not load AssetBundle '" + path + "'");
				return null;
			}
			return FromBytes(data, path);
		}

		/// <summary>A bundle from the bytes of a zip file; null when they are not one.</summary>
		internal static AssetBundle FromBytes(byte[] data, string source)
		{
			try
			{
				AssetBundle bundle = new AssetBundle(Path.GetFileNameWithoutExtension(source ?? ""));
				using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						if (entry.FullName.EndsWith("/")) continue;
						MemoryStream content = new MemoryStream();
						using (Stream s = entry.Open()) s.CopyTo(content);
						byte[] bytes = content.ToArray();
						bundle.files[entry.FullName] = () => bytes;
					}
				}
				return bundle;
			}
			catch (InvalidDataException)
			{
				Debug.LogError("The AssetBundle '" + source + "' can't be loaded because it is not a valid bundle.");
				return null;
			}
		}

		static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return ~crc;
		}

		/// <summary>The file named (by path, or by name with or without its extension).</summary>
		string FindFile(string assetName)
		{
			if (files.ContainsKey(assetName)) return assetName;
			foreach (string key in files.Keys)
			{
				string fileName = Path.GetFileName(key);
				if (string.Equals(fileName, assetName, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.GetFileNameWithoutExtension(fileName), assetName, StringComparison.OrdinalIgnoreCase)) return key;
			}
			return null;
		}

		Object Asset(string key)
		{
			Object asset;
			if (!loaded.TryGetValue(key, out asset) || asset == null) loaded[key] = asset = Resources.FromBytes(key, files[key]());
			return asset;
		}

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

		public Object LoadAsset(string name, Type type)
		{
			if (isDestroyed) return null;
			string key = FindFile(name);
			Object asset = key == null ? null : Asset(key);
			return asset != null && type.IsInstanceOfType(asset) ? asset : null;
		}

		public Object[] LoadAllAssets()
		{
			List<Object> all = new List<Object>();
			if (!isDestroyed) foreach (string key in files.Keys) all.Add(Asset(key));
			return all.ToArray();
		}

		/// <summary>The load, done at once.</summary>
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest request = new AssetBundleRequest(LoadAsset(name, type));
			request.Finish();
			return request;
		}

		/// <summary>The first asset of the bundle.</summary>
		public Object mainAsset
		{
			get
			{
				foreach (string key in files.Keys) return isDestroyed ? null : Asset(key);
				return null;
			}
		}

		/// <summary>Closes the bundle; with true, also destroys the assets loaded from it.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object asset in loaded.Values) if (asset != null) asset.isDestroyed = true;
			loaded.Clear();
			isDestroyed = true;
		}
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		internal AssetBundleRequest(Object asset) { this.asset = asset; }

		public Object asset { get; }

		public Object[] allAssets { get { return asset != null ? new[] { asset } : new Object[0]; } }
	}
}
