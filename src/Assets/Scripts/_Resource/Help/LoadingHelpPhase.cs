/// <summary>
/// ヘルプ画像の読み込みフェーズ (LoadingHelpData).
/// </summary>
public enum LoadingHelpPhase
{
	/// <summary>待機中</summary>
	Wait = 0,
	/// <summary>読み込み中</summary>
	Loading,
	/// <summary>破棄</summary>
	Unload,
	/// <summary>該当なし</summary>
	Error,
}
