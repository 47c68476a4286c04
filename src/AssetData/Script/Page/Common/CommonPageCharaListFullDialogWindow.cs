/*
 * Shows the dialog for a full character list: three orange action buttons in a row and a green
 * closing button beneath them. PageCharaListFullDialogWindow.Open stores three caller actions and
 * a closing action, sets the fixed texts and transits; Start then builds the window once, creates
 * the buttons wired to the page's own handlers, and raises the body label. Each handler plays the
 * select sound and runs its stored action when one is set, then opens pageIn. UpdateUI greys out
 * the middle button whenever getCharaListAddLimit is below 1.
 */
using System;
using UnityEngine;


public partial class CommonPageManager : ManagerPageBase {

    /// <summary>
    /// Serialized widgets shared with PageCharaListFullDialogWindow through its
    /// charaListFullDialogWindow property.
    /// </summary>
    public DataPageCharaListFullDialogWindow dataPageCharaListFullDialogWindow;

    /// <summary>
    /// データ群(所持数上限ダイアログデータ)
    /// </summary>
    [Serializable]
    public class DataPageCharaListFullDialogWindow : CommonDialogSetting {
        
        
        /// <summary>
        /// Without a window there is nothing to attach to, and once buttons exist the check below
        /// skips creation, so repeated calls add no duplicates.
        /// </summary>
        public void CreateButtons(System.Action onDelClick, System.Action onExtClick, System.Action onMixClick, System.Action onConfirm){
            // windowObjectが存在しない場合は作らない
            if(windowObject == null) {
                return;
            }
            
            // ボタンの生成を行う
            if (windowObject.buttons.Length == 0 && windowObject.buttonPrefab != null) {
                CommonButton[] buttons = windowObject.CreateButton(4);
                // Horizontal step between button centres: a 200-wide button gives 216, placing the
                // three action buttons at -216, 0 and +216.
                int gap = buttons[0].baseBg.width + 16;
                // Lifts the action row above the closing button: buttonOffsetY 40 and height 80
                // give 40 + 80 + 80 / 4 = 140, using integer division.
                int verticalOffet = windowObject.buttonOffsetY + buttons[0].originalHeight + buttons[0].originalHeight / 4;

                // Del
                buttons[0].callback = onDelClick;
                buttons[0].setting.buttonType = CommonButtonSetting.ButtonType.orange;
                buttons[0].label.text = ed.GetLanguageData("common_name_14");
                SetAnchorPoint(buttons[0].baseBg, windowBg.transform, buttons[0].originalWidth, buttons[0].originalHeight, verticalPoint.bottom, -gap, verticalOffet);
                
                // Ext
                buttons[1].callback = onExtClick;
                buttons[1].setting.buttonType = CommonButtonSetting.ButtonType.orange;
                buttons[1].label.text = ed.GetLanguageData("common_name_517");
                SetAnchorPoint(buttons[1].baseBg, windowBg.transform, buttons[1].originalWidth, buttons[1].originalHeight, verticalPoint.bottom, 0, verticalOffet);
                
                // Mix
                buttons[2].callback = onMixClick;
                buttons[2].setting.buttonType = CommonButtonSetting.ButtonType.orange;
                buttons[2].label.text = ed.GetLanguageData("common_name_11");
                SetAnchorPoint(buttons[2].baseBg, windowBg.transform, buttons[2].originalWidth, buttons[2].originalHeight, verticalPoint.bottom, gap, verticalOffet);
                
                // 閉じる
                buttons[3].callback = onConfirm;
                buttons[3].setting.buttonType = CommonButtonSetting.ButtonType.green;
                buttons[3].label.text = ed.GetLanguageData("common_name_257");
                // The closing button sits centred at the plain buttonOffsetY, below the action
                // row.
                SetAnchorPoint(buttons[3].baseBg, windowBg.transform, buttons[3].originalWidth, buttons[3].originalHeight, verticalPoint.bottom, 0, windowObject.buttonOffsetY);
            }
        }
        
