/// <summary>
/// クリップボードへのコピー (ID のコピーボタンなど).
/// </summary>
public static class ClipboardHelper
{
	private static string clipBoard = string.Empty;

	/// <summary>クリップボードに文字列を入れます.</summary>
	public static void SetClipBoard(string _text)
	{
		clipBoard = (_text != null) ? _text : string.Empty;
	}

	/// <summary>クリップボードの文字列.</summary>
	public static string GetClipBoard()
	{
		return clipBoard;
	}
}
