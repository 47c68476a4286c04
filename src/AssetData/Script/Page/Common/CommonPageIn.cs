/*
 * Holds the shared masks, header and footer, with the switches other pages call to block or free
 * input, and the base PageIn page. SystemColliderEnable and SystemConnectColliderEnable both
 * toggle systemMask, maskSprite and the footer icons; the former also toggles the current scene's
 * main UI camera. SetTransitMaskCollider toggles transitMask and the camera, and the Footer
 * methods change footer and header state. Each switch swallows any exception, so a missing
 * reference skips the remaining steps without error. PageIn is on for transit modes above 1000 or
 * while IsUseCommonHeader holds.
 */
using UnityEngine;
using System;
using UserCaching;

/// <summary>
/// データ群
/// </summary>
public partial class CommonPageManager : ManagerPageBase {

    /// <summary>
    /// Serialized shared widgets used by every common page through cpm.dataPageCommon.
    /// </summary>
    public DataPageCommon dataPageCommon;   // ページ共通データ
    
    /// <summary>
    /// ページ共通データ
    /// </summary>
    [Serializable]
    public class DataPageCommon {
        /// <summary>
        /// transitMask is switched by SetTransitMaskCollider; systemMask and maskSprite by the two
        /// System methods.
        /// </summary>
        public BoxCollider      transitMask;        // 遷移用マスク
        public BoxCollider      systemMask;         // システム用マスク(通信エラー用)
        public UISprite         maskSprite;         // マスク用スプライト
        public CommonHeader     header;             // ヘッダー
        public CommonFooter     footer;             // フッダー

        // 多言語の影響をうける
        public UILabel          multiDebugLabel;    // ダイアログに渡すデバッグ用ラベル

        /// <summary>
        /// システム使用の時のコライダー開閉(フッターも操作対象)
        /// </summary>
        public void SystemConnectColliderEnable(bool _isEnable) {
            // Same as SystemColliderEnable, but the main UI camera is left unchanged.
            try {
                // コライダーの開閉
                systemMask.enabled = _isEnable;
                maskSprite.enabled = _isEnable;
                
                // Footer icons are disabled while the mask is on, and enabled again when it is
                // off.
                footer.SetIconEnabled(!_isEnable);
            } catch (System.Exception) {
            }
        }

        /// <summary>
        /// システム使用の時のコライダー開閉(フッターも操作対象)
        /// </summary>
        public void SystemColliderEnable(bool _isEnable) {
            try {
                // コライダーの開閉
                systemMask.enabled = _isEnable;
                maskSprite.enabled = _isEnable;
                
                footer.SetIconEnabled(!_isEnable);

                // The current scene's main UI camera is switched opposite to the mask; a null
                // scene cache skips this step.
                ManagerPageBase nowMpb = SingleObject<SceneManager>.instance.GetNowSceneCache();
                if (nowMpb != null) {
                    nowMpb.SetEnableMainUICamera(!_isEnable);
                }
            } catch (System.Exception) {

            }
        }

        /// <summary>
        /// システム使用の時のコライダー開閉(フッターは操作対象外)
        /// </summary>
        public void SetTransitMaskCollider(bool _isEnable) {
            try {
                // コライダーの開閉
                transitMask.enabled = _isEnable;

                // Only transitMask and the camera change here; systemMask and the footer are left
                // as they are.
                ManagerPageBase nowMpb = SingleObject<SceneManager>.instance.GetNowSceneCache();
                if (nowMpb != null) {
                    nowMpb.SetEnableMainUICamera(!_isEnable);
                }
            } catch (System.Exception) {

            }
        }

        /// <summary>
        /// フッター。ヘッダーの表示コライダーを変える
        /// </summary>
        public void FooterColliderEnable(bool _isEnable) {
            try {
                // コライダーの表示
                FooterColliderEnableWithoutUICamera(_isEnable);

                // Camera switched opposite to _isEnable, as in the other switches.
                ManagerPageBase nowMpb = SingleObject<SceneManager>.instance.GetNowSceneCache();
                if (nowMpb != null) {
                    nowMpb.SetEnableMainUICamera(!_isEnable);
                }
            } catch (System.Exception) {

            }
        }
        
        /// <summary>
        /// フッター。ヘッダーの表示コライダーを変える
        /// </summary>
        public void FooterColliderEnableWithoutUICamera(bool _isEnable) {
            // Changes footer and header only, without touching the camera.
            try {
                // コライダーの表示
                footer.SetIconColor(_isEnable);
                footer.SetIconEnabled(!_isEnable);
                
                // 戦闘時はHeaderのボタンを押せたくない
                header.headerCollider.enabled = !_isEnable;
                // Header collider goes off and the jewel color changes while _isEnable is true.
                header.SetJewelColor(_isEnable);
            } catch (System.Exception) {

            }
        }
    }

    /// <summary>
    /// ページ管理IN
    /// </summary>
    public class PageIn : PageBase {
        public PageIn(ManagerPageBase mpb, Transform root) : base(mpb, root) {
        }

        /// <summary>
        /// 共通ページデータ
        /// </summary>
        private DataPageCommon dataPageCommon {
            // Reads dataPageCommon through cm.pageManager instead of cpm.
            get { return cm.pageManager.dataPageCommon; }
        }

        /// <summary>
        /// ページ開始
        /// </summary>
        public override void Start() {
            base.Start();
        }

        /// <summary>
        /// ページ終了
        /// </summary>
        public override void End() {
            // Stops the stamina animation when this page turns off.
            base.End();

            // HPを増加させるアニメーション終了
            dataPageCommon.header.staminaInfo.StopAnimetion();
        }

        /// <summary>
        /// ページ更新
        /// </summary>
        public override void Update() {
            base.Update();
            if (isOnChanged && isOn) {
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode) {
            // A mode value such as 1001 turns the page on, as does IsUseCommonHeader returning
            // true, whatever the mode.
            return (int)transitMode > 1000 || mpb.sm.IsUseCommonHeader();
        }

        /// <summary>
        /// ページ表示
        /// </summary>
        public void Open() {
            // Common_In is the state the dialogs return to when they close.
            mpb.TransitPage(TransitMode.Common_In);
        }
    }
}
