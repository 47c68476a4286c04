/*
 * Maps a level to an integer on a curve from startValue to endValue. Exponent normalises the level
 * into 2.30 fixed point and raises it to 1 + |power|/128 through powi. It then rescales, rounds
 * and clamps the result. ExponentParam is a separate serializable triple that == and != compare
 * field by field.
 */
using UnityEngine;
using System;

//=================================================================
// ExponentParam
//=================================================================
[Serializable]
public class ExponentParam
{
	public int p;	// 指数(s^e * s^(e*p/128))(意味がわからないのだが)
	public int s=1;	// 基本
	public int e=1;	// べき乗数

	public ExponentParam()
	{
	}

	public ExponentParam(int s, int e, int p)
	{
		this.s = s;
		this.e = e;
		this.p = p;
	}

	public override string ToString()
	{
		return string.Format("s={0},e={1},p={2}", s, e, p);
	}

    public ExponentParam Clone()
    {
        return (ExponentParam)MemberwiseClone();
    }

	public static bool operator !=(ExponentParam l, ExponentParam r)
	{
		return !(l == r);
	}

	public static bool operator ==(ExponentParam l, ExponentParam r)
	{
		if (object.ReferenceEquals(l, r))
			return true;
		if (object.ReferenceEquals(l, null) || object.ReferenceEquals(r, null))
			return false;
		return l.s == r.s && l.e == r.e && l.p == r.p;
	}
}

//=================================================================
// Exponent
//=================================================================
[Serializable]
public class Exponent
{
	public int power;
	public int startValue = 1;
	public int endValue = 9999;
	public uint maxLevel = 99;
	public int step = 1;
	public int round = 1;
	public bool plusOne;

	public Exponent()
	{
	}

	public Exponent(int startValue, int endValue, uint maxLevel, int power, int step, int round, bool plusOne)
	{
		this.startValue = startValue;
		this.endValue = endValue;
		this.maxLevel = maxLevel;
		this.power = power;
		this.step = step;
		this.round = round;
		this.plusOne = plusOne;
	}

    public Exponent Clone()
    {
        return (Exponent)MemberwiseClone();
    }

    // 指定レベル時点での値取得
	public int GetValue(uint level)
	{
		// With one level or fewer there is no span to divide by, so the start value is returned.
		if(maxLevel <= 1)
			return startValue;

		// 指定レベルをステップに従って丸め込み
		level = (uint)((level / step) * step);

		if (level < 1)
			level = 1;

		if (level > maxLevel)
			level = maxLevel;

		// 値計算
		long a = ((level - 1) * 0x40000000L) / (maxLevel - 1);

		if (power < 0)
		{
			a = 0x40000000L - a;
		}

		long b = 0x40000000L + ((long)Mathf.Abs(power) << 23);
		long c = powi(a, b);

		if (power < 0)
		{
			c = 0x40000000L - c;
		}

		int vMax = endValue;

		if (plusOne)
			vMax -= (int)maxLevel - 1;

		int v = startValue + (int)((vMax - startValue) * c >> 30);

		if (plusOne)
			v += (int)level - 1;

		v = (v / round) * round;

		if (startValue < endValue)
		{
			v = Mathf.Clamp(v, startValue, endValue);
		}
		else 
		{
			v = Mathf.Clamp(v, endValue, startValue);
		}
		return v;
	}

	// ヘルパ関数
	static long powi(long f, long p)
	{
		// p: 2^6.30固定小数点数
		// n: s/e^3.31固定小数点数
		
		int n = (int)(p >> 30);
		long q = p & 0x3FFFFFFF;
		long g = f;

		for(int i = 1; i < n; i++)
		{
			g = (g * f) >> 30;
		}

		long g1 = (g * f) >> 30;
		long h = ((g * (0x40000000 - q)) + (g1 * q)) >> 30;

		return h;
	}
}
