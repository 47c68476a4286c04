/*
 * Shows the network error dialog with one button. Open stores a retry action, which may be null,
 * and transits. Start builds the window once, bound to cpm.OnClickErrorWindow, and picks its text:
 * a storage-space message with the install size when AssetBundleCaching reports NoSpace, a generic
 * error otherwise. OnClickErrorWindow runs the retry action when set and opens pageOut when not.
 */
using System;
using UnityEngine;
using UserCaching;


public partial class CommonPageManager : ManagerPageBase {

    public DataPageNetworkError dataPageNetworkError;

    /// <summary>
    /// データ群(ネットワークエラー)
    /// </summary>
    [Serializable]
    public class DataPageNetworkError : CommonDialogSetting {
        /// <summary>
        /// Read by the manager's OnClickErrorWindow; replaced on each Open.
        /// </summary>
        public System.Action    retryCallback;
    }

    /// <summary>
    /// 表示ページ群(ネットワークエラー)
    /// </summary>
    [Serializable]
    public class PageNetworkError : PageBase {
        public PageNetworkError(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        /// <summary>
        /// Shortcut to the ExternalData singleton for language lookups.
        /// </summary>
        public ExternalData ed {
            get { return SingleObject<ExternalData>.instance; }
        }

        /// <summary>
        /// ページシリアライズ変数
        /// </summary>
        private DataPageNetworkError pageNetworkError {
            get { return cpm.dataPageNetworkError; }
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();

            if (pageNetworkError.window == null) {
                // Built once, with the error handler as its only button.
                pageNetworkError.CreateWindow(cpm.rootPageNetworkError, cpm.OnClickErrorWindow);
            }
            
            if (AssetBundleCaching.errorCode == UserCaching.AssetBundleCaching.ErrorCode.NoSpace){
                // The size is divided by 1024 twice with truncation: 157,286,400 becomes 150, and
                // that integer fills the message format.
                int installSize = SingleObject<AssetBundleCaching>.instance.GetInstallSize() / 1024 / 1024;
                pageNetworkError.SetState(ed.GetLanguageData("ui_title_0073"), string.Format(ed.GetLanguageData("ui_title_0074"), installSize),string.Empty);
                
            }else{
                // Any other error code gets the generic title and body.
                pageNetworkError.SetState(ed.GetLanguageData("system_99"), ed.GetLanguageData("system_64"), string.Empty);
            }
            
            pageNetworkError.UpdateUI();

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
            return transitMode == TransitMode.Common_NetworkError;
        }

        public void Open(System.Action _retryCallback = null) {
            // Null clears any earlier action, so a click then falls back to pageOut.
            pageNetworkError.retryCallback = _retryCallback;
            mpb.TransitPage(TransitMode.Common_NetworkError);
        }

        public void Retry() {
            // Retry requests Common_Connecting directly without running retryCallback.
            mpb.TransitPage(TransitMode.Common_Connecting);
        }
    }
}
