using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 通信データの暗号化 (Rijndael 128bitブロック / CBC / ゼロ埋め、Base64文字列で受け渡し)
/// </summary>
public static class GameStateXML
{
	public static string EncryptRJ128(string _plainText, string _key, string _iv)
	{
		using (Aes aes = CreateAes(_key, _iv)) {
			byte[] plain = Encoding.UTF8.GetBytes(_plainText ?? string.Empty);
			using (ICryptoTransform encryptor = aes.CreateEncryptor()) {
				// The input is padded with zero bytes to a multiple of 16, so text ending in '\0'
				// loses those characters once trimmed after decryption.
				return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
			}
		}
	}

	public static string DecryptRJ128(string _cipherText, string _key, string _iv)
	{
		using (Aes aes = CreateAes(_key, _iv)) {
			byte[] encrypted = Convert.FromBase64String(_cipherText ?? string.Empty);
			using (ICryptoTransform decryptor = aes.CreateDecryptor()) {
				byte[] plain = decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length);
				// ゼロ埋めの末尾は呼び出し側で TrimEnd('\0') する
				return Encoding.UTF8.GetString(plain);
			}
		}
	}

	private static Aes CreateAes(string _key, string _iv)
	{
		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.Zeros;
		// Key size follows the key's UTF-8 byte count: up to 16 gives AES-128, up to 24 gives
		// AES-192, and more gives AES-256. For example, a 20-byte key is zero-filled to 24 and a
		// 40-byte key is cut to 32.
		aes.Key = FitBytes(_key, KeyLength(Encoding.UTF8.GetByteCount(_key ?? string.Empty)));
		// The IV is always 16 bytes, the AES block size.
		aes.IV = FitBytes(_iv, 16);
		return aes;
	}

	// 鍵長は 16/24/32 バイトのいずれかに合わせる
	private static int KeyLength(int _length)
	{
		if (_length <= 16) return 16;
		if (_length <= 24) return 24;
		return 32;
	}

	// 文字列をバイト列にし、指定長に切り詰め/ゼロ埋めする
	private static byte[] FitBytes(string _text, int _length)
	{
		byte[] src = Encoding.UTF8.GetBytes(_text ?? string.Empty);
		byte[] dst = new byte[_length];
		Array.Copy(src, dst, Math.Min(src.Length, _length));
		return dst;
	}
}
