/*
 * Measures text width by counting non-ASCII characters as two units, and wraps JsonFx's reader and
 * writer for JSON conversion.
 */
using System;
using UnityEngine;
using System.Text;

public class StringUtil
{
	private static System.Text.Encoding utf8Enc = System.Text.Encoding.GetEncoding("utf-8");

	/// <summary>
	/// 全角：2バイト、半角：1バイト として文字列のバイト数を取得
	/// </summary>
	/// <param name="_text">チェックする文字列</param>
	public static int GetStringMultiByte2(string _text)
	{
		int len = 0;
		char[] distchar = _text.ToCharArray();
		foreach( var _char in distchar)
		{
			// Each char is tested alone: "aあ" gives 1 + 2 = 3.
			len += isASCIICode( _char.ToString() ) ? 1 : 2;
		}
		return len;
	}

	/// <summary>
	/// 引数ｔが半角の場合はTrue,全角の場合はFalseを返す
	/// </summary>
	/// <returns>true,false</returns>
	public static bool isASCIICode(string _text)
	{
		int bytecount = utf8Enc.GetByteCount(_text);
		// UTF-8 uses one byte only for U+0000–U+007F, so equal byte and char counts mean every
		// char is ASCII.
		return bytecount == _text.Length;
	}

	/// <summary>
	/// json 文字列を作る処理
	/// </summary>
	public static string Serialize(System.Object _value, bool _isEnabled = true)
	{
		string result = JsonFx.Json.JsonWriter.Serialize(_value);
		return result;
	}
	
	/// <summary>
	/// json 文字列をオブジェクト化する処理
	/// </summary>
	public static T Deserialize<T>(string _json, bool _isEnabled = true)
	{
		T result = JsonFx.Json.JsonReader.Deserialize<T>(_json);
		return result;
	}
}
