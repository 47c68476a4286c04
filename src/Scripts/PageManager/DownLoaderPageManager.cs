/*
 * Runs the asset download scene as a set of pages, each with its own transit mode. After a fade,
 * the start page caches asset bundles while it rotates tip images, then hands off to a data-load
 * page. That page loads the game data bundles and the home banners, and then routes to the login
 * bonus, friend bonus or rejoin check page, or to the home scene. The two loading pages share one
 * base class with a phase machine, progress smoothing and the asset bundle path rules. Nested
 * pages read and write the serialized data groups and list fields declared on the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Net;

public class DownLoaderPageManager : ManagerPageBase
{
	//---------------------------------------------
	//field
	//---------------------------------------------
	//Root Page
	public Transform rootPageDownLoader;
	/// <summary>
	/// Each root transform is passed to the matching page constructor in Start;
	/// rootPageDownLoaderConfirm is also the parent under which the confirm dialog window is built.
	/// </summary>
	public Transform rootPageDataLoader;
	public Transform rootPageDownLoaderConfirm;
	public Transform rootPageDownLoaderLoginBonus;
	public Transform rootPageDownLoaderBonusFriend;
	public Transform rootPageDownLoaderCheckRejoin;
	//Page Component
	PageDownLoader pageDownLoader;
	/// <summary>
	/// These page instances are created in Start and are null before then; the arrow click handlers
	/// call into pageDownLoader, so they rely on Start having run.
	/// </summary>
	PageDataLoader pageDataLoader;
	PageDownLoaderConfirm pageDownLoaderConfirm;
	PageDownLoaderLoginBonus pageDownLoaderLoginBonus;
	PageDownLoaderBonusFriend pageDownLoaderBonusFriend;
	PageDownLoaderCheckRejoin pageDownLoaderCheckRejoin;
	//Data Component
	[System.Serializable]
	public class DataPageDataLoader
	{
		/// <summary>
		/// Updated only by PageDataLoader.SetProgress: a percentage label and a bar value in the
		/// 0.001 to 1 range.
		/// </summary>
		public UILabel progressText;
		public UISlider processBar;
	}
	public DataPageDataLoader dataPageDataLoader;
	//Data Component
	[System.Serializable]
	public class DataPageDownLoader
	{
		public UILabel progressText;
		public UISlider processBar;
		/// <summary>
		/// ImageMove reads and sets this adviser's target and max to flip between the tip images,
		/// wrapping at both ends.
		/// </summary>
		public LoadingRollListAdviser rollListAdviser;
		public Transform contents;
		/// <summary>
		/// Filled at runtime by LoadImages, one transform per tip image, and cleared when
		/// PageDownLoader is constructed; it is hidden from the inspector because nothing assigned
		/// there would survive.
		/// </summary>
		[HideInInspector]
		public List<Transform> images = new List<Transform>();
	}
	public DataPageDownLoader dataPageDownLoader;
	//Data Component
	[System.Serializable]
	public class DataPageDownLoaderBonusFriend
	{
		public UILabel friendNumLabel;
		public UILabel friendPointValue;
	}
	public DataPageDownLoaderBonusFriend dataPageDownLoaderBonusFriend;
	//Data Component
	[System.Serializable]
	public class DataPageDownLoaderConfirm : CommonDialogSetting
	{
		public UILabel mainText;

		/// <summary>
		/// Builds the window under root with mainText as its body, sets the button offset on the
		/// returned window, then wires the yes and no callbacks to its buttons; the result is
		/// windowObject as set by the base class.
		/// </summary>
		public CommonDialogBase CreateWindow(Transform root, System.Action onYesClick, System.Action onNoClick, int buttonBottomOffset)
		{
			CreateWindow(root, mainText).buttonOffsetY = buttonBottomOffset;
			CreateButton(onYesClick, onNoClick);
			return windowObject;
		}
	}
	public DataPageDownLoaderConfirm dataPageDownLoaderConfirm;
	//Data Component
	[System.Serializable]
	public class DataPageDownLoaderLoginBonus
	{
		public UILabel continuityDayValue;
		public UILabel totalDayValue;
		public UIGrid loginContinuityGrid;
		public UIGrid loginTotalGrid;
		/// <summary>
		/// These item lists grow in the PageDownLoaderLoginBonus constructor and are walked in that
		/// page's Update, to start stamp animations, and in its End, to destroy animation objects.
		/// </summary>
		public List<LoginBonusItem> loginContinuityGridItems;
		public List<LoginBonusItem> loginTotalGridItems;
		public GameObject loginBonusItemPrefab; 
		public LoginBonusRollListAdviser loginBonusContinuityRollListAdviser;
		public BoxCollider loginBonusContinuityRollListAdviserCollider;
		public Transform loginBonusContinuityListContents;
		public LoginBonusRollListAdviser loginBonusTotalRollListAdviser;
		public BoxCollider loginBonusTotalRollListAdviserCollider;
		public Transform loginBonusTotalListContents;
		public GameObject loginBonusListItemPrefab; 
	}
	public DataPageDownLoaderLoginBonus dataPageDownLoaderLoginBonus;
	/// <summary>
	/// Row containers for the two login bonus scrollers; index 0 holds the row after the current
	/// one, and the delayed auto-scroll centers on it.
	/// </summary>
	public List<LoginBonusListItem> loginBonusContinuityListItems = new List<LoginBonusListItem>();
	public List<LoginBonusListItem> loginBonusTotalListItems = new List<LoginBonusListItem>();
	//---------------------------------------------
	//method
	//---------------------------------------------
	IEnumerator Start()
	{
		// Pages are not created until the common scene setup reports it is done, so the page
		// constructors can read the common data they use.
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		// All six pages must be registered before the first TransitPage, because the transit mode
		// is matched against each registered page's isOnTransitMode.
		pages.AddPage(pageDownLoader = new PageDownLoader(this, rootPageDownLoader));
		pages.AddPage(pageDataLoader = new PageDataLoader(this, rootPageDataLoader));
		pages.AddPage(pageDownLoaderConfirm = new PageDownLoaderConfirm(this, rootPageDownLoaderConfirm));
		pages.AddPage(pageDownLoaderLoginBonus = new PageDownLoaderLoginBonus(this, rootPageDownLoaderLoginBonus));
		pages.AddPage(pageDownLoaderBonusFriend = new PageDownLoaderBonusFriend(this, rootPageDownLoaderBonusFriend));
		pages.AddPage(pageDownLoaderCheckRejoin = new PageDownLoaderCheckRejoin(this, rootPageDownLoaderCheckRejoin));

		// 開幕暗転解除
		cm.SceneFadeOut(delegate
		{
			// The first transition waits until the fade-out callback runs, and isReady is set only
			// after it, so it stays false while the pages are registered and while the fade plays.
			TransitPage(CheckStartTransitMode(TransitMode.DownLoader_DownLoader, ed.transitParam));
			isReady = true;
		});
	}

	public override void Awake()
	{
		base.Awake();
		// The scene identity is set after the base Awake, before any Start coroutine runs.
		SetParam(SceneList.SceneDownLoader);
	}

	protected override void Update()
	{
		base.Update();
	}

	public void OnClickDownLoaderConfirmOk()
	{
		// The first-download flag is saved before the transit, so the confirm step is recorded
		// even if the download page is left early.
		ed.SaveFirstDownload();
		sm.TransitTo(TransitMode.DownLoader_DownLoader);
	}
	public void OnClickDownLoaderConfirmCancel()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title);
	}
	public void OnClickLoginBonusOK()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Routing: players with support count above zero see the friend bonus next; otherwise
		// solo-mode players outside the tutorial get the rejoin check; everyone else goes straight
		// to the home scene.
		if (ed.getSupportCount > 0)
		{
			sm.TransitTo(TransitMode.DownLoader_BonusFriend);
		}
		else if (ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.Solo && !ed.isNowTutorialPlay)
		{
			sm.TransitTo(TransitMode.DownLoader_CheckRejoin);
		}
		else
		{
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
		}
	}
	public void OnClickBonusFriendOK()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Unlike the login bonus route, this check tests only for solo mode before offering the
		// rejoin check.
		if (ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.Solo)
		{
			sm.TransitTo(TransitMode.DownLoader_CheckRejoin);
		}
		else
		{
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
		}
	}

	public void OnClickLeftArrow()
	{
		// Steps the tip images one position left; ImageMove wraps from the first image to the
		// last.
		pageDownLoader.ImageMove(-1);
	}

	public void OnClickRightArrow()
	{
		pageDownLoader.ImageMove(1);
	}

	class PageDataLoader : PageDownLoaderBase
	{
		/// <summary>
		/// One loader is kept for the page's lifetime; Update reads its totals and remains for
		/// progress, and UpdatePhase polls it for completion.
		/// </summary>
		readonly AssetBundleResource.ABRLoad load = new AssetBundleResource.ABRLoad();

		public PageDataLoader(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		DataPageDataLoader pageDataLoader
		{
			get
			{
				return dpm.dataPageDataLoader;
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.DownLoader_DataLoader == transitMode;
		}

		public override void Start()
		{
			base.Start();
			// bannerMax is cleared before the DataloadList phase so Update does not count banners
			// from an earlier run; StartDownloadBanner sets it again right away.
			bannerMax = 0;
			ChangePhase(Phase.DataloadList);
		}

		public override void Update()
		{
			base.Update();

			// Progress covers bundles and banners together. For example, 30 bundles and 5 banners
			// with 10 bundles and 2 banners left give max 35 and current 23; banners remaining
			// count as zero when no BannerDownloader instance exists.
			int max = load.assetBundleMax + bannerMax;
			int current = max - load.GetAssetBundleRemains() - (SingleObject<BannerDownloader>.isInstance ? SingleObject<BannerDownloader>.instance.remainCount : 0);

			if (phase != Phase.Idle) SetProgress(current, max);
		}

		protected override void ChangePhase(Phase phase)
		{
			// Re-entering the current phase is ignored, so entry actions such as starting the
			// banner download or opening the error dialog run once per change.
			if (this.phase == phase)
			{
				return;
			}
			this.phase = phase;

			switch (phase)
			{
			case Phase.Idle:
				break;
			case Phase.DataloadList:
				// Phase order: DataloadList builds the load list and starts the banner download
				// together, the list task then moves to Dataload, a finished load moves to Banner,
				// and Banner waits for the banner callbacks.
				CreateDataloadList();
				StartDownloadBanner();
				break;
			case Phase.Dataload:
				LoadAssetBundle();
				break;
			case Phase.Banner:
				break;
			case Phase.BannerRetry:
				RetryBannerDownload();
				break;
			case Phase.NetworkError:
				AssetBundleResource.ABRBase.OpenNetworkError();
				break;
			case Phase.Complete:
				Complete();
				break;
			}
		}

		protected override void UpdatePhase()
		{
			switch (phase)
			{
			case Phase.Idle:
				break;
			case Phase.DataloadList:
				break;
			case Phase.Dataload:
				// load.Update is polled every frame from the base Update; its true result is taken
				// as the end of the bundle load.
				if (load.Update()) ChangePhase(Phase.Banner);
				break;
			case Phase.Banner:
				UpdateBannerDownload();
				break;
			case Phase.BannerRetry:
				break;
			case Phase.NetworkError:
				// Once the error dialog is closed, the phase saved by the two-argument ChangePhase
				// is re-entered; for banners that is BannerRetry.
				if (!AssetBundleResource.ABRBase.IsOpenedNetworkError()) ReturnPhase();
				break;
			case Phase.Complete:
				break;
			}
		}

		void LoadAssetBundle()
		{
			// loadParams must already be filled by DataloadListTask, which only enters Dataload
			// after its loop ends.
			load.Load(loadParams);
		}

		void Complete()
		{
			// The cache list is saved and the loaded data applied before any routing, so the next
			// page or scene sees the new data.
			UserCaching.AssetBundleCaching.SaveCacheList(true);
			mpb.ed.rm.LoadConvertTextrues();
			mpb.ed.ApplyAllData();

			// Tutorial play skips every bonus page; otherwise the first that applies wins: any
			// login bonus item, then a positive support count, and the rejoin check comes last.
			if (mpb.ed.isNowTutorialPlay)
			{
				mpb.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			}
			else if (mpb.ed.isPlayerContinuityItem || mpb.ed.isPlayerTotalItem)
			{
				mpb.sm.TransitTo(TransitMode.DownLoader_LoginBonus);
			}
			else if (mpb.ed.getSupportCount > 0)
			{
				mpb.sm.TransitTo(TransitMode.DownLoader_BonusFriend);
			}
			else
			{
				mpb.sm.TransitTo(TransitMode.DownLoader_CheckRejoin);
			}
		}

		void StartDownloadBanner()
		{
			// The three flags are reset before the download starts; the success and failure
			// callbacks each set isBannerDone, which UpdateBannerDownload waits for.
			isBannerStart = true;
			isBannerDone = false;
			// The banner total is captured before loading starts so that Update can add it to the
			// asset bundle count.
			bannerMax = SingleObject<BannerDownloader>.instance.GetAllHomeBannerCount();
			SingleObject<BannerDownloader>.instance.LoadAllHomeBanners(
				() =>
				{
					isBannerDone = true;
					isBannerSucceed = true;
				},
				() =>
				{
					isBannerDone = true;
					isBannerSucceed = false;
				});
		}

		void RetryBannerDownload()
		{
			// The downloader is retried only after a finished failed attempt; isBannerDone is
			// cleared first so UpdateBannerDownload waits for the new result.
			if (isBannerDone && !isBannerSucceed)
			{
				isBannerDone = false;
				SingleObject<BannerDownloader>.instance.RetryDownload();
			}

			// The phase always returns to Banner, whether or not a retry was issued, and polling
			// resumes there.
			ChangePhase(Phase.Banner);
		}

		void UpdateBannerDownload()
		{
			// Nothing happens until the banner download has both started and reported back; a
			// failure shows the network error dialog and sets BannerRetry as the phase to return
			// to.
			if (isBannerStart && isBannerDone)
			{
				if (isBannerSucceed) ChangePhase(Phase.Complete);
				else ChangePhase(Phase.NetworkError, Phase.BannerRetry);
			}
		}

		public void SetProgress(int current, int max)
		{
			// The bar eases toward the true ratio by 10% of the gap each call. For example, from 0
			// with current 10 of max 40, the target is 0.25 and the shown value becomes 0.025;
			// with max at zero the target is current clamped to 0..1.
			toProgress = 0;
			if (max > 0) toProgress = Mathf.Clamp01((float)current / (float)max);
			else toProgress = Mathf.Clamp01(current);
			float progress = fromProgress = Mathf.Lerp(fromProgress, toProgress, 0.1f);
			// Once current reaches max, the easing is dropped and the bar snaps to the target.
			if (current >= max)
			{
				progress = fromProgress = toProgress;
			}
			bool isComplete = current == max;
			// The shown value never drops below 0.001 and stays at most 0.999 until current equals
			// max exactly, so the label only reads a whole 100% at true completion; "P1" keeps one
			// decimal while loading.
			progress = Mathf.Clamp(progress, 0.001f, isComplete ? 1.0f : 0.999f);
			pageDataLoader.progressText.text = progress.ToString(isComplete ? "P0" : "P1");
			pageDataLoader.processBar.value = progress;
		}
	}

	class PageDownLoader : PageDownLoaderBase
	{
		/// <summary>
		/// isCacheChecked gates OnChange so that the page's tweens are not shown until the cache
		/// check has decided a download is needed.
		/// </summary>
		bool isCacheChecked = false;
		bool isLoadedImages = false;
		int imageCount;
		float changeImageTime;

		/// <summary>
		/// One cache object serves both the completeness check and the download, and Update reads
		/// its counters for the progress display.
		/// </summary>
		readonly AssetBundleResource.ABRCache cache = new AssetBundleResource.ABRCache();

		public PageDownLoader(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
			// The image list lives on the manager, so it is emptied here to drop transforms left
			// from an earlier page instance.
			pageDownLoader.images.Clear();
		}

		DataPageDownLoader pageDownLoader
		{
			get
			{
				return dpm.dataPageDownLoader;
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.DownLoader_DownLoader == transitMode;
		}

		public override void Start()
		{
			base.Start();
			isCacheChecked = false;
			isLoadedImages = false;
			ChangePhase(Phase.LoadImages);
		}

		public override void Update()
		{
			base.Update();

			int max = cache.assetBundleMax;
			// The label shows bundles done over the total, e.g. 12 of 50 when 38 bundles remain.
			int current = cache.assetBundleMax - cache.GetAssetBundleRemains();

			if (phase != Phase.Idle) SetProgress(current, max);

			// Once the page is switched off and its hide tween has finished, the tip textures and
			// their child objects are released while the panel still exists.
			if (!isOn && !isTweenActive() && isAlivePanel)
			{
				UnloadImages();
			}
		}

		protected override void OnChange(bool isOn)
		{
			// Hiding always reaches the tweens. Showing reaches them only after the cache check,
			// so a fully cached run moves on to the data-load page without this page ever tweening
			// in.
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null)
			{
				if (!this.isOn || isCacheChecked)
				{
					foreach (var tween in tweens)
					{
						tween.isOn = this.isOn;
					}
				}
			}
		}

		protected override void ChangePhase(Phase phase)
		{
			if (this.phase == phase)
			{
				return;
			}
			this.phase = phase;

			switch (phase)
			{
			case Phase.Idle:
				break;
			case Phase.LoadImages:
				LoadImages();
				break;
			case Phase.CheckCache:
				CheckCache();
				break;
			case Phase.Download:
				CacheAssetBundle();
				break;
			case Phase.NetworkError:
				AssetBundleResource.ABRBase.OpenNetworkError();
				break;
			case Phase.Complete:
				Complete();
				break;
			}
		}

		protected override void UpdatePhase()
		{
			switch (phase)
			{
			case Phase.Idle:
				break;
			case Phase.LoadImages:
				// The cache check waits until every tip image callback has arrived, and the check
				// then runs behind the connecting indicator.
				if (isLoadedImages) {
					ChangePhase(Phase.CheckCache);
				}
				break;
			case Phase.CheckCache:
				break;
			case Phase.Download:
				// Images advance on the timer only while bundles are downloading.
				UpdateChangeImage();
				if (cache.Update()) ChangePhase(Phase.Complete);
				break;
			case Phase.NetworkError:
				if (!AssetBundleResource.ABRBase.IsOpenedNetworkError()) ReturnPhase();
				break;
			case Phase.Complete:
				break;
			}
		}

		void CacheAssetBundle()
		{
			// The bundle list is trimmed by language and by the cacheParams patterns. A false
			// result from the callback also moves to Complete; otherwise completion comes from
			// cache.Update in UpdatePhase.
			cache.Cache(TrimAssetBundle(mpb.nm.asset_bundle_list), (result) =>
			{
				if (!result)
				{
					ChangePhase(Phase.Complete);
				}
			});
		}

		void Complete()
		{
			// The cache list is saved before moving on, so that bundles downloaded in this run are
			// recorded.
			UserCaching.AssetBundleCaching.SaveCacheList(true);
			mpb.sm.TransitTo(TransitMode.DownLoader_DataLoader);
		}

		public void SetProgress(int current, int max)
		{
			toProgress = 0;
			if (max > 0) toProgress = Mathf.Clamp01((float)current / (float)max);
			else toProgress = Mathf.Clamp01(current);
			float progress = fromProgress = Mathf.Lerp(fromProgress, toProgress, 0.1f);
			if (current >= max)
			{
				progress = fromProgress = toProgress;
			}
			bool isComplete = current == max;
			progress = Mathf.Clamp(progress, 0.001f, isComplete ? 1.0f : 0.999f);
			pageDownLoader.processBar.value = progress;
			// The count is clamped to 0..max and max to at least zero, so the label never shows a
			// negative count or one above the total.
			pageDownLoader.progressText.text = string.Format("{0} / {1}", Mathf.Clamp(current, 0, max), Mathf.Max(max, 0));
		}

		void CheckCache()
		{
			// The connecting indicator covers the cache check and is closed in its callback,
			// whichever way the result goes.
			cm.ConnectOpen(null);

			// The check uses the same trimmed list as CacheAssetBundle, so what counts as fully
			// cached matches what would be downloaded.
			mpb.StartCoroutine(dpm.pageDownLoader.cache.IsAllCachedCoroutine(TrimAssetBundle(mpb.nm.asset_bundle_list), (result) =>
			{
				cm.ConnectClose();
				isCacheChecked = true;

				if (result)
				{
					mpb.sm.TransitTo(TransitMode.DownLoader_DataLoader);
				}
				else
				{
					// OnChange(true) now reaches the tweens because isCacheChecked is set, which
					// brings the page into view just as the download begins.
					OnChange(true);
					ChangePhase(Phase.Download);
				}
			}));
		}


		void LoadImages()
		{
			// A second entry is skipped while images are already loaded; UnloadImages clears the
			// flag, so a later Start reloads them.
			if (isLoadedImages)
			{
				return;
			}
			imageCount = 0;
			cm.ConnectOpen(null);

			// One texture request is issued per tip title, all in parallel; with an empty title
			// list no callback fires, isLoadedImages stays false and the page stays in LoadImages.
			for (var i = 0; i < GameConfig.downLoadTipsTitleList.Count; i++)
			{
				var index = i;
				mpb.StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonTextureMaterialCoroutine(AssetBundleResource.ABRManager.CommonTextureType.Downloader, i + 2, imageMaterial =>
				{
					var go = new GameObject(string.Format("image_{0}", (index + 1)));
					var tf = go.transform;
					tf.parent = pageDownLoader.contents;
					tf.localScale = Vector3.one;
					// Images sit side by side 750 units apart, the same as each texture's width,
					// so the roll list can center one image at a time.
					tf.localPosition = new Vector3(index * 750, 0);
					pageDownLoader.images.Add(tf);

					var go2 = new GameObject("Image");
					go2.transform.parent = tf;
					go2.transform.localPosition = Vector3.zero;
					go2.transform.localScale = Vector3.one;
					var texture = go2.AddComponent<UITexture>();
					texture.mainTexture = imageMaterial.mainTexture;
					texture.material = imageMaterial;
					texture.width = 750;
					texture.height = 422;
					texture.depth = 20;

					// Callbacks may arrive in any order, but each image's position comes from its
					// captured index; the last one to arrive closes the indicator and releases the
					// phase.
					if (++imageCount >= GameConfig.downLoadTipsTitleList.Count)
					{
						cm.ConnectClose();
						isLoadedImages = true;
					}
				}));
			}
		}

		void UnloadImages()
		{
			var manager = SingleObject<AssetBundleResource.ABRManager>.instance;

			// The shared texture materials are unloaded first, then every child under each image
			// holder is destroyed through the manager; the holder transforms stay in the list.
			manager.UnloadCommonTextureMaterial(AssetBundleResource.ABRManager.CommonTextureType.Downloader);

			foreach (var img in pageDownLoader.images)
			{
				while (img.childCount > 0)
				{
					var texture = img.GetChild(0);
					manager.DestroyTextureObject(texture);
				}
			}
			isLoadedImages = false;
		}

		/// <summary>
		/// Wraps at both ends. With max 4, moving right from target 3 gives 0, and moving left from
		/// 0 gives 3.
		/// </summary>
		public void ImageMove(int _dir)
		{
			var target = pageDownLoader.rollListAdviser.target;
			target += _dir;
			if (target >= pageDownLoader.rollListAdviser.max)
			{
				target = 0;
			}
			else if (target < 0)
			{
				target = pageDownLoader.rollListAdviser.max - 1;
			}

			pageDownLoader.rollListAdviser.SetCenterChild(target);
		}

		void UpdateChangeImage()
		{
			// Any touch restarts the timer, so the images advance on their own only after 4
			// seconds without a touch.
			if (Input.touchCount > 0)
			{
				changeImageTime = 0;
			}
			else
			{
				changeImageTime += Time.deltaTime;
				if (changeImageTime >= 4.0f)
				{
					changeImageTime = 0;
					ImageMove(1);
				}
			}
		}
	}

	abstract class PageDownLoaderBase : PageBase
	{
		/// <summary>
		/// The longest a DataloadListTask slice runs before yielding a frame, in seconds of real
		/// time.
		/// </summary>
		protected const float DATALOAD_LIST_TASK_PROC_TIME = 0.02f;

		/// <summary>
		/// Both loading pages share this enum: PageDownLoader uses LoadImages, CheckCache and
		/// Download, PageDataLoader uses DataloadList, Dataload, Banner and BannerRetry, and both
		/// use Idle, NetworkError and Complete.
		/// </summary>
		protected enum Phase
		{
			Idle,
			LoadImages,
			CheckCache,
			Download,
			DataloadList,
			Dataload,
			Banner,
			BannerRetry,
			NetworkError,
			Complete,
		};
		/// <summary>
		/// returnPhase is Idle when no return is pending; fromProgress carries the eased bar value
		/// between SetProgress calls.
		/// </summary>
		protected Phase phase;
		protected Phase returnPhase;
		protected float fromProgress;
		protected float toProgress;
		protected bool isBannerStart;
		protected bool isBannerDone;
		protected bool isBannerSucceed;
		protected int bannerMax;

		protected abstract void ChangePhase(Phase phase);
		protected abstract void UpdatePhase();

		public PageDownLoaderBase(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			// The screen is kept awake while a loading page is active and set back to the system
			// setting in End.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}

		public override void End()
		{
			base.End();
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}

		public override void Update()
		{
			base.Update();

			// While any tween runs, phases do not advance and no loading icon is shown, so page
			// transitions finish before work continues.
			if (isTweenActive())
			{
				return;
			}

			switch (phase)
			{
			case Phase.LoadImages:
			case Phase.CheckCache:
			case Phase.Download:
			case Phase.DataloadList:
			case Phase.Dataload:
			case Phase.Banner:
			case Phase.BannerRetry:
			case Phase.NetworkError:
				// The loading icon is refreshed in every working phase; Idle and Complete show
				// none.
				cm.pageManager.pageLoading.SetDataloadIcon(0.1f);
				break;
			}
			UpdatePhase();
		}

		/// <summary>
		/// The return phase is recorded only when the phase actually changes, so a repeated request
		/// cannot overwrite the pending return target.
		/// </summary>
		protected void ChangePhase(Phase phase, Phase returnPhase)
		{
			if (this.phase == phase)
			{
				return;
			}
			this.returnPhase = returnPhase;
			ChangePhase(phase);
		}

		protected void ReturnPhase()
		{
			// The pending return is cleared before the change, so closing the error dialog
			// re-enters the saved phase only once.
			if (returnPhase == Phase.Idle)
			{
				return;
			}
			var nextPhase = returnPhase;
			returnPhase = Phase.Idle;
			ChangePhase(nextPhase);
		}

		/// <summary>
		/// Bundles whose paths match any of these entries are left out by TrimAssetBundle, so they
		/// are neither checked nor downloaded by the cache step.
		/// </summary>
		readonly List<List<string>> cacheParams = new List<List<string>>
		{
			new List<string>{"language/" , "/fontsub/"},
			new List<string>{"missiondatabin/"},
			new List<string>{"storytexturelist/"},
			new List<string>{"language/" , "/font/"},
			new List<string>{"language/" , "/fontmain/"},
			new List<string>{"language/" , "/string/"},
			new List<string>{"homebanners/"},
			new List<string>{"helptextures/"},
		};

		//Dataloadでロードするアセットバンドル
		protected readonly List<AssetBundleResource.LoadParam> loadParams = new List<AssetBundleResource.LoadParam>();
		/// <summary>
		/// Each list gives path terms for IsContainedAssetBundlePath; DataloadListTask pairs each
		/// one with the setter that receives the matching bundle.
		/// </summary>
		readonly List<string> unitListParams = new List<string> { "unitdata/unitlist" };
		readonly List<string> enemyUnitListParams = new List<string> { "unitdata/enemyunitlist" };
		readonly List<string> skillListParams = new List<string> { "unitdata/skilllist" };
		readonly List<string> passiveSkillListParams = new List<string> { "unitdata/passiveskilllist" };
		readonly List<string> buddySkillListParams = new List<string> { "unitdata/buddyskilllist" };
		readonly List<string> fieldSkillListParams = new List<string> { "unitdata/fieldskilllist" };
		readonly List<string> abilitySkillListParams = new List<string> { "unitdata/abilityskilllist" };
		readonly List<string> evolutionAbilityTableParams = new List<string> { "unitdatabin/evolutionabilitytable" };
		readonly List<string> bossListParams = new List<string> { "bossbattlebin/bosslist" };
		readonly List<string> iconParams = new List<string> { "icon/" };
		readonly List<string> stageBannerStoryParams = new List<string> { "stagebannerstory/" };
		readonly List<string> stageBannerEventParams = new List<string> { "stagebannerevent/" };
		readonly List<string> thumbnailParams = new List<string> { "thumbnail/" };
		readonly List<string> storyBgListParams = new List<string> { "storybglist" };
		readonly List<string> storyCharaListParams = new List<string> { "storycharalist" };
		readonly List<string> storyPictureListParams = new List<string> { "storypicturelist" };
		readonly List<string> cardImageListParams = new List<string> { "cardimagelist" };
		readonly List<string> trimmingCardListParams = new List<string> { "trimmingcarddata" };
		readonly List<string> gashaCharaBgImageListParams = new List<string> { "gashacharabgimagelist" };
		readonly List<string> iconImageListParams = new List<string> { "iconimagelist" };
		readonly List<string> thumbnailImageListParams = new List<string> { "thumbnailimagelist" };
		readonly List<string> mapObjListParams = new List<string> { "mapobjlist" };
		readonly List<string> stageBannerStoryListParams = new List<string> { "stagebannerstorylist" };
		readonly List<string> stageBannerEventListParams = new List<string> { "stagebannereventlist" };
		readonly List<string> homeHelpData2Params = new List<string> { "homehelpdata2" };
		readonly List<string> homeHelpTextureDataListParams = new List<string> { "homehelptexturedatalist" };
		readonly List<string> circleDataBinParams = new List<string> { "circledatabin" };
		readonly List<string> aiDataBinParams = new List<string> { "aidatabin" };
		readonly List<string> arenaListParams = new List<string> { "arenadatabin/arenalist" };
		readonly List<string> arenaParamDataParams = new List<string> { "arenadatabin/arenaparamdata" };
		readonly List<string> ngWordParams = new List<string> { "ngworddatabin/ngword" };
		readonly List<string> matchBonusParams = new List<string> { "matchbonusbin/matchbonus" };
		readonly List<string> storyTextureDataListBinParams = new List<string> { "storytexturedatalistbin/" };
		readonly List<string> rankTableBinParams = new List<string> { "ranktablebin" };
		readonly List<string> fileListUnitSpriteParams = new List<string> { "spritelist" };
		readonly List<string> fileListUnitAnimationParams = new List<string> { "spriteanimationlist" };
		readonly List<string> fileListUnitTexturesParams = new List<string> { "spritetexturelist" };
		readonly List<string> fileListEffectParams = new List<string> { "spriteeffectlist" };
		readonly List<string> fileListCutinParams = new List<string> { "spritecutinlist" };
		readonly List<string> fileListBgParams = new List<string> { "spritebglist" };
		readonly List<string> stageDataBinParams = new List<string> { "stagedatabin/" };
		readonly List<string> missionDataListBinParams = new List<string> { "missiondatalistbin/" };
		readonly List<string> criMovieParams = new List<string> { "crimovie/" };
		readonly List<string> tutorialDataParams = new List<string> { "tutorialdata/" };
		readonly List<string> pvpNaviCharaTexturesParams = new List<string> { "pvpnavichara/" };

		/// <summary>
		/// Previous download lists and load params are cleared before the task starts, so entries
		/// from an earlier run are not carried over.
		/// </summary>
		protected void CreateDataloadList()
		{
			mpb.ed.ClearListInDownload();
			loadParams.Clear();
			mpb.StartCoroutine(DataloadListTask());
		}

		IEnumerator DataloadListTask()
		{
			// The scan runs across several frames to avoid a long stall: after 0.02 s of real time
			// it yields one frame and starts a new budget.
			float limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;

			foreach (var data in mpb.nm.asset_bundle_list)
			{
				// For each bundle the first matching rule wins, so order matters when one bundle's
				// path could match more than one term list; stage banner story and event bundles
				// only record their paths.
				if (AddLoadParam(true, data, unitListParams, (ed, asset, d) => { ed.SetUnitList(asset); })) { }
				else if (AddLoadParam(true, data, enemyUnitListParams, (ed, asset, d) => { ed.SetEnemyUnitList(asset); })) { }
				else if (AddLoadParam(true, data, skillListParams, (ed, asset, d) => { ed.SetSkillList(asset); })) { }
				else if (AddLoadParam(true, data, passiveSkillListParams, (ed, asset, d) => { ed.SetPassiveSkillList(asset); })) { }
				else if (AddLoadParam(true, data, buddySkillListParams, (ed, asset, d) => { ed.SetBuddySkillList(asset); })) { }
				else if (AddLoadParam(true, data, fieldSkillListParams, (ed, asset, d) => { ed.SetFieldSkillList(asset); })) { }
				else if (AddLoadParam(true, data, abilitySkillListParams, (ed, asset, d) => { ed.SetAbilityList(asset); })) { }
				else if (AddLoadParam(true, data, evolutionAbilityTableParams, (ed, asset, d) => { ed.SetEvoAbilityTree(asset); })) { }
				else if (AddLoadParam(true, data, bossListParams, (ed, asset, d) => { ed.SetBossList(asset); })) { }
				else if (AddLoadParam(true, data, iconParams, (ed, asset, d) => { ed.SetIconTextrue(asset); })) { }
				else if (AddLoadParam(false, data, stageBannerStoryParams, (ed, asset, d) => { ed.AddStageBannerStoryPath(d.asset_path); })) { }
				else if (AddLoadParam(false, data, stageBannerEventParams, (ed, asset, d) => { ed.AddStageBannerEventPath(d.asset_path); })) { }
				else if (AddLoadParam(true, data, thumbnailParams, (ed, asset, d) => { ed.SetThumbnailTextrue(asset); })) { }
				else if (AddLoadParam(true, data, storyBgListParams, (ed, asset, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.StoryBg); })) { }
				else if (AddLoadParam(true, data, storyCharaListParams, (ed, asset, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.StoryChara); })) { }
				else if (AddLoadParam(true, data, storyPictureListParams, (ed, asset, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.StoryPicture); })) { }
				else if (AddLoadParam(true, data, cardImageListParams, (ed, asset, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.Card); })) { }
				else if (AddLoadParam(true, data, trimmingCardListParams, (ed, asset, d) => { ed.SetTrimmingCardData(asset); })) { }
				else if (AddLoadParam(true, data, gashaCharaBgImageListParams, (ed, asset, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.UnitGashaBg); })) { }
				else if (AddLoadParam(true, data, iconImageListParams, (ed, asset, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.Icon); })) { }
				else if (AddLoadParam(true, data, thumbnailImageListParams, (ed, asset, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.Thumbnail); })) { }
				else if (AddLoadParam(true, data, mapObjListParams, (ed, asset, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.MapObj); })) { }
				else if (AddLoadParam(true, data, stageBannerStoryListParams, (ed, asset, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.StageBannerStory); })) { }
				else if (AddLoadParam(true, data, stageBannerEventListParams, (ed, asset, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.StageBannerEvent); })) { }
				else if (AddLoadParam(true, data, homeHelpData2Params, (ed, asset, d) => { ed.SetHelpData(asset); })) { }
				else if (AddLoadParam(true, data, homeHelpTextureDataListParams, (ed, asset, d) => { ed.SetTextList(asset, ResourceManager.TextureNamesType.HomeHelp); })) { }
				else if (AddLoadParam(true, data, circleDataBinParams, (ed, asset, d) => { ed.SetCircleData(asset); })) { }
				else if (AddLoadParam(true, data, aiDataBinParams, (ed, asset, d) => { ed.SetAIData(asset); })) { }
				else if (AddLoadParam(true, data, arenaListParams, (ed, asset, d) => { ed.SetPvPListData(asset); })) { }
				else if (AddLoadParam(true, data, arenaParamDataParams, (ed, asset, d) => { ed.SetPvPParamData(asset); })) { }
				else if (AddLoadParam(true, data, ngWordParams, (ed, asset, d) => { ed.NgWordData(asset); })) { }
				else if (AddLoadParam(true, data, matchBonusParams, (ed, asset, d) => { ed.MatchBonusData(asset); })) { }
				else if (AddLoadParam(true, data, storyTextureDataListBinParams, (ed, asset, d) => { ed.SetStoryTextureList(asset); })) { }
				else if (AddLoadParam(true, data, rankTableBinParams, (ed, asset, d) => { ed.SetRankTable(asset); })) { }
				else if (AddLoadParam(true, data, fileListUnitSpriteParams, (ed, asset, d) => { ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Sprite); })) { }
				else if (AddLoadParam(true, data, fileListUnitAnimationParams, (ed, asset, d) => { ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Motion); })) { }
				else if (AddLoadParam(true, data, fileListUnitTexturesParams, (ed, asset, d) => { ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Texture); })) { }
				else if (AddLoadParam(true, data, fileListEffectParams, (ed, asset, d) => { ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Effect); })) { }
				else if (AddLoadParam(true, data, fileListCutinParams, (ed, asset, d) => { ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.CutIn); })) { }
				else if (AddLoadParam(true, data, fileListBgParams, (ed, asset, d) => { ed.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Bg); })) { }
				else if (AddLoadParam(true, data, stageDataBinParams, (ed, asset, d) => { ed.SetStageInfo(asset); })) { }
				else if (AddLoadParam(true, data, missionDataListBinParams, (ed, asset, d) => { ed.SetMissionInfos(asset); })) { }
				else if (AddLoadParam(true, data, criMovieParams, (ed, asset, d) => { ed.SetCriMovie(asset); })) { }
				else if (AddLoadParam(true, data, tutorialDataParams, (ed, asset, d) => { ed.SetTutorialData(asset); })) { }
				else if (AddLoadParam(true, data, pvpNaviCharaTexturesParams, (ed, asset, d) => { ed.SetPvPNaviCharaTexture(asset); })) { }
				else
				{
					// The time budget is checked only for bundles that matched no rule.
					if (Time.realtimeSinceStartup > limitTime)
					{
						yield return null;
						limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;
					}
				}
			}

			// Dataload starts only after every bundle has been scanned, so load.Load receives the
			// complete list.
			ChangePhase(Phase.Dataload);
		}

		bool AddLoadParam(bool isLoad, AssetBundleAssetData assetData, List<string> words, AssetBundleResource.LoadCallback callback)
		{
			// A bundle matches when its path contains the terms and passes the language filter; a
			// true return stops the rule chain for that bundle.
			if (AssetBundleResource.ABRManager.IsContainedAssetBundlePath(assetData.asset_path, words)
				&& IsValidLanguageAssetBundle(assetData.asset_path, mpb.ed.language.ToString()))
			{
				// Load rules queue the bundle with its callback for later. Path-only rules call
				// the callback at once with a null asset and the bundle data, so those callbacks
				// must not touch the asset.
				if (isLoad)
				{
					loadParams.Add(new AssetBundleResource.LoadParam(assetData, callback));
				}
				else if (callback != null)
				{
					callback(mpb.ed, null, assetData);
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns a new list and leaves the input unchanged; entries keep their input order.
		/// </summary>
		protected List<AssetBundleAssetData> TrimAssetBundle(List<AssetBundleAssetData> assetBundleDatas)
		{
			var result = new List<AssetBundleAssetData>();

			foreach (var d in assetBundleDatas)
			{
				if (!IsValidLanguageAssetBundle(d.asset_path, mpb.ed.language.ToString())) continue;

				bool isCache = false;
				foreach (var c in cacheParams)
				{
					if (AssetBundleResource.ABRManager.IsContainedAssetBundlePath(d.asset_path, c))
					{
						isCache = true;
						break;
					}
				}
				if (!isCache) result.Add(d);
			}

			return result;
		}

		bool IsValidLanguageAssetBundle(string path, string language)
		{
			// Only string texture paths under "language/" are filtered. They must sit in the
			// current language's folder, so with language "en", "language/fr/stringtextures/a" is
			// rejected and "language/en/stringtextures/a" kept; all other paths pass.
			if (path.Contains("language/") && path.Contains("/stringtextures/"))
			{
				if (!path.Contains("language/" + language + "/stringtextures/"))
				{
					return false;
				}
			}

			return true;
		}
	}

	class PageDownLoaderBonusFriend : PageBase
	{
		public PageDownLoaderBonusFriend(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			// The support count is formatted into the localized text, and the friend point is cast
			// to int before display.
			dpm.dataPageDownLoaderBonusFriend.friendNumLabel.text = string.Format(mpb.ed.GetLanguageData("ui_loginbonus_0006"), mpb.ed.getSupportCount);
			var friendPoint = (int)mpb.ed.getFriendPoint;
			dpm.dataPageDownLoaderBonusFriend.friendPointValue.text = friendPoint.ToString();
		}

		public override void End()
		{

		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.DownLoader_BonusFriend == transitMode;
		}

		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.DownLoader_BonusFriend);
		}
	}

	class PageDownLoaderCheckRejoin : PageBase
	{
		public PageDownLoaderCheckRejoin(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{

		}

		public override void Update()
		{
			base.Update();

			// Runs once, on the frame the page is switched on: with an available milestone the
			// rejoin dialog opens; otherwise the mission hash is reset and saved before the home
			// scene loads.
			if (isOnChanged && isOn)
			{
				if (mpb.ed.IsAvailableMilestone())
				{
					confirmDialogOpen();
				}
				else
				{
					mpb.nm.ed.userInfo.ResetMissionHash();
					mpb.nm.ed.userInfo.Save();
					mpb.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.DownLoader_CheckRejoin == transitMode;
		}

		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.DownLoader_CheckRejoin);
		}

		void confirmDialogOpen()
		{
			// The two dialogs call each other, so the player moves between them until choosing to
			// rejoin or to give up the mission.
			mpb.cm.OpenCommonDialog(
				CommonManager.CommonDialogType.MissionRejoin,
				closeDialogYes =>
				{
					closeDialogYes();

					mpb.nm.Rejoin(mpb.ed.userInfo.hash,
						res =>
						{
							// Only a status accepted by IsConflictResponseOk marks the mission
							// interrupted, counts the rejoin, saves, and enters the battle scene.
							if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
							{
								mpb.ed.userInfo.selectMissionData.SetInterrupted(true);
								mpb.nm.ed.userInfo.IncrementRejoinCount();
								mpb.nm.ed.userInfo.Save();
								mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
							}
						},
						failedRes =>
						{
							// A failed rejoin request falls back to the home scene; the saved
							// mission hash is left as it is.
							mpb.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
						}
					);
				},
				closeDialogNo =>
				{
					// Declining the rejoin asks for confirmation, and the reconfirm dialog's no
					// button reopens this dialog.
					closeDialogNo();
					reconfirmDialogOpen();
				}
			);
		}

		void reconfirmDialogOpen()
		{
			mpb.cm.OpenCustumDialog(
				CommonManager.CommonDialogType.MissionRejoinConfirm,
				closeDialogYes =>
				{
					closeDialogYes();

					// Confirming the decline drops the mission hash and saves it before leaving
					// for the home scene.
					mpb.nm.ed.userInfo.ResetMissionHash();
					mpb.nm.ed.userInfo.Save();
					mpb.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
				},
				closeDialogNo =>
				{
					closeDialogNo();
					confirmDialogOpen();
				}
			);
		}
	}

	class PageDownLoaderConfirm : PageBase
	{
		public PageDownLoaderConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		DataPageDownLoaderConfirm dataDownloaderConfirmDialogWindow
		{
			get
			{
				return dpm.dataPageDownLoaderConfirm;
			}
		}

		public override void Start()
		{
			base.Start();

			// The window is built and filled once; later visits reuse it without rebuilding.
			if (dataDownloaderConfirmDialogWindow.window == null)
			{
				dataDownloaderConfirmDialogWindow.CreateWindow(dpm.rootPageDownLoaderConfirm, dpm.OnClickDownLoaderConfirmOk, dpm.OnClickDownLoaderConfirmCancel, 150);
				// The body joins three localized lines with line breaks; the two null arguments
				// are passed as the last two settings.
				dataDownloaderConfirmDialogWindow.SetState(dpm.ed.GetLanguageData("ui_downloader_0006"),
															dpm.ed.GetLanguageData("ui_downloader_0008") + "\n" + dpm.ed.GetLanguageData("ui_downloader_0009") + "\n" + dpm.ed.GetLanguageData("ui_downloader_0010"),
															dpm.ed.GetLanguageData("ui_other_0053"),
															dpm.ed.GetLanguageData("ui_other_0052"),
															null,
															null);
				dataDownloaderConfirmDialogWindow.UpdateUI();
			}
		}

		public override void End()
		{

		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.DownLoader_Confirm == transitMode;
		}

		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.DownLoader_Confirm);
		}
	}

	class PageDownLoaderLoginBonus : PageBase
	{
		bool isChangeContinuityScroll;
		bool isChangeTotalScroll;
		float continuityScrollTime;
		float totalScrollTime;

		public PageDownLoaderLoginBonus(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
			// Built once when the manager registers pages, not each time the page is shown;
			// without startUpData no rows or items are created.
			if (mpb.nm.startUpData != null)
			{
				var playerContinuityLoginCount = (int)mpb.ed.getPlayerContinuityLogin;
				var playerTotalLoginCount = (int)mpb.ed.getPlayerTotalLogin;
				// The continuity cycle length is the last key in the table plus one, e.g. keys
				// "0".."6" give 7.
				var loginBonusContinuityDataMax = int.Parse(mpb.nm.startUpData.m_loginbonus_continuity.Keys.ToList()[mpb.nm.startUpData.m_loginbonus_continuity.Keys.Count - 1]) + 1;
				var loginBonusContinuitys = GetLoginBonusContinuityDatas(playerContinuityLoginCount, 5);
				var loginBonusTotalGridDatas = GetLoginBonusTotalDatas(playerTotalLoginCount, 5);

				// Two rows are built, each placed one item width apart. Row 0 receives data set 0
				// (the next row) and row 1 data set 1 (the row holding today), matching the
				// reversed order from the data getters.
				for (var r = 0; r < 2; r++)
				{
					var continuityListItem = ResourceManager.CreateObject<LoginBonusListItem>(dpm.dataPageDownLoaderLoginBonus.loginBonusListItemPrefab, dpm.dataPageDownLoaderLoginBonus.loginBonusContinuityListContents, new Vector3(r * dpm.dataPageDownLoaderLoginBonus.loginBonusContinuityRollListAdviser.itemSize, 0));
					dpm.loginBonusContinuityListItems.Add(continuityListItem);
					for (var i = 0; i < loginBonusContinuitys[r].Count; i++)
					{
						var d = loginBonusContinuitys[r][i];
						// Items at today's count are marked for the stamp animation, and every
						// item at or below it shows a stamp.
						var isToDay = playerContinuityLoginCount == d.login_count;
						var stampCheck = playerContinuityLoginCount >= d.login_count;
						var item = ResourceManager.CreateObject<LoginBonusItem>(dpm.dataPageDownLoaderLoginBonus.loginBonusItemPrefab, continuityListItem.loginBonusAnchors[i]);
						var login_count = d.login_count;
						// Counts padded past the cycle wrap back. With a cycle of 7, padded counts
						// 7 and 8 display as 1 and 2.
						if (login_count >= loginBonusContinuityDataMax)
						{
							login_count -= (ushort)(loginBonusContinuityDataMax - 1);
						}
						item.Initialize(isToDay, stampCheck, login_count, d.item_package);
						dpm.dataPageDownLoaderLoginBonus.loginContinuityGridItems.Add(item);
					}
					// Day values are zero-padded: continuity 3 shows "03", total 12 shows "0012".
					dpm.dataPageDownLoaderLoginBonus.continuityDayValue.text = string.Format("{0:D2}", playerContinuityLoginCount);
					dpm.dataPageDownLoaderLoginBonus.loginContinuityGrid.enabled = true;

					var totalListItem = ResourceManager.CreateObject<LoginBonusListItem>(dpm.dataPageDownLoaderLoginBonus.loginBonusListItemPrefab, dpm.dataPageDownLoaderLoginBonus.loginBonusTotalListContents, new Vector3(r * dpm.dataPageDownLoaderLoginBonus.loginBonusTotalRollListAdviser.itemSize, 0));
					dpm.loginBonusTotalListItems.Add(totalListItem);
					for (var i = 0; i < loginBonusTotalGridDatas[r].Count; i++)
					{
						var d = loginBonusTotalGridDatas[r][i];
						var isToDay = playerTotalLoginCount == d.login_count;
						var stampCheck = playerTotalLoginCount >= d.login_count;
						var item = ResourceManager.CreateObject<LoginBonusItem>(dpm.dataPageDownLoaderLoginBonus.loginBonusItemPrefab, totalListItem.loginBonusAnchors[i]);
						item.Initialize(isToDay, stampCheck, d.login_count, d.item_package);
						dpm.dataPageDownLoaderLoginBonus.loginTotalGridItems.Add(item);
					}
					dpm.dataPageDownLoaderLoginBonus.totalDayValue.text = string.Format("{0:D4}", mpb.ed.getPlayerTotalLogin);
					dpm.dataPageDownLoaderLoginBonus.loginTotalGrid.enabled = true;
				}
			}
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			// The animation objects on every item are destroyed and their lists cleared, then the
			// row containers are destroyed and both row lists emptied.
			foreach (var loginBonusItem in dpm.dataPageDownLoaderLoginBonus.loginContinuityGridItems)
			{
				foreach (var go in loginBonusItem.animationObjects)
				{
					if (go)
					{
						GameObject.DestroyObject(go);
					}
				}
				loginBonusItem.animationObjects.Clear();
			}
			foreach (var loginBonusItem in dpm.dataPageDownLoaderLoginBonus.loginTotalGridItems)
			{
				foreach (var go in loginBonusItem.animationObjects)
				{
					if (go)
					{
						GameObject.DestroyObject(go);
					}
				}
				loginBonusItem.animationObjects.Clear();
			}
			foreach (var listItem in dpm.loginBonusContinuityListItems)
			{
				GameObject.DestroyObject(listItem);
			}
			dpm.loginBonusContinuityListItems.Clear();
			foreach (var listItem in dpm.loginBonusTotalListItems)
			{
				GameObject.DestroyObject(listItem);
			}
			dpm.loginBonusTotalListItems.Clear();
		}

		public override void Update()
		{
			// On the frame the show tween finishes, today's items start their stamp animations,
			// and each row marked for change arms its scroll timer.
			if (prevTween != isTweenActive() && !isTweenActive())
			{
				foreach (var loginBonusItem in dpm.dataPageDownLoaderLoginBonus.loginContinuityGridItems)
				{
					if (!loginBonusItem.isToday)
					{
						continue;
					}
					mpb.StartCoroutine(loginBonusItem.StampAnimation());
				}
				foreach (var loginBonusItem in dpm.dataPageDownLoaderLoginBonus.loginTotalGridItems)
				{
					if (!loginBonusItem.isToday)
					{
						continue;
					}
					mpb.StartCoroutine(loginBonusItem.StampAnimation());
				}
				if (isChangeContinuityScroll)
				{
					continuityScrollTime = 1.9f;
				}
				if (isChangeTotalScroll)
				{
					totalScrollTime = 2.0f;
				}
			}
			base.Update();
			// Each timer counts down once and, when it crosses zero, centers its scroller on row
			// container 0, the next row; the total scroller fires 0.1 s after the continuity one.
			if (continuityScrollTime > 0)
			{
				if ((continuityScrollTime -= Time.deltaTime) <= 0)
				{
					dpm.dataPageDownLoaderLoginBonus.loginBonusContinuityRollListAdviser.centerOnChild.CenterOn(dpm.loginBonusContinuityListItems[0].transform);
				}
			}
			if (totalScrollTime > 0)
			{
				if ((totalScrollTime -= Time.deltaTime) <= 0)
				{
					dpm.dataPageDownLoaderLoginBonus.loginBonusTotalRollListAdviser.centerOnChild.CenterOn(dpm.loginBonusTotalListItems[0].transform);
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.DownLoader_LoginBonus == transitMode;
		}

		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.DownLoader_LoginBonus);
		}

		List<Net.LoginBonusContinuityData>[] GetLoginBonusContinuityDatas(int day, int max)
		{
			// A copy of the table is padded, so startUpData itself is not altered.
			var dic = new Dictionary<string, Net.LoginBonusContinuityData>(mpb.nm.startUpData.m_loginbonus_continuity);
			var keys = dic.Keys.ToList();

			var result = new List<Net.LoginBonusContinuityData>[]
			{
				new List<Net.LoginBonusContinuityData>(),
				new List<Net.LoginBonusContinuityData>(),
			};

			isChangeContinuityScroll = false;
			// Pads to whole rows by repeating the first entries with counts after the last key.
			// With 7 keys and max 5, 3 entries with counts 7, 8 and 9 make 10; a count already
			// divisible by max gains a full extra row.
			if (keys.Count > max)
			{
				var num = int.Parse(keys[keys.Count - 1]) + 1;
				var n = max - (keys.Count % max);
				for (var i = 0; i < n; i++)
				{
					var now = new Net.LoginBonusContinuityData();
					var one = dic[keys[i]];
					now.loginbonus_continuity_id = one.loginbonus_continuity_id;
					now.login_count = (ushort)(num + i);
					now.item_package = one.item_package;
					now.op_date = one.op_date;
					now.ed_date = one.ed_date;
					dic.Add((num + i).ToString(), now);
				}
			}

			keys = dic.Keys.ToList();
			var index = 0;
			// index counts the entries, in dictionary order, whose login_count is below day, so it
			// points at the first entry at or past today.
			foreach (var value in dic.Values)
			{
				if (value.login_count >= day)
				{
					break;
				}
				index++;
			}

			// Rounds index down to a row start. With index 6 and max 5, row is 5, so entries 5 to
			// 9 form today's row and 10 to 14 the next; missing entries are skipped at the end.
			var row = index - (index % Mathf.Max(max, 1));

			for (var r = 0; r < 2; r++)
			{
				for (var n = 0; n < max; n++)
				{
					if (row + (r * max) + n >= keys.Count)
					{
						break;
					}
					var d = dic[keys[row + (r * max) + n]];
					// Today's row goes to result[1] and the following row to result[0].
					result[1 - r].Add(d);
					// The scroll flag is set only when today is the last slot of today's row and a
					// following row has entries.
					if (r == 1 && n == max - 1 && result[0].Count > 0 && result[r][n].login_count == day)
					{
						isChangeContinuityScroll = true;
					}
				}
			}

			return result;
		}

		List<Net.LoginBonusTotalData>[] GetLoginBonusTotalDatas(int day, int max)
		{
			var keys = mpb.nm.startUpData.m_loginbonus_total.Keys.ToList();

			var result = new List<Net.LoginBonusTotalData>[]
			{
				new List<Net.LoginBonusTotalData>(),
				new List<Net.LoginBonusTotalData>(),
			};

			isChangeTotalScroll = false;
			var num = 0;
			// The same row selection as the continuity getter, over the unpadded total table, so
			// the last rows may hold fewer than max entries.
			foreach (var value in mpb.nm.startUpData.m_loginbonus_total.Values)
			{
				if (value.login_count >= day)
				{
					break;
				}
				num++;
			}

			var row = num - (num % Mathf.Max(max, 1));

			for (var r = 0; r < 2; r++)
			{
				for (var n = 0; n < max; n++)
				{
					if (row + (r * max) + n >= keys.Count)
					{
						break;
					}
					var d = mpb.nm.startUpData.m_loginbonus_total[keys[row + (r * max) + n]];
					result[1 - r].Add(d);
					if (r == 1 && n == max - 1 && result[0].Count > 0 && result[r][n].login_count == day)
					{
						isChangeTotalScroll = true;
					}
				}
			}

			return result;
		}
	}
}
