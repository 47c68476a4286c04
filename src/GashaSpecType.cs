/// <summary>
/// ガチャ演出の種類 (PlayerParamInfo の8つの確率で選ぶ)
/// A～D と E～H で演出の素材が変わり、A/E B/F C/G D/H で分岐が同じ
/// </summary>
public enum GashaSpecType
{
	A,
	B,
	C,
	D,
	E,
	F,
	G,
	H,
}
