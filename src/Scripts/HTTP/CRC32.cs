/*
 * Computes a CRC-32 as a HashAlgorithm: HashCore folds each input byte into a running value
 * through a 256-entry table shared by all instances, and HashFinal inverts that value and returns
 * it as four big-endian bytes.
 */
using System;
using System.Security.Cryptography;

/// <summary>
/// CRC32 (IEEE 802.3) ハッシュ。結果は4バイト(ビッグエンディアン)
/// </summary>
public class CRC32 : HashAlgorithm
{
	private const uint Polynomial = 0xEDB88320;
	private static readonly uint[] table = CreateTable();
	private uint crc;

	public CRC32()
	{
		HashSizeValue = 32;
		Initialize();
	}

	private static uint[] CreateTable()
	{
		uint[] result = new uint[256];
		for (uint i = 0; i < 256; i++) {
			uint value = i;
			for (int bit = 0; bit < 8; bit++) {
				value = ((value & 1) != 0) ? (Polynomial ^ (value >> 1)) : (value >> 1);
			}
			result[i] = value;
		}
		return result;
	}

	public override void Initialize()
	{
		// The running value starts at all ones; the constructor calls this so that the first hash
		// also starts from there.
		crc = 0xFFFFFFFF;
	}

	protected override void HashCore(byte[] array, int ibStart, int cbSize)
	{
		for (int i = ibStart; i < ibStart + cbSize; i++) {
			crc = table[(crc ^ array[i]) & 0xFF] ^ (crc >> 8);
		}
	}

	protected override byte[] HashFinal()
	{
		uint value = ~crc;
		return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
	}
}
