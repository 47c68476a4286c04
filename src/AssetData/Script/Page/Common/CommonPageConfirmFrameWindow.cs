/*
 * A one-handler confirm dialog. Open stores the title, body, button text and yes callback in the
 * shared DataPageConfirmFrameWindow and requests Common_ConfirmFrameWindow. On its first Start the
 * window is built, and every Start refreshes it from the stored state and enables the system
 * collider, which End disables. Close moves the manager to Common_In.
 */
using System;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase {

    /// <summary>
    /// Holds the state that Open writes and Start reads; the window created from it is reused on
    /// later openings.
    /// </summary>
    public DataPageConfirmFrameWindow dataPageConfirmFrameWindow;

    /// <summary>
    /// 確認用ダイアログデータ
    /// </summary>
    [Serializable]
    public class DataPageConfirmFrameWindow : CommonDialogSetting {
    }

    [Serializable]
    public class PageConfirmFrameWindow : PageBase {
        public PageConfirmFrameWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        /// <summary>
        /// 共通ページダイアログデータ
        /// </summary>
        private DataPageConfirmFrameWindow pageConfirmFrameWindow {
            get { return cpm.dataPageConfirmFrameWindow; }
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();

            if (pageConfirmFrameWindow.window == null) {
                // The window is built once; null goes where the two-button pages pass a no
                // handler, so only cpm.OnClickFrameConfirmWindowYes is wired.
                pageConfirmFrameWindow.CreateWindow( cpm.rootPageConfirmFrameWindow, cpm.OnClickFrameConfirmWindowYes, null);
            }

            // Applies the values from the latest Open every time the page starts.
            pageConfirmFrameWindow.UpdateUI();

            cpm.dataPageCommon.SystemColliderEnable(true);
        }

        /// <summary>
        /// ページ終了
        /// </summary>
        public override void End() {
            base.End();

            // Pairs with the enable in Start, so the system collider is on only while this dialog
            // is open.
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
            return TransitMode.Common_ConfirmFrameWindow == transitMode;
        }

        public void Open(string _title, string _body, string yesButton, System.Action<System.Action> _yesCallback, bool _isCloseNowPage = false) {
            pageConfirmFrameWindow.SetState(_title, _body, yesButton, _yesCallback);
            
            // フレームレート単位でページ遷移を行う場合、一つ前のページが閉じないままOpenするため、ページが被ってしまう。
            if (_isCloseNowPage) {
                // With the flag set, the current scene's page is sent to Transit_NONE before this
                // dialog's transition is requested.
                mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
            }
            mpb.TransitPage(TransitMode.Common_ConfirmFrameWindow);
        }

        public void Close() {
            // Moves the manager to Common_In.
            mpb.TransitPage(TransitMode.Common_In);
        }
    }
}
