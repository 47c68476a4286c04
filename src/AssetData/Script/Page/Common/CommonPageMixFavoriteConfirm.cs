/*
 * Shows a character-list confirmation with a single OK button for favorites.
 * DataPageMixFavoriteConfirm derives from DataPageCharaListConfirm, keeping its grid layout and
 * Initialize, and declares a CreateIconForGrid that fills each icon from a fresh CharaData holding
 * only chara_id. PageMixFavoriteConfirm.Open builds the window on first use with only
 * cpm.OnClickMixFavoriteConfirm, stores texts and callback, rebuilds the grid, refreshes and
 * transits. Start and End toggle the system collider mask.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;

public partial class CommonPageManager : ManagerPageBase {

    /// <summary>
    /// Serialized instance read by PageMixFavoriteConfirm through its pageMixFavoriteConfirm
    /// property.
    /// </summary>
    public DataPageMixFavoriteConfirm dataPageMixFavoriteConfirm;

    /// <summary>
    /// Inherits the grid, prefabs and originHeight handling from DataPageCharaListConfirm.
    /// </summary>
    [Serializable]
    public class DataPageMixFavoriteConfirm : DataPageCharaListConfirm {
        // キャラアイコンを生成
        protected new void CreateIconForGrid(List<ulong> _charaList) {
            for (int i = 0; i < _charaList.Count; i++) {
                UnitIconBase icon = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, grid.transform);
                icon.iconTexture = ResourceManager.CreateObject<UITexture> (unitIconTexturePrefab, icon.transform);
                
                // 情報の更新
                var charaId = _charaList [i].ToString();
                
                // 通常状態
                if (ed.userCharas.ContainsKey(charaId)) {
                    // A fresh CharaData carries only chara_id; its other fields keep their
                    // defaults.
                    CharaData charaData = new CharaData();
                    charaData.chara_id = ed.userCharas[charaId].chara_id;
                    // 必要な情報
                    // キャラID
                    icon.EditUnitData(true, true, false, charaData, false, false, InfiniteScrollItemBase.SortType.None, null);
                } else {
                    // IDs that are not keys of userCharas are shown through SetEject(false, -1).
                    icon.SetEject(false, -1);
                }
            }
        }
    }

    /// <summary>
    /// Page object with no state of its own; it reaches its widgets through cpm.
    /// </summary>
    public class PageMixFavoriteConfirm : PageBase {
        public PageMixFavoriteConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        // シリアライズ変数をprivate化する場合に各ページで変数の保持するのに使ってください。
        // ページ内から毎回共通ページの参照をするの馬鹿馬鹿しいので
        public DataPageMixFavoriteConfirm pageMixFavoriteConfirm {
            get { return cpm.dataPageMixFavoriteConfirm; }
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
            return TransitMode.Common_MixFavoriteConfirm == transitMode;
        }
        public void Open(List<ulong> _charas, string _title, string _body, Action<System.Action> _okCallback) {
            // The window is built once with no No handler, so it keeps one button.
            if( pageMixFavoriteConfirm.window == null ) {
                pageMixFavoriteConfirm.CreateWindow(cpm.rootPageMixFavoriteConfirm, cpm.OnClickMixFavoriteConfirm);
            }
            // The four-argument SetState with null button text and only an OK callback.
            pageMixFavoriteConfirm.SetState(_title, _body, null, _okCallback);
            // Runs after the window exists, since the height comes from the originHeight that
            // CreateWindow records.
            pageMixFavoriteConfirm.Initialize(_charas, pageMixFavoriteConfirm.windowBg);
            pageMixFavoriteConfirm.UpdateUI();

            mpb.TransitPage(TransitMode.Common_MixFavoriteConfirm);
        }
        public void Close() {
            // Returns to the base Common_In state.
            mpb.TransitPage(TransitMode.Common_In);
        }
    }
}
