/*
 * Shows a two-button dialog whose texts and callbacks are chosen per call. OpenCustum stores them
 * with SetState, optionally sends the current scene to Transit_NONE, and transits. Start builds
 * the window on first display with the manager's OnClickCustumDialogYes and OnClickCustumDialogNo
 * handlers, which play a sound and pass pageIn.Open to the matching callback. Start and End toggle
 * the system collider mask.
 */
using System;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase {

    public DataPageCustumDialogWindow dataPageCustumDialogWindow;

    /// <summary>
    /// カスタムダイアログ
    /// </summary>
    [Serializable]
    public class DataPageCustumDialogWindow : CommonDialogSetting {

    }

    /// <summary>
    /// Page object with no state of its own; it reaches its widgets through cpm.
    /// </summary>
    [Serializable]
    public class PageCustumDialogWindow : PageBase {
        public PageCustumDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }
        
        /// <summary>
        /// 共通ページダイアログデータ
        /// </summary>
        private DataPageCustumDialogWindow custumDialogWindow {
            get { return cpm.dataPageCustumDialogWindow; }
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();

            // ウィンドウを作成していないならば作る
            if( custumDialogWindow.window == null ) {
                // Built once; the handlers stay bound to the manager methods, which read whatever
                // callbacks SetState stored last.
                custumDialogWindow.CreateWindow( cpm.rootPageCustumDialogWindow, cpm.OnClickCustumDialogYes, cpm.OnClickCustumDialogNo );
            }
            // Refreshes on each Start with the texts stored by OpenCustum.
            custumDialogWindow.UpdateUI();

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
            }
            
            if (isTweensOnChanged && !isTweensOn()) {
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode) {
            return TransitMode.Common_CustumDialogWindow == transitMode;
        }
        public void OpenCustum(string _title, string _body, string yesButton, string noButton, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, bool _isCloseNowPage = false) {

            // pageData
            custumDialogWindow.SetState(_title, _body, yesButton, noButton, _yesCallback, _noCallback);
            
            // フレームレート単位でページ遷移を行う場合、一つ前のページが閉じないままOpenするため、ページが被ってしまう。
            if (_isCloseNowPage) {
                // Asks the current scene's page manager to transit to Transit_NONE before this
                // dialog's transit is requested.
                mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
            }
            mpb.TransitPage(TransitMode.Common_CustumDialogWindow);
        }

        public void Close() {
            // Returns to the base Common_In state.
            mpb.TransitPage(TransitMode.Common_In);
        }
    }
}
