/*
 * Prepares the unit icon slot for an opponent. Awake instantiates the icon base under unitAnchor,
 * gives it a texture child, and hides it, so the icon starts invisible. The labels and the start
 * trigger are exposed for assignment only, and nothing here fills them.
 */
using Net;

public class ArenaOpponentDeck : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject unitIconBasePrefab;    // ユニットアイコンベースプレハブ
    public UnityEngine.GameObject unitIconTexturePrefab; // ユニットアイコンテクスチャプレハブ
	public UnityEngine.Transform unitAnchor;             // ユニットアンカー

    public UILabel userNameLabel;            //ユーザー名ラベル
    public UILabel rankValueLabel;           //ランク値ラベル
    public UILabel arenaPointValueLabel;     //アリーナポイント値ラベル
    public UILabel recorWinValueLabel;       //勝利数値ラベル
    public UILabel recorLoseValueLabel;      //敗北数値ラベル

    public UIEventTrigger startBattleTrigger;//対人(ユーザー成績)バトル開始トリガー
    
	/// <summary>
	/// ユニットアイコンベース
	/// </summary>
	public UnitIconBase unitIconBase { get; private set; }	// ユニットアイコンベース

    /// <summary>
    /// 初期化処理.
    /// </summary>
    public void Awake()
    {
        //NGUIスクリプト読み込み無しでユニットアイコンベースとテクスチャを生成.
        var iconBase = unitIconBasePrefab.Instantiate<UnitIconBase>(unitAnchor);
        iconBase.iconTexture = unitIconTexturePrefab.Instantiate<UITexture>(iconBase.transform);

        // 生成したオブジェクトを変数に格納.
        this.unitIconBase = iconBase;
        // Starts hidden; only this class can replace unitIconBase, because its setter is private.
        this.unitIconBase.gameObject.SetActive(false);
    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    public void Start()
	{
	}
}
