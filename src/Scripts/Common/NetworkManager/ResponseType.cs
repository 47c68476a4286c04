/// <summary>
/// 通信結果の種別 (NetworkManager.IsRequestOK の戻り値)
/// </summary>
public enum ResponseType
{
	Success,			// 成功
	ResourceError,		// サーバー側リソース不正
	NetworkError,		// 通信エラー
	Auth,				// 再認証
	GameDataUpdate,		// ゲームデータ更新
	Maintenance,		// メンテナンス
	VersionUp,			// バージョンアップ
	Judge,				// Apple審査環境切り替え
}

/// <summary>
/// 通信結果に対するウィンドウの扱い
/// </summary>
public enum ResponseWindowAction
{
	Dialog,		// ダイアログを開く
	Through,	// 何もしない
	isRetry,	// 再送する
}
