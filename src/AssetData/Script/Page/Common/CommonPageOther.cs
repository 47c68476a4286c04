/*
 * Runs the settings dialog, which switches between a system panel (BGM, SE and voice sliders plus
 * a push-notification toggle) and a language list. DataPageOtherMenuSetting holds the widgets and
 * sizes the window for the region and the push option. PageOtherMenuSetting takes a snapshot of
 * the slider values and push flag in Open, lets the manager's slider handlers change volume live,
 * and in End either restores the snapshot or, when isOkClick is set, reads the sliders, applies
 * them and saves. The manager sets isOkClick in OnClickSettingOkButton.
 */
using System;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase {

    public DataPageOtherMenuSetting dataPageOtherMenuSetting;

    /// <summary>
    /// その他メニューページデータ
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuSetting : CommonDialogSetting {
        // 設定ウィンドウのモード
        public GameObject modeChangeObject;
        // System設定ボタン
        public CommonButtonSetting systemButton;
        // Language設定ボタン
        public CommonButtonSetting languageButton;
        // システムウィンドウ
        public GameObject SystemObject;
        // システムウィンドウ
        public GameObject LanguageObject;
        
        // BGMのスライダー
        public UISlider BgmSlider;
        // SEのスライダー
        public UISlider SeSlider;
        // ボイスのスライダー
        public UISlider VoiceSlider;

        // 通知設定(国ごとに非表示)
        public GameObject pushObject;
        /// <summary>
        /// On/off pair; SetSettingPushNofication makes the button matching the current flag orange
        /// and the other blue-gray.
        /// </summary>
        public CommonButtonSetting pushOnButton;
        public CommonButtonSetting pushOffButton;

        // 言語スクロールリスト
        public InfiniteScrollSelectLanguageList languageList;

        /// <summary>
        /// Window Y recorded on the first Open; layout offsets are measured from it, so repeated
        /// SetWindowMode calls do not pile up.
        /// </summary>
        [HideInInspector]
        public float originalWindowY;

        /// <summary>
        /// Stored by SetWindowMode for later reads.
        /// </summary>
        [HideInInspector]
        public bool isLanguage;
        /// <summary>
        /// Stored by SetWindowMode; false also shrinks the window.
        /// </summary>
        [HideInInspector]
        public bool isPushEnable;

        /// <summary>
        /// Recomputes height and Y from originalHeight and originalWindowY on each call, so calling
        /// it on every Open gives the same layout for the same inputs.
        /// </summary>
        public void SetWindowMode(bool _isLanguage, bool _isPushEnable) {
            
            Vector3 resultPos = window.baseBg.transform.localPosition;

            if (!SystemConfig.isJapanRom) {
                // Outside the Japan build the mode buttons show and the window keeps its original
                // size and position.
                modeChangeObject.SetActive(true);
                window.baseBg.height      = this.originalHeight;
                resultPos.y = originalWindowY;
            }else {
                // 日本版の場合は常に言語選択表示で固定
                modeChangeObject.SetActive(false);
                // The mode-button row is removed: height drops by h + h / 3 and Y shifts by half
                // the loss. With originalHeight 600 and button height 60 the height becomes 600 -
                // 60 - 20 = 520 and Y moves by -40.
                window.baseBg.height      = this.originalHeight - systemButton.height - systemButton.height/3;
                resultPos.y = originalWindowY - (this.originalHeight - window.baseBg.height)/2;
            }

            // 言語ならグレー
            isLanguage = _isLanguage;
            // The language button is greyed out when the dialog is opened with _isLanguage true.
            languageButton.ChangeGrayOutMode(isLanguage);

            // 通知設定の表示切り替え
            isPushEnable = _isPushEnable;
            // The push section is shown only when _isPushEnable is true.
            pushObject.gameObject.SetActive(isPushEnable);

            // 通知は削る
            if (!isPushEnable) {
                // Without push the height drops by one push button and Y moves up by half of it: a
                // button height of 80 removes 80 and adds 40 to Y.
                window.baseBg.height      -= pushOnButton.height;
                resultPos.y += pushOnButton.height/2;
            }

            // windowBgにも同じ高さを設定しておく
            windowBg.height = window.baseBg.height;
            // The adjusted Y is written back last, after every height change is known.
            window.baseBg.transform.localPosition = resultPos;
        }
    }

    [Serializable]
    public class PageOtherMenuSetting : PageBase {

        // 設定モード
        public enum SettingMode{
            /// <summary>
            /// Shows the sliders and push buttons.
            /// </summary>
            System,     // システム設定
            /// <summary>
            /// Shows the language scroll list.
            /// </summary>
            Language,   // 言語設定
        }

        // システム設定データ
        private SettingMode settingMode;

        #region 設定開始時のサウンド

        // 設定開始時のBGMの値
        private float startBgmValue;
        // 設定開始時のSEの値
        private float startSeValue;
        // 設定開始時のボイスの値
        private float startVoiceValue;
        // 設定開始時の通知設定
        private bool startIsPush;

        // 設定中のBGMの値
        private float currentBgmValue;
        // 設定中のSEの値
        private float currentSeValue;
        // 設定中のボイスの値
        private float currentVoiceValue;
        // 設定中の通知設定
        private bool currentIsPush;
        
        #endregion
        /// <summary>
        /// Set by the manager's OnClickSettingOkButton, reset in Open and Start, and read by End to
        /// choose between saving and restoring.
        /// </summary>
        [HideInInspector]
        public bool isOkClick;
        
        // ダイアログが閉じた時のコールバック
        [HideInInspector]
        public System.Action callback;

        /// <summary>
        /// Sliders are filled from userInfo at construction, before the page is first shown.
        /// </summary>
        public PageOtherMenuSetting(ManagerPageBase mpb, Transform root) : base(mpb, root) {
            SetVolumeSlider();
        }

        // シリアライズ変数をprivate化する場合に各ページで変数の保持するのに使ってください。
        // ページ内から毎回共通ページの参照をするの馬鹿馬鹿しいので
        private DataPageOtherMenuSetting pageOtherMenuSetting {
            get { return cpm.dataPageOtherMenuSetting; }
        }


        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();

            // Each Start returns to system mode and reloads the language list from the top.
            settingMode = SettingMode.System;
            pageOtherMenuSetting.languageList.Initialize(mpb.ed.rm.getLanguageList);
            pageOtherMenuSetting.languageList.SetActiveScrollBar(true);
            pageOtherMenuSetting.languageList.ResetScrollPosition();
            
            // Also reloads the sliders and push buttons from userInfo, since system mode is
            // selected.
            SetSettingWindow();

            isOkClick = false;
        }
        /// <summary>
        /// ページ終了
        /// </summary>
        public override void End() {
            base.End();
            
            // The scroll bar is shown only while the page is on.
            pageOtherMenuSetting.languageList.SetActiveScrollBar(false);

            // 何も変更しないで閉じた時はタップ時に保存した値に戻す
            if (!isOkClick) {
                // Without OK, sliders and push go back to the snapshot, the snapshot becomes the
                // current values and the volumes are applied, which undoes the live slider
                // changes.
                RestoreSliderToStartValue();
                SetCurrentValueAsStartValue();
                UpdateVolumeToCurrentValue();
            } else {
                // With OK, the slider values and push flag become current, the volumes are applied
                // and user info is saved.
                GetCurrentValue();
                UpdateVolumeToCurrentValue();
                mpb.ed.userInfo.Save(0);
            }
        }
        /// <summary>
        /// ページ更新
        /// </summary>
        public override void Update() {
            base.Update();
            
            if( isOn) {
            }
            
            if (isTweensOnChanged && !isTweensOn()) {
            }
        }

        
        public override bool isOnTransitMode(TransitMode transitMode) {
            return TransitMode.Common_OtherMenu_Setting == transitMode;
        }

        public void Open(bool _isLanguage, bool _isPushEnable, System.Action _callback) {
            if( pageOtherMenuSetting.window == null ) {
                // Built once; the OK button is bound to the manager's OnClickSettingOkButton, with
                // empty title and body.
                pageOtherMenuSetting.CreateWindow(cpm.rootPageOtherMenuSetting, cpm.OnClickSettingOkButton);
                pageOtherMenuSetting.SetState(string.Empty, string.Empty, cm.ed.GetLanguageData("common_name_240"));
                // Read after CreateWindow, so the layout base is the window's built position.
                pageOtherMenuSetting.originalWindowY = pageOtherMenuSetting.windowBg.transform.localPosition.y;
                
                // The single button is given a fixed 240 x 88 size.
                pageOtherMenuSetting.window.buttons[0].baseBg.width = 240;
                pageOtherMenuSetting.window.buttons[0].baseBg.height = 88;
                
                // UpdateUI runs only when the window is first built.
                pageOtherMenuSetting.UpdateUI();
            }
            
            // メニューモード設定
            pageOtherMenuSetting.SetWindowMode(_isLanguage, _isPushEnable);
            
            // 現在の設定を保存
            SetStartValue();

            // Reset after the snapshot so that only a later OK click leads End to save.
            isOkClick = false;

            // Run by OnClickSettingOkButton when the language is unchanged.
            callback = _callback;

            mpb.TransitPage(TransitMode.Common_OtherMenu_Setting);
        }

        public void Close() {
            // Closing goes through CloseDialog rather than a direct transit.
            cm.CloseDialog();
        }

        /// <summary>
        /// Sets isOn, clears prevTween and copies isOn to each tween, skipping the loop when the
        /// array is null.
        /// </summary>
        protected override void OnChange(bool isOn) {
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null) {
                for (int i= 0, length = tweens.Length; i < length; i++) {
                    tweens[i].isOn = this.isOn;
                }
            }
        }

        #region 設定値変更他

        /// <summary>
        /// 「設定時」の値をメモリに格納
        /// </summary>
        public void SetStartValue() {
            // Volumes come from the sliders and the push flag from userInfo.
            startBgmValue = pageOtherMenuSetting.BgmSlider.value;
            startSeValue = pageOtherMenuSetting.SeSlider.value;
            startVoiceValue = pageOtherMenuSetting.VoiceSlider.value;
            startIsPush = mpb.ed.userInfo.isPush;
        }

        /// <summary>
        /// 設定開始時のBGM/SE/VoiceレベルをスライダーとExternalDataにも設定する
        /// </summary>
        public void RestoreSliderToStartValue() {
            // Writes the snapshot back to the sliders and to userInfo.isPush.
            pageOtherMenuSetting.BgmSlider.value = startBgmValue;
            pageOtherMenuSetting.SeSlider.value = startSeValue;
            pageOtherMenuSetting.VoiceSlider.value = startVoiceValue;
            mpb.ed.userInfo.isPush = startIsPush;
        }

        /// <summary>
        /// 設定開始時の値を現在の設定値として格納する
        /// </summary>
        public void SetCurrentValueAsStartValue() {
            // Makes the snapshot the current values, so the next volume update applies it.
            currentBgmValue = startBgmValue;
            currentSeValue = startSeValue;
            currentVoiceValue = startVoiceValue;
            currentIsPush = startIsPush;
        }

        /// <summary>
        /// スライダーに設定されている値を取得する
        /// </summary>
        public void GetCurrentValue() {
            // Reads what the user set on the sliders and the push flag as it stands now.
            currentBgmValue = pageOtherMenuSetting.BgmSlider.value;
            currentSeValue = pageOtherMenuSetting.SeSlider.value;
            currentVoiceValue = pageOtherMenuSetting.VoiceSlider.value;
            currentIsPush = mpb.ed.userInfo.isPush;
        }

        /// <summary>
        /// グローバル変数の値をスライダーとExternalDataに設定する
        /// </summary>
        public void RestoreCurrentValue() {
            pageOtherMenuSetting.BgmSlider.value = currentBgmValue;
            pageOtherMenuSetting.SeSlider.value = currentSeValue;
            pageOtherMenuSetting.VoiceSlider.value = currentVoiceValue;
            mpb.ed.userInfo.isPush = currentIsPush;
        }

        /// <summary>
        /// グローバル変数の値をExternalDataに設定する
        /// </summary>
        public void UpdateVolumeToCurrentValue() {
            // A volume setter runs only when the value differs from the one in userInfo; push is
            // assigned unconditionally.
            if (mpb.ed.userInfo.bgm != currentBgmValue) {
                mpb.ed.setBgmVolume = currentBgmValue;
            }
            if (mpb.ed.userInfo.se != currentSeValue) {
                mpb.ed.setSEVolume = currentSeValue;
            }
            if (mpb.ed.userInfo.voice != currentVoiceValue) {
                mpb.ed.setVoiceVolume = currentVoiceValue;
            }
            mpb.ed.userInfo.isPush = currentIsPush;
        }

        public void SetVolumeSlider() {
            // With no user info each slider defaults to 1.0.
            if (mpb.ed.userInfo != null) {
                pageOtherMenuSetting.BgmSlider.value = mpb.ed.userInfo.bgm;
                pageOtherMenuSetting.SeSlider.value = mpb.ed.userInfo.se;
                pageOtherMenuSetting.VoiceSlider.value = mpb.ed.userInfo.voice;
            } else {
                pageOtherMenuSetting.BgmSlider.value = 1.0f;
                pageOtherMenuSetting.SeSlider.value = 1.0f;
                pageOtherMenuSetting.VoiceSlider.value = 1.0f;
            }
        }

        #endregion

        #region UI切り替え系
        
        /// <summary>
        /// ウィンドウの表示を切り替える
        /// </summary>
        private void SetSettingWindow(){
            // 各種表示切り替え
            switch (settingMode) {
                // In system mode the sliders and push buttons are reloaded from userInfo each time
                // the panel is shown.
                case SettingMode.System: {
                    // System設定表示・Language設定表示切り替え
                    pageOtherMenuSetting.SystemObject.SetActive(true);
                    pageOtherMenuSetting.LanguageObject.SetActive(false);
                    
                    // systemボタンをオレンジに
                    pageOtherMenuSetting.systemButton.SetButtonType(CommonButtonSetting.ButtonType.orange, true);
            
                    // languageボタンの色
                    pageOtherMenuSetting.languageButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
           
                    // 音情報全て設定しなおす
                    SetVolumeSlider();

                    // 通知設定の情報セット
                    SetSettingPushNofication();
                }
                    break;
                // Language mode swaps the panels and button colors and leaves the sliders
                // untouched.
                case SettingMode.Language: {
                    // System設定表示・Language設定表示切り替え
                    pageOtherMenuSetting.SystemObject.SetActive(false);
                    pageOtherMenuSetting.LanguageObject.SetActive(true);
                    
                    // systemボタンの色
                    pageOtherMenuSetting.systemButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
           
                    // languageボタンをオレンジに
                    pageOtherMenuSetting.languageButton.SetButtonType(CommonButtonSetting.ButtonType.orange, true);
                }
                    break;
            }

        }
        /// <summary>
        ///「設定」ページを開く
        /// </summary>
        public void SetSystemWindow(){
            // Clicking the mode already shown does nothing.
            if(settingMode == SettingMode.System){
                return;
            }
            settingMode = SettingMode.System;
            SetSettingWindow();
        }

        /// <summary>
        ///「言語」ページを開く
        /// </summary>
        public void SetLanguageWindow(){
            if(settingMode == SettingMode.Language){
                return;
            }
            settingMode = SettingMode.Language;
            SetSettingWindow();
        }

        /// <summary>
        /// 通知設定ONに
        /// </summary>
        public void SetPushOn(){
            // The change goes to userInfo at once; End restores startIsPush unless OK was pressed.
            if(mpb.ed.userInfo.isPush){
                return;
            }
            mpb.ed.userInfo.isPush = true;
            SetSettingPushNofication();
        }

        /// <summary>
        /// 通知設定OFFに
        /// </summary>
        public void SetPushOff(){
            // Does nothing when push is already off.
            if(!mpb.ed.userInfo.isPush){
                return;
            }
            mpb.ed.userInfo.isPush = false;
            SetSettingPushNofication();
        }

        /// <summary>
        /// Pushボタンの情報をセットする
        /// </summary>
        private void SetSettingPushNofication(){
            // One of the two buttons ends up orange and selected and the other blue-gray,
            // following the flag.
            bool isPush = mpb.ed.userInfo.isPush;
            
            // onボタンの色
            pageOtherMenuSetting.pushOnButton.SetButtonType(isPush ? CommonButtonSetting.ButtonType.orange : CommonButtonSetting.ButtonType.blueGray, isPush);
            // offボタンの色
            pageOtherMenuSetting.pushOffButton.SetButtonType(!isPush ? CommonButtonSetting.ButtonType.orange : CommonButtonSetting.ButtonType.blueGray, !isPush);
        }

        #endregion
    }
}
