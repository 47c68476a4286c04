/*
 * Shows a confirmation dialog with a single button. Open stores the title, body, button text and
 * callback with SetState and transits. Start builds the window on first display with only a Yes
 * handler, cpm.OnClickConfirmDialogYes, which hands pageIn.Open to the stored callback so that the
 * caller closes the dialog. Start and End switch the system collider mask.
 */
using System;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase {

    public DataPageConfirmDialogWindow dataPageConfirmDialogWindow;

    /// <summary>
    /// 確認用ダイアログウィンドウ(ボタン縦 1つのみ)データ
    /// </summary>
    [Serializable]
    public class DataPageConfirmDialogWindow : CommonDialogSetting {
    }

    /// <summary>
    /// 確認用ダイアログウィンドウ(1つのボタンのみ)ページ
    /// </summary>
    [Serializable]
    public class PageConfirmDialogWindow : PageBase {
        public PageConfirmDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }
        
        /// <summary>
        /// 共通ページダイアログデータ
        /// </summary>
        private DataPageConfirmDialogWindow pageConfirmDialogWindow {
            get { return cpm.dataPageConfirmDialogWindow; }
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();

            if( pageConfirmDialogWindow.window == null ) {
                // A null No handler leaves the dialog with one button.
                pageConfirmDialogWindow.CreateWindow(cpm.rootPageConfirmDialogWindow, cpm.OnClickConfirmDialogYes, null);
            }
            
            // Refreshes on each Start with the values that Open stored.
            pageConfirmDialogWindow.UpdateUI();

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
        }

        public override bool isOnTransitMode(TransitMode transitMode) {
            return TransitMode.Common_ConfirmDialogWindow == transitMode;
        }

        public void Open(string _title, string _body, string yesButton, System.Action<System.Action> _yesCallback, bool _isCloseNowPage = false) {
            pageConfirmDialogWindow.SetState(_title, _body, yesButton, _yesCallback);
            
            // フレームレート単位でページ遷移を行う場合、一つ前のページが閉じないままOpenするため、ページが被ってしまう。
            if (_isCloseNowPage) {
                // Asks the current scene's page manager to transit to Transit_NONE before this
                // page's own transit is requested.
                mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
            }
            mpb.TransitPage(TransitMode.Common_ConfirmDialogWindow);
        }

        public void Close() {
            // Returns to the base Common_In state.
            mpb.TransitPage(TransitMode.Common_In);
        }
    }
}
