/*
 * Shows the news web page in a webview with two switch buttons, one per news division. Open hides
 * the buttons, stores path, size and news_division and transits. Start marks the selected button,
 * builds the URL from syvalixURL, path, an encrypted and URL-escaped header string and
 * news_division, and loads it, while OpenUrl opens the webview once the tween finishes entering.
 * Update closes the page when the tweens finish going off; Close drops the collider mask, shuts
 * the webview and transits to Common_None.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class CommonPageManager : ManagerPageBase {

    public DataPageWebview dataPageWebview;

    /// <summary>
    /// データ群(etc ラベル)
    /// </summary>
    [Serializable]
    public class DataPageWebview {
        /// <summary>
        /// Tween whose callWhenTweenIn is set to OpenUrl in Start.
        /// </summary>
        public Tween            tween;
        
        /// <summary>
        /// Collider, sprite and label for each of the two buttons; SetButtonActive switches all six
        /// together.
        /// </summary>
        public BoxCollider      newButtonCollider;
        public UISprite         newButtonSprite;
        public UILabel          newButtonLabel;
        public BoxCollider      newEventButtonCollider;
        public UISprite         newEventButtonSprite;
        public UILabel          newEventButtonLabel;

        public void SetButtonActive(bool _isActive) {
            newButtonCollider.enabled = _isActive;
            newButtonSprite.enabled = _isActive;
            newButtonLabel.enabled = _isActive;

            newEventButtonCollider.enabled = _isActive;
            newEventButtonSprite.enabled = _isActive;
            newEventButtonLabel.enabled = _isActive;

        }
    }

    /// <summary>
    /// 表示ページ群(webview)
    /// </summary>
    [Serializable]
    public class PageWebview : PageBase {
        private float virtualWidth;
        private float virtualHeight;
        /// <summary>
        /// Sent as news_division; 0 marks the first button as selected.
        /// </summary>
        private uint news_division = 0;
        private string url;
        private string path = string.Empty;

        public PageWebview(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        /// <summary>
        /// シリアライズ変数
        /// </summary>
        private DataPageWebview pageWebView {
            get {
                return cpm.dataPageWebview;
            }
        }


        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();

            // Reassigned on each Start, replacing any earlier handler.
            pageWebView.tween.callWhenTweenIn = OpenUrl;

            // news_division 0 marks the first button on and the event button off; any other value,
            // such as 2, does the reverse.
            bool isNewDivision = news_division == 0;
            // SetButtonSprite also calls SetButtonActive(true), so the buttons become visible here
            // in Start, before OpenUrl.
            SetButtonSprite(isNewDivision, !isNewDivision);
            
            cpm.dataPageCommon.SystemColliderEnable(true);
            
            string header = mpb.nm.getWebviewHeaderParams;
            string pp = GameStateXML.EncryptRJ128(header, "<SENDDATA_KEY>", "<SENDDATA_IV>");
            // The URL takes the form
            // {syvalixURL}{path}.html?p={escaped}&news_division={news_division}.
            url = string.Format("{0}{1}.html?p={2}&news_division={3}", mpb.nm.syvalixURL, path, WWW.EscapeURL(pp), news_division);
            SingleObject<WebViewManager>.instance.LoadURL(url);
            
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
            // Buttons are shown again just before the webview opens.
            SetActiveButton(true);
            SingleObject<WebViewManager>.instance.OpenWebView(url, virtualX, virtualY, 0, 20);
        }
        /// <summary>
        /// ページ終了
        /// </summary>
        public override void End() {
            // End drops the collider mask; the webview is shut by Close.
            cpm.dataPageCommon.SystemColliderEnable(false);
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
            return transitMode == TransitMode.Common_Webview;
        }
        

        /// <summary>
        /// ページ表示
        /// </summary>
        public void Open(string _path, ulong _player_id, float _virtualWidth, float _virtualHeight, uint _news_division)
        {
            // Buttons stay hidden until Start shows them.
            SetActiveButton(false);
            path = _path;
            virtualWidth = _virtualWidth;
            virtualHeight = _virtualHeight;
            news_division = _news_division;
            mpb.TransitPage(TransitMode.Common_Webview);
        }
        
        /// <summary>
        /// ページ非表示
        /// </summary>
        public void Close() {

            // コライダーを除去
            cpm.dataPageCommon.SystemColliderEnable(false);
            // The mask is dropped first, then the webview is shut, then the transit is requested.
            SingleObject<WebViewManager>.instance.Close();
            mpb.TransitPage(TransitMode.Common_None);
        }
        
        public void SetActiveButton(bool _isActive) {
            pageWebView.SetButtonActive(_isActive);
        }
        
        /// <summary>
        /// webviewのボタン表示切り替え
        /// </summary>
        /// <param name="isNewButton">重要ニュースボタンを選択状態で表示する</param>
        /// <param name="isEventNews">イベントニュースボタンを選択状態で表示する</param>
        public void SetButtonSprite(bool isNewButton, bool isEventNews)
        {
            // Shows both buttons before their sprites and label colors are set.
            pageWebView.SetButtonActive(true);
            if (isNewButton)
            {
                // Selected buttons use their own on sprite and a white label; unselected ones
                // share news_switch_btn_off and a gray label.
                pageWebView.newButtonSprite.spriteName = "news_switch_btn_on_important";
                pageWebView.newButtonLabel.color = Color.white;
            }
            else
            {
                pageWebView.newButtonSprite.spriteName = "news_switch_btn_off";
                pageWebView.newButtonLabel.color = Color.gray;
            }
            if (isEventNews)
            {
                pageWebView.newEventButtonSprite.spriteName = "news_switch_btn_on_event";
                pageWebView.newEventButtonLabel.color = Color.white;
            }
            else
            {
                pageWebView.newEventButtonSprite.spriteName = "news_switch_btn_off";
                pageWebView.newEventButtonLabel.color = Color.gray;
            }
        }
    }
}
