/*
 * Shows one arena opponent as a single unit icon plus name, ranking and point labels, and passes
 * that opponent on when the battle-start button is clicked. Awake builds the icon base and its
 * texture under unitAnchor. SetEnemyDeck builds them itself if unitIconBase is still null, so it
 * works in either call order. The opponent given to SetEnemyDeck is kept in opponentData, and the
 * start button later hands on that same object.
 */
using Net;

public class ArenaEnemyDeck : LanguageUtil
{
    public UnityEngine.GameObject unitIconBasePrefab;    // ユニットアイコンベースプレハブ
    public UnityEngine.GameObject unitIconTexturePrefab; // ユニットアイコンテクスチャプレハブ
	public UnityEngine.Transform unitAnchor;             // ユニットアンカー
	
    public UILabel nameLabel;  //プレイヤー名ラベル
    public UILabel rankLabel;  //プレイヤーランクラベル
    public UILabel pointLabel; //ポイントラベル

    /// <summary>
    /// Set by SetEnemyDeck; until then it holds whatever was assigned from outside, and the start
    /// button passes it as is.
    /// </summary>
    public Net.PvPOopponentData opponentData;
	
	/// <summary>
	/// ユニットアイコンベース
	/// </summary>
	public UnitIconBase unitIconBase { get; set; }	// ユニットアイコンベース

    /// <summary>
    /// 初期化処理.
    /// </summary>
    public void Awake()
    {
        //NGUIスクリプト読み込み無しでユニットアイコンベースとテクスチャを生成.
        var iconBase = unitIconBasePrefab.Instantiate<UnitIconBase>(unitAnchor);
        // The texture is parented to the icon base's own transform, so it moves and is destroyed
        // with it.
        iconBase.iconTexture = unitIconTexturePrefab.Instantiate<UITexture>(iconBase.transform);

        // 生成したオブジェクトを変数に格納.
        unitIconBase = iconBase;
    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    public void Start()
	{
	}

    /// <summary>
    /// 敵餞別表示
    /// </summary>
    /// <param name="_opponentData"></param>
    public void SetEnemyDeck(Net.PvPOopponentData _opponentData)
    {
        if (unitIconBase == null)
        {
            unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitAnchor);
            unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
        }

        // The whole opponent record becomes one CharaData, so this panel shows a single unit for
        // the opponent.
        var charaData = new Net.CharaData(_opponentData);
        unitIconBase.EditUnitData(
            isSortButtonEnabled: true,
            isDispLevel: true,
            isDispFriendBg: false,
            charaData: charaData,
            isFriend: false,
            isDispDropIcon: false,
            sortType: global::InfiniteScrollItemBase.SortType.Level);

        // Stored before the labels are filled, so the start button sends the same opponent that is
        // displayed.
        this.opponentData = _opponentData;
        nameLabel.text  = this.opponentData.player_name;         //プレイヤー名
        rankLabel.text  = this.opponentData.ranking.ToString();  //ランク
        pointLabel.text = this.opponentData.pvp_point.ToString();//ポイント
    }

    /// <summary>
    /// 対人戦チーム選択でのバトルスタートに進みます
    /// </summary>
    public void OnClickArenaConfirm_StartBattleButton()
    {
        um.OnClickArenaConfirm_StartBattleButton(this.opponentData);
    }
}