        /// <summary>
        /// 本文ラベルの位置を上部に変更する
        /// </summary>
        public void SetBodyPosition(){
            // 生成したラベルを上の方に調節する
            SetAnchorPoint(bodyLabel, windowBg.transform, bodyLabel.width, bodyLabel.height, verticalPoint.top, 0, headerLabel.fontSize * 3);    // 文字サイズの3行分位の間隔を空けて表示
        }

        /// <summary>
        /// データを固定で持っている
        /// </summary>
        public void SetState(){
            // Texts come from fixed language keys rather than arguments, so every Open shows the
            // same header and body.
            base.headerText = ed.GetLanguageData("system_486");
            base.bodyText = ed.GetLanguageData("system_488");

        }
        /// <summary>
        /// UIの状態管理
        /// 追加上限ならExtボタンをグレーにする
        /// </summary>
        public void UpdateUI() {

            // The grey state is applied after the base refresh.
            base.UpdateUI();

            // まだキャラ数が上限ならば
            var isGray = ed.getCharaListAddLimit < 1;
            // buttons[1] is the middle action button; a limit of 0 greys it out, while a limit of
            // 3 leaves it active.
            window.buttons[1].setting.ChangeGrayOutMode(isGray);
        }
    }
    
    /// <summary>
    /// 表示ページ群(CharaListFullDialogWindow)
    /// </summary>
    [Serializable]
    public class PageCharaListFullDialogWindow : PageBase {
        
        /// <summary>
        /// Actions from the latest Open; any of them may be null.
        /// </summary>
        System.Action onDelCallback;
        System.Action onExtCallback;
        System.Action onMixCallback;
        System.Action onConfirmCallback;

        public PageCharaListFullDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        /// <summary>
        /// シリアライズ変数
        /// </summary>
        private DataPageCharaListFullDialogWindow charaListFullDialogWindow {
            get { return cpm.dataPageCharaListFullDialogWindow; }
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();
            // The window and buttons are built on the first Start and reused afterwards.
            if( charaListFullDialogWindow.window == null ) {
                charaListFullDialogWindow.CreateWindow(cpm.rootPageCharaListFullDialogWindow);
                // The three action buttons get the page's handler methods, which read the fields
                // at click time, so actions from later Opens take effect. The closing button keeps
                // the onConfirmCallback delegate present at this first Start, and that delegate
                // uses only this and cpm.
                charaListFullDialogWindow.CreateButtons(onClickFulldialogDel, onClickFulldialogExt, onClickFulldialogMix, onConfirmCallback);
                charaListFullDialogWindow.SetBodyPosition();
            }

            // Runs on each Start so the grey state follows the current limit.
            charaListFullDialogWindow.UpdateUI();
            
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

        // 実装
        public override bool isOnTransitMode(TransitMode transitMode) {
            return TransitMode.Common_CharaListFullDialogWindow == transitMode;
        }

        public void Open(System.Action delCallback, System.Action extCallback, System.Action mixCallback){
            onDelCallback = delCallback;
            onExtCallback = extCallback;
            onMixCallback = mixCallback;
            // The closing action plays the select sound, requests Common_In through Close and then
            // requests it again through pageIn.Open.
            onConfirmCallback = () => {
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
                this.Close();
                cpm.pageIn.Open();
            };


            // Resets the fixed texts on each Open.
            charaListFullDialogWindow.SetState();
            
            mpb.TransitPage(TransitMode.Common_CharaListFullDialogWindow);
        }

        /// <summary>
        /// ページ非表示
        /// </summary>
        public void Close() {
            mpb.TransitPage(TransitMode.Common_In);
        }

        public void onClickFulldialogDel(){
            // With no action stored the click plays no sound but still reaches pageIn.Open, so the
            // dialog closes either way; the other two handlers behave the same.
            if(onDelCallback != null){
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
                onDelCallback();
            }
            cpm.pageIn.Open();
        }
        public void onClickFulldialogExt(){
            if(onExtCallback != null){
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
                onExtCallback();
            }
            cpm.pageIn.Open();
        }
        public void onClickFulldialogMix(){
            if(onMixCallback != null){
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
                onMixCallback();
            }
            cpm.pageIn.Open();
        }
    }
}
