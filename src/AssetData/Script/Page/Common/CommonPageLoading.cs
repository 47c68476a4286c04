/*
 * Shows a timed loading page. SetDownloadIcon and SetDataloadIcon both set duration in seconds,
 * and isOnTransitMode reports the page as on while that time remains, counting it down by
 * Time.deltaTime on each call regardless of the mode asked about. End resets duration to 0.
 */
using System;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase {
    /// <summary>
    /// 表示ページ群(読み込み中)
    /// </summary>
    [Serializable]
    public class PageLoading : PageBase {
        /// <summary>
        /// Seconds left before isOnTransitMode reports off.
        /// </summary>
        private float duration;     // 表示する残り時間

        public PageLoading(ManagerPageBase mpb, Transform root) : base(mpb, root) {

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

            // Clearing the time keeps a stale countdown from reopening the page.
            duration = 0;
        }
        /// <summary>
        /// ページ更新
        /// </summary>
        public override void Update() {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode) {
            // Each call subtracts the frame time: 0.5 s lasts about 30 calls at 60 fps.
            if (duration > 0f) {
                duration -= Time.deltaTime;
                return true;
            }
            return false;
        }

        public void SetDownloadIcon(float time) {
            duration = time;
        }
        public void SetDataloadIcon(float time) {
            duration = time;
        }
    }
}
