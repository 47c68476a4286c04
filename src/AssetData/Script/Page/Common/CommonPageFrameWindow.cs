/*
 * A yes/no dialog that works like the dialog page but uses its own data, root and handlers. Open
 * writes the title, body, button labels and both callbacks to the shared DataPageFrameWindow and
 * requests Common_FrameWindow. On its first Start the window is built with
 * cpm.OnClickFrameWindowYes and cpm.OnClickFrameWindowNo. Every Start refreshes the window and
 * enables the system collider, which End disables. Close moves the manager to Common_In.
 */
using System;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase {

    /// <summary>
    /// Shared between Open, which writes it, and Start, which builds and refreshes its window.
    /// </summary>
    public DataPageFrameWindow dataPageFrameWindow;

    /// <summary>
    /// 確認用ダイアログウィンドウ(ボタン横 2つのみ)データ
    /// </summary>
    [Serializable]
    public class DataPageFrameWindow : CommonDialogSetting {
    }

    /// <summary>
    /// 確認用ダイアログウィンドウ(ボタン横 2つのみ)ページ
    /// </summary>
    [Serializable]
    public class PageFrameWindow : PageBase {
        public PageFrameWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }
        
        /// <summary>
        /// 共通ページダイアログデータ
        /// </summary>
        private DataPageFrameWindow pageFrameWindow {
            get { return cpm.dataPageFrameWindow; }
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();


            if (pageFrameWindow.window == null) {
                // Built only once; later Starts skip this and reuse the window and handlers.
                pageFrameWindow.CreateWindow( cpm.rootPageFrameWindow, cpm.OnClickFrameWindowYes, cpm.OnClickFrameWindowNo);
            }

            // Runs on every Start to apply the strings and callbacks from the latest Open.
            pageFrameWindow.UpdateUI();

            cpm.dataPageCommon.SystemColliderEnable(true);
        }

        /// <summary>
        /// ページ終了
        /// </summary>
        public override void End() {
            base.End();

            // Pairs with the enable in Start, so the system collider is active only while this
            // page is open.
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
            return TransitMode.Common_FrameWindow == transitMode;
        }

        /// <summary>
        /// SetState runs before the optional close and the transition, so the new values are in
        /// place when Start reads them.
        /// </summary>
        public void Open(string _title, string _body, string yesButton, string noButton, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, bool _isCloseNowPage = false) {
            pageFrameWindow.SetState(_title, _body, yesButton, noButton, _yesCallback, _noCallback);
            
            // フレームレート単位でページ遷移を行う場合、一つ前のページが閉じないままOpenするため、ページが被ってしまう。
            if (_isCloseNowPage) {
                // With the flag set, the current scene's page is first sent to Transit_NONE.
                mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
            }
            mpb.TransitPage(TransitMode.Common_FrameWindow);
        }

        public void Close() {
            // Moves the manager to Common_In.
            mpb.TransitPage(TransitMode.Common_In);
        }
    }
}
