/*
 * Shows a dialog for entering a room ID. The serializable data class holds the dialog's message
 * label, input field and extra label, and the page class builds that dialog once, fills it with
 * the user's last searched room ID and transits to it. Start and End switch the shared system
 * collider on and off around the page's lifetime.
 */
using System;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase {

    public DataPageRoomIDInputWindow dataPageRoomIDInputWindow;

    /// <summary>
    /// ルームIDを入力画面
    /// </summary>
    [Serializable]
    public class DataPageRoomIDInputWindow : CommonDialogSetting{
        public UILabel      messageText;
        public UIInput      roomIdInput;
        public UILabel      disableLabel;  
        
        /// <summary>
        /// Returns null rather than throwing when no input widget is assigned, so callers must
        /// handle null as well as an empty entry.
        /// </summary>
        public string getInputRoomId{
            get{
                if(roomIdInput != null){
                    return roomIdInput.value;
                }
                return null;
            }
        }

        /// <summary>
        /// 自動入力テキストを文章に付け加える
        /// </summary>
        public bool SetIdDisabeleLabel(){
            // Open uses the returned flag to show or hide disableLabel; the language text is
            // formatted with 5 before it is passed on.
            return RoomSettingData.SetDisableLabelText(roomIdInput, disableLabel, string.Format(ed.GetLanguageData("system_78"), 5));
        }
    }

    [Serializable]
    public class PageRoomIDInputWindow : PageBase {
        public PageRoomIDInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        // シリアライズ変数をprivate化する場合に各ページで変数の保持するのに使ってください。
        // ページ内から毎回共通ページの参照をするの馬鹿馬鹿しいので
        private DataPageRoomIDInputWindow pageRoomIDInputWindow {
            get { return cpm.dataPageRoomIDInputWindow; }
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();
            
            // End switches this collider off again, so the two calls must stay paired.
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

            if (isOnChanged && isOn) {
                // here
            }
            
            if (isTweensOnChanged && !isTweensOn()) {
                // here
            }
        }

        
        public override bool isOnTransitMode(TransitMode transitMode) {
            // Matches only Common_RoomIDInputWindow, the same mode that Open passes to
            // TransitPage.
            return TransitMode.Common_RoomIDInputWindow == transitMode;
        }
        
        public void Open(System.Action<System.Action> _callback) {
            // ダイアログ作成
            if (pageRoomIDInputWindow.window == null) {
                pageRoomIDInputWindow.CreateWindow(cpm.rootPageRoomIDInputWindow, cpm.OnClickRoomIDInputOK, null, pageRoomIDInputWindow.messageText);
            }
            // Applied on every open, so the texts and the caller's callback replace any left from
            // an earlier open before UpdateUI refreshes the widgets.
            pageRoomIDInputWindow.SetState(string.Empty, mpb.ed.GetLanguageData("system_403"), cm.ed.GetLanguageData("common_name_240"), _callback);
            pageRoomIDInputWindow.UpdateUI();

            // The input is filled before SetIdDisabeleLabel runs, so that call receives the input
            // already holding the stored search ID.
            pageRoomIDInputWindow.roomIdInput.value = mpb.ed.userInfo.searchRoomId;
            pageRoomIDInputWindow.disableLabel.enabled = pageRoomIDInputWindow.SetIdDisabeleLabel();

            // The transit comes last, once the dialog content is ready.
            mpb.TransitPage(TransitMode.Common_RoomIDInputWindow);
        }
    }
}
