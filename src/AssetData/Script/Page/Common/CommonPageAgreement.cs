/*
 * Two pages share serialized data held by CommonPageManager: a terms page that shows scrolling
 * text, and a confirm dialog. Each page's Open writes its inputs into its data object and then
 * asks mpb for that page's transition mode. Start reads the same object back. The terms page sizes
 * its drag collider to the label's height and turns the footer collider on and off in Start and
 * End. The confirm page builds its dialog window once and refreshes it on every Start.
 */
using System;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase {

    /// <summary>
    /// Read through PageAgreement's pageAgreement property; each call to Open replaces text and
    /// Callback.
    /// </summary>
    public DataPageAgreement dataPageAgreement;
    public DataPageAgreementConfirm dataPageAgreementConfirm;

    /// <summary>
    /// 利用規約の共通Dataクラス
    /// </summary>
    [Serializable]
    public class DataPageAgreement {
        /// <summary>
        /// Must carry a UIPanel, because Start moves this object and reads the panel's clip region.
        /// </summary>
        public GameObject       rootParent;
        // スクロールビュー
        public UIScrollView     uiScrollView;
        // テキスト
        public string           text;
        // 同意ボタンのコールバック
        public System.Action       Callback;
        // 規約のテキスト
        public UILabel          AgreementLabel;
        
    }

    /// <summary>
    /// 利用規約
    /// </summary>
    [Serializable]
    public class PageAgreement : PageBase {
        public PageAgreement(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }
        /// <summary>
        /// ページシリアライズ変数
        /// </summary>
        private DataPageAgreement pageAgreement {
            get { return cpm.dataPageAgreement; }
        }
        
        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();
            
            // The label is refilled on every Start, so it shows the text from the most recent
            // Open.
            pageAgreement.AgreementLabel.text = pageAgreement.text;
            // Position and clip offset get equal and opposite values, so each Start sets the same
            // fixed scroll position, wherever the user last scrolled.
            pageAgreement.rootParent.transform.localPosition = new Vector3(0, 333);
            pageAgreement.rootParent.GetComponent<UIPanel>().clipOffset = new Vector2(0, -333);
            
            // The label must have a BoxCollider, because labelCollider is used below without a
            // null check.
            BoxCollider labelCollider = pageAgreement.AgreementLabel.GetComponent<BoxCollider>();
            // Example: with a clip height of 600, a label 400 high turns the collider off and a
            // label 900 high turns it on; a label exactly 600 high also takes the else branch.
            if(pageAgreement.AgreementLabel.height < pageAgreement.rootParent.GetComponent<UIPanel>().baseClipRegion.w){
                // ウィンドウよりも小さい場合は、ドラッグしない方が良いので無効化
                labelCollider.enabled = false;
            }else{
                labelCollider.enabled = true;
                // Example: a label 900 high gets a center y of -450 and a size y of 900, so the
                // box covers the label's full height below its origin; the two-argument Vector3
                // sets the size's z to 0.
                labelCollider.center = new Vector3(0,-pageAgreement.AgreementLabel.height/2,0);
                labelCollider.size = new Vector3(labelCollider.size.x,pageAgreement.AgreementLabel.height);
            }
            // UIのフッター非表示と戻るボタンの操作を変えるので
            if(!cpm.dataPageCommon.maskSprite.enabled){
                // End runs the same maskSprite check to undo this, so the two calls pair only if
                // the mask state does not change in between.
                cpm.dataPageCommon.FooterColliderEnable(true);                
            }
        }
        
        /// <summary>
        /// Returns the scroll view to its start and stops any spring motion, so no leftover
        /// animation pulls the content away afterwards.
        /// </summary>
        public void ResetScrollView() {
            
            UIScrollView scrollView = pageAgreement.uiScrollView;
            scrollView.ResetPosition();

            // Unity's bool conversion makes this false when there is no SpringPanel, so a missing
            // component is skipped.
            SpringPanel spring = scrollView.GetComponent<SpringPanel>();
            if (spring) {
                spring.enabled = false;
            }
        }
        /// <summary>
        /// ページ終了
        /// </summary>
        public override void End() {
            base.End();
            // UIのフッター表示と戻るボタンの操作を戻す
            if(!cpm.dataPageCommon.maskSprite.enabled){
                // Reverses the footer change made in Start under the same condition.
                cpm.dataPageCommon.FooterColliderEnable(false);                
            }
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
            return TransitMode.Common_Agreement == transitMode;
        }
        /// <summary>
        /// The text and callback are stored before the transition is requested, so Start finds the
        /// new values; the scroll is reset here as well as positioned in Start.
        /// </summary>
        public void Open(string _text, System.Action _Callback) {
            pageAgreement.text = _text;
            pageAgreement.Callback = _Callback;
            
            ResetScrollView();
            mpb.TransitPage(TransitMode.Common_Agreement);
        }
    }
    
    /// <summary>
    /// 規約確認のデータクラス
    /// </summary>
    [Serializable]
    public class DataPageAgreementConfirm : CommonDialogSetting {
        /// <summary>
        /// Open sets this only when it gets a non-empty title; otherwise this code leaves the label
        /// as it was.
        /// </summary>
        public UILabel              titleLabel;
    }


    [Serializable]
    public class PageAgreementConfirm : PageBase {
        public PageAgreementConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        /// <summary>
        /// ページシリアライズ変数
        /// </summary>
        private DataPageAgreementConfirm pageAgreementConfirm {
            get { return cpm.dataPageAgreementConfirm; }
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();

            // ウィンドウを作成していないならば作る
            // ウィンドウ生成
            if( pageAgreementConfirm.window == null ) {
                // Created on the first Start only and reused afterwards, with
                // cpm.OnClickAgreementConfirm as its handler.
                pageAgreementConfirm.CreateWindow(cpm.rootPageAgreementConfirm, cpm.OnClickAgreementConfirm);
            }
            
            // Runs on every Start to show the state that the latest Open stored.
            pageAgreementConfirm.UpdateUI();
            
            cpm.dataPageCommon.SystemColliderEnable(true);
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
            
            if (isOnChanged && isOn) {
            }
            
            if (isTweensOnChanged && !isTweensOn()) {
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode) {
            return TransitMode.Common_AgreementConfirm == transitMode;
        }

        /// <summary>
        /// SetState receives empty title and body strings and a button label from language key
        /// ui_title_0018, so the dialog text comes from titleLabel and the button.
        /// </summary>
        public void Open(System.Action<System.Action> _yesCallback, string titleString = "", bool _isCloseNowPage = false) {

            // pageData
            pageAgreementConfirm.SetState(string.Empty, string.Empty, cm.ed.GetLanguageData("ui_title_0018"), _yesCallback);
            
            // Runs after SetState, so a given title overrides whatever SetState did to the label;
            // the default empty string skips this.
            if (titleString != string.Empty) {
                pageAgreementConfirm.titleLabel.text = titleString;
            }
            
            // フレームレート単位でページ遷移を行う場合、一つ前のページが閉じないままOpenするため、ページが被ってしまう。
            if (_isCloseNowPage) {
                // Moves the current scene's cached page manager to Transit_NONE before the common
                // page is requested.
                mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
            }
            mpb.TransitPage(TransitMode.Common_AgreementConfirm);
        }

        public void Close() {
            // Leaves the dialog by moving the manager to Common_In.
            mpb.TransitPage(TransitMode.Common_In);
        }
    }
}
