/// <summary>
/// カードのトリミングを使う場所 (CheetCardTrimming.GetParam).
/// </summary>
public enum TrimmingCardType
{
	/// <summary>ホームのトップ</summary>
	HomeTop = 0,
	/// <summary>ガシャ</summary>
	Gasha,
}
