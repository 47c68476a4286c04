/*
 * Shows a reward dialog for a list of BoxData. Open builds the window once, bound to
 * cpm.OnClickPaymentItemOk and using BonusLabel as the body label, stores the OK callback and
 * reward list, and transits. Start plays the reward sound, fills PaymentItemDialog from the list
 * for the four known paymentItemType values, picks a text title only while the title sprite is
 * disabled, sets the state, refreshes and enables the collider mask. OnClickPaymentItemOk runs the
 * stored callback and then opens pageIn either way.
 */
using System;
using Net;
using UnityEngine;
using System.Collections.Generic;

public partial class CommonPageManager : ManagerPageBase {

    public DataPagePaymentItem dataPagePaymentItem;
    
    /// <summary>
    /// データ群(ジュエル購入アイテム報酬)
    /// </summary>
    [Serializable]
    public class DataPagePaymentItem : CommonDialogSetting {
        /// <summary>
        /// Run by the manager's OnClickPaymentItemOk before it opens pageIn.
        /// </summary>
        public System.Action                    okCallback;                         // OKボタンのコールバック
        /// <summary>
        /// Set by Open and read in Start, so it has to be in place before the transit.
        /// </summary>
        public List<BoxData>                    rewardList;
        
        /// <summary>
        /// Fills the reward display and provides BonusLabel and TitleSprite.
        /// </summary>
        public PaymentItemDialog                paymentItemDialog;                  // ダイアログ 
    }
     
    /// <summary>
    /// ページ管理(ジュエル購入アイテム報酬獲得ページ)
    /// </summary>
    [Serializable]
    public class PagePaymentItem : PageBase {
        public PagePaymentItem(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }
        
        
        /// <summary>
        /// 共通ダイアログページデータ
        /// </summary>
        private DataPagePaymentItem pagePaymentItem {
            get { return cpm.dataPagePaymentItem; }
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();
            
            // SE再生
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SPACIAL_REWARD, SingleObject<ExternalData>.instance.getSEVolume);

            // 報酬ダイアログの設定
            switch (cpm.ed.paymentItemType) {
                // The four listed types make the same call; any other type leaves the dialog as it
                // was.
                case ExternalData.PaymentItemType.SubMissionClear:
                    pagePaymentItem.paymentItemDialog.SetPaymentItemDialog(pagePaymentItem.rewardList, cpm.ed);
                    break;
                case ExternalData.PaymentItemType.MissionFirstClear:
                    pagePaymentItem.paymentItemDialog.SetPaymentItemDialog(pagePaymentItem.rewardList, cpm.ed);
                    break;
                case ExternalData.PaymentItemType.PvP_FloorUp:
                    pagePaymentItem.paymentItemDialog.SetPaymentItemDialog(pagePaymentItem.rewardList, cpm.ed);
                    break;
                case ExternalData.PaymentItemType.Purchase_Bonus:
                    pagePaymentItem.paymentItemDialog.SetPaymentItemDialog(pagePaymentItem.rewardList, cpm.ed);
                    break;
            }
            
            // タイトル取得(画像の場合は見えなくする)
            string title = string.Empty;
            // A text title is used only while TitleSprite is disabled; PvP_FloorUp keeps the empty
            // title.
            if (!pagePaymentItem.paymentItemDialog.TitleSprite.enabled) {
                switch (cpm.ed.paymentItemType) {
                    case ExternalData.PaymentItemType.SubMissionClear:
                        title = cpm.ed.GetLanguageData("system_110");
                        break;
                    case ExternalData.PaymentItemType.Purchase_Bonus:
                        title = cpm.ed.GetLanguageData("system_435");
                        break;
                    case ExternalData.PaymentItemType.MissionFirstClear:
                        title = cpm.ed.GetLanguageData("system_176"); // 章初クリア報酬
                        break;
                    case ExternalData.PaymentItemType.PvP_FloorUp:
                        break;
                }
            }
            // 確認ボタンを押したら、ページを閉じる
            pagePaymentItem.SetState(title, pagePaymentItem.paymentItemDialog.BonusLabel.text, null, closeDialog => {
                // The dialog's own callback just runs the close action it receives.
                closeDialog();
            });
            
            // Refreshes with the title and BonusLabel text set above.
            pagePaymentItem.UpdateUI();
            
            // The collider mask goes on after the dialog is filled.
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

        public override bool isOnTransitMode(TransitMode transitMode) {
            return TransitMode.Common_PaymentItem == transitMode;
        }

        public void Open(List<Net.BoxData> _rewardList, System.Action _yesCallback) {
            if (pagePaymentItem.window == null) {
                // Built once, with no No handler and BonusLabel as the body label.
                pagePaymentItem.CreateWindow(cpm.rootPagePaymentItem, cpm.OnClickPaymentItemOk, null, pagePaymentItem.paymentItemDialog.BonusLabel);
            }
            pagePaymentItem.okCallback = _yesCallback;
            // Stored before the transit because Start reads the list.
            pagePaymentItem.rewardList = _rewardList;
            
            mpb.TransitPage(TransitMode.Common_PaymentItem);
        }
    }
}
