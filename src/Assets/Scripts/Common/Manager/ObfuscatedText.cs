using System.Text;

/// <summary>
/// アセットバンドルに入れるデータ (マスタデータの json など) の難読化.
/// 各バイトを位置から作った値と XOR する (同じ変換をもう一度かけると元に戻る).
/// </summary>
public static class ObfuscatedText
{
	// 位置から XOR の値を作る係数.
	private const int MASK_SEED = 0xA5;
	private const int MASK_STEP = 31;

	/// <summary>難読化されたバイト列を元のバイト列に戻します.</summary>
	public static byte[] DecodeToBin(byte[] _bytes)
	{
		return Transform(_bytes);
	}

	/// <summary>難読化されたバイト列を UTF-8 の文字列に戻します.</summary>
	public static string Decode(byte[] _bytes)
	{
		if (_bytes == null) {
			return string.Empty;
		}
		return Encoding.UTF8.GetString(Transform(_bytes));
	}

	private static byte[] Transform(byte[] _bytes)
	{
		if (_bytes == null) {
			return new byte[0];
		}
		byte[] result = new byte[_bytes.Length];
		for (int i = 0; i < _bytes.Length; i++) {
			result[i] = (byte)(_bytes[i] ^ ((MASK_SEED + i * MASK_STEP) & 0xFF));
		}
		return result;
	}
}
