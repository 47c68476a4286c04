using UnityEngine;

/// <summary>
/// 数値計算の補助
/// </summary>
public static class NTMath
{
	/// <summary>
	/// π/2
	/// </summary>
	public const float halfPI = Mathf.PI * 0.5f;

	/// <summary>
	/// value を min～max の範囲で回して返す (max の次は min)
	/// </summary>
	public static int RotateClamp(int value, int min, int max)
	{
		int range = max - min + 1;
		if (range <= 0)
		{
			return min;
		}
		int offset = (value - min) % range;
		if (offset < 0)
		{
			offset += range;
		}
		return min + offset;
	}
}
