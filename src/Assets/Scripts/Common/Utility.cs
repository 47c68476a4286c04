/*
 * Shared helpers: a random draw that goes through GameManager when one is present and falls back
 * to UnityEngine.Random otherwise, an HSV colour that converts to RGB, and a Color32-to-Color
 * extension.
 */
using UnityEngine;

/// <summary>
/// 共通の便利クラス
/// </summary>
public static class Utility
{
	/// <summary>
	/// 乱数 (バトル中はバトルの乱数を使い、マルチでも全員が同じ値になる)
	/// </summary>
	public static class Rnd
	{
		/// <summary>
		/// min 以上 max 未満
		/// </summary>
		public static int Range(int min, int max)
		{
			GameManager gm = GameManager.instance;
			// Uses Unity's bool test on gm, so a missing or destroyed GameManager sends the draw
			// to UnityEngine.Random.
			return gm ? gm.RandomRange(min, max) : Random.Range(min, max);
		}
	}

	/// <summary>
	/// 色相・彩度・明度の色
	/// </summary>
	public struct Hsv
	{
		public float h;
		public float s;
		public float v;

		public Hsv(float h, float s, float v)
		{
			this.h = h;
			this.s = s;
			this.v = v;
		}

		public Color ToColor()
		{
			// h wraps into 0..1 and is spread over six sectors; e.g. h = 0.25 gives hue 1.5,
			// sector 1 and f 0.5, so the colour is (q, v, p).
			float hue = Mathf.Repeat(h, 1f) * 6f;
			int sector = Mathf.FloorToInt(hue);
			float f = hue - sector;
			float p = v * (1f - s);
			float q = v * (1f - s * f);
			float t = v * (1f - s * (1f - f));
			switch (sector % 6)
			{
			case 0: return new Color(v, t, p);
			case 1: return new Color(q, v, p);
			case 2: return new Color(p, v, t);
			case 3: return new Color(p, q, v);
			case 4: return new Color(t, p, v);
			default: return new Color(v, p, q);
			}
		}
	}

	public static Color ToColor(this Color32 color)
	{
		return color;
	}
}
