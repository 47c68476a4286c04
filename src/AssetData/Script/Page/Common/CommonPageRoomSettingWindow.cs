/*
 * Edits room settings: a room ID and a password, each with on/off buttons and an input with a
 * placeholder label, plus a comment input. DataPageRoomSettingWindow holds the widgets and on/off
 * flags and packs them into a RoomSettingData through GetSettingData. PageRoomSettingWindow.Start
 * toggles the collider mask on every start but initializes once: it builds the window, then either
 * seeds userInfo.roomSetting from the widgets or loads the stored values into the inputs and
 * button states. The manager's OnClickRoomSettingOK validates and stores the result.
 */
using System;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase {

    public DataPageRoomSettingWindow dataPageRoomSettingWindow;

    /// <summary>
    /// ルーム設定画面
    /// </summary>
    [Serializable]
    public class DataPageRoomSettingWindow : CommonDialogSetting{
        /// <summary>
        /// On/off pairs; SetRommIdState and SetPasswordState make the selected one orange and the
        /// other blue-gray.
        /// </summary>
        public CommonButtonSetting  roomIdOnButton;
        public CommonButtonSetting  roomIdOffButton;
        public UIInput              roomIdInput;
        public UILabel              roomIdDisableLabel;
        /// <summary>
        /// Colliders re-enabled together with their inputs at the end of the first Start.
        /// </summary>
        public BoxCollider          roomIdCollider;
        public CommonButtonSetting  passwordOnButton;
        public CommonButtonSetting  passwordOffButton;
        public UIInput              passwordInput;
        public UILabel              passwordDisableLabel;
        public BoxCollider          passwordCollider;
        public UIInput              commentInput;
        /// <summary>
        /// Shown by the manager's OnChangeRoomComment while the comment is empty.
        /// </summary>
        public UILabel              commentDisableLabel;

        /// <summary>
        /// Flags set by SetRommIdState and SetPasswordState and read by GetSettingData and the
        /// manager's handlers.
        /// </summary>
        [HideInInspector]
        public bool                 isRoomIdEnabele;
        [HideInInspector]
        public bool                 isPasswordEnabele;
        
        /// <summary>
        /// Built from the two flags and the inputs' label texts.
        /// </summary>
        public RoomSettingData GetSettingData(){
            return new RoomSettingData(
                isRoomIdEnabele,
                roomIdInput.label.text,
                isPasswordEnabele,
                passwordInput.label.text,
                commentInput.label.text
                );
        }

        /// <summary>
        /// 自動入力テキストを文章に付け加える
        /// </summary>
        public bool SetIdDisabeleLabel(){
            // Message formatted with 5; the result decides whether the ID placeholder shows.
            return RoomSettingData.SetDisableLabelText(roomIdInput, roomIdDisableLabel, string.Format(ed.GetLanguageData("system_78"), 5));
        }

        /// <summary>
        /// 自動入力テキストを文章に付け加える
        /// </summary>
        public bool SetPasswordDisabeleLabel(){
            // Message formatted with 5; the result decides whether the password placeholder shows.
            return RoomSettingData.SetDisableLabelText(passwordInput, passwordDisableLabel, string.Format(ed.GetLanguageData("system_33"),5));
        }

    }

    [Serializable]
    public class PageRoomSettingWindow : PageBase {
        /// <summary>
        /// Set on the first Start and not reset in this code, so later Starts skip initialization
        /// and keep the inputs as they were left.
        /// </summary>
        private bool IsInit;    // 初期化済みか

        public PageRoomSettingWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        // シリアライズ変数をprivate化する場合に各ページで変数の保持するのに使ってください。
        // ページ内から毎回共通ページの参照をするの馬鹿馬鹿しいので
        private DataPageRoomSettingWindow pageRoomSettingWindow {
            get { return cpm.dataPageRoomSettingWindow; }
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();
            
            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);

            // セット済みか判定
            if (IsInit) {
                // Later starts stop here, after the mask is switched on.
                return;
            }
            IsInit = true;

            // ダイアログ作成
            if( pageRoomSettingWindow.window == null ) {
                pageRoomSettingWindow.CreateWindow(cpm.rootPageRoomSettingWindow, cpm.OnClickRoomSettingOK);
                pageRoomSettingWindow.SetState(string.Empty, string.Empty, cm.ed.GetLanguageData("common_name_240"));
                // Comment placeholder formatted with 20.
                pageRoomSettingWindow.commentDisableLabel.text = string.Format( mpb.ed.GetLanguageData("system_61"), 20 );
                pageRoomSettingWindow.UpdateUI();
            }

            // ルーム設定
            if (mpb.ed.userInfo.roomSetting == null) {
                // With no stored setting, the current widget contents become the stored setting.
                mpb.ed.userInfo.roomSetting = cm.pageManager.dataPageRoomSettingWindow.GetSettingData();
            } else {
                // 設定からデータ作成
                pageRoomSettingWindow.roomIdInput.value = mpb.ed.userInfo.roomSetting.roomId;
                // Stored values are copied into the inputs.
                pageRoomSettingWindow.passwordInput.value = mpb.ed.userInfo.roomSetting.password;
                pageRoomSettingWindow.commentInput.value = mpb.ed.userInfo.roomSetting.comment;
                
                // ボタン状態を取得
                SetPasswordState( mpb.ed.userInfo.roomSetting.isPassword );
                // Password state is applied first because SetRommIdState reworks the password
                // widgets from isPasswordEnabele, which SetPasswordState has just set.
                SetRommIdState( mpb.ed.userInfo.roomSetting.isRoom );
            }

            // 入力を有効にする(状態によって切り替わるので無効にしてる可能性あり)
            pageRoomSettingWindow.roomIdInput.enabled = true;
            // Both inputs and colliders end enabled after the first Start.
            pageRoomSettingWindow.roomIdCollider.enabled = true;
            pageRoomSettingWindow.passwordInput.enabled = true;
            pageRoomSettingWindow.passwordCollider.enabled = true;
        }
        /// <summary>
        /// ページ終了
        /// </summary>
        public override void End() {
            base.End();

            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
        }
        /// <summary>
        /// ページ更新
        /// </summary>
        public override void Update() {
            base.Update();

            if ( isOnChanged && isOn ) {
                // here
            }
            
            if ( isTweensOnChanged && !isTweensOn() ) {
                // here
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode) {
            return TransitMode.Common_RoomSettingWindow == transitMode;
        }
        public void Open() {
            // Requests the settings page; the work happens in Start.
            mpb.TransitPage( TransitMode.Common_RoomSettingWindow );
        }

        /// <summary>
        /// ルームの設定(ルームID)
        /// ON
        /// </summary>
        /// <param name="isOn"></param>
        public void SetRommIdState( bool isOn ){
            
            // データ保存
            pageRoomSettingWindow.isRoomIdEnabele = isOn;

            // ボタン状態変更
            pageRoomSettingWindow.roomIdOnButton.SetButtonType(isOn ? CommonButtonSetting.ButtonType.orange : CommonButtonSetting.ButtonType.blueGray, isOn);
            // One of the pair ends up orange and selected, according to isOn.
            pageRoomSettingWindow.roomIdOffButton.SetButtonType(!isOn ? CommonButtonSetting.ButtonType.orange :CommonButtonSetting.ButtonType.blueGray, !isOn);
            
            
            // 入力欄を変える
            pageRoomSettingWindow.roomIdInput.label.enabled = isOn;
            // Computed before the branch; the off branch ignores it.
            var isDisable = pageRoomSettingWindow.SetIdDisabeleLabel();
            // When room ID is off the placeholder shows; when on it follows the validation result.
            if( !pageRoomSettingWindow.isRoomIdEnabele ) {
                // 消える
                pageRoomSettingWindow.roomIdDisableLabel.enabled = true;
            } else {
                // バリデートチェック
                pageRoomSettingWindow.roomIdDisableLabel.enabled = pageRoomSettingWindow.isRoomIdEnabele ? isDisable : true;
            }

            // パスワード欄を変える
            pageRoomSettingWindow.passwordOnButton.ChangeGrayOutMode(!isOn);
            // Password buttons grey out while room ID is off.
            pageRoomSettingWindow.passwordOffButton.ChangeGrayOutMode(!isOn);

            // 入力欄を変える
            var isDisablePassword = pageRoomSettingWindow.SetPasswordDisabeleLabel();
            if (isOn) {
                // The | operator binds tighter than ?:, so the text shows only when password is on
                // and the check returns false; password on with a false check shows the text and
                // hides the placeholder.
                pageRoomSettingWindow.passwordInput.label.enabled = !pageRoomSettingWindow.isPasswordEnabele | isDisablePassword ? false : true;
                pageRoomSettingWindow.passwordDisableLabel.enabled = !pageRoomSettingWindow.isPasswordEnabele | isDisablePassword ? true : false;
            } else {
                // With room ID off the password text is hidden and its placeholder shown, whatever
                // the password flag.
                pageRoomSettingWindow.passwordInput.label.enabled = false;
                pageRoomSettingWindow.passwordDisableLabel.enabled = true;
            }
        }
        /// <summary>
        /// ルームの設定(パスワード)
        /// ON
        /// </summary>
        /// <param name="isOn"></param>
        public void SetPasswordState( bool isOn ) {
            // データ保存
            pageRoomSettingWindow.isPasswordEnabele = isOn;

            // ボタン状態変更
            pageRoomSettingWindow.passwordOnButton.SetButtonType(isOn ? CommonButtonSetting.ButtonType.orange : CommonButtonSetting.ButtonType.blueGray, isOn);
            // One of the pair ends up orange and selected, according to isOn.
            pageRoomSettingWindow.passwordOffButton.SetButtonType(!isOn ? CommonButtonSetting.ButtonType.orange : CommonButtonSetting.ButtonType.blueGray, !isOn);
            
            // 入力欄を変える
            var isDisable = pageRoomSettingWindow.SetPasswordDisabeleLabel();
            // Password on shows the text and lets the placeholder follow the check; password off
            // shows the placeholder and lets the text follow the check.
            pageRoomSettingWindow.passwordInput.label.enabled = isOn ? true : isDisable;
            pageRoomSettingWindow.passwordDisableLabel.enabled = isOn ? isDisable : true;
        }
    }
}
