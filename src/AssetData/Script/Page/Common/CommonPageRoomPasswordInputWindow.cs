/*
 * Shows a dialog for entering a room password, built the same way as the room ID dialog. The data
 * class keeps the message label, password input and extra label, and the page class creates the
 * window on first use, sets its texts and callback, and pre-fills the stored password before
 * switching pages. Entering and leaving the page turns the common system collider on and off.
 */
using System;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase {

    public DataPageRoomPasswordInputWindow dataPageRoomPasswordInputWindow;

    /// <summary>
    /// ルームパスワードを入力画面
    /// </summary>
    [Serializable]
    public class DataPageRoomPasswordInputWindow : CommonDialogSetting{
        public UILabel      messageText;
        public UIInput      roomPassInput;
        public UILabel      disableLabel;
        
        /// <summary>
        /// Yields null when roomPassInput is unassigned, so callers cannot assume a string.
        /// </summary>
        public string getInputPassword{
            get{
                if(roomPassInput != null){
                    return roomPassInput.value;
                }
                return null;
            }
        }

        /// <summary>
        /// 自動入力テキストを文章に付け加える
        /// </summary>
        public bool SetPasswordDisabeleLabel(){
            // The boolean result decides in Open whether disableLabel is enabled; the language
            // text is formatted with 5 before it is handed over.
            return RoomSettingData.SetDisableLabelText(roomPassInput, disableLabel, string.Format(ed.GetLanguageData("system_33"),5));
        }
    }

    [Serializable]
    public class PageRoomPasswordInputWindow : PageBase {
        public PageRoomPasswordInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        // シリアライズ変数をprivate化する場合に各ページで変数の保持するのに使ってください。
        // ページ内から毎回共通ページの参照をするの馬鹿馬鹿しいので
        private DataPageRoomPasswordInputWindow pageRoomPasswordInputWindow {
            get { return cpm.dataPageRoomPasswordInputWindow; }
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();
            
            // Paired with the disable call in End; removing either leaves the collider in the
            // wrong state after the page closes.
            cpm.dataPageCommon.SystemColliderEnable(true);
        }
        /// <summary>
        /// ページ終了
        /// </summary>
        public override void End() {
            base.End();
            
            cpm.dataPageCommon.SystemColliderEnable(false);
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
            // Only Common_RoomPasswordInputWindow counts as this page, matching the mode Open
            // transits to.
            return TransitMode.Common_RoomPasswordInputWindow == transitMode;
        }
        
        public void Open(System.Action<System.Action> _callback) {
            // ダイアログ作成
            if (pageRoomPasswordInputWindow.window == null) {
                // Created once and kept for later opens; cpm.OnClickRoomPassInputOK handles the OK
                // click.
                pageRoomPasswordInputWindow.CreateWindow( cpm.rootPageRoomPasswordInputWindow, cpm.OnClickRoomPassInputOK, null, pageRoomPasswordInputWindow.messageText );
            }
            // Reset on each open so earlier texts and callbacks do not carry over; UpdateUI pushes
            // the new state to the widgets.
            pageRoomPasswordInputWindow.SetState(string.Empty, mpb.ed.GetLanguageData("system_402"), cm.ed.GetLanguageData("common_name_240"), _callback);
            pageRoomPasswordInputWindow.UpdateUI();

            // Filling the input first means SetPasswordDisabeleLabel gets roomPassInput already
            // holding userInfo.inputRoomPassword.
            pageRoomPasswordInputWindow.roomPassInput.value = mpb.ed.userInfo.inputRoomPassword;
            pageRoomPasswordInputWindow.disableLabel.enabled = pageRoomPasswordInputWindow.SetPasswordDisabeleLabel();
            
            // Switching pages happens only after the window is fully set up.
            mpb.TransitPage(TransitMode.Common_RoomPasswordInputWindow);
        }
    }
}
