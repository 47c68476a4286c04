/*
 * Drives a scrolling ticker line: SetTipsValue maps the current screen mode to a localized message
 * and writes it into the label. When the text changes, ReStart measures the label and background
 * to build a slide from beyond the right edge to past the left edge. SlideStart hands that slide
 * to a UIOperator that Start finds or adds on the label, and registers itself as the operator's
 * callback so the slide can run again. Friend detail screens take their message from the static
 * TipsStringType, which callers set before switching to that mode. Start hides the label and
 * background until the first SetTipsValue.
 */
using UnityEngine;

public class CommonTips
	: LanguageUtil
{
    public GameObject bg;
    public UISprite bgLeft;
    public UISprite bgRight;
    public UILabel tips;
    /// <summary>
    /// Slide pace in local units per second; ReStart divides the travel distance by it to get the
    /// animation time.
    /// </summary>
    public float speed = 96.0f;
	/// <summary>
	/// Holds a TipsChange value and is read only by the Friend_Detail case. Being static, it is
	/// shared by every ticker and keeps its last value until a caller changes it.
	/// </summary>
	public static int TipsStringType = 0;

    /// <summary>
    /// Slide endpoints computed by ReStart and reused by every SlideStart call until the next
    /// ReStart.
    /// </summary>
    private Vector3 start = Vector3.zero;
    private Vector3 end = Vector3.zero;
    private UIOperator uiOperator = null;

    /// <summary>
    /// Selector values for TipsStringType; each member picks one message in the Friend_Detail case.
    /// </summary>
    public enum TipsChange
    {
        Friend_List_Detail = 0,
        Frind_Approval_Detail = 1,
        Friend_Application = 2,
        Friend_Application_Detail = 3,
        Friend_Other_Detail = 4
    };

    /// <summary>
    /// フレンド詳細を開いた一覧 (TipsStringType に入れる値).
    /// </summary>
    public static class StringType
    {
        /// <summary>
        /// Each constant is the int of a TipsChange member, so assigning one to TipsStringType
        /// picks the matching Friend_Detail message. For example, FriendRequest is 3, which selects
        /// ticker_38.
        /// </summary>
        public const int FriendList = (int)TipsChange.Friend_List_Detail;
        public const int FriendAccept = (int)TipsChange.Frind_Approval_Detail;
        public const int FriendRequest = (int)TipsChange.Friend_Application_Detail;
    }
    private void Start()
    {
        // When either reference is missing, Start returns before creating the operator and before
        // hiding, so uiOperator stays null.
        if (tips == null || bg == null) return;

        // Reuses a UIOperator already on the label's object and adds one only when none exists, so
        // repeated setups never stack operators.
        this.uiOperator = tips.GetComponent<UIOperator>();
        if (this.uiOperator == null)
        {
            this.uiOperator = tips.gameObject.AddComponent<UIOperator>();
        }

        // Starts hidden; the ticker appears only once SetTipsValue is called with a known mode.
        this.SetActive(false);
    }

    private void Update() { }

    /// <summary>
    /// Each TransitMode case maps to one language key, and many modes share a key. After the
    /// switch, the label is rewritten only when the text actually changes, so calling this again
    /// for the same screen leaves a running slide alone. _restartFlag false updates the text but
    /// keeps the old slide endpoints.
    /// </summary>
    public void SetTipsValue(TransitMode _mode, bool _restartFlag = true)
    {
        // Shown before the mode is checked, so the default branch starts from a visible ticker.
        this.SetActive(true);

        // Stays empty for the Friend_Detail case when TipsStringType is outside 0–4, and for all
        // debug modes.
        string value = string.Empty;

        switch ( _mode )
        {
            //	メニュー.
            case TransitMode.OtherMenu_Top:									value = ed.GetLanguageData( "ticker_12" );			break;	//	初期値.
            case TransitMode.OtherMenu_JewelConfirm:						value = ed.GetLanguageData( "ticker_14" );			break;	//	無償契約キャンセル規約.
            case TransitMode.OtherMenu_Agreement_Top:						value = ed.GetLanguageData( "ticker_18" );			break;	//	利用規約同意.
            case TransitMode.OtherMenu_AgreementConfirm:					value = ed.GetLanguageData( "ticker_18" );			break;	//	利用規約同意確認.
            case TransitMode.OtherMenu_BithDayConfirm:						value = ed.GetLanguageData( "ticker_18" );			break;	//	生年月日入力.
            case TransitMode.OtherMenu_CopyRight:							value = ed.GetLanguageData( "ticker_13" );			break;	//	クレジット.
            case TransitMode.OtherMenu_GoToTitle:							value = ed.GetLanguageData( "ticker_11" );			break;	//	タイトルへ戻る確認.
            case TransitMode.OtherMenu_HelpMain:							value = ed.GetLanguageData( "ticker_13" );			break;	//	ヘルプメインメニュー.
            case TransitMode.OtherMenu_HelpSub:								value = ed.GetLanguageData( "ticker_13" );			break;	//	ヘルプサブメニュー.
            case TransitMode.OtherMenu_HelpDescription:						value = ed.GetLanguageData( "ticker_13" );			break;	//	ゲーム内説明.
            case TransitMode.OtherMenu_Inherit_Top:							value = ed.GetLanguageData( "ticker_17" );			break;	//	引き継ぎ.
            case TransitMode.OtherMenu_LoginConfirm:						value = ed.GetLanguageData( "ticker_15" );			break;	//	ログイン.
            case TransitMode.OtherMenu_Rename:								value = ed.GetLanguageData( "ticker_16" );			break;	//	名前変更.
            case TransitMode.OtherMenu_Setting:								value = ed.GetLanguageData( "ticker_12" );			break;	//	設定.
            case TransitMode.OtherMenu_RightsExpression:					value = ed.GetLanguageData( "ticker_12" );			break;	//	権利表記.

            //	契約.
            case TransitMode.Mix_Top:										value = ed.GetLanguageData( "ticker_6" );			break;	//	初期値.
            case TransitMode.Mix_RareConfirm:								value = ed.GetLanguageData( "ticker_6" );			break;	//	特上契約確認.
            case TransitMode.Mix_FavoriteConfirm:							value = ed.GetLanguageData( "ticker_6" );			break;	//	お気に入り契約確認.

            //	覚醒.
            case TransitMode.Evolve_Top:									value = ed.GetLanguageData( "ticker_9" );			break;	//	初期値.

            //	フレンド.
            case TransitMode.Friend_Top:									value = ed.GetLanguageData( "ticker_37" );			break;	//	一覧.
            case TransitMode.Friend_Top_Support:							value = ed.GetLanguageData( "ticker_43" );			break;	//	サポート申請.
            case TransitMode.Friend_Top_Request:							value = ed.GetLanguageData( "ticker_59" );			break;	//	フレンド申請.
            case TransitMode.Friend_Top_Accept:								value = ed.GetLanguageData( "ticker_61" );			break;	//	承認一覧.
            case TransitMode.Friend_Top_MailBox:							value = ed.GetLanguageData( "ticker_57" );			break;	//	メールボックス.
            case TransitMode.Friend_Top_FriendInviteMailList:				value = ed.GetLanguageData( "ticker_47" );			break;	//	フレンド招待リスト.
            case TransitMode.Friend_Top_FirstMeeting:						value = ed.GetLanguageData( "ticker_47" );			break;	//	SNSフレンド招待リスト.
            case TransitMode.Friend_SortPanel:								value = ed.GetLanguageData( "ticker_37" );			break;	//	ソートパネル.
            case TransitMode.Friend_SearchFriend:							value = ed.GetLanguageData( "ticker_41" );			break;	//	フレンド検索.
            // The selector values are distinct, so at most one of these assignments fires.
            case TransitMode.Friend_Detail:
                {
                    if (TipsStringType == (int)TipsChange.Friend_List_Detail) value = ed.GetLanguageData("ticker_37");	//	フレンド一覧詳細.
                    if (TipsStringType == (int)TipsChange.Frind_Approval_Detail) value = ed.GetLanguageData("ticker_39");	//	フレンド承認詳細.
                    if (TipsStringType == (int)TipsChange.Friend_Application) value = ed.GetLanguageData("ticker_59");	//	フレンド申請.
                    if (TipsStringType == (int)TipsChange.Friend_Application_Detail) value = ed.GetLanguageData("ticker_38");	//	フレンド申請詳細.
                    if (TipsStringType == (int)TipsChange.Friend_Other_Detail) value = ed.GetLanguageData("ticker_40");	//	フレンド承認外申請詳細.
                } break;
            case TransitMode.Friend_MultiTop:								value = ed.GetLanguageData( "ticker_48" );			break;	//	マルチフレンド.
            case TransitMode.Friend_Menu_Top:								value = ed.GetLanguageData( "ticker_36" );			break;	//	フレンドメニュー.

            //	メールボックス.
            case TransitMode.MailBox_Top:									value = ed.GetLanguageData( "ticker_57" );			break;	//	受信箱.
            case TransitMode.MailBox_MailEdit:								value = ed.GetLanguageData( "ticker_46" );			break;	//	メール作成.
            case TransitMode.MailBox_MailEdit_Mission_Host:					value = ed.GetLanguageData( "ticker_46" );			break;	//	メール作成.

            //	メインメニュー.
            case TransitMode.Location_Top:									value = ed.GetLanguageData( "ticker_60" );			break;	//	初期値.
            case TransitMode.Location_Top_mission_Solo_Setting:				value = ed.GetLanguageData( "ticker_60" );			break;	//	マルチクエ作成.
            case TransitMode.Location_Top_mission_Host_Setting:				value = ed.GetLanguageData( "ticker_60" );			break;	//	マルチクエ作成ホスト用.
            case TransitMode.Location_Top_mission_Guest_Setting:			value = ed.GetLanguageData( "ticker_60" );			break;	//	マルチクエ作成ゲスト用.
            case TransitMode.Location_Top_ChangePosition:					value = ed.GetLanguageData( "ticker_60" );			break;	//	ポジション選択.
            case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:value = ed.GetLanguageData( "ticker_60" );		break;	//	ポジション選択マルチクエ作成.
            case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:value = ed.GetLanguageData( "ticker_60" );		break;	//	ポジション選択マルチクエ作成ホスト用.
            case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:value = ed.GetLanguageData( "ticker_60" );		break;	//	ポジション選択マルチクエ作成ゲスト用.
            case TransitMode.Location_Top_mission_Host_standby:				value = ed.GetLanguageData( "ticker_64" );			break;

            case TransitMode.Location_Top_mission_Guest_standby:			value = ed.GetLanguageData("ticker_64");			break;



            case TransitMode.Location_SubMission:							value = ed.GetLanguageData( "ticker_60" );			break;	//	サブミッション.
            case TransitMode.Location_SubMission_Mission_Solo:				value = ed.GetLanguageData( "ticker_60" );			break;	//	ソロのサブミッション.
            case TransitMode.Location_SubMission_Mission_Host:				value = ed.GetLanguageData( "ticker_60" );			break;	//	マルチ、ホストのサブミッション.
            case TransitMode.Location_SubMission_Mission_Guest:				value = ed.GetLanguageData( "ticker_60" );			break;	//	マルチ、ゲストのサブミッション.

            //	ストーリーモード.
            case TransitMode.Mission_Story_Stage_Normal:					value = ed.GetLanguageData( "ticker_42" );			break;	//	ステージ選択.
            case TransitMode.Mission_Story_Mission_Normal:					value = ed.GetLanguageData( "ticker_42" );			break;	//	ミッション選択.
            case TransitMode.Mission_Story_Stage_Hard:						value = ed.GetLanguageData( "ticker_42" );			break;	//	ステージ選択.
            case TransitMode.Mission_Story_Mission_Hard:					value = ed.GetLanguageData( "ticker_42" );			break;	//	ミッション選択.

            //	イベントモード.
            case TransitMode.Mission_Event_Stage:							value = ed.GetLanguageData( "ticker_42" );			break;	//	ステージ選択.
            case TransitMode.Mission_Event_Mission:							value = ed.GetLanguageData( "ticker_42" );			break;	//	ミッション選択.

            //	クエスト選択.
            case TransitMode.Mission_PlayMode:								value = ed.GetLanguageData( "ticker_42" );			break;	//	クエスト選択.

            //	プレゼントボックス.
            case TransitMode.PresentBox_Top:								value = ed.GetLanguageData( "ticker_63" );			break;	//	検索.
            case TransitMode.PresentBox_AllConfirm:							value = ed.GetLanguageData( "ticker_63" );			break;	//	すべて受け取る確認.
            case TransitMode.PresentBox_Confirm:							value = ed.GetLanguageData( "ticker_63" );			break;	//	受け取る確認.
            case TransitMode.PresentBox_Error:								value = ed.GetLanguageData( "ticker_63" );			break;	//	確認エラー.

            //	ユニット.
            case TransitMode.Unit_Top:										value = ed.GetLanguageData( "ticker_3" );			break;	//	検索.
            case TransitMode.Unit_Sort:										value = ed.GetLanguageData( "ticker_3" );			break;	//	ソート.
            case TransitMode.Unit_TypeSort:									value = ed.GetLanguageData( "ticker_3" );			break;	//	ティア別一覧.
            case TransitMode.Unit_TypeFilter:								value = ed.GetLanguageData( "ticker_3" );			break;	//	種別絞込.

            case TransitMode.Unit_MixSelect:								value = ed.GetLanguageData( "ticker_5" );			break;	//	契約リスト.
            case TransitMode.Unit_MixAddMulti:								value = ed.GetLanguageData( "ticker_7" );			break;	//	契約リスト.

            case TransitMode.Unit_Album_Top:								value = ed.GetLanguageData( "ticker_3" );			break;	//	アルバム全体.

            case TransitMode.Unit_EvolveSelect:								value = ed.GetLanguageData( "ticker_8" );			break;	//	覚醒.

            case TransitMode.Unit_SellAddMulti:								value = ed.GetLanguageData( "ticker_10" );			break;	//	リスト.
            case TransitMode.Unit_SellRareConfirm:							value = ed.GetLanguageData( "ticker_10" );			break;	//	特上除外確認.
            case TransitMode.Unit_SellConfirm:								value = ed.GetLanguageData( "ticker_10" );			break;	//	売却確認.
						
            case TransitMode.Unit_LocationSelectOne:						value = ed.GetLanguageData( "ticker_2" );			break;	//	検索.
            case TransitMode.Unit_LocationSelectOne_Mission_Solo:			value = ed.GetLanguageData( "ticker_2" );			break;
            case TransitMode.Unit_LocationSelectOne_Mission_Host:			value = ed.GetLanguageData( "ticker_2" );			break;
            case TransitMode.Unit_LocationSelectOne_Mission_Guest:			value = ed.GetLanguageData( "ticker_2" );			break;
						                   
            case TransitMode.Unit_LocationAddMulti:							value = ed.GetLanguageData( "ticker_62" );			break;
            case TransitMode.Unit_LocationAddMulti_Mission_Solo:			value = ed.GetLanguageData( "ticker_62" );			break;
            case TransitMode.Unit_LocationAddMulti_Mission_Host:			value = ed.GetLanguageData( "ticker_62" );			break;
            case TransitMode.Unit_LocationAddMulti_Mission_Guest:			value = ed.GetLanguageData( "ticker_62" );			break;

            case TransitMode.Unit_PvPSelectOne:								value = ed.GetLanguageData( "ticker_2" );			break;	//	検索.
            case TransitMode.Unit_PvPAddMulti:								value = ed.GetLanguageData( "ticker_62" );			break;

            case TransitMode.UnitMenu_Top:									value = ed.GetLanguageData( "ticker_1" );			break;

            //	ショップ画面.
            case TransitMode.Shop_MenuTop:									value = ed.GetLanguageData( "ticker_30" );			break;	//	初期値.

            // Both age confirmation steps reuse a common label key rather than a ticker key.
            case TransitMode.Shop_AgeConfirm:								value = ed.GetLanguageData( "common_name_40" );		break;	//	年齢確認.
            case TransitMode.Shop_AgeReconfirm:								value = ed.GetLanguageData( "common_name_40" );		break;	//	年齢再確認.
            // These shop entries fill the localized format's placeholders with the fixed arguments
            // shown, in order.
            case TransitMode.Shop_StaminaRecovery:							value = string.Format( ed.GetLanguageData( "ticker_32" ), 1 );				break;	//	スタミナ回復.
            case TransitMode.Shop_UnitListExtend:							value = string.Format( ed.GetLanguageData( "ticker_33" ), 1, 5 );			break;	//	ユニットリスト拡張.
            case TransitMode.Shop_FriendListExtend:							value = string.Format( ed.GetLanguageData( "ticker_34" ), 1, 5 );			break;	//	フレンドリスト拡張.
            case TransitMode.Shop_RecoverArenaPoint:						value = string.Format( ed.GetLanguageData( "ticker_35" ), 1 );			break;	//	ペナルティ解除.
            case TransitMode.Shop_JewellPurchase:							value = ed.GetLanguageData( "ticker_31" );			break;	//	キャラルーペ購入.

            //	アリーナ.
            case TransitMode.Arena_Top:										value = ed.GetLanguageData( "ticker_21" );			break;	//	初期値.
            case TransitMode.Arena_RewardFloor:								value = ed.GetLanguageData( "ticker_26" ); 			break;	//	フロア報酬.
            case TransitMode.Arena_RewardRanking:							value = ed.GetLanguageData( "ticker_27" );			break;	//	ランキング報酬.
            case TransitMode.Arena_RankingGeneral:							value = ed.GetLanguageData( "ticker_26" );			break;	//	ランキング.
            case TransitMode.Arena_RankingFriend:							value = ed.GetLanguageData( "ticker_26" );			break;	//	フレンドランキング.
            case TransitMode.Arena_RankingAround:							value = ed.GetLanguageData( "ticker_26" );			break;	//	周囲ランキング.
            case TransitMode.Arena_OpponentTeamConfirm:						value = ed.GetLanguageData( "ticker_2" );			break;	//	相手パーティ確認.
            case TransitMode.Arena_RankingRecordList:						value = ed.GetLanguageData( "ticker_27" );			break;	//	戦歴一覧.
            case TransitMode.Arena_RankingRecord:							value = ed.GetLanguageData( "ticker_27" );			break;	//	戦歴.
            case TransitMode.Arena_Confirm:									value = ed.GetLanguageData( "ticker_22" );			break;	//	開始確認.
            case TransitMode.Arena_ResultPrepare:							value = ed.GetLanguageData( "ticker_25" );			break;	//	結果準備リザルト
            case TransitMode.Arena_Result:									value = ed.GetLanguageData( "ticker_25" );			break;	//	結果.
            case TransitMode.Arena_Location:								value = ed.GetLanguageData( "ticker_28" );			break;	//	場所移動.

            //	ガチャ.
            case TransitMode.Gasha_Top:										value = ed.GetLanguageData( "ticker_4" );			break;

            case TransitMode.Gasha_RareGashaConfirm:						value = ed.GetLanguageData( "ticker_4" );			break;
            case TransitMode.Gasha_FriendGashaConfirm:						value = ed.GetLanguageData( "ticker_4" );			break;

            //	デバッグ.
            case TransitMode.Debug_APITop:									value = string.Empty;								break;

            case TransitMode.Debug_FriendAPI:								value = string.Empty;								break;
            case TransitMode.Debug_PlayerAPI:								value = string.Empty;								break;
            case TransitMode.Debug_CharaAPI:								value = string.Empty;								break;
            case TransitMode.Debug_MissionAPI:								value = string.Empty;								break;
            case TransitMode.Debug_PvPAPI:									value = string.Empty;								break;
            case TransitMode.Debug_SystemAPI:								value = string.Empty;								break;

            case TransitMode.Debug_StaminaInput:							value = string.Empty;								break;
            case TransitMode.Debug_ModItemSelect:							value = string.Empty;								break;
            case TransitMode.Debug_ModItemInput:							value = string.Empty;								break;
            case TransitMode.Debug_PvPEnergyInput:							value = string.Empty;								break;
            case TransitMode.Debug_PlayerRankInput:							value = string.Empty;								break;
            case TransitMode.Debug_AddExpInput:								value = string.Empty;								break;

            case TransitMode.Debug_TutorialInput:							value = string.Empty;								break;

            case TransitMode.Debug_ModLoginInput:							value = string.Empty;								break;
            case TransitMode.Debug_ModMissionSelect:						value = string.Empty;								break;
            case TransitMode.Debug_MissionSupport:							value = string.Empty;								break;

            // Any mode without a case stops the operator and hides the ticker. With no operator,
            // it returns at once and the ticker stays shown from the SetActive(true) above.
            default:
                {
                    if ( this.uiOperator == null ) { return; }
                    this.uiOperator.operation = UIOperator.eOperation.Stop;
                    this.SetActive( false );
                }
                return;
        }

        if ( this.uiOperator != null ) 
		{ 
			// The operator is moved to Enable only from Idle; any other state is left as it is.
			if ( this.uiOperator.operation == UIOperator.eOperation.Idle ) { this.uiOperator.operation = UIOperator.eOperation.Enable; }
		}

        if ( this.tips == null ) { return; }

        // Comparing with the label's current text is what prevents a restart on every call for the
        // same mode.
        if ( value != this.tips.text )
        {
            this.tips.text = value;
            // The restart runs after the text is assigned, so ReStart measures the new message.
            if ( _restartFlag == true ) { this.ReStart(); }
        }
    }

    /// <summary>
    /// Builds the slide from the background and label sizes and then starts it. Because start and
    /// end depend on the printed width, this must run after every text change that should scroll
    /// correctly.
    /// </summary>
    public void ReStart()
    {
        if ( this.tips == null ) { return; }
        if ( this.bg == null ) { return; }

        // Rendered width of the current text. It sets how far left the label must travel to leave
        // the visible strip completely.
        float widthTips = this.tips.printedSize.x;

        Vector2 pivotLeft = this.bgLeft.transform.localPosition;

        // Start x sits beyond the right end of the two background pieces, and end x lies one text
        // width left of the left piece. With the left piece at x -200 and 300 wide, a right piece
        // 100 wide and text 150 wide, start is 200 and end is -350.
        this.start = new Vector3( pivotLeft.x + this.bgLeft.width + this.bgRight.width, this.tips.transform.localPosition.y, 0.0f );
        this.end = new Vector3( pivotLeft.x - widthTips, this.tips.transform.localPosition.y, 0.0f );

        // Duration is distance over speed, so every message scrolls at the same pace. In the
        // example above, 550 units at 96 per second take about 5.73 seconds.
        this.uiOperator.animeTimeIn = Vector3.Distance( this.start, this.end ) / this.speed;

        this.SlideStart();
    }

    /// <summary>
    /// Passes itself to Initialize as the action argument; when UIOperator invokes it, the same
    /// start and end are loaded again and the slide reopens, which repeats the ticker.
    /// </summary>
    public void SlideStart()
    {
        this.uiOperator.Initialize( UIOperator.eAnime.Slide
            , this.start
            , this.end
            , new System.Action( this.SlideStart )
            , null
        );
        // Open is called after Initialize so the operator runs with the new endpoints and
        // duration.
        this.uiOperator.Open();
    }

    /// <summary>
    /// Toggles the label component and the background object together, each only when assigned; the
    /// operator and its state are not touched here.
    /// </summary>
    public void SetActive( bool _active )
    {
        if ( this.tips != null ) { this.tips.enabled = _active; }
        if ( this.bg != null ) { this.bg.SetActive( _active ); }
    }
}
