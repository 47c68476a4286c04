/*
 * String helpers for display and JSON. ToBigNumber, the user ID helpers and ToMultiline reshape
 * text. JsonToObject and ToJson use LitJson, while Deserialize and Serialize forward to
 * StringUtil, which uses JsonFx.
 */
using UnityEngine;
using System.Text;
using LitJson;

public static class StringExtensions {

	public static string ToBigNumber(this string s) {
		StringBuilder str = new StringBuilder(s);
		for( int i = 0; i < str.Length; i++ ) {
			if ( ( str[i] >= '0' )&&( str[i] <= '9')) {
				// Subtracting '0' gives 0–9, which indexes the matching full-width digit; '7'
				// becomes '７'.
				str[i] = "０１２３４５６７８９"[str[i]-'0'];
			}else if( str[i] == '.' ) {
				str[i] = '．';
			}else if( str[i] == '-' ) {
				str[i] = '－';
			}else if( str[i] == '+' ) {
				str[i] = '＋';
			}
		}
		return str.ToString();
	}

	/// <summary>
	/// ユーザーID用句読点追加
	/// </summary>
	public static string AddUserIdPeriod(this string s)
	{
		// Needs at least 9 characters or Substring throws; "123456789" becomes "123.456.789", and
		// anything after the ninth character is dropped.
		return s.Substring(0,3) + "." + s.Substring(3,3) + "." + s.Substring(6,3);
	}

	/// <summary>
	/// ユーザーID用句読点削除
	/// </summary>
	public static string DeleteUserIdPeriod(this string s)
	{
		return s.Replace(".", string.Empty);
	}

	/// <summary>
	/// 文字列指定した文字数で改行
	/// </summary>
	public static string ToMultiline(this string s, int lineLength) 
	{
		string resultStringLine = string.Empty;
		while (!string.IsNullOrEmpty(s))
		{
			int countArraySize = Mathf.Min(s.Length, lineLength);
			// Every chunk, including the last, ends with a newline: "abcde" with 2 gives
			// "ab\ncd\ne\n". Null or empty input returns an empty string.
			resultStringLine += s.Substring(0, countArraySize) + "\n";
			s = s.Remove(0, countArraySize);
		}
		return resultStringLine;
	}


	public static T JsonToObject<T>(this string json) 
	{
		try
		{
			return JsonMapper.ToObject<T>(json);
		}
		catch( System.Exception e)
		{
			// The error is logged with the source text and default(T) is returned, so callers get
			// null or default on bad input.
			var ex = new System.Exception( "JsonMapper.ToObject<" + typeof(T).FullName + "> failed to parse string.\nsource = '" + json + "'", e );
			Debug.LogException(ex);
		}
		return default(T);
	}

	/// <summary>
	/// Not an extension method; any serialization error is swallowed and null is returned.
	/// </summary>
	public static string ToJson(object _value)
	{
		try
		{
			return JsonMapper.ToJson(_value);
		}
		catch( System.Exception ) 
		{
		}
		return null;
	}


	/// <summary>
	/// json 文字列をオブジェクト化する (StringUtil と同じ変換)
	/// </summary>
	public static T Deserialize<T>(this string json)
	{
		return StringUtil.Deserialize<T>(json, true);
	}

	/// <summary>
	/// json 文字列を作る (StringUtil と同じ変換)
	/// </summary>
	public static string Serialize(this object _value)
	{
		return StringUtil.Serialize(_value, true);
	}

	// 文字列の中にある文字数
	public static int NumberOf(this string s, char c) 
	{
		int num = 0;
		int len = s.Length;
		for (int i=0; i<len; ++i) {
			if (s[i] == c) {
				++num;
			}
		}
		return num;
	}
}
