/*
 * Runs the title scene. It registers one page object per screen (title, cache clearing, account
 * inheritance, terms and privacy views) and shows each one according to the transit mode its
 * isOnTransitMode accepts. Start is a coroutine that waits until SceneManager.isInitializeCommon
 * is set, registers the pages and, after the scene fade, picks the first mode based on whether the
 * terms were already accepted. Awake builds the title banner strip. The pages share the serialized
 * data objects and the titleMask on this manager. Button handlers play a sound effect and request
 * the next mode. The inheritance flow runs Inherit top → secret code input (which stores publicId
 * and transferCode) → select confirmation, whose OK parses the id and sends the request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;

/// <summary>
/// タイトルの管理
/// </summary>
public class TitleManager : ManagerPageBase
{
	/// <summary>
	/// The value is held in s_type through the type property and starts as TitleTop.
	/// </summary>
	public enum Type {
		TitleTop,
		End,
	}

	/// <summary>
	/// ページ 確認
	/// </summary>
	public class PageAgreementCheck : PageBase
	{
        public PageAgreementCheck(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start ()
		{
			base.Start();
		}

		public override void End ()
		{
			base.End();
		}

		public override void Update ()
		{
			base.Update();
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			// Accepts the check mode and all three document view modes, so this page is still
			// reported on while a terms, currency or privacy document is open from it.
			return transitMode == TransitMode.Title_AgreementCheck ||
				transitMode == TransitMode.Title_StartAgreementConfirm ||
				transitMode == TransitMode.Title_StartAgreementJewelConfirm ||
				TransitMode.Title_StartPrivacyPolicyConfirm == transitMode;
		}

		protected override void OnChange (bool isOn)
		{
			base.OnChange(isOn);
		}
	}

	/// <summary>
	/// ページ キャッシュ削除選択
	/// </summary>
	public class PageClearCacheConfirm : PageBase
	{
        public PageClearCacheConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		/// <summary>
		/// シーンマネージャ
		/// </summary>
		public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }

		/// <summary>
		/// ページ キャッシュ削除
		/// </summary>
		TitleManager.DataPageClearCaching pageClearCaching { get { return tm.dataPageClearCaching; } }

		public override void Start ()
		{
			base.Start();
		}

		public override void End ()
		{
			base.End();
			cm.CloseDialog();
		}

		public override void Update ()
		{
			base.Update();
			// Both flags must be true before the confirmation window is opened, instead of opening
			// it on every Update.
			if (isOnChanged == false)return;
			if (isOn == false)return;
			// OK closes the window and calls OnClickClearCacheSelectOk, which plays the select
			// sound and requests Title_ClearCaching. Cancel goes straight back to Title_Title.
			cm.OpenFrameWindow(CommonManager.CommonFrameWindowType.ClearCacheConfirm, (close) => {
				close();
				tm.OnClickClearCacheSelectOk();
			}, (close) => {
				sm.TransitTo(TransitMode.Title_Title);
			});
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_ClearCacheConfirm;
		}
	}

	/// <summary>
	/// DataPageClearCaching
	/// </summary>
	[Serializable]
	public class DataPageClearCaching : CommonDialogSetting
	{
	}

	/// <summary>
	/// ページ キャッシュ削除中
	/// </summary>
	public class PageClearCaching : PageBase
	{
        public PageClearCaching(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		/// <summary>
		/// ページ キャッシュ削除
		/// </summary>
		TitleManager.DataPageClearCaching pageClearCaching { get { return tm.dataPageClearCaching; } }

		public override void Start ()
		{
			base.Start();
			// The window is built lazily, only while the shared setting has none, so later visits
			// reuse the same window and texts.
			if (pageClearCaching.window == null) {
				pageClearCaching.CreateWindow(tm.rootPageClearCaching, null);
				pageClearCaching.SetState(
					tm.ed.GetLanguageData("ui_title_0009"),
					tm.ed.GetLanguageData("system_295")
					);
				pageClearCaching.UpdateUI ();
			}
		}

		public override void End ()
		{
			base.End();
		}

		public override void Update ()
		{
			base.Update();
			if (isOnChanged == false)return;
			if (isOn == false)return;

			// The asset bundle cache and all USM movie files are deleted synchronously on the
			// frame the page switches on.
			UserCaching.AssetBundleCaching.CleanCache();
			CriMovieManager.DeleteAllUsm();

			// Title_Title is requested first, and the completion window is opened over it. Its OK
			// calls OnClickClearCacheCompleteOk, which reloads the boot scene.
			mpb.sm.TransitTo(TransitMode.Title_Title);
			cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.ClearCacheComplete, (close) => {
				close();
				tm.OnClickClearCacheCompleteOk();
			});
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_ClearCaching;
		}

		protected override void OnChange (bool isOn)
		{
			base.OnChange(isOn);
		}
	}
	
	/// <summary>
	/// シークレットコード確認ページの処理
	/// </summary>
	public class PageInheritConfirm : PageBase
	{
        public PageInheritConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start ()
		{
			base.Start();
		}

		public override void End ()
		{
			base.End();
		}

		public override void Update ()
		{
			base.Update();
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_InheritConfirm;
		}

		protected override void OnChange (bool isOn)
		{
			base.OnChange(isOn);
		}
	}

	/// <summary>
	/// シークレットコード確認ページのデータ
	/// </summary>
	[Serializable]
	public class DataPageInheritSelect : CommonDialogSetting
	{
		public UILabel label = null;
	}

	/// <summary>
	/// シークレットコード確認ページ
	/// </summary>
	public class PageInheritSelect : PageBase
	{
        public PageInheritSelect(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		/// <summary>
		/// ページシークレットコード確認
		/// </summary>
		TitleManager.DataPageInheritSelect pageInheritSelect { get { return tm.dataPageInheritSelect; } }

		public override void Start ()
		{
			base.Start();
			if (pageInheritSelect.window == null) {
				// The OK and Cancel buttons are wired to OnClickInheritSelectOk and
				// OnClickInheritSelectCancel, and the data's label is passed in with them. This
				// happens only the first time, when no window exists yet.
				pageInheritSelect.CreateWindow(tm.rootPageInheritSelect, tm.OnClickInheritSelectOk, tm.OnClickInheritSelectCancel, pageInheritSelect.label);
				pageInheritSelect.SetState(
					string.Empty, tm.ed.GetLanguageData("ui_title_0020")
					);
				pageInheritSelect.UpdateUI ();
			}

			// The title input mask stays on while this page is shown. End turns it off before the
			// base teardown.
			mpb.titleManager.titleMask.SetActive(true);
		}

		public override void End ()
		{
			mpb.titleManager.titleMask.SetActive(false);
			base.End();
		}

		public override void Update ()
		{
			base.Update();
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_InheritSelect;
		}

		protected override void OnChange (bool isOn)
		{
			base.OnChange(isOn);
		}
	}
	
	/// <summary>
	/// データ入力シークレットコード入力
	/// </summary>
	[Serializable]
	public class DataInputSecretCode
	{
		public CommonButtonSetting CbsSecretCodeInputOk;

		public UIInput publicIdInput;
		public UIInput transferCodeInput;
    }

	/// <summary>
	/// シークレットコード入力ページ
	/// </summary>
	public class PageInputSecretCode : PageBase
	{
		bool firstOpen = false;

        public PageInputSecretCode(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            // Set only in the constructor, so the two input fields are emptied on the first Start
            // alone. Later visits keep whatever was typed before.
            firstOpen = true;
        }

        /// <summary>
        /// DataSecretCodeInput
        /// </summary>
        public TitleManager.DataInputSecretCode inputSecretCode { get { return tm.dataInputSecretCode; } }

		public override void Start ()
		{
			base.Start();

			if (firstOpen) {
				inputSecretCode.publicIdInput.value = string.Empty;
				inputSecretCode.transferCodeInput.value = string.Empty;

				firstOpen = false;
			}

			//OKボタンのグレイアウト対応
			inputSecretCode.CbsSecretCodeInputOk.ChangeGrayOutMode(true);

			mpb.titleManager.titleMask.SetActive(true);
		}

		public override void End ()
		{
			mpb.titleManager.titleMask.SetActive(false);
			base.End();
		}

		public override void Update ()
		{
			base.Update();

            // Rechecks the inputs when the page switches on. OnChangeOkButton enables OK only when
            // each label's length exactly equals its field's characterLimit: e.g. with limits 10
            // and 8, entries of 10 and 7 characters keep OK grayed.
            if (isOnChanged && isOn) { OnChangeOkButton (); }
        }

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Title_InputSecretCode == transitMode;
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}

		/// <summary>
		/// ボタンの状態をチェック
		/// </summary>
		public void OnChangeOkButton()
		{
			//公開IDと引継ぎコードの入力文字数が規定に達しているか確認
			if (inputSecretCode.publicIdInput.label.text.Length == inputSecretCode.publicIdInput.characterLimit && inputSecretCode.transferCodeInput.label.text.Length == inputSecretCode.transferCodeInput.characterLimit)
			{
				//入力文字数が規定に達しているのでOKボタンを有効にする
				inputSecretCode.CbsSecretCodeInputOk.ChangeGrayOutMode(false);
			}
			else
			{
				//入力文字数が規定に達していないのでOKボタンを無効
				inputSecretCode.CbsSecretCodeInputOk.ChangeGrayOutMode(true);
			}
		}
	}

	/// <summary>
	/// ページ ゲーム利用規約の確認
	/// </summary>
	public class PageStartAgreementConfirm : PageBase
	{
        public PageStartAgreementConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start ()
		{
			base.Start();
		}

		public override void End ()
		{
			base.End();
		}

		public override void Update ()
		{
			base.Update();
			if (isOnChanged == false)return;
			if (isOn == false)return;
			// Shows the agreement document. Its completion callback opens pageIn and returns to
			// Title_AgreementCheck, where PageAgreementCheck was never reported off.
			cm.AgreementOpen(mpb.ed.GetAgreementData(), () => {
				cm.pageManager.pageIn.Open();
				mpb.sm.TransitTo(TransitMode.Title_AgreementCheck);
			});
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_StartAgreementConfirm;
		}
	}

	/// <summary>
	/// ページ ゲーム利用規約の確認(0402無料石での支払い)
	/// </summary>
	public class PageStartAgreementJewelConfirm : PageBase
	{
        public PageStartAgreementJewelConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start ()
		{
			base.Start();
		}

		public override void End ()
		{
			base.End();
		}

		public override void Update ()
		{
			base.Update();
			if (isOnChanged == false)return;
			if (isOn == false)return;
			// Same flow as the terms page, but it shows the currency document data.
			cm.AgreementOpen(mpb.ed.GetCurrencyData(), () => {
				cm.pageManager.pageIn.Open();
				mpb.sm.TransitTo(TransitMode.Title_AgreementCheck);
			});
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_StartAgreementJewelConfirm;
		}
	}

	/// <summary>
	/// ページ プライバシーポリシー(0402プライバシーポリシーへ)の確認
	/// </summary>
	public class PageStartPrivacyPolicyConfirm : PageBase
	{
        public PageStartPrivacyPolicyConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start ()
		{
			base.Start();
		}

		public override void End ()
		{
			base.End();
		}

		public override void Update ()
		{
			base.Update();
			if (isOnChanged == false)return;
			if (isOn == false)return;
			// Same flow again, with the privacy policy data.
			cm.AgreementOpen(mpb.ed.GetPrivacyPolicyData(), () => {
				cm.pageManager.pageIn.Open();
				mpb.sm.TransitTo(TransitMode.Title_AgreementCheck);
			});
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_StartPrivacyPolicyConfirm;
		}
	}
	
	/// <summary>
	/// データページトップ
	/// </summary>
	[Serializable]
	public class DataPageTop
	{
		/// <summary>
		/// UIカメラ
		/// </summary>
		public UICamera uiCamera;
		/// <summary>
		/// タイトルテキスチャ
		/// </summary>
		public UITexture titeleTexture;
	}

	/// <summary>
	/// バナー情報のデータ
	/// </summary>
	[Serializable]
	public class DataPageTitleBanner
	{
		/// <summary>
		/// バナーリストのアダバイザ
		/// </summary>
		public TitleBannerRollListAdviser bannerRollListAdviser;

        /// <summary>
        /// バナーリストの挿入先
        /// </summary>
        public Transform bannerListContents;

        /// <summary>
        /// バナーリストのappendPrefab
        /// </summary>
        public GameObject bannerListItemPrefab;

        /// <summary>
        /// タイトル右下に表示するVersion表記
        /// </summary>
        public UILabel VersionId;
	}

	/// <summary>
	/// タイトルページ
	/// </summary>
	public class PageTitle : PageBase
	{
        public PageTitle(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		/// <summary>
		/// DataPageTop
		/// </summary>
		public TitleManager.DataPageTop pageTop { get { return tm.dataPageTop; } }

		/// <summary>
		/// データページタイトルバナー
		/// </summary>
		public TitleManager.DataPageTitleBanner pageTitleBanner { get { return tm.dataPageTitleBanner; } }

		public override void Start ()
		{
			base.Start();
			ShowUserId();
			// The version label is filled from VersionInfo.Load() each time the title page starts.
			pageTitleBanner.VersionId.text = VersionInfo.Load().Version;

			// The title texture is loaded on Start and released in End, so these two calls stay
			// paired.
			LoadTitleTexture();
		}

		public override void End ()
		{
			base.End();
			HideUserId();

			UnloadTitleTexture();
		}

		public override void Update ()
		{
			base.Update();
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			// The title page reports on for the cache and inheritance modes too, so it stays
			// behind their dialogs.
			return 
				transitMode == TransitMode.Title_Title ||
				transitMode == TransitMode.Title_ClearCacheConfirm ||
				transitMode == TransitMode.Title_ClearCaching	||
				transitMode == TransitMode.Title_InheritTop	||
				transitMode == TransitMode.Title_InheritSelect ||
				transitMode == TransitMode.Title_InheritConfirm ||
				transitMode == TransitMode.Title_InputSecretCode;
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}

		/// <summary>
		/// ユーザーIDを有効／無効 表示
		/// </summary>
		private void ShowUserId()
		{
			ulong publicId = mpb.ed.getPublicId;

			// A public id of 0 means there is no id to show, so both the caption and the value are
			// hidden. Otherwise the id is shown in decimal, e.g. 12345 → "12345".
			if( publicId < 1 ) {
				tm.playerLabel.enabled = false;
				tm.playerId.enabled = false;
			} else {
				tm.playerLabel.enabled = true;
				tm.playerId.enabled = true;
				tm.playerId.text = string.Format("{0}", publicId);
            }
		}
		
		/// <summary>
		/// ユーザーIDを非表示
		/// </summary>
		private void HideUserId()
		{
		}

        /// <summary>
        /// タイトルテクスチャパスを取得するメソッド
        /// </summary>
        private string GetTitleTexturePath()
        {
            string titleRomName;

            // The ROM check picks the texture suffix, giving e.g. "Textrue/title_game_logo_japan"
            // for the Japan ROM and the "others" texture for every other ROM.
            if ( SystemConfig.getRomId == SystemConfig.ROM_ID_JAPAN ) {
                // 日本の場合
                titleRomName = "japan";
            } else {
                // 日本以外の場合
                titleRomName = "others";
            }

            return string.Format("Textrue/title_game_logo_{0}", titleRomName);
        }

        /// <summary>
        /// タイトルテクスチャを読込むメソッド
        /// </summary>
        private void LoadTitleTexture()
        {
            // The path is resolved by Resources.Load, so the asset must live under a Resources
            // folder at that relative path.
            Texture2D unityTitleTexture = Resources.Load(GetTitleTexturePath()) as Texture2D;

            // If the asset is not found, the widget keeps its current texture and size.
            if (unityTitleTexture != null) {
                tm.dataPageTop.titeleTexture.mainTexture = unityTitleTexture;
                // The widget is resized to the texture's pixel size so the logo is drawn unscaled.
                tm.dataPageTop.titeleTexture.width = unityTitleTexture.width;
                tm.dataPageTop.titeleTexture.height = unityTitleTexture.height;
            }
        }

        /// <summary>
        /// タイトルテクスチャを使用から開放
        /// </summary>
        private void UnloadTitleTexture()
        {
            // The material is emptied and destroyed, then the reference is cleared. mainTexture is
            // set to null after that whether or not a material existed.
            if ( tm.dataPageTop.titeleTexture.material != null ) {
                tm.dataPageTop.titeleTexture.material.mainTexture = null;

                UnityEngine.Object.Destroy( tm.dataPageTop.titeleTexture.material );

                tm.dataPageTop.titeleTexture.material = null;
            }

            tm.dataPageTop.titeleTexture.mainTexture = null;
        }
	}

	/// <summary>
	/// 引き継ぎページ
	/// </summary>
	[Serializable]
	public class PageTitleInheritTop : PageBase
	{
        public PageTitleInheritTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start ()
		{
			base.Start();

			mpb.titleManager.titleMask.SetActive(true);
		}

		public override void End ()
		{
			mpb.titleManager.titleMask.SetActive(false);
			base.End();
		}

		public override void Update ()
		{
			base.Update();
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_InheritTop;
		}
		
		/// <summary>
		/// Requests Title_InheritTop, which only this page accepts among those defined here, apart
		/// from PageTitle.
		/// </summary>
		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.Title_InheritTop);
		}

		protected override void OnChange(bool isOn)
		{
			// Does its own switching instead of calling base.OnChange: it records isOn, resets
			// prevTween and pushes the state to every tween, when there are any.
			this.isOn = isOn;
			prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
		}
	}

	Type s_type = Type.TitleTop;

	/// <summary>
	/// ページメッセージ キャッシュ削除
	/// </summary>
	public DataPageClearCaching dataPageClearCaching;

	/// <summary>
	/// データページ 引き継ぎ選択
	/// </summary>
	public DataPageInheritSelect dataPageInheritSelect;

	/// <summary>
	/// ページメッセージ 引き継ぎ入力
	/// </summary>
	public DataInputSecretCode dataInputSecretCode;

	/// <summary>
	/// データページトップ
	/// </summary>
	public DataPageTop dataPageTop;

	/// <summary>
	/// データページ タイトルバナー
	/// </summary>
	public DataPageTitleBanner dataPageTitleBanner;

	/// <summary>
	/// ルート ページ タイトル
	/// </summary>
	public Transform rootPageTitle;

	/// <summary>
	/// ルートページ キャッシュ削除選択
	/// </summary>
	public Transform rootPageClearCacheConfirm;

	/// <summary>
	/// ルートページ キャッシュ削除
	/// </summary>
	public Transform rootPageClearCaching;

	/// <summary>
	/// ルート ページ 引き継ぎ選択
	/// </summary>
	public Transform rootPageInheritSelect;

	/// <summary>
	/// ルート ページ 引き継ぎ確認
	/// </summary>
	public Transform rootPageInheritConfirm;

	/// <summary>
	/// Root transform for the inheritance top page.
	/// </summary>
	public Transform rootPageTitleInheritTop;

	/// <summary>
	/// ルート ページチェック
	/// </summary>
	public Transform rootPageAgreementCheck;
	
	/// <summary>
	/// ルート ページ 引き継ぎ入力
	/// </summary>
	public Transform rootPageInputSecretCode;

	/// <summary>
	/// ルート ページ 利用規約
	/// </summary>
	public Transform rootPageStartAgreementConfirm;

	/// <summary>
	/// ルート ページ プライバシーポリシー
	/// </summary>
	public Transform rootPageStartPrivacyPolicyConfirm;

	/// <summary>
	/// ルート ページ 利用規約(0402無料石での支払い)
	/// </summary>
	public Transform rootPageStartAgreementJewelConfirm;

	/// <summary>
	/// ページシークレットコード入力
	/// </summary>
	TitleManager.PageInputSecretCode pageInputSecretCode;

	/// <summary>
	/// プレイヤーネームラベル
	/// </summary>
	public UILabel playerLabel;

	/// <summary>
	/// プレイヤーネーム
	/// </summary>
	public UILabel playerId;

	/// <summary>
	/// 引継ぎ用公開ID
	/// </summary>
	public string publicId = null;

	/// <summary>
	/// 引継ぎ用パスワード
	/// </summary>
	public string transferCode = null;
	/// <summary>Titleの入力禁止</summary>
	public GameObject	titleMask;

	public TitleManager.Type type
	{
		set
		{
			s_type = value;
		}
		get
		{
			return s_type;
		}
	}

	/// <summary>
	/// Each loop iteration yields one frame until the common scene setup reports ready. Pages are
	/// registered only after that.
	/// </summary>
	IEnumerator Start ()
	{
		while (SceneManager.isInitializeCommon == false) {
			yield return null;
		}

		titleMask.SetActive(false);

		pages.AddPage(new PageTitle(this, rootPageTitle));
		pages.AddPage(new PageClearCacheConfirm(this, rootPageClearCacheConfirm));
		pages.AddPage(new PageClearCaching(this, rootPageClearCaching));
		pages.AddPage(new PageInheritSelect(this, rootPageInheritSelect));
		pages.AddPage(new PageInheritConfirm(this, rootPageInheritConfirm));
		pages.AddPage(new PageTitleInheritTop(this, rootPageTitleInheritTop));
		pages.AddPage(new PageAgreementCheck(this, rootPageAgreementCheck));
		pages.AddPage(new PageStartAgreementConfirm(this, rootPageStartAgreementConfirm));
		pages.AddPage(new PageStartPrivacyPolicyConfirm(this, rootPageStartPrivacyPolicyConfirm));
		pages.AddPage(new PageStartAgreementJewelConfirm(this, rootPageStartAgreementJewelConfirm));
		// This page is also kept in a field because OnChangeInput calls its OnChangeOkButton
		// directly.
		pages.AddPage (pageInputSecretCode = new PageInputSecretCode(this, rootPageInputSecretCode));

		// ページ別遷移処理
		cm.SceneFadeOut(() => {
			// If the terms were never accepted, the first mode is the agreement check, otherwise
			// the title. In both cases the default is passed with ed.transitParam to
			// CheckStartTransitMode, and isReady is set only after this transit, inside the fade
			// callback.
			if ( ! ed.userInfo.IsAgreementConfirm ) {
				TransitPage(CheckStartTransitMode(TransitMode.Title_AgreementCheck, ed.transitParam));
            } else {
				TransitPage(CheckStartTransitMode(TransitMode.Title_Title, ed.transitParam));
			}

            //初期化フィニッシュフラグをオンに
			isReady = true;
		});
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public override void Awake ()
	{
		base.Awake();

		// ゲーム画面遷移情報渡し
		SetParam(SceneList.SceneTitle);

        #region タイトルバナー情報を生成する処理
		// バナーリストを初期化
		dataPageTitleBanner.bannerRollListAdviser.ResetListItems();

		// Banners are built only when the startup data and its banner table are both present.
		// Otherwise the list stays empty after ResetListItems.
		if (nm.startUpData != null && nm.startUpData.m_banner != null) {
			// Counts the banners actually placed. Each one is positioned at posCount × itemSize on
			// x: e.g. with itemSize 600, the third banner kept sits at 1200.
			int posCount = 0;
			foreach (BannerData bannerData in nm.startUpData.m_banner.Values)
			{
                //テンプレ0.7.2:投票バナーはタイトルには非表示
				if (bannerData.banner_division != 1) {
					// Only banners with division 1 are shown on the title.
					continue;
				}
				
				// Banners outside their open window are skipped and do not advance posCount.
				if(ed.IsOpenDateTime(bannerData.op_date, bannerData.ed_date) == false)
				{
					continue;
				}
				
				var banner = ResourceManager.CreateObject<BannerTitleBase>(dataPageTitleBanner.bannerListItemPrefab, dataPageTitleBanner.bannerListContents, new Vector3(posCount * dataPageTitleBanner.bannerRollListAdviser.itemSize, 0), Vector3.one);
				
				// The banner gets its index, then is added to the adviser's list.
				banner.Initialize(dataPageTitleBanner.bannerRollListAdviser, bannerData, posCount);
				dataPageTitleBanner.bannerRollListAdviser.banners.Add(banner);
				posCount++;
			}
			
			// SetRate needs the final count, so it runs in a second pass once every banner has
			// been placed.
			foreach (var banner in dataPageTitleBanner.bannerRollListAdviser.banners) {
				banner.SetRate(posCount);
			}
		}
        #endregion
	}

	public void OnDestroy()
	{
		// Empties the adviser's banner list when this manager is destroyed.
		dataPageTitleBanner.bannerRollListAdviser.banners.Clear();
	}

	protected override void Update ()
	{
		base.Update();
	}
	
	/// <summary>
	/// 利用規約確認でOKが押された場合の処理
	/// </summary>
	public void OnClickAgreementCheckOk()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// The accepted flag is saved before the title is requested, so the next launch starts at
		// Title_Title.
		ed.userInfo.IsAgreementConfirm = true;
		ed.userInfo.Save();
		sm.TransitTo(TransitMode.Title_Title);
	}
	
	/// <summary>
	/// 利用規約確認で利用規約が押された場合の処理
	/// </summary>
	public void OnClickAgreementCheckAgreement()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// The Japan ROM shows the terms inside the game. Other ROMs open ed.agreementURL
		// externally instead.
		if (SystemConfig.isJapanRom) {
			sm.TransitTo(TransitMode.Title_StartAgreementConfirm);
		} else {
			Application.OpenURL(ed.agreementURL);
		}
	}

	/// <summary>
	/// 「はじめる」ボタン
	/// </summary>
	public void OnClickNextPage()
	{
		// ローディング中ボイス
		SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, SingleObject<ExternalData>.instance.getBgmVolume * 0.15f);
		// BGM is lowered to 15% while the title call voice plays, e.g. 0.8 → 0.12, and restored in
		// the voice's completion callback. The scene load below is requested right away without
		// waiting for the voice.
		SingleObject<AudioManager>.instance.VoicePlay("voice_ui_titlecall_01", SingleObject<ExternalData>.instance.getSEVolume,
			() =>
		{
			SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, SingleObject<ExternalData>.instance.getBgmVolume);
		});

		sm.LoadScene(SceneList.SceneConnect, TransitMode.Connect_Connecting);
    }

	/// <summary>
	/// データ削除押下時
	/// </summary>
	public void OnClickDeleteCache()
	{
		// Opens the cache clearing confirmation.
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.Title_ClearCacheConfirm);
	}
	
	/// <summary>
	/// 引継ぎ押下時
	/// </summary>
	public void OnClickInheritButton()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Starts the inheritance flow at its top page.
		sm.TransitTo(TransitMode.Title_InheritTop);
	}

	/// <summary>
	/// データ削除確認OKを選択
	/// </summary>
	public void OnClickClearCacheSelectOk()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Leads to PageClearCaching, which does the deletion when it switches on.
		sm.TransitTo(TransitMode.Title_ClearCaching);
	}
	
	/// <summary>
	/// データ削除確認キャンセルを選択
	/// </summary>
	public void OnClickClearCacheSelectCancel()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.Title_Title);
	}

	/// <summary>
	/// データ削除OKを選択
	/// </summary>
	public void OnClickClearCacheCompleteOk()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// The scene objects are cleared before the boot scene is loaded.
		sm.ClearSceneObject();
		sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
	}
	
	/// <summary>
	/// 引継ぎ入力OKを押した時
	/// </summary>
	public void OnClickInputSecretCodeOk()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// クレデンシャルコードを保持しておく
		publicId = dataInputSecretCode.publicIdInput.label.text;
		// Both values are read from the input labels and kept on this manager until
		// OnClickInheritSelectOk uses them.
		transferCode = dataInputSecretCode.transferCodeInput.label.text;
		
		// The select page is shown next, and its OK sends the stored values.
		sm.TransitTo(TransitMode.Title_InheritSelect);
	}

	/// <summary>
	/// 引継ぎ入力Cancelを押した時
	/// </summary>
	public void OnClickInputSecretCodeCancel()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.Title_Title);
	}

	/// <summary>
	/// 引継ぎ選択OKが押された時
	/// </summary>
	public void OnClickInheritSelectOk()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// An id that is empty, non-numeric (e.g. "12a") or larger than UInt64 fails TryParse. That
		// shows the input error window, which returns to the title, and no request is sent.
		UInt64 publicId = 0L;
		// 公開ID数値変換エラーチェック
		if (UInt64.TryParse(this.publicId, out publicId) == false) {
			OpenInheritFailureInputError(TransitMode.Title_Title);
			return;
		}

		// Sends the parsed id with the stored transfer code. The callback branches on the returned
		// status code.
		nm.Input(publicId, transferCode, (res) => {
			// A missing transfer code and a denied transfer both return to the input page. Service
			// unavailable shows the maintenance dialog and reloads the title scene. Any other
			// status code matches no case, and this callback does nothing further.
			switch ((StatusCode)res.status_code) {
					case StatusCode.OK:
						OpenInheritSuccess();
						break;
					case StatusCode.NoDataTransferCode:
						OpenInheritFailureInputError(TransitMode.Title_InputSecretCode);
						break;
					case StatusCode.DeniedSelfTransferCode:
						OpenInheritFailureSameDevice(TransitMode.Title_InputSecretCode);
						break;
					case StatusCode.ServiceUnavailableTransfer:
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance, (close) => {
							close();
							sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title);
						});
						break;
			}
		});
	}

	/// <summary>
	/// 引継ぎ成功ダイアログを表示
	/// </summary>
	public void OpenInheritSuccess()
	{
		// The title is requested behind the success window. Its OK plays the select sound and
		// loads the boot scene.
		sm.TransitTo(TransitMode.Title_Title);
		cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.InheritSuccess, (close) => {
			close();
			am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
			sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
		});
	}

	/// <summary>
	/// 引継ぎ失敗ダイアログを表示 - 入力エラーのケース
	/// </summary>
	public void OpenInheritFailureInputError(TransitMode transitMode = TransitMode.Title_Title)
	{
		// The window's OK closes it, requests the given mode (default Title_Title), then plays the
		// select sound.
		cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.InheritFailureInputError, (close) => {
			close();
			sm.TransitTo(transitMode);
			am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		});
	}

	/// <summary>
	/// 引継ぎ失敗ダイアログを表示 - 異なる端末での引継ぎのケース
	/// </summary>
	public void OpenInheritFailureSameDevice(TransitMode transitMode = TransitMode.Title_Title)
	{
		// Same pattern as the input error, with the window shown for a same-device transfer.
		cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.InheritFailureSameDevice, (close) => {
			close();
			sm.TransitTo(transitMode);
			am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		});
	}
	
	/// <summary>
	/// 引継ぎ選択Cancelが押された時
	/// </summary>
	public void OnClickInheritSelectCancel()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		// Cancelling the select page goes back to the title, not to the input page.
		sm.TransitTo(TransitMode.Title_Title);
	}

	/// <summary>
	/// OK申請ボタン
	/// </summary>
	public void OnClickPageInheritConfirmOk()
	{
		// Moves to the secret code input without playing a sound.
		sm.TransitTo(TransitMode.Title_InputSecretCode);
	}
	
	/// <summary>
	/// TOPのキャンセルが押された時
	/// </summary>
	public void OnClickPageInheritConfirmCancel()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		// Returns to the select page.
		sm.TransitTo(TransitMode.Title_InheritSelect);
	}

	/// <summary>
	/// OK押下タイトル引継ぎ理由入力のTOP
	/// </summary>
	public void OnClickTitleInferitTopOk()
	{
		// The sound is played through the AudioManager singleton directly, then the secret code
		// input is requested.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.Title_InputSecretCode);
	}

    /// <summary>
    /// 引継ぎパスワード入力欄の入力文字数に変更があった事を通知するメソッド
    /// </summary>
    public void OnChangeInput()
    {
		//入力文字数の規定を満たしているか確認
		pageInputSecretCode.OnChangeOkButton ();
    }

	/// <summary>
	/// 利用規約確認で0402で使われる利用規約がおされた場合の処理
	/// </summary>
	public void OnClickAgreementAppCurrencyButton()
	{
		// Opens the currency terms view, which PageStartAgreementJewelConfirm handles.
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.Title_StartAgreementJewelConfirm);
	}

	/// <summary>
	/// プライバシーポリシーへ(0402プライバシーポリシーへ)
	/// </summary>
	public void OnClickPrivacyPolicyButton()
	{
		// Opens the privacy policy view, which PageStartPrivacyPolicyConfirm handles.
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.Title_StartPrivacyPolicyConfirm);
	}
}
