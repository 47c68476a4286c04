/*
 * Defines the Common_Out page, which is on only for that mode; Open requests it. The manager opens
 * it in scenes that don't use common pages and after an error when no retry action is stored.
 */
using System;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase {

    /// <summary>
    /// 表示ページ群(Out)
    /// </summary>
    [Serializable]
    public class PageOut : PageBase {
        public PageOut(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        /// <summary>
        /// ページ更新
        /// </summary>
        public override void Update() {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode) {
            // On only for the Common_Out mode.
            return TransitMode.Common_Out == transitMode;
        }

        /// <summary>
        /// ページ表示
        /// </summary>
        public void Open() {
            mpb.TransitPage (TransitMode.Common_Out);
        }
    }
}
