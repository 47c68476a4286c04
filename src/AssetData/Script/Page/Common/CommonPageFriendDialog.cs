/*
 * Shows a dialog with one friend's entry above the body text and one or two buttons. Both Open
 * overloads store texts and callbacks with SetState and then share OpenCommon. OpenCommon builds
 * the window and the friend item on first use, fills the item, refreshes the window, then places
 * the friend item and body label from the window height before transiting. The Yes and No handlers
 * are the manager's OnClickFriendDialogYes and OnClickFriendDialogNo, which pass pageIn.Open to
 * the stored callbacks. Start and End toggle the system collider mask.
 */
using System;
using UnityEngine;
using Net;

public partial class CommonPageManager : ManagerPageBase {

    public DataPageFriendDialogWindow dataPageFriendDialogWindow;

    /// <summary>
    /// 確認用ダイアログウィンドウ(フレンド用 ボタン横 2つのみ)データ
    /// </summary>
    [Serializable]
    public class DataPageFriendDialogWindow : CommonDialogSetting {
        /// <summary>
        /// Prefab instantiated once under friendParent by OpenCommon.
        /// </summary>
        public GameObject           friendListItemPrefab;           // フレンドのアイテム
        public Transform            friendParent;                   // フレンドの親ぶら下げ
        /// <summary>
        /// Hidden from the Inspector because OpenCommon creates it at runtime and then reuses it.
        /// </summary>
        [HideInInspector]
        public FriendListItem       friendListItem;                 // フレンドアイテム
    }

    /// <summary>
    /// 確認用ダイアログウィンドウ(フレンド用 ボタン横 2つのみ)ページ
    /// </summary>
    [Serializable]
    public class PageFriendDialogWindow : PageBase {
        public PageFriendDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }
        
        /// <summary>
        /// 共通ページダイアログデータ
        /// </summary>
        private DataPageFriendDialogWindow pageFriendDialogWindow {
            get { return cpm.dataPageFriendDialogWindow; }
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
            
            if ( isOnChanged && isOn ) {
                // here
            }
            
            if ( isTweensOnChanged && !isTweensOn() ) {
                // here
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode) {
            return TransitMode.Common_FriendDialogWindow == transitMode;
        }

        /// <summary>
        /// 共通フレンド枠付きダイアログ1ボタン
        /// </summary>
        public void Open( FriendData _friendData, string _title, string _body, string yesButton, System.Action<System.Action> _yesCallback, bool _isCloseNowPage = false ) {
            // The four-argument SetState sets no No text or callback, giving the one-button form.
            pageFriendDialogWindow.SetState(_title, _body, yesButton, _yesCallback);
            OpenCommon(_friendData, _isCloseNowPage);
        }
        /// <summary>
        /// 共通フレンド枠付きダイアログ2ボタン
        /// </summary>
        public void Open( FriendData _friendData, string _title, string _body, string yesButton, string noButton, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, bool _isCloseNowPage = false ) {
            pageFriendDialogWindow.SetState(_title, _body, yesButton, noButton, _yesCallback, _noCallback);
            OpenCommon(_friendData, _isCloseNowPage);
        }

        /// <summary>
        /// オープン
        /// </summary>
        public void OpenCommon(FriendData _friendData, bool _isCloseNowPage){
            // ダイアログが作成されていない場合作成
            if( pageFriendDialogWindow.window == null ) {
                // Built once; both Open overloads share the same handlers.
                pageFriendDialogWindow.CreateWindow( cpm.rootPageFriendDialogWindow, cpm.OnClickFriendDialogYes, cpm.OnClickFriendDialogNo );
            }
            
            // フレンドアイテムも作成していない場合は作成
            if( pageFriendDialogWindow.friendListItem == null ) {
                // Created on the first open and scaled to 85% on x and y.
                pageFriendDialogWindow.friendListItem = ResourceManager.CreateObject<FriendListItem>( pageFriendDialogWindow.friendListItemPrefab, pageFriendDialogWindow.friendParent );
                pageFriendDialogWindow.friendListItem.transform.localScale = new Vector3( 0.85f, 0.85f, 1.0f );
            }
            
            // フレンドアイテムセット
            pageFriendDialogWindow.friendListItem.SetDialogFriendState(_friendData);
            
            // フレームレート単位でページ遷移を行う場合、一つ前のページが閉じないままOpenするため、ページが被ってしまう。
            if (_isCloseNowPage) {
                // Asks the current scene's page manager to transit to Transit_NONE before this
                // dialog's transit.
                mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
            }
            
            // ウィンドウ更新
            pageFriendDialogWindow.UpdateUI();
            
            // フレンド親の位置修正
            Vector3 friendParent = pageFriendDialogWindow.friendParent.transform.localPosition;
            // Positions are computed after UpdateUI from the height at that moment: a height of
            // 800 gives 800 / 2 - 270 = 130, using integer division.
            friendParent.y = pageFriendDialogWindow.windowBg.height / 2 - 270;
            pageFriendDialogWindow.friendParent.transform.localPosition = friendParent;

            // ボディの位置修正
            var bodyParent = pageFriendDialogWindow.window.bodyLabel.transform.localPosition;
            // The body label sits 100 below the friend parent, so 130 becomes 30.
            bodyParent.y = pageFriendDialogWindow.friendParent.transform.localPosition.y - 100;
            pageFriendDialogWindow.window.bodyLabel.transform.localPosition = bodyParent;

            // Transit comes last, after layout is finished.
            mpb.TransitPage(TransitMode.Common_FriendDialogWindow);
        }

        public void Close() {
            mpb.TransitPage(TransitMode.Common_In);
        }
    }
}
