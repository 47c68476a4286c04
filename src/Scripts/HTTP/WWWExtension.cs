/*
 * Decodes a WWW response body as UTF-8, skipping a leading byte-order mark: bytes EF BB BF 41 give
 * "A", and null bytes give null.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// 受信データを UTF-8 の文字列として読む (先頭のBOMは除く)
/// </summary>
public static class WWWExtension
{
	public static string GetTextUTF8(this WWW _www)
	{
		return ToUTF8(_www.bytes);
	}

	private static string ToUTF8(byte[] _bytes)
	{
		if (_bytes == null) {
			return null;
		}
		int offset = (_bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF) ? 3 : 0;
		return Encoding.UTF8.GetString(_bytes, offset, _bytes.Length - offset);
	}
}
