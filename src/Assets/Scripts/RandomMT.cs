/// <summary>
/// メルセンヌ・ツイスタ (MT19937) の乱数
/// マルチでは同じシードで全員が同じ乱数列を得る
/// </summary>
public class RandomMT
{
	/// <summary>
	/// Standard MT19937 parameters: state length, middle offset, twist matrix and the masks that
	/// split the top bit from the lower 31.
	/// </summary>
	const int N = 624;
	const int M = 397;
	const uint MatrixA = 0x9908b0dfU;
	const uint UpperMask = 0x80000000U;
	const uint LowerMask = 0x7fffffffU;

	readonly uint[] mt = new uint[N];
	int mti;

	/// <summary>
	/// 時刻をシードにする
	/// </summary>
	public RandomMT() : this((uint)System.Environment.TickCount)
	{
	}

	public RandomMT(uint seed)
	{
		// Fills the state from the seed with the standard initializer; mti ends at N, so the first
		// NextUInt regenerates the whole block.
		mt[0] = seed;
		for (mti = 1; mti < N; mti++)
		{
			mt[mti] = 1812433253U * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti;
		}
	}

	/// <summary>
	/// 32bit の乱数
	/// </summary>
	public uint NextUInt()
	{
		uint y;
		// Every 624 outputs, the whole state is twisted at once.
		if (mti >= N)
		{
			int kk;
			for (kk = 0; kk < N - M; kk++)
			{
				y = (mt[kk] & UpperMask) | (mt[kk + 1] & LowerMask);
				mt[kk] = mt[kk + M] ^ (y >> 1) ^ ((y & 1U) != 0 ? MatrixA : 0U);
			}
			for (; kk < N - 1; kk++)
			{
				y = (mt[kk] & UpperMask) | (mt[kk + 1] & LowerMask);
				mt[kk] = mt[kk + (M - N)] ^ (y >> 1) ^ ((y & 1U) != 0 ? MatrixA : 0U);
			}
			y = (mt[N - 1] & UpperMask) | (mt[0] & LowerMask);
			mt[N - 1] = mt[M - 1] ^ (y >> 1) ^ ((y & 1U) != 0 ? MatrixA : 0U);
			mti = 0;
		}
		y = mt[mti++];
		y ^= (y >> 11);
		y ^= (y << 7) & 0x9d2c5680U;
		y ^= (y << 15) & 0xefc60000U;
		y ^= (y >> 18);
		return y;
	}

	/// <summary>
	/// 0 以上 1 未満
	/// </summary>
	public float NextFloat()
	{
		// Keeps the top 24 bits and scales by 2^-24, so the largest value 16777215 gives just
		// under 1.
		return (NextUInt() >> 8) * (1f / 16777216f);
	}

	/// <summary>
	/// min 以上 max 未満
	/// </summary>
	public int Next(int min, int max)
	{
		// An empty or inverted range returns min without advancing the sequence.
		if (max <= min)
		{
			return min;
		}
		// Modulo of the range size; e.g. min 3, max 7 gives 3 plus a value from 0 to 3.
		return min + (int)(NextUInt() % (uint)(max - min));
	}
}
