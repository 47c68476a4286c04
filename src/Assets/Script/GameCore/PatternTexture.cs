/*
 * Keeps its drawing in a CPU-side colour array and copies it to the Texture2D only in Draw. Fill
 * and Rectangle change the array alone, so nothing shows until Draw runs. The array is width ×
 * height, row by row, starting from the bottom row.
 */
using UnityEngine;

/// <summary>
/// 塗りつぶしと矩形で絵を作るテクスチャ (チュートリアルのマスクなど).
/// Fill / Rectangle で色を置いて、Draw でテクスチャに反映する. 座標は左下原点.
/// </summary>
public class PatternTexture
{
	private int width;
	private int height;
	private Color[] pixels;
	private Texture2D texture;

	public PatternTexture(int _width, int _height)
	{
		// Sizes are at least 1, so a 0 × 0 request still makes a 1 × 1 texture.
		width = Mathf.Max(1, _width);
		height = Mathf.Max(1, _height);
		pixels = new Color[width * height];
		texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
		texture.wrapMode = TextureWrapMode.Clamp;
	}

	/// <summary>全体を塗りつぶします.</summary>
	public void Fill(Color _color)
	{
		for (int i = 0; i < pixels.Length; i++) {
			pixels[i] = _color;
		}
	}

	/// <summary>(_x0, _y0) 〜 (_x1, _y1) の矩形を塗ります (_x1, _y1 は含まない).</summary>
	public void Rectangle(Color _color, int _x0, int _y0, int _x1, int _y1)
	{
		// Corners may come in any order and are clamped to the texture: (10,5)-(2,8) fills x 2..9
		// and y 5..7, and a rectangle wholly outside fills nothing.
		int xmin = Mathf.Clamp(Mathf.Min(_x0, _x1), 0, width);
		int xmax = Mathf.Clamp(Mathf.Max(_x0, _x1), 0, width);
		int ymin = Mathf.Clamp(Mathf.Min(_y0, _y1), 0, height);
		int ymax = Mathf.Clamp(Mathf.Max(_y0, _y1), 0, height);
		for (int y = ymin; y < ymax; y++) {
			for (int x = xmin; x < xmax; x++) {
				// Rows start at the bottom, so index y × width + x puts y = 0 on the lowest row.
				pixels[y * width + x] = _color;
			}
		}
	}

	/// <summary>置いた色をテクスチャに反映します.</summary>
	public void Draw()
	{
		texture.SetPixels(pixels);
		// SetPixels only changes the texture's data; Apply sends it to the GPU.
		texture.Apply();
	}

	public Texture2D GetTexture()
	{
		return texture;
	}
}
