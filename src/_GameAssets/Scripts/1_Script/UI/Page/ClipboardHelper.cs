using UnityEngine;

/// <summary>
/// クリップボードへのコピー (ID のコピーボタンなど).
/// </summary>
public static class ClipboardHelper
{
	/// <summary>クリップボードに文字列を入れます.</summary>
	public static void SetClipBoard(string _text)
	{
		GUIUtility.systemCopyBuffer = (_text != null) ? _text : string.Empty;
	}
}
