/*
 * Shows a character-list confirmation with Yes and No buttons for rare mixes.
 * DataPageMixRareConfirm reuses the DataPageCharaListConfirm grid and redeclares CreateWindow to
 * forward to it. PageMixRareConfirm.Open builds the window on first use bound to
 * OnClickMixRareConfirmOk and OnClickMixRareConfirmNo, stores texts and callbacks, rebuilds the
 * grid from the IDs, refreshes and transits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;

public partial class CommonPageManager : ManagerPageBase {

    /// <summary>
    /// Serialized instance read by PageMixRareConfirm through pageMixRareConfirm.
    /// </summary>
    public DataPageMixRareConfirm dataPageMixRareConfirm;

    /// <summary>
    /// Inherits the grid layout, icon prefabs and Initialize from DataPageCharaListConfirm.
    /// </summary>
    [Serializable]
    public class DataPageMixRareConfirm : DataPageCharaListConfirm{
        

        /// <summary>
        /// ウィンドウを作成
        /// </summary>
        public CommonDialogBase CreateWindow (Transform root, System.Action onYesClick, System.Action onNoClick = null) {
            // Forwards to the base CreateWindow, which records originHeight and creates the
            // buttons.
            base.CreateWindow(root, onYesClick, onNoClick);

            return windowObject;
        }
    }

    /// <summary>
    /// Page object with no state of its own; Start and End toggle the system collider mask.
    /// </summary>
    public class PageMixRareConfirm : PageBase {
        public PageMixRareConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        // シリアライズ変数をprivate化する場合に各ページで変数の保持するのに使ってください。
        // ページ内から毎回共通ページの参照をするの馬鹿馬鹿しいので
        public DataPageMixRareConfirm pageMixRareConfirm {
            get { return cpm.dataPageMixRareConfirm; }
        }


        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();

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
            
            if( isOnChanged && isOn) {
                // here
            }
            
            if (isTweensOnChanged && !isTweensOn()) {
                // here
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode) {
            return TransitMode.Common_MixRareConfirm == transitMode;
        }
        public void Open(List<ulong> _charas, string _title, string _body, Action<System.Action> _yesCallback, Action<System.Action> _noCallback) {
            if( pageMixRareConfirm.window == null ) {
                // Built once; the manager handlers read whatever callbacks SetState stored last.
                pageMixRareConfirm.CreateWindow(cpm.rootPageMixRareConfirm, cpm.OnClickMixRareConfirmOk, cpm.OnClickMixRareConfirmNo);
            }
            // Null button texts with separate Yes and No callbacks.
            pageMixRareConfirm.SetState(_title, _body, null, null, _yesCallback, _noCallback);
            pageMixRareConfirm.Initialize(_charas, pageMixRareConfirm.windowBg);
            pageMixRareConfirm.UpdateUI();

            mpb.TransitPage(TransitMode.Common_MixRareConfirm);
        }
        public void Close() {
            // Returns to the base Common_In state.
            mpb.TransitPage(TransitMode.Common_In);
        }
    }
}
