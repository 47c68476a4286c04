/*
 * Shows the connecting overlay with an indicator and an optional progress bar. A progress source
 * given to SetProgressCallback waits as a pending request and is adopted at the next Start, which
 * resets the bar to 0 and shows it. Update then polls the source every frame and eases the bar
 * toward current/max through SetProgress. End hides the bar and drops the source, so a source
 * lasts for one showing. Start and End switch the connect collider mask on and off.
 */
using System;
using UnityEngine;


public partial class CommonPageManager : ManagerPageBase {
    /// <summary>
    /// データ群(通信中)
    /// </summary>
    [Serializable]
    public class DataCommonPageConnecting {

        /// <summary>
        /// The indicator gets Init while stat is OnStart and End when the page finishes turning
        /// off.
        /// </summary>
        public Indicator indicator;     // インジケータ
        public UISlider slider;         // プログレスバー
    }

    /// <summary>
    /// 表示ページ群(通信中)
    /// </summary>
    [Serializable]
    public class CommonPageConnecting : PageBase {
        /// <summary>
        /// Progress snapshot returned by the source: current steps done out of max.
        /// </summary>
        public class ProgressResult {
            public int current;
            public int max;
        }

        /// <summary>
        /// Stat seen in the previous Update, used to detect the change from None to OffEnd.
        /// </summary>
        private PageBase._Stat tempStat;                        // 前回のステータス
        private Func<ProgressResult> progressRequest;           // 進捗取得の要求
        private Func<ProgressResult> progressCallback;          // 進捗取得
        /// <summary>
        /// fromProgress is the value shown last frame and toProgress the target; SetProgress moves
        /// the first toward the second.
        /// </summary>
        private float fromProgress;
        private float toProgress;

        public CommonPageConnecting(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        /// <summary>
        /// ページシリアライズ変数
        /// </summary>
        private DataCommonPageConnecting pageConnecting {
            get { return cpm.dataCommonPageConnecting; }
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            // Only a pending request resets the bar; a Start without one leaves the bar as it was.
            if (progressRequest != null) {
                progressCallback = progressRequest;
                progressRequest = null;

                fromProgress = 0;
                toProgress = 0;
                // The UnityEngine.Object bool conversion skips the bar when it is not assigned.
                if (cpm.dataCommonPageConnecting.slider) cpm.dataCommonPageConnecting.slider.gameObject.SetActive(true);
                if (cpm.dataCommonPageConnecting.slider) cpm.dataCommonPageConnecting.slider.value = 0.0f;
            } 

            cpm.dataPageCommon.SystemConnectColliderEnable(true);
        }
        /// <summary>
        /// ページ終了
        /// </summary>
        public override void End() {
            if (cpm.dataCommonPageConnecting.slider) cpm.dataCommonPageConnecting.slider.gameObject.SetActive(false);
            // Clearing the source stops the polling in Update.
            progressCallback = null;
            
            cpm.dataPageCommon.SystemConnectColliderEnable(false);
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

            // On・Off処理
            if (stat == PageBase._Stat.OnStart) {
                // Runs on each Update while stat is OnStart.
                cpm.dataCommonPageConnecting.indicator.Init();
            } else if (tempStat == PageBase._Stat.None && stat == PageBase._Stat.OffEnd) {
                // The indicator is ended on the frame stat turns OffEnd right after a frame in
                // None.
                cpm.dataCommonPageConnecting.indicator.End();
            }

            // 読み込み進捗
            if (progressCallback != null) {
                // The source is polled on every Update while it is set.
                var work = progressCallback();
                SetProgress(work.current, work.max);
            }

            // 前回情報
            tempStat = stat;
        }

        public override bool isOnTransitMode(TransitMode transitMode) {
            return transitMode == TransitMode.Common_Connecting;
        }

        /// <summary>
        /// 表示
        /// </summary>
        public void Open() {
            mpb.TransitPage(TransitMode.Common_Connecting);
        }
        
        /// <summary>
        /// 非表示
        /// </summary>
        public void Close() {
            mpb.TransitPage(TransitMode.Common_In);
        }

        /// <summary>
        /// Stored as pending only; it takes effect at the next Start, so calling it while the page
        /// is already showing changes nothing until the page is opened again.
        /// </summary>
        public void SetProgressCallback(Func<ProgressResult> callback){
            progressRequest = callback;
        }

        private void SetProgress (int current, int max) {
            toProgress = 0;
            if (max > 0) {
                // The ratio is clamped to 0..1: current 30 of max 120 gives 0.25. A max of 0 or
                // less uses current itself, clamped.
                toProgress = (Mathf.Clamp01((float)current / (float)max));
            } else {
                toProgress = (Mathf.Clamp01((float)current));
            }

            // 割合補間
            float progress = fromProgress = Mathf.Lerp(fromProgress, toProgress, 0.1f);
            // 読み込み完了チェック
            if (current >= max) {
                // Each call moves 10% of the remaining gap: from 0 toward 0.25 it shows 0.025,
                // then 0.0475. Once current reaches max the bar jumps to the target; with max 0
                // and current 0 that jump happens at once.
                progress = fromProgress = toProgress;
            } 
            pageConnecting.slider.value = progress;
        }
    }
}
