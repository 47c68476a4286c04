/*
 * Shows a confirmation dialog that lists characters as a grid of icons under the body text.
 * DataPageCharaListConfirm holds the serialized widgets and lays out the grid.
 * PageCharaListConfirm.Open drives it: it builds the window on first use, stores texts and
 * callbacks with SetState, rebuilds the icons with Initialize, refreshes with UpdateUI and
 * transits to Common_CharaListConfirm. The window height is derived from originHeight, which
 * CreateWindow records, so CreateWindow has to run before the first Initialize. Start and End
 * switch the shared system collider mask on and off while the page is shown.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase {

    /// <summary>
    /// Serialized instance that PageCharaListConfirm reaches through its pageCharaListConfirm
    /// property.
    /// </summary>
    public DataPageCharaListConfirm dataPageCharaListConfirm;

    /// <summary>
    /// 確認用ダイアログウィンドウ(キャラ一覧表示、1つのボタンのみ)
    /// </summary>
    [Serializable]
    public class DataPageCharaListConfirm : CommonDialogSetting {
        
        public UILabel windowLabel;
        public GameObject unitIconPrefab;           //キャラアイコン用のPrefab
        public GameObject unitIconTexturePrefab;    //キャラ絵画像用のPrefab
        public UIGrid grid;                         //gridプレハブ
        
        // 縦方向に存在する行数によって表示ウインドウの大きさが変わるため、初期状態の高さを記憶しておく
        private int originHeight;
        
        /// <summary>
        /// DataPageCharaListConfirmの初期化
        /// </summary>
        /// <param name="_charaList"></param>
        /// <param name="bg"></param>
        public virtual void Initialize(List<ulong> _charaList, UISprite bg) {
            // Gridが無効なら有効にする
            grid.enabled = true;

            // Childrenが残っていた場合は、リストを見て削除
            List<Transform> childlen = grid.GetChildList();
            // Each child is detached before Destroy because Unity destroys objects only at the end
            // of the frame; left attached, the old icons would still be laid out when Reposition
            // runs later in this same call.
            foreach (Transform child in childlen) {
                child.parent = null;
                UnityEngine.Object.Destroy(child.gameObject);
            }

            //表示ウインドウの高さを調節
            int totalHeightLines = 0;
            // Rows needed are the ceiling of count / maxPerLine: 7 characters with 5 per line give
            // 2 rows, and an empty list gives 0.
            totalHeightLines = Mathf.CeilToInt((float)_charaList.Count / (float)grid.maxPerLine);
            if (totalHeightLines <= 1) {
                // Zero or one row keeps the recorded height.
                bg.height = originHeight;
            } else {
                // Each row past the first adds one cellHeight: originHeight 400, cellHeight 110
                // and 3 rows give 400 + 2 * 110 = 620.
                bg.height = (originHeight + (int)((totalHeightLines - 1) * grid.cellHeight));
            }
            
            // アイコンを生成
            CreateIconForGrid(_charaList);
            // 再配置
            grid.Reposition();
        }
        
        /// <summary>
        /// キャラアイコンを生成
        /// </summary>
        /// <param name="_charaList"></param>
        protected void CreateIconForGrid(List<ulong> _charaList) {
            // One icon per list entry, so a repeated ID yields a repeated icon.
            for (int i = 0; i < _charaList.Count; i++) {
                // The icon is parented to the grid and its texture to the icon, so Reposition
                // moves both together.
                UnitIconBase icon = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, grid.transform);
                icon.iconTexture = ResourceManager.CreateObject<UITexture> (unitIconTexturePrefab, icon.transform);

                // 情報を更新
                var charaId = _charaList [i].ToString();
                
                 // 通常状態
                if (ed.userCharas.ContainsKey(charaId)) {
                    // 必要な情報
                    // キャラID

                    icon.EditUnitData(true, true, false, ed.userCharas[charaId], false, false, InfiniteScrollItemBase.SortType.None, null);
                } else {
                    // IDs that are not keys of userCharas (keys are the decimal string of the
                    // ulong) are shown through SetEject(false, -1) instead of unit data.
                    icon.SetEject(false, -1);
                }
                // The two-argument Vector3 sets z to 0, shrinking x and y to 90%.
                icon.transform.localScale = new Vector3(0.9f, 0.9f);
            }
        }

        /// <summary>
        /// ウィンドウを作成
        /// </summary>
        public CommonDialogBase CreateWindow (Transform root, System.Action onYesClick, System.Action onNoClick = null) {
            
            // 縦のサイズを取得
            originHeight = windowBg.height;
            
            // ウィンドウを作る
            base.CreateWindow(root, windowLabel);
            
            // ボタンを作成
            CreateButton(onYesClick, onNoClick);
            
            // Anchoring the body label to the window background lets it follow the height changes
            // that Initialize makes afterwards.
            bodyLabel.SetAnchor(windowBg.gameObject.transform);
            bodyLabel.ResetAnchors();
            bodyLabel.UpdateAnchors();

            return windowObject;
        }
    }

    /// <summary>
    /// Page object registered by the manager; it keeps no state of its own and reads its widgets
    /// through cpm.
    /// </summary>
    public class PageCharaListConfirm : PageBase {
        public PageCharaListConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }
        
        /// <summary>
        /// 共通ページCharaListConfirmデータ
        /// </summary>
        public DataPageCharaListConfirm pageCharaListConfirm {
            get { return cpm.dataPageCharaListConfirm; }
            
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();

            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
        }

        /// <summary>
        /// ページ終了
        /// </summary>
        public override void End() {
            base.End();

            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
        }

        /// <summary>
        /// ページ更新
        /// </summary>
        public override void Update() {
            base.Update();
            
            if( isOnChanged && isOn) {
            }
            
            if (isTweensOnChanged && !isTweensOn()) {
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode) {
            return TransitMode.Common_CharaListConfirm == transitMode;
        }
        public void Open(List<ulong> _charas, string _title, string _body, System.Action<System.Action> _okCallback, System.Action<System.Action> _noCallback) {
            // The window and its button handlers are built once and reused, so per-call behavior
            // comes only from the callbacks given to SetState. The OK and No handlers pass
            // pageIn.Open to those callbacks, leaving the closing to the caller.
            if( pageCharaListConfirm.window == null ) {
                pageCharaListConfirm.CreateWindow(cpm.rootPageCharaListConfirm, cpm.OnClickCharaListConfirmOk, cpm.OnClickCharaListConfirmNo);
            }
            pageCharaListConfirm.SetState(_title, _body, null, null, _okCallback, _noCallback);
            // Runs after SetState and before UpdateUI, resizing the background to the new list.
            pageCharaListConfirm.Initialize(_charas, pageCharaListConfirm.windowBg);
            pageCharaListConfirm.UpdateUI();

            mpb.TransitPage(TransitMode.Common_CharaListConfirm);
        }
        public void Close() {
            // Returns to the base Common_In state.
            mpb.TransitPage(TransitMode.Common_In);
        }
    }
}
