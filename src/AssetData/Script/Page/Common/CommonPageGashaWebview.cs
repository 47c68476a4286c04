/*
 * Shows a gasha-related web page in a webview, chosen by fields that three Open methods set:
 * gasha_id 0 selects the history page, isFriendGasha the friend gasha page, and otherwise the rare
 * gasha page. Start sets the title, builds the URL from syvalixURL, path, an encrypted and
 * URL-escaped header string and the matching query parameter, and loads it. The webview itself is
 * opened in OpenUrl when the tween finishes entering. Update closes the page once the tweens
 * finish turning off, and Close shuts the webview, transits to Common_None and drops the collider
 * mask.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class CommonPageManager : ManagerPageBase {

    public DataPageGashaWebview dataPageGashaWebview;

    /// <summary>
    /// データ群(etc ラベル)
    /// </summary>
    [Serializable]
    public class DataPageGashaWebview {
        /// <summary>
        /// Title text set by SetTitle from Start.
        /// </summary>
        public UILabel          titleLabel;
        public Tween            tween;
        
        public void SetTitle(string _title) {
            titleLabel.text = _title;
        }
    }

    /// <summary>
    /// 表示ページ群(Webview(ガシャ系))
    /// </summary>
    [Serializable]
    public class PageGashaWebview : PageBase {
        /// <summary>
        /// Set by the Open methods and read only by OpenUrl.
        /// </summary>
        private float virtualWidth;
        private float virtualHeight;
        /// <summary>
        /// 0 takes the history branch in Start; other values are sent as the friend or rare gasha
        /// ID.
        /// </summary>
        private uint gasha_id = 0;
        private bool isFriendGasha = false;
        private string url;
        /// <summary>
        /// Page name inserted before .html in the URL.
        /// </summary>
        private string path = string.Empty;

        public PageGashaWebview(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        /// <summary>
        /// シリアライズ変数
        /// </summary>
        private DataPageGashaWebview pageGashaWebView {
            get {
                return cpm.dataPageGashaWebview;
            }
        }


        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();

            // Reassigned on each Start, replacing any earlier handler.
            pageGashaWebView.tween.callWhenTweenIn = OpenUrl;
            
            cpm.dataPageCommon.SystemColliderEnable(true);
            
            // ガシャ詳細を見るとき
            if (gasha_id < 1) {
                // Because gasha_id is unsigned, below 1 means exactly 0 here.
                pageGashaWebView.SetTitle(mpb.ed.GetLanguageData("system_574"));

                string header = mpb.nm.getWebviewHeaderParams;
                string pp = GameStateXML.EncryptRJ128(header, "<SENDDATA_KEY>", "<SENDDATA_IV>");
                // The history URL takes the form
                // {syvalixURL}{path}.html?p={escaped}&news_division=1.
                url = string.Format("{0}{1}.html?p={2}&news_division={3}", mpb.nm.syvalixURL, path, WWW.EscapeURL(pp), 1);
                SingleObject<WebViewManager>.instance.LoadURL(url);
                
                // The early return keeps the shared LoadURL at the end from running a second time.
                return;
            }
            
            // フレンドガシャ詳細を見るとき
            if (isFriendGasha) {
                pageGashaWebView.SetTitle(mpb.ed.GetLanguageData("system_428"));

                string header = mpb.nm.getWebviewHeaderParams;
                string pp = GameStateXML.EncryptRJ128(header, "<SENDDATA_KEY>", "<SENDDATA_IV>");
                // The friend gasha ID goes in the gasha_friend_id parameter.
                url = string.Format("{0}{1}.html?p={2}&gasha_friend_id={3}", mpb.nm.syvalixURL, path, WWW.EscapeURL(pp), gasha_id);
                
            } else {
                // レアガシャ詳細を見るとき
                pageGashaWebView.SetTitle(mpb.ed.GetLanguageData("system_428"));

                string header = mpb.nm.getWebviewHeaderParams;
                string pp = GameStateXML.EncryptRJ128(header, "<SENDDATA_KEY>", "<SENDDATA_IV>");
                // The rare gasha ID goes in the gasha_rare_id parameter.
                url = string.Format("{0}{1}.html?p={2}&gasha_rare_id={3}", mpb.nm.syvalixURL, path, WWW.EscapeURL(pp), gasha_id);
            }

            SingleObject<WebViewManager>.instance.LoadURL(url);
        }
        
        /// <summary>
        /// ページ終了
        /// </summary>
        public override void End() {
            base.End();
        }
        
        /// <summary>
        /// ページ更新
        /// </summary>
        public override void Update() {
            base.Update();
            
            if (isTweensOnChanged && !isTweensOn()) {
                // The page closes itself once its tweens have finished going off.
                Close();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode) {
            return transitMode == TransitMode.Common_GashaWebview;
        }

        /// <summary>
        /// webview用のオープンめそっど
        /// </summary>
        private void OpenUrl() {
            // UIのカメラからスクリーン座標に変換して、webview用に座標変換
            int virtualX = (int)virtualWidth - ((int)virtualWidth - 680);
            // Both expressions cancel out, so virtualX is 680 and virtualY is 720 for any size
            // that fits in an int.
            int virtualY = (int)virtualHeight - ((int)virtualHeight - 720);
            SingleObject<WebViewManager>.instance.OpenWebView(url, virtualX, virtualY, 0, 20);
        }

        /// <summary>
        /// ページ表示(ジュエル使用履歴)
        /// </summary>
        public void OpenUseJewelHistory(string _path, ulong _player_id, float _virtualWidth, float _virtualHeight){
            // Setting gasha_id to 0 sends Start down the history branch.
            path = _path;
            virtualWidth = _virtualWidth;
            virtualHeight = _virtualHeight;

            gasha_id = 0;
            isFriendGasha = false;

            mpb.TransitPage(TransitMode.Common_GashaWebview);
        }

        /// <summary>
        /// ページ表示(フレンドガシャ詳細)
        /// </summary>
        public void OpenFriendGashaDetail(string _path, ulong _player_id, float _virtualWidth, float _virtualHeight, uint _gasha_id) {
            // Stores the friend gasha ID and sets isFriendGasha so Start builds the
            // gasha_friend_id URL.
            path = _path;
            virtualWidth = _virtualWidth;
            virtualHeight = _virtualHeight;

            gasha_id = _gasha_id;
            isFriendGasha = true;

            mpb.TransitPage(TransitMode.Common_GashaWebview);
        }

        /// <summary>
        /// ページ表示(レアガシャ詳細)
        /// </summary>
        public void OpenRareGashaDetail(string _path, ulong _player_id, float _virtualWidth, float _virtualHeight, uint _gasha_id) {
            // Stores the rare gasha ID and clears isFriendGasha so Start builds the gasha_rare_id
            // URL.
            path = _path;
            virtualWidth = _virtualWidth;
            virtualHeight = _virtualHeight;

            gasha_id = _gasha_id;
            isFriendGasha = false;

            mpb.TransitPage(TransitMode.Common_GashaWebview);
        }
        

        /// <summary>
        /// ページ非表示
        /// </summary>
        public void Close() {
            // The webview is shut before the transit, and the mask is dropped last.
            SingleObject<WebViewManager>.instance.Close();

            mpb.TransitPage(TransitMode.Common_None);

            // コライダーを除去
            cpm.dataPageCommon.SystemColliderEnable(false);
        }
    }
}
