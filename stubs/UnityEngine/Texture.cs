// Stand-in for Unity's UnityEngine.Texture, Texture2D, TextureFormat, FilterMode and TextureWrapMode: pixels kept in memory; LoadImage reads the image's size from the PNG/JPEG header.
using System;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		static Texture2D white;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			Resize(width, height);
			this.format = format;
		}

		public TextureFormat format { get; private set; }

		/// <summary>A 4x4 white texture shared by all callers.</summary>
		public static Texture2D whiteTexture
		{
			get
			{
				if (white == null)
				{
					white = new Texture2D(4, 4) { name = "UnityWhite" };
					for (int i = 0; i < white.pixels.Length; i++) white.pixels[i] = Color.white;
				}
				return white;
			}
		}

		void Resize(int w, int h)
		{
			width = Math.Max(w, 1);
			height = Math.Max(h, 1);
			pixels = new Color[width * height];
		}

		int Index(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Repeat)
			{
				x = ((x % width) + width) % width;
				y = ((y % height) + height) % height;
			}
			else
			{
				x = Mathf.Clamp(x, 0, width - 1);
				y = Mathf.Clamp(y, 0, height - 1);
			}
			return y * width + x;
		}

		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }

		/// <summary>Sets every pixel, row by row from the bottom left.</summary>
		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, pixels, pixels.Length);
		}

		/// <summary>Uploads the pixels to the GPU; with no GPU here the pixels in memory are already what everything reads.</summary>
		public void Apply() { }

		/// <summary>Takes a PNG or JPEG file: its size comes from the header (pixels read back as clear).</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ReadSize(data, out w, out h)) return false;
			Resize(w, h);
			return true;
		}

		static bool ReadSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null) return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
			for (int i = 2; i + 9 < d.Length;)
			{
				if (d[i] != 0xFF) return false;
				byte marker = d[i + 1];
				int length = (d[i + 2] << 8) | d[i + 3];
				if (marker >= 0xC0 && marker <= 0xC3)
				{
					h = (d[i + 5] << 8) | d[i + 6];
					w = (d[i + 7] << 8) | d[i + 8];
					return w > 0 && h > 0;
				}
				i += 2 + length;
			}
			return false;
		}

		internal override Object CloneObject()
		{
			Texture2D copy = (Texture2D)base.CloneObject();
			copy.pixels = (Color[])pixels.Clone();
			return copy;
		}
	}
}
