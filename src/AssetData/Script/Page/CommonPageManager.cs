/*
 * Owns and registers the common pages and holds the handlers their widgets call. The Start
 * coroutine waits for SceneManager.isInitialize, turns off the system mask, builds each page with
 * its root transform and adds it to pages, opens pageIn or pageOut depending on the scene, and
 * only then sets isCommonPage and isReady. Most dialog handlers share one pattern: if a callback
 * is stored, they play a sound and call it with pageIn.Open, so the caller closes the dialog. Room
 * handlers validate input through RoomSettingData and reopen the input page after an error dialog.
 * The settings handlers apply volume live and restart at SceneBoot after a language change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;

public partial class CommonPageManager : ManagerPageBase {
    
    // シリアライズ変数

    public DataCommonPageConnecting     dataCommonPageConnecting;   // 接続中のシリアライブデータ
    
    /// <summary>
    /// Each root is passed to the matching page constructor in Start and becomes that page's root.
    /// </summary>
    public Transform                    rootPageIn;                 // Inページデータ
    public Transform                    rootPageOut;                // Outページデータ
    public Transform                    rootPageConnecting;         // ネットワーク接続中のページデータ
    public Transform                    rootPageLoading;            // On/Off時の読み込み中のページデータ
    public Transform                    rootPageNetworkError;       // ネットワークエラー時の表示ページデータ
    public Transform                    rootPageWebview;            // Webviewの表示用親
    public Transform                    rootPageGashaWebview;       // Webview(ガシャ系)の表示用親
    public Transform                    rootPageDialogWindow;       // ダイアログ表示の親
    public Transform                    rootPageCustumDialogWindow; // ダイアログ表示の親
    public Transform                    rootPageFriendDialogWindow; // ダイアログ表示の親(フレンド用)
    public Transform                    rootPageConfirmDialogWindow; // ダイアログ表示の親
    public Transform                    rootPageRoomSettingWindow;  // ルームの設定
    public Transform                    rootPageRoomIDInputWindow;  // ルームIDの入力
    public Transform                    rootPageRoomPasswordInputWindow;// ルームパスワードの入力
    public Transform                    rootPageMixRareConfirm;     // レアMix確認の親
    public Transform                    rootPageMixFavoriteConfirm; // お気に入りMix確認の親
    public Transform                    rootPageCharaListConfirm;   // キャラ選択ConfirmDialog確認の親
    public Transform                    rootPageAgreement;          // 利用規約の親
    public Transform                    rootPagePaymentItem;        // ジュエル購入報酬の親
    public Transform                    rootPageOtherMenuSetting;   // その他メニューの設定の親

    /// <summary>
    /// Passed to its page constructor in Start like the roots above.
    /// </summary>
    public Transform                    rootPageCharaListFullDialogWindow; // 所持数上限に達した際のDialog
    public Transform                    rootPageFrameWindow;        // 枠付きダイアログ表示の親
    public Transform                    rootPageConfirmFrameWindow; // 枠付きダイアログ表示の親(Ok用)
    public Transform                    rootPageAgreementConfirm;   // アグリーメント(Ok用)
    
    private System.Action               retryAction;                // リトライ用のアクション保持

    public GameObject localFlagLabelPrefab;
    public GameObject multiTimeLabelPrefab;

    // ページ管理
    public PageIn                           pageIn = null;                          // 表示ページ
    /// <summary>
    /// These page fields stay null until Start registers the pages, so handlers that reach them
    /// earlier find null.
    /// </summary>
    public PageOut                          pageOut = null;                         // 非表示ページ
    public CommonPageConnecting             pageConnecting = null;                  // ネットワーク接続中の表示ページ
    public PageLoading                      pageLoading = null;                     // On/Off時の読み込みページ
    public PageNetworkError                 pageNetworkError = null;                // ネットワークエラー時の表示ページ
    public PageWebview                      pageWebview = null;                     // Webviewの表示ページ
    public PageGashaWebview                 pageGashaWebview = null;                // Webview(ガシャ系)の表示ページ
    public PageCustumDialogWindow           pageCustumDialogWindow = null;          // ダイアログ表示ページ
    public PageDialogWindow                 pageDialogWindow = null;                // ダイアログ表示ページ
    public PageFriendDialogWindow           pageFriendDialogWindow = null;          // ダイアログ表示ページ
    public PageConfirmDialogWindow          pageConfirmDialogWindow = null;         // ダイアログ表示ページ
    public PageRoomSettingWindow            pageRoomSettingWindow = null;           // ルームの設定
    public PageRoomIDInputWindow            pageRoomIDInputWindow = null;           // ルームIDの入力
    public PageRoomPasswordInputWindow      pageRoomPasswordInputWindow = null;     // ルームパスワードの入力
    public PageMixRareConfirm               pageMixRareConfirm = null;              // レアMix確認ページ
    public PageMixFavoriteConfirm           pageMixFavoriteConfirm = null;          // お気に入りMix確認ページ
    public PageCharaListConfirm             pageCharaListConfirm = null;            // キャラ一覧確認ダイアログページ
    public PageAgreement                    pageAgreement = null;                   // 利用規約
    public PagePaymentItem                  pagePaymentItem = null;                 // ジュエル購入報酬ページ
    public PageOtherMenuSetting             pageOtherMenuSetting = null;            // その他メニューの設定ページ

    public PageCharaListFullDialogWindow    pageCharaListFullDialogWindow = null;   // 所持数上限に達した際のDialog
    public PageFrameWindow                  pageFrameWindow = null;                 // 枠付きダイアログ表示ページ
    public PageConfirmFrameWindow           pageConfirmFrameWindow = null;          // 枠付きダイアログ表示ページ(Ok用)
    public PageAgreementConfirm             pageAgreementConfirm = null;            // アグリーメント(Ok用)
    
    /// <summary>
    /// 共通ページを使用するシーンか
    /// </summary>
    public static bool isCommonEnable {
        // False for the five scene names listed, true for any other; Start uses it to choose
        // between pageIn and pageOut.
        get {
            switch (Application.loadedLevelName) {
                case "SceneBoot":
                case "SceneConnect":
                case "SceneDownLoader":
                case "SceneTitle":
                case "SceneBattle":
                    return false;
                default:
                    return true;
            }
        }
    }

    /// <summary>
    /// 共通ページマネージャの初期化
    /// </summary>
	IEnumerator Start () {
        // Yields one frame per check until the flag is set.
        while (!SceneManager.isInitialize) {
            yield return null;
        }
        // システム用マスクを無効化
        dataPageCommon.SystemColliderEnable(false);
        
        // ページを登録
        pages.AddPage(      pageIn                      = new PageIn                        (this, rootPageIn));
        // Each line both assigns the field and registers the page, so the field and the registered
        // instance are one object.
        pages.AddPage(      pageOut                     = new PageOut                       (this, rootPageOut));
        pages.AddPage(      pageConnecting              = new CommonPageConnecting          (this, rootPageConnecting));
        pages.AddPage(      pageLoading                 = new PageLoading                   (this, rootPageLoading));
        pages.AddPage(      pageNetworkError            = new PageNetworkError              (this, rootPageNetworkError));
        pages.AddPage(      pageWebview                 = new PageWebview                   (this, rootPageWebview));
        pages.AddPage(      pageGashaWebview            = new PageGashaWebview              (this, rootPageGashaWebview));
        pages.AddPage(      pageCustumDialogWindow      = new PageCustumDialogWindow        (this, rootPageCustumDialogWindow));
        pages.AddPage(      pageDialogWindow            = new PageDialogWindow              (this, rootPageDialogWindow));
        pages.AddPage(      pageFriendDialogWindow      = new PageFriendDialogWindow        (this, rootPageFriendDialogWindow));
        pages.AddPage(      pageConfirmDialogWindow     = new PageConfirmDialogWindow       (this, rootPageConfirmDialogWindow));
        pages.AddPage(      pageRoomSettingWindow       = new PageRoomSettingWindow         (this, rootPageRoomSettingWindow));
        pages.AddPage(      pageRoomIDInputWindow       = new PageRoomIDInputWindow         (this, rootPageRoomIDInputWindow));
        pages.AddPage(      pageRoomPasswordInputWindow = new PageRoomPasswordInputWindow   (this, rootPageRoomPasswordInputWindow));
        pages.AddPage(      pageMixRareConfirm          = new PageMixRareConfirm            (this, rootPageMixRareConfirm));
        pages.AddPage(      pageMixFavoriteConfirm      = new PageMixFavoriteConfirm        (this, rootPageMixFavoriteConfirm));
        pages.AddPage(      pageCharaListConfirm        = new PageCharaListConfirm          (this, rootPageCharaListConfirm));
        pages.AddPage(      pageAgreement               = new PageAgreement                 (this, rootPageAgreement));
        pages.AddPage(      pagePaymentItem             = new PagePaymentItem               (this, rootPagePaymentItem));
        pages.AddPage(      pageOtherMenuSetting        = new PageOtherMenuSetting          (this, rootPageOtherMenuSetting));
        pages.AddPage(      pageCharaListFullDialogWindow   = new PageCharaListFullDialogWindow (this, rootPageCharaListFullDialogWindow));
        pages.AddPage(      pageFrameWindow             = new PageFrameWindow               (this, rootPageFrameWindow));
        pages.AddPage(      pageConfirmFrameWindow      = new PageConfirmFrameWindow        (this, rootPageConfirmFrameWindow));
        pages.AddPage(      pageAgreementConfirm          = new PageAgreementConfirm    (this, rootPageAgreementConfirm));

        
        // CommonPage使用チェック(ConnectSceneからCommonPageを使わない場合open()は呼ばないで！)
        if (isCommonEnable) {
            // Scenes that use common pages request Common_In; the others request Common_Out.
            pageIn.Open();
        } else {
            pageOut.Open();
        }

        // このフラグをtrueにすることで、
        // SceneManagerでcommonPageを読み込むようになる
        // Awakeなどでは意味ないので、
        // Startなどの後半で呼ぶこと
        sm.isCommonPage = true;

        // Set last, after every page exists.
        isReady = true;
        yield break;
    }

    protected override void Update() {
        base.Update();
    }

    /// <summary>
    /// 現在のページによって、処理を変えるコールバック
    /// </summary>
    public void NextPage(TransitMode _mode, System.Action _retryCallback = null) {
        // With a retry action, the error page stores it and requests Common_NetworkError, and
        // _mode is requested right after; without one, only _mode is requested.
        if (_retryCallback != null) {
            pageNetworkError.Open(_retryCallback);
        }
        TransitPage(_mode);
    }

    /// <summary>
    /// エラーウィンドウをクリックしたときの処理
    /// </summary>
    public void OnClickErrorWindow()
    {
        // A stored retry action replaces the default of opening pageOut.
        if (dataPageNetworkError.retryCallback != null) {
            dataPageNetworkError.retryCallback.Invoke();
        } else {
            pageOut.Open();
        }
    }

    /// <summary>
    /// ダイアログのYesボタンをクリックしたときの処理
    /// </summary>
    public void OnClickConfirmDialogYes() {
        // The sound plays only when a callback exists; with none, the click does nothing and the
        // dialog stays open.
        if (dataPageConfirmDialogWindow.yesCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
            // pageIn.Open is passed rather than called, so the callback chooses when and whether
            // the dialog closes.
            dataPageConfirmDialogWindow.yesCallback(pageIn.Open);
        }
    }

    // カスタムダイアログ(フレンド)
    public void OnClickFriendDialogYes() {
        if (dataPageFriendDialogWindow.yesCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
            // Same pattern for the friend dialog's Yes button.
            dataPageFriendDialogWindow.yesCallback(pageIn.Open);
        }
    }
    public void OnClickFriendDialogNo() {
        if (dataPageFriendDialogWindow.noCallback != null) {
            // No handlers use the cancel sound instead of the select sound.
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
            dataPageFriendDialogWindow.noCallback(pageIn.Open);
        }
    }

    // カスタムダイアログ
    public void OnClickCustumDialogYes() {
        if (dataPageCustumDialogWindow.yesCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
            // Same pattern for the custom dialog's buttons.
            dataPageCustumDialogWindow.yesCallback(pageIn.Open);
        }
    }
    public void OnClickCustumDialogNo() {
        if (dataPageCustumDialogWindow.noCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
            dataPageCustumDialogWindow.noCallback(pageIn.Open);
        }
    }

    /// <summary>
    /// ダイアログのYesボタンをクリックしたときの処理
    /// </summary>
    public void OnClickDialogYes() {
        if (dataPageDialogWindow.yesCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
            // Same pattern for the plain dialog's Yes and No buttons.
            dataPageDialogWindow.yesCallback(pageIn.Open);
        }
    }

    /// <summary>
    /// ダイアログのNoボタンをクリックしたときの処理
    /// </summary>
    public void OnClickDialogNo() {
        if (dataPageDialogWindow.noCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
            dataPageDialogWindow.noCallback(pageIn.Open);
        }
    }
    
    /// <summary>
    /// ダイアログのYesボタンをクリックしたときの処理
    /// </summary>
    public void OnClickFrameWindowYes() {
        if (dataPageFrameWindow.yesCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
            // Same pattern for the framed dialog's buttons.
            dataPageFrameWindow.yesCallback(pageIn.Open);
        }
    }

    /// <summary>
    /// ダイアログのNoボタンをクリックしたときの処理
    /// </summary>
    public void OnClickFrameWindowNo() {
        if (dataPageFrameWindow.noCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
            dataPageFrameWindow.noCallback(pageIn.Open);
        }
    }
    
    /// <summary>
    /// ダイアログ(ConfirmFrameWindow)のYesボタンをクリックしたときの処理
    /// </summary>
    public void OnClickFrameConfirmWindowYes() {
        if (dataPageConfirmFrameWindow.yesCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
            // Same pattern for the framed confirmation's single button.
            dataPageConfirmFrameWindow.yesCallback(pageIn.Open);
        }
    }
    
    /// <summary>
    /// ダイアログ(PageAgreementConfirm)のYesボタンをクリックしたときの処理
    /// </summary>
    public void OnClickAgreementConfirm() {
        if (dataPageAgreementConfirm.yesCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
            dataPageAgreementConfirm.yesCallback(pageIn.Open);
            // Unlike the other Yes handlers, this one also switches the system collider mask off
            // after the callback returns.
            dataPageCommon.SystemColliderEnable(false);
        }
    }
    
    /// <summary>
    /// 利用規約:CESA利用許諾確認
    /// </summary>
    public void OnClickAgreementQuotientButton() {      
        // Opens the agreement text from GetQuotientData; when that finishes, the agreement
        // confirmation opens with an empty text and no callback.
        am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        cm.AgreementOpen(ed.GetQuotientData(), () => {
                cm.AgreementConfirmOpen(string.Empty, null);
            });
    }
    
    /// <summary>
    /// 利用規約:決済代行サービスのご利用規約
    /// </summary>
    public void OnClickAgreementSettlementButton() {
        am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Same flow as above with GetSettlementData.
        cm.AgreementOpen(ed.GetSettlementData(), () => {
                cm.AgreementConfirmOpen(string.Empty, null);
            });
    }
    
    /// <summary>
    /// 利用規約:アプリ内通貨について
    /// </summary>
    public void OnClickAgreementAppCurrencyButton() {
        am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Same flow as above with GetCurrencyData.
        cm.AgreementOpen(ed.GetCurrencyData(), () => {
                cm.AgreementConfirmOpen(string.Empty, null);
            });
    }
    
    /// <summary>
    /// 利用規約:同意ボタンをクリックしたとき
    /// </summary>
    public void OnClickAgreementOk() {
        // Nothing happens when no agreement callback is set.
        if(dataPageAgreement.Callback != null){
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
            dataPageAgreement.Callback();
        }
    }

    /// <summary>
    /// ルームの設定
    /// </summary>
    public void OnClickRoomSetting(){
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Requests the settings page directly; its Start loads the stored values on its first run
        // only.
        TransitPage(TransitMode.Common_RoomSettingWindow);
    }

    /// <summary>
    /// ルームIDの設定ONをタップした時の処理
    /// </summary>
    public void OnClickRoomIdOn(){
        // Both room ID handlers go through SetRommIdState, which also updates the password
        // widgets.
        pageRoomSettingWindow.SetRommIdState(true);
    }

    /// <summary>
    /// ルームIDの設定OFFをタップした時の処理
    /// </summary>
    public void OnClickRoomIdOff(){
        pageRoomSettingWindow.SetRommIdState(false);
    }

    /// <summary>
    /// ルームIDの設定が変更された時
    /// </summary>
    public void OnChangeRoomId(){
        bool isDisable = dataPageRoomSettingWindow.SetIdDisabeleLabel();
        // The placeholder shows while room ID is off; otherwise it follows SetIdDisabeleLabel's
        // result.
        dataPageRoomSettingWindow.roomIdDisableLabel.enabled = dataPageRoomSettingWindow.isRoomIdEnabele ? isDisable : true;
    }

    /// <summary>
    /// パスワードの設定ONをタップした時の処理
    /// </summary>
    public void OnClickPasswordOn(){
        pageRoomSettingWindow.SetPasswordState(true);
    }

    /// <summary>
    /// パスワードの設定OFFをタップした時の処理
    /// </summary>
    public void OnClickPasswordOff(){
        pageRoomSettingWindow.SetPasswordState(false);
    }

    /// <summary>
    /// ルームのpassが変更された時
    /// </summary>
    public void OnChangeRoomPassword(){
        bool isDisable = dataPageRoomSettingWindow.SetPasswordDisabeleLabel();
        // The password placeholder is forced on when room ID is off; with room ID and password
        // both on it follows SetPasswordDisabeleLabel, and the input text shows exactly when the
        // placeholder is hidden. Both on with a false result hide the placeholder and show the
        // text.
        isDisable = dataPageRoomSettingWindow.isRoomIdEnabele ? isDisable : true;
        dataPageRoomSettingWindow.passwordDisableLabel.enabled = dataPageRoomSettingWindow.isPasswordEnabele ? isDisable : true;
        dataPageRoomSettingWindow.passwordInput.label.enabled = !dataPageRoomSettingWindow.passwordDisableLabel.enabled;
    }

    /// <summary>
    /// ルームのコメントが変更された時
    /// </summary>
    public void OnChangeRoomComment(){
        // The placeholder shows only while the comment is empty.
        dataPageRoomSettingWindow.commentDisableLabel.enabled = dataPageRoomSettingWindow.commentInput.value == string.Empty;
    }

    /// <summary>
    /// ルームの設定OKボタンを押したときの処理
    /// </summary>
    public void OnClickRoomSettingOK(){
        // The settings are stored into userInfo.roomSetting first because the checks below read
        // validateRoomId, validatePassword and validateComment from that stored object.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // データ保存のために送る
        ed.userInfo.roomSetting = dataPageRoomSettingWindow.GetSettingData();

        // 入力バリデート
        var confirmType = CommonManager.ConfirmDialogType.None;

        // ルームID
        if(dataPageRoomSettingWindow.isRoomIdEnabele){
            // Checks run in the order room ID, password, comment, and a later check runs only
            // while no error has been found, so the first failing field picks the dialog: a short
            // ID together with a long comment shows only MultiShortRoomId.
            switch(ed.userInfo.roomSetting.validateRoomId){
                case RoomSettingData.ValidateResult.nothing:
                    confirmType = CommonManager.ConfirmDialogType.MultiNothingRoomId;
                    break;
                case RoomSettingData.ValidateResult.shortLength:
                    confirmType = CommonManager.ConfirmDialogType.MultiShortRoomId;
                    break;
                case RoomSettingData.ValidateResult.wrongCode:
                    confirmType = CommonManager.ConfirmDialogType.MultiWrongRoomId;
                    break;
                default:
                    // NoneとOkは何もしない
                    break;
            }
        }
        // パスワード設定している場合
        if(confirmType == CommonManager.ConfirmDialogType.None && dataPageRoomSettingWindow.isPasswordEnabele){
            switch(ed.userInfo.roomSetting.validatePassword){
                case RoomSettingData.ValidateResult.nothing:
                    confirmType = CommonManager.ConfirmDialogType.MultiNothingPassword;
                    break;
                case RoomSettingData.ValidateResult.shortLength:
                    confirmType = CommonManager.ConfirmDialogType.MultiShortPassword;
                    break;
                case RoomSettingData.ValidateResult.wrongCode:
                    confirmType = CommonManager.ConfirmDialogType.MultiWrongPassword;
                    break;
                default:
                    // NoneとOkは何もしない
                    break;
            }
        }
        // コメント
        if(confirmType == CommonManager.ConfirmDialogType.None){
            switch(ed.userInfo.roomSetting.validateComment){
                case RoomSettingData.ValidateResult.longLength:
                    confirmType = CommonManager.ConfirmDialogType.MultiLongComment;
                    break;
                case RoomSettingData.ValidateResult.ngWord:
                    confirmType = CommonManager.ConfirmDialogType.MultiWrongComment;
                    break;
                default:
                    // NoneとOkは何もしない
                    break;
            }
        }

        // 1つでもエラーは、エラーダイアログを表示
        if(confirmType != CommonManager.ConfirmDialogType.None){
            // After the error dialog's button, the dialog closes and the settings page is
            // requested again; its Start reloads stored values only on its first run, so the
            // inputs stay as they were.
            System.Action<System.Action> callback = (closeDialog) => {
                closeDialog();
                TransitPage(TransitMode.Common_RoomSettingWindow);
            };
            SingleObject<CommonManager>.instance.OpenConfirmDialog(confirmType, callback);
        }
        // エラーがないので保存してメニュートップに戻る
        else{
            // With no error the page returns to pageIn; the settings are already stored.
            pageIn.Open();
        }
    }

    /// <summary>
    /// ルームIDを設定するコールバック
    /// </summary>
    /// <param name="_callback"></param>
    public void OpenRoomIDSetting(System.Action _callback) {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // The wrapper closes the ID window before running _callback.
        pageRoomIDInputWindow.Open((closeWindow) => {
            closeWindow();
            _callback();
        });
    }

    /// <summary>
    /// ルームIDバリデート
    /// </summary>
    public void OnChangeRoomIdInput(){
        // Rechecks the placeholder on each change to the ID input.
        dataPageRoomIDInputWindow.disableLabel.enabled = dataPageRoomIDInputWindow.SetIdDisabeleLabel();
    }

    /// <summary>
    ///ルームIDOkボタンを押した時
    /// </summary>
    public void OnClickRoomIDInputOK(){
        string input = dataPageRoomIDInputWindow.getInputRoomId;

        // 入力バリデート
        var confirmType = CommonManager.ConfirmDialogType.None;

        // 入力バリデートのためにデータ作成
        RoomSettingData work = new RoomSettingData(true,input,false,string.Empty,string.Empty);
        // Only shortLength and wrongCode map to errors here; a nothing result leaves confirmType
        // at None, so an empty ID goes on to be stored.
        switch(work.validateRoomId){
            case RoomSettingData.ValidateResult.shortLength:
                confirmType = CommonManager.ConfirmDialogType.MultiShortRoomId;
                break;
            case RoomSettingData.ValidateResult.wrongCode:
                confirmType = CommonManager.ConfirmDialogType.MultiWrongRoomId;
                break;
        }

        // 1つでもエラーはエラーダイアログを表示
        if(confirmType != CommonManager.ConfirmDialogType.None){
            System.Action<System.Action> callback = (closeDialog) => {
                closeDialog();
                // After the error dialog closes, the ID input page is requested again.
                TransitPage(TransitMode.Common_RoomIDInputWindow);
            };
            SingleObject<CommonManager>.instance.OpenConfirmDialog(confirmType, callback);
        }
        // 検索画面にもっていく
        else{
            // The ID is stored for the search only after it passes.
            ed.userInfo.searchRoomId = input;

            if (dataPageRoomIDInputWindow.yesCallback != null) {
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
                // The callback gets pageIn.Open and decides when the input window closes.
                dataPageRoomIDInputWindow.yesCallback(pageIn.Open);
            }
        }
    }

    /// <summary>
    /// ルームパスワード入力
    /// </summary>
    public void OnChangeRoomPassInput(){
        // Rechecks the placeholder on each change to the password input.
        dataPageRoomPasswordInputWindow.disableLabel.enabled = dataPageRoomPasswordInputWindow.SetPasswordDisabeleLabel();
    }

    /// <summary>
    /// ルームパスワードOkボタンを押した時
    /// </summary>
    public void OnClickRoomPassInputOK(){
        string input = dataPageRoomPasswordInputWindow.getInputPassword;

        // 入力バリデート
        var confirmType = CommonManager.ConfirmDialogType.None;
        
        // 入力バリデートのためにデータ作成
        RoomSettingData work = new RoomSettingData(true,string.Empty,true,input,string.Empty);
        // Unlike the ID check, an empty password maps to MultiNothingPassword.
        switch(work.validatePassword){
            case RoomSettingData.ValidateResult.nothing:
                confirmType = CommonManager.ConfirmDialogType.MultiNothingPassword;
                break;
            case RoomSettingData.ValidateResult.shortLength:
                confirmType = CommonManager.ConfirmDialogType.MultiShortPassword;
                break;
            case RoomSettingData.ValidateResult.wrongCode:
                confirmType = CommonManager.ConfirmDialogType.MultiWrongPassword;
                break;
        }
        
        // 1つでもエラーは、エラーダイアログを表示
        if(confirmType != CommonManager.ConfirmDialogType.None){
            System.Action<System.Action> callback = (closeDialog) => {
                closeDialog();
                // After the error dialog closes, the password input page is requested again.
                TransitPage(TransitMode.Common_RoomPasswordInputWindow);
            };
            SingleObject<CommonManager>.instance.OpenConfirmDialog(confirmType, callback);
        }
        // 検索画面にもっていく
        else{
            // The password is stored only after it passes.
            ed.userInfo.inputRoomPassword = input;

            if (dataPageRoomPasswordInputWindow.yesCallback != null) {
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
                dataPageRoomPasswordInputWindow.yesCallback(pageIn.Open);
            }
        }
    }

    /// <summary>
    /// 報酬ダイアログのOkボタン
    /// </summary>
    public void OnClickPaymentItemOk() {
        // pageIn.Open runs even when no OK callback is set, so the reward dialog closes either
        // way.
        if (dataPagePaymentItem.okCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
            dataPagePaymentItem.okCallback();
        }
        pageIn.Open();
    }
    
    /// <summary>
    /// MixRare確認ダイアログのYesボタン
    /// </summary>
    public void OnClickMixRareConfirmOk() {
        if (dataPageMixRareConfirm.yesCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
            // Same pattern for the rare mix confirmation's Yes and No buttons.
            dataPageMixRareConfirm.yesCallback(pageIn.Open);
        }
    }
    
    /// <summary>
    /// MixRare確認ダイアログのNoボタン
    /// </summary>
    public void OnClickMixRareConfirmNo() {
        if (dataPageMixRareConfirm.noCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
            dataPageMixRareConfirm.noCallback(pageIn.Open);
        }
    }

    /// <summary>
    /// Mixお気に入り確認ダイアログのYesボタン
    /// </summary>
    public void OnClickMixFavoriteConfirm() {
        if (dataPageMixFavoriteConfirm.yesCallback != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
            // Same pattern for the favorite mix confirmation's single button.
            dataPageMixFavoriteConfirm.yesCallback(pageIn.Open);
        }
    }

    /// <summary>
    /// 順列の確認のOkボタン
    /// </summary>
    public void OnClickCharaListConfirmOk(){
        if(dataPageCharaListConfirm.yesCallback != null){
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
            // Same pattern for the character list confirmation's OK and No buttons.
            dataPageCharaListConfirm.yesCallback(pageIn.Open);
        }
    }

    /// <summary>
    /// 順列の確認のNoボタン
    /// </summary>
    public void OnClickCharaListConfirmNo(){
        if(dataPageCharaListConfirm.noCallback != null){
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
            dataPageCharaListConfirm.noCallback(pageIn.Open);
        }
    }

    #region OtherSetting

    /// <summary>
    /// その他メニューダイアログを開く
    /// </summary>
    public void OpenMenuSettingDialog(bool _isLanguage, bool _isPushEnabele, System.Action _callback){
        // Passes the mode flags and close callback straight to the settings page.
        pageOtherMenuSetting.Open(_isLanguage, _isPushEnabele, _callback);
    }
    
    /// <summary>
    /// その他メニューダイアログを閉じる
    /// </summary>
    public void CloseMenuSettingDialog(){
        pageOtherMenuSetting.Close();
    }

    /// <summary>
    /// BGMのボリュームを変更する
    /// </summary>
    public void OnValueChangeBgmSlider(){
        // Slider changes apply at once: the value goes to setBgmVolume and, once CriAudioManager
        // is initialized, getBgmVolume is pushed to its BGM category. Leaving without OK later
        // reverts this through PageOtherMenuSetting.End.
        float currentValue = dataPageOtherMenuSetting.BgmSlider.value;
        ed.setBgmVolume = currentValue;
        if (CriAudioManager.IsInitialized()) {
            SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, ed.getBgmVolume);
        }
    }

    /// <summary>
    /// SEのボリュームを変更する
    /// </summary>
    public void OnValueChangeSeSlider() {
        float currentValue = dataPageOtherMenuSetting.SeSlider.value;
        // Same live update for the SE category.
        ed.setSEVolume = currentValue;
        if (CriAudioManager.IsInitialized()) {
            SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.SE, ed.getSEVolume);
        }
    }

    /// <summary>
    /// ボイスのボリュームを変更する
    /// </summary>
    public void OnValueChangeVoiceSlider() {
        float currentValue = dataPageOtherMenuSetting.VoiceSlider.value;
        // Same live update for the VOICE category.
        ed.setVoiceVolume = currentValue;
        if (CriAudioManager.IsInitialized()) {
            SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.VOICE, ed.getVoiceVolume);
        }
    }

    /// <summary>
    /// システム設定ボタンをクリック
    /// </summary>
    public void OnClickSettingSystemButton(){
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The sound plays even when the mode is already shown, in which case SetSystemWindow
        // changes nothing.
        pageOtherMenuSetting.SetSystemWindow();
    }

    /// <summary>
    /// 言語設定ボタンをクリック
    /// </summary>
    public void OnClickSettingLanguageButton(){
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        pageOtherMenuSetting.SetLanguageWindow();
    }

    /// <summary>
    /// 通知設定ONをクリック
    /// </summary>
    public void OnClickSettingPushOnButton(){
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The flag changes at once; End restores it unless OK is pressed.
        pageOtherMenuSetting.SetPushOn();
    }
    
    /// <summary>
    /// 通知設定OFFをクリック
    /// </summary>
    public void OnClickSettingPushOffButton(){
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        pageOtherMenuSetting.SetPushOff();
    }

    /// <summary>
    /// Okボタンを押した時
    /// </summary>
    public void OnClickSettingOkButton(){
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Set before branching, so PageOtherMenuSetting.End saves the slider values rather than
        // restoring them on both language paths and on the plain close.
        pageOtherMenuSetting.isOkClick = true;
        
        // 言語切り替え確認ダイアログ
        if (ed.userInfo.language != dataPageOtherMenuSetting.languageList.selectLanguage) {
            cm.OpenCustumDialog(CommonManager.CommonDialogType.SettingChangeLanguage, (closeDialogYes) => { // はい
                closeDialogYes();
                pageOtherMenuSetting.GetCurrentValue();
                pageOtherMenuSetting.UpdateVolumeToCurrentValue();
                
                // After confirming, the volumes are applied, the version UTC is reset, the asset
                // bundle cache is cleaned, the new language is saved and SceneBoot is loaded at
                // Boot_Top.
                FileUtility.Version.ResetUTC();
                UserCaching.AssetBundleCaching.CleanCache();
                ed.userInfo.language = dataPageOtherMenuSetting.languageList.selectLanguage;
                ed.userInfo.Save(0);
                sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
            }, (closeDialogNo) => { // いいえ
                closeDialogNo();
                pageOtherMenuSetting.GetCurrentValue();
                pageOtherMenuSetting.UpdateVolumeToCurrentValue();
                // Declining applies the volumes and transits back to the settings page without
                // calling Open, so the snapshot from the earlier Open stays in place.
                TransitPage (TransitMode.Common_OtherMenu_Setting);     // 設定を開きなおす
            });
        }else {
            // With the language unchanged, the caller's close callback runs when set and then the
            // dialog closes.
            if (pageOtherMenuSetting.callback != null) {
                pageOtherMenuSetting.callback();
            }
            cm.CloseDialog();
        }
    }

    #endregion
}
