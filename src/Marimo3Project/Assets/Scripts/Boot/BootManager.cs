/*
 * Runs the boot scene. Once the pre-common managers finish initializing, it registers one page
 * object per boot screen and shows the first screen, and each page's isOnTransitMode decides which
 * transit modes keep it active. The language, server, country and confirm handlers chain the
 * selection screens and end in Boot_Connecting, which activates the download page. That page steps
 * through a phase machine: startup request, manifest, asset bundle lists, caching, data loading
 * and banners, then completion, where it builds the common managers and loads the notes scene. A
 * failing step enters a network error phase, and the failed step runs again once the error dialog
 * closes. The shared bootProgress value is set as phases are entered and feeds the progress label
 * and slider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;

public class BootManager : ManagerPageBase
{
    /// <summary>
    /// Steps reported in the progress label and slider. Max is a count, not a step, so
    /// GetBootProgressText shows Start as "1 / 8" and Complete as "8 / 8".
    /// </summary>
    public enum BootProgress
    {
        Start,
        Startup,
        Manifest,
        AssetBundleList,
        Banner,
        Download,
        Dataload,
        Complete,
        Max,
    }
    /// <summary>
    /// Each root is passed to the constructor of the matching page object in Start.
    /// </summary>
    public Transform rootPageBootTop;
    public Transform rootPageBootDownload;
    public Transform rootPageStorage;
    public Transform rootPageJailBreak;
    public Transform rootPageSelectCountry;
    public Transform rootPageSelectServer;
    public Transform rootPageSelectLanguage;
    public Transform rootPageSelectConfirm;
    public Transform rootPageNetworkError;

    private PageBootTop pageBootTop;
    private PageBootDownload pageBootDownload;
    private PageStorage pageStorage;
    private PageJailBreak pageJailBreak;
    private PageSelectCountry pageSelectCountry;
    private PageSelectServer pageSelectServer;
    private PageSelectLanguage pageSelectLanguage;
    private PageSelectConfirm pageSelectConfirm;
    private PageNetworkError pageNetworkError;

    /// <summary>
    /// Current BootProgress step stored as an int. Awake and the download page's phase changes
    /// write it, and the download page reads it every frame for the label and slider.
    /// </summary>
    private int bootProgress;

    /// <summary>
    /// Inspector-set UI data blocks. Each page reads its block through a property on bm on every
    /// access rather than holding its own copy.
    /// </summary>
    public DataPageBootDownload dataPageBootDownload;
    public DataPageDialogWindow dataPageDialogWindow;
    public DataPageSelectConfirm dataPageSelectConfirm;
    public DataPageSelectCountry dataPageSelectCountry;
    public DataPageSelectLanguage dataPageSelectLanguage;
    public DataPageSelectServer dataPageSelectServer;

    /// <summary>
    /// Waits one frame at a time until the pre-common setup reports ready, because the page
    /// constructors below read region, country and language lists through rm and ed. Only then are
    /// the pages registered and the first page chosen by CheckStartTransitMode, with Boot_Top as
    /// the default. isReady is set only after that first TransitPage call.
    /// </summary>
    private IEnumerator Start()
    {
        SingleObject<ProjectManager>.instance.CreatePreCommonManager();
        while (!SceneManager.isInitializePreCommon)
        {
            yield return null;
        }

        pages.AddPage(pageBootTop = new PageBootTop(this, rootPageBootTop));
        pages.AddPage(pageBootDownload = new PageBootDownload(this, rootPageBootDownload));
        pages.AddPage(pageStorage = new PageStorage(this, rootPageStorage));
        pages.AddPage(pageJailBreak = new PageJailBreak(this, rootPageJailBreak));
        pages.AddPage(pageSelectCountry = new PageSelectCountry(this, rootPageSelectCountry));
        pages.AddPage(pageSelectServer = new PageSelectServer(this, rootPageSelectServer));
        pages.AddPage(pageSelectLanguage = new PageSelectLanguage(this, rootPageSelectLanguage));
        pages.AddPage(pageSelectConfirm = new PageSelectConfirm(this, rootPageSelectConfirm));
        pages.AddPage(pageNetworkError = new PageNetworkError(this, rootPageNetworkError));

        TransitPage(CheckStartTransitMode(TransitMode.Boot_Top, ed.transitParam));
        isReady = true;
    }
    /// <summary>
    /// Runs before the Start coroutine, so progress reads Start ("1 / 8") before any page exists.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        SetBootProgress((int)BootProgress.Start);
        SetParam(SceneList.SceneBoot);
    }
    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Stores the chosen language in userInfo, then skips server selection when the region list has
    /// two or fewer entries. With 2 regions the next screen is Boot_SelectCountry; with 3 it is
    /// Boot_SelectServer. Both routes reach the confirm screen through SelectCountryOK.
    /// </summary>
    public void SelectLanguageOK()
    {
        am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        ed.userInfo.language = dataPageSelectLanguage.list.selectLanguage;
        if (rm.GetRegionAssetList().regionList.Count <= 2)
        {
            sm.TransitTo(TransitMode.Boot_SelectCountry, false, false);
        }
        else
        {
            sm.TransitTo(TransitMode.Boot_SelectServer, false, false);
        }
    }
    /// <summary>
    /// No region value is written here. Within this class only OnClickAppropriateServer sets
    /// region_code.
    /// </summary>
    public void SelectServerOK()
    {
        am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.Boot_SelectCountry, false, false);
    }
    public void SelectCountryOK()
    {
        am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.Boot_SelectConfirm, false, false);
    }
    /// <summary>
    /// Saves userInfo before moving on, so the language, region and country choices are saved
    /// before Boot_Connecting activates the download page, whose isOnTransitMode accepts that mode.
    /// </summary>
    public void SelectConfirmOK()
    {
        am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        ed.userInfo.Save(0);
        sm.TransitTo(TransitMode.Boot_Connecting, false, false);
    }
    /// <summary>
    /// Cancelling restarts the selection chain from the language screen, not from the previous
    /// screen.
    /// </summary>
    public void SelectConfirmNO()
    {
        am.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.Boot_SelectLanguage, false, false);
    }

    public void SetBootProgress(int progress)
    {
        bootProgress = progress;
    }
    /// <summary>
    /// Shows the step one-based over the Max count. For example, bootProgress 3 (AssetBundleList)
    /// gives "4 / 8".
    /// </summary>
    public string GetBootProgressText()
    {
        return string.Format("{0} / {1}", bootProgress + 1, (int)BootProgress.Max);
    }

    /// <summary>
    /// Does nothing when the server list has no entries (max below 1). Otherwise it flips isFrame,
    /// sets region_code to 1 only when isFrame flips to on, and then marks the recommended entry as
    /// selected in the shared static flags. PageSelectServer.Update re-derives isFrame from
    /// Recommended_SelectState every frame, and this method sets that flag true, so isFrame reads
    /// true after the next Update whichever way it was flipped here.
    /// </summary>
    public void OnClickAppropriateServer()
    {
        if (dataPageSelectServer.list.max < 1)
            return;

        am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        dataPageSelectServer.isFrame = !dataPageSelectServer.isFrame;
        if (dataPageSelectServer.isFrame)
        {
            ed.userInfo.region_code = 1;
        }
        DataPageSelectServer.Recommended_SelectState = true;
        DataPageSelectServer.Other_SelectState = false;
    }

    /// <summary>
    /// Entry page for Boot_Top. On start it tears down managers created earlier, and once switched
    /// on it hands over straight to the download page.
    /// </summary>
    [Serializable]
    private class PageBootTop : PageBase
    {
        public PageBootTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        /// <summary>
        /// Resets the language font data and destroys the CommonManager object and the manager
        /// group when they exist, so the download page's Complete step can create them again.
        /// </summary>
        public override void Start()
        {
            base.Start();

            //--------------------------------
            // 言語フォント情報リセット
            //--------------------------------
            mpb.ed.ResetLanguageFont();

            //--------------------------------
            // CommonManager削除
            //--------------------------------
            if (CommonManager.isInstance)
                GameObject.DestroyObject(CommonManager.instance.gameObject);

            //--------------------------------
            // Manager群削除
            //--------------------------------
            if (ProjectManager.isInstance)
                ProjectManager.instance.DestroyManagers();
        }
        public override void End()
        {
            base.End();
        }
        /// <summary>
        /// isOnChanged with isOn holds only on the frame the page turns on, so Boot_Connecting is
        /// requested once and this page acts only as a pass-through.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if ((isOnChanged) && (isOn))
            {
				mpb.sm.TransitTo(TransitMode.Boot_Connecting,				false, false);
            }
            if ((isTweensOnChanged) && (!isTweensOn()))
            {
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Boot_Top == transitMode;
        }
    }
    /// <summary>
    /// Inspector data for the download page. progress receives the "n / 8" label, slider receives
    /// the eased fraction, indicator is started and ended by the page's Update, and the two atlas
    /// lists are passed together to rm.SetAtlasTexture when boot completes.
    /// </summary>
    [Serializable]
    public class DataPageBootDownload
    {
        public UILabel progress;
        public UISlider slider;
        public Indicator indicator;
        public List<UIAtlas> atlases = null;            // アトラステクスチャー再リンク用リスト
        public List<int> atlasTextureIds = null;        // アトラステクスチャーID用テーブル
    }

    /// <summary>
    /// Active for Boot_Connecting and Boot_NetworkError, so its Update keeps polling the phase
    /// machine while the error dialog is shown. Each phase's work starts on entry in ChangePhase
    /// and advances through callbacks or through polling in UpdatePhase.
    /// </summary>
    [Serializable]
    private class PageBootDownload : PageBase
    {
        /// <summary>
        /// Per-frame time budget in seconds for DataloadListTask. After 0.02 s (20 ms) of real time
        /// the task yields a frame before matching more entries.
        /// </summary>
        protected const float DATALOAD_LIST_TASK_PROC_TIME = 0.02f;
        /// <summary>
        /// Normal flow runs Startup, Manifest, AssetBundleList, an optional Download, DataloadList,
        /// Dataload, Banner, Complete and then Idle. NetworkError and BannerRetry are entered only
        /// after a failure.
        /// </summary>
        private enum Phase
        {
            Idle,
            Startup,
            Manifest,
            AssetBundleList,
            Download,
            DataloadList,
            Dataload,
            Banner,
            BannerRetry,
            NetworkError,
            Complete,
        }
        /// <summary>
        /// Holds stat as recorded at the end of the previous Update. The indicator is ended only
        /// when this value was None and stat is now OffEnd.
        /// </summary>
        private _Stat tempStat = _Stat.None;
        private Phase phase = Phase.Idle;
        /// <summary>
        /// Phase to re-enter after the network error dialog closes. Idle means there is nothing to
        /// return to.
        /// </summary>
        private Phase returnPhase = Phase.Idle;
        /// <summary>
        /// Slider value carried between frames, so the slider eases toward toProgress instead of
        /// jumping.
        /// </summary>
        private float fromProgress = 0f;
        private float toProgress = 0f;

        /// <summary>
        /// Both flags survive a network error, so re-entering AssetBundleList requests only the
        /// list that has not loaded yet.
        /// </summary>
        private bool isLoadedBootAssetBundleList = false;          // 初期起動時にダウンロードしたゲーム情報読み込み完了
        private bool isLoadedAssetBundleList = false;          // 解析済みゲーム情報読み込み完了

        /// <summary>
        /// Written by the banner callbacks, which can finish at any time after Startup.
        /// UpdateBannerDownload reads them in the Banner phase.
        /// </summary>
        private bool isBannerStart = false;                     // バナーダウンロード開始
        private bool isBannerDone = false;                     // バナーダウンロード完了
        private bool isBannerSucceed = false;                     // バナーダウンロード成功

        /// <summary>
        /// Entries of the boot-time list. They are offered to the cache step (minus the trimmed
        /// ones) and then matched against the word lists to build loadParams.
        /// </summary>
        private readonly List<AssetBundleAssetData> assetBundleList = new List<AssetBundleAssetData>();
        private readonly AssetBundleResource.ABRCache cache = new AssetBundleResource.ABRCache();
        private readonly AssetBundleResource.ABRLoad load = new AssetBundleResource.ABRLoad();
        /// <summary>
        /// Word lists whose matching entries TrimAssetBundle leaves out of the cache step. Those
        /// entries stay in assetBundleList for dataload matching.
        /// </summary>
        private readonly List<List<string>> cacheParams = new List<List<string>>
        {
			new List<string> { "downloadertextures/", },
        };

        /// <summary>
        /// Load requests built by DataloadListTask and handed to load.Load in the Dataload phase.
        /// The list is cleared before each rebuild.
        /// </summary>
        private readonly List<AssetBundleResource.LoadParam> loadParams = new List<AssetBundleResource.LoadParam>();
        /// <summary>
        /// Each word list below is passed with an entry's asset_path to IsContainedAssetBundlePath.
        /// DataloadListTask tries the lists in a fixed order and uses the first one that matches.
        /// </summary>
        private readonly List<string> languageFontMainParams = new List<string>
        {
            "language/",
            "/fontmain/",
        };
        private readonly List<string> languageFontSubParams = new List<string>
        {
            "language/",
            "/fontsub/",
        };
        private readonly List<string> languageStringParams = new List<string>
        {
            "language/",
            "/string/",
        };
        private readonly List<string> ngWordDataParams = new List<string>
        {
            "ngwordedatabin",
        };      // NGワード
        private readonly List<string> setNotesParams = new List<string>
        {
            "rulesbin/notes",
        };      // 有償石購入のご説明
        private readonly List<string> setAgreementParams = new List<string>
        {
            "rulesbin/agreement",
        };      // ご利用規約
        private readonly List<string> setQuotientParams = new List<string>
        {
            "rulesbin/quotient",
        };      // 計算
        private readonly List<string> setSettlementParams = new List<string>
        {
            "rulesbin/settlement",
        };      // 特定商取引法に関する表示
        private readonly List<string> setPrivacyPolicy = new List<string>
        {
            "rulesbin/privacypolicy",
        };      // プライバシーポリシー
        private readonly List<string> setRightsExpression = new List<string>
        {
            "rulesbin/rightsexpression",
        };      // 権利表記リスト
        private readonly List<string> setCurrency = new List<string>
        {
            "rulesbin/currency",
        };      // 通貨マスター
        private readonly List<string> setPlayerParamInfoParams = new List<string>
        {
            "playerparam",
        };      // プレイヤーパラメーターマスター
        private readonly List<string> commonTextureListParams = new List<string>
        {
            "commontexturelist",
        };      // 共通テクスチャーリスト
        private readonly List<string> criAudioParams = new List<string>
        {
            "criaudio/",
        };      // CRIAudio
        private readonly List<string> atlasParams = new List<string>
        {
            "atlas.png",
        };      // アトラステクスチャー

        public PageBootDownload(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        /// <summary>
        /// Reads the block through bm on every access instead of caching it.
        /// </summary>
        public DataPageBootDownload pageBootDownload { get { return bm.dataPageBootDownload; } }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (transitMode == TransitMode.Boot_Connecting) || (TransitMode.Boot_NetworkError == transitMode);
        }

        /// <summary>
        /// Installs the atlas texture loader before any loading starts and keeps the screen awake
        /// for the whole download (End restores the setting). It then empties the label, zeroes the
        /// slider and enters Startup, which sends the first request.
        /// </summary>
        public override void Start()
        {
            base.Start();
            UIAtlas.SetLoadTextureCallback(SingleObject<ResourceManager>.instance.LoadAtlasTexture);

            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            SetProgressText(string.Empty);
            SetProgress(0, (int)BootProgress.Max - 1);
            ChangePhase(Phase.Startup);
        }
        public override void End()
        {
            base.End();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        /// <summary>
        /// Nothing advances while a tween is active, including the phase machine, so phase work
        /// waits until page transitions finish.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (isTweenActive())
                return;

            if (stat == _Stat.OnStart)
            {
                if (pageBootDownload.indicator)
                    pageBootDownload.indicator.Init();
            }
            else if ((tempStat == _Stat.None) && (stat == _Stat.OffEnd))
            {
                if (pageBootDownload.indicator)
                    pageBootDownload.indicator.End();
            }
            tempStat = stat;

            // Label and slider are refreshed every frame from bm's progress. With max 7, Startup
            // (1) aims the slider at 1/7, about 0.143.
            SetProgressText(bm.GetBootProgressText());
            SetProgress(bm.bootProgress, (int)BootProgress.Max - 1);
            UpdatePhase();
        }

        /// <summary>
        /// Runs a phase's entry work once per change, and requesting the current phase again does
        /// nothing. Download and Banner only set progress here, and their advance comes from
        /// UpdatePhase. DataloadList leaves bootProgress unchanged, so the label keeps the previous
        /// step while the list is built.
        /// </summary>
        private void ChangePhase(Phase phase)
        {
            if (this.phase == phase)
                return;

            this.phase = phase;
            switch (phase)
            {
                case Phase.Idle:
                    break;
                case Phase.Startup:
                    bm.SetBootProgress((int)BootProgress.Startup);
                    Startup();
                    break;
                case Phase.Manifest:
                    bm.SetBootProgress((int)BootProgress.Manifest);
                    LoadAssetBundleParam();
                    break;
                case Phase.AssetBundleList:
                    bm.SetBootProgress((int)BootProgress.AssetBundleList);
                    LoadAssetBundleLists();
                    break;
                case Phase.Download:
                    bm.SetBootProgress((int)BootProgress.Download);
                    break;
                case Phase.DataloadList:
                    CreateDataloadList();
                    break;
                case Phase.Dataload:
                    bm.SetBootProgress((int)BootProgress.Dataload);
                    LoadAssetBundle();
                    break;
                case Phase.Banner:
                    bm.SetBootProgress((int)BootProgress.Banner);
                    break;
                case Phase.BannerRetry:
                    RetryBannerDownload();
                    break;
                // Opening the dialog here pairs with polling IsOpenedNetworkError in UpdatePhase,
                // so the failed step runs again only after the dialog closes.
                case Phase.NetworkError:
                    AssetBundleResource.ABRBase.OpenNetworkError();
                    break;
                case Phase.Complete:
                    bm.SetBootProgress((int)BootProgress.Complete);
                    Complete();
                    break;
            }
        }
        /// <summary>
        /// Records the return phase only when the phase actually changes. If the machine is already
        /// in NetworkError, a later failure keeps the first returnPhase; for example, when both
        /// list loads fail, AssetBundleList is stored once.
        /// </summary>
        private void ChangePhase(Phase phase, Phase returnPhase)
        {
            if (this.phase == phase)
                return;

            this.returnPhase = returnPhase;
            ChangePhase(phase);
        }
        /// <summary>
        /// Clears returnPhase before switching, so a failure raised while the step runs again can
        /// store a new one. Re-entering runs the entry work again: a Manifest failure returns to
        /// Manifest and calls LoadAssetBundleParam again.
        /// </summary>
        private void ReturnPhase()
        {
            if (Phase.Idle == returnPhase)
                return;

            var returnToPhase = returnPhase;
            returnPhase = Phase.Idle;
            ChangePhase(returnToPhase);
        }
        /// <summary>
        /// Only Download, Dataload, Banner and NetworkError are polled here. Every other phase
        /// waits for a callback or coroutine that calls ChangePhase.
        /// </summary>
        private void UpdatePhase()
        {
            switch (phase)
            {
                case Phase.Idle:
                    break;
                case Phase.Startup:
                    break;
                case Phase.Manifest:
                    break;
                case Phase.AssetBundleList:
                    break;
                case Phase.Download:
                    // Polled every frame. The first true result moves on to building the dataload
                    // list.
                    if (cache.Update())
                    {
                        ChangePhase(Phase.DataloadList);
                    }
                    break;
                case Phase.DataloadList:
                    break;
                case Phase.Dataload:
                    if (load.Update())
                    {
                        ChangePhase(Phase.Banner);
                    }
                    break;
                case Phase.Banner:
                    UpdateBannerDownload();
                    break;
                case Phase.BannerRetry:
                    break;
                case Phase.NetworkError:
                    if (!AssetBundleResource.ABRBase.IsOpenedNetworkError())
                    {
                        ReturnPhase();
                    }
                    break;
                case Phase.Complete:
                    break;
            }
        }

        /// <summary>
        /// Returns a new list of the entries whose asset_path matches none of the cacheParams word
        /// lists, without changing the input. With cacheParams holding only "downloadertextures/",
        /// any entry that IsContainedAssetBundlePath matches against that list is dropped. An empty
        /// input gives an empty list.
        /// </summary>
        protected List<AssetBundleAssetData> TrimAssetBundle(List<AssetBundleAssetData> assetBundleDatas)
        {
            var result = new List<AssetBundleAssetData>();
            foreach (var data in assetBundleDatas)
            {
                var isCached = false;
                foreach (var cacheParam in cacheParams)
                {
                    if (AssetBundleResource.ABRManager.IsContainedAssetBundlePath(data.asset_path, cacheParam))
                    {
                        isCached = true;
                        break;
                    }
                }
                if (!isCached)
                {
                    result.Add(data);
                }
            }
            return result;
        }

        /// <summary>
        /// Only a status accepted by IsStartUpConflictResponseOk moves on. Any other status leaves
        /// the phase at Startup, and nothing here advances it. An exception leads to NetworkError
        /// with Startup as the return phase, so the request is sent again after the dialog closes.
        /// </summary>
        private void Startup()
        {
            mpb.nm.StartUp(
                (res) =>
                {
                    if (NetworkManager.IsStartUpConflictResponseOk((StatusCode)res.status_code))
                    {
                        // Starts the banner download here, alongside the rest of the boot. It is
                        // only waited on in the Banner phase.
                        SetupLoadAssetBundle();
						ChangePhase(Phase.Manifest);
                    }
                },
                (ex) =>
                {
                    ChangePhase(Phase.NetworkError, Phase.Startup);
                }
            );
        }

        /// <summary>
        /// Also resets both list flags, so the first entry to AssetBundleList loads both lists.
        /// </summary>
        private void SetupLoadAssetBundle()
        {
            StartDownloadBanner();
            isLoadedBootAssetBundleList = false;
            isLoadedAssetBundleList = false;
        }
        /// <summary>
        /// Unloads earlier parameter data before loading, including on a run after NetworkError.
        /// Success moves to AssetBundleList; failure moves to NetworkError with Manifest as the
        /// return phase.
        /// </summary>
        private void LoadAssetBundleParam()
        {
            SingleObject<AssetBundleResource.ABRManager>.instance.UnloadAssetBundleParam();
            mpb.StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadAssetBundleParam(
                () =>
                {
                    ChangePhase(Phase.AssetBundleList);
                },
                () =>
                {
                    ChangePhase(Phase.NetworkError, Phase.Manifest);
                }
            ));
        }
        /// <summary>
        /// Called only from Complete, after SaveCacheList has run.
        /// </summary>
        private void DeleteUnusedCache()
        {
            UserCaching.AssetBundleCaching.DeleteUnusedCache();
        }

        /// <summary>
        /// Starts both list loads at once. Each completion calls CheckAssetBundleLists, and only
        /// the second completion proceeds.
        /// </summary>
        private void LoadAssetBundleLists()
        {
            if (!isLoadedBootAssetBundleList)
            {
                LoadBootAssetBundleList();
            }
            if (!isLoadedAssetBundleList)
            {
                LoadAssetBundleList();
            }

        }
        /// <summary>
        /// Runs the cache step on the trimmed boot list once both flags are set. A true result goes
        /// to Download, which polls the cache; false goes straight to DataloadList.
        /// </summary>
        private void CheckAssetBundleLists()
        {
            if (isLoadedBootAssetBundleList && isLoadedAssetBundleList)
            {
                cache.Cache(
                    TrimAssetBundle(assetBundleList),
                    (result) =>
                    {
                        if (result)
                        {
                            ChangePhase(Phase.Download);
                        }
                        else
                        {
                            ChangePhase(Phase.DataloadList);
                        }
                    }
                );
            }
        }
        /// <summary>
        /// Path and name are formatted with the current language, so the list requested depends on
        /// the language. A null text and the error callback both lead to NetworkError, returning to
        /// AssetBundleList.
        /// </summary>
        private void LoadBootAssetBundleList()
        {
            mpb.StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadObfuscatedTextCoroutine(
                string.Format(GameConfig.ASSET_BUNDLE_FIRST_DATA_PATH, mpb.ed.language.ToString()),
                string.Format(GameConfig.ASSET_BUNDLE_FIRST_DATA_NAME, mpb.ed.language.ToString()),
                true,
                false,
                (text) =>
                {
                    if (text != null)
                    {
                        var jsonText = (string)text;

                        // Clearing before AddRange makes a repeated load replace the entries
                        // rather than append duplicates.
                        assetBundleList.Clear();
                        assetBundleList.AddRange(
                            new List<AssetBundleAssetData>(
                                StringUtil.Deserialize<AssetBundleAssetData[]>(jsonText, true)
                            ));
                        isLoadedBootAssetBundleList = true;
                        CheckAssetBundleLists();
                    }
                    else
                    {
                        ChangePhase(Phase.NetworkError, Phase.AssetBundleList);
                    }
                },
                (name) =>
                {
                    ChangePhase(Phase.NetworkError, Phase.AssetBundleList);
                }
            ));
        }

		/// <summary>
		/// Loads the second list the same way, but its entries go to nm.SetAssetConvertData instead
		/// of assetBundleList. This page therefore never caches them or matches them for dataload.
		/// </summary>
		private void LoadAssetBundleList()
        {
            mpb.StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadObfuscatedTextCoroutine(
                string.Format(GameConfig.ASSET_BUNDLE_DATA_PATH, mpb.ed.language.ToString()),
                string.Format(GameConfig.ASSET_BUNDLE_DATA_NAME, mpb.ed.language.ToString()),
                true,
                false,
                (text) =>
                {
					if (text != null)
					{
						var jsonText = (string)text;
						mpb.nm.SetAssetConvertData(
							StringUtil.Deserialize<AssetBundleAssetData[]>(jsonText, true)
						);

						isLoadedAssetBundleList = true;
						CheckAssetBundleLists();
					}
					else
					{
						ChangePhase(Phase.NetworkError, Phase.AssetBundleList);
					}
				},
                (name) =>
                {
					ChangePhase(Phase.NetworkError, Phase.AssetBundleList);
				}
            ));
        }
        /// <summary>
        /// Clears the data the load callbacks fill, and the queued load params, before rebuilding,
        /// so re-entering DataloadList does not queue entries twice. DataloadListTask then moves to
        /// Dataload on its own.
        /// </summary>
        private void CreateDataloadList()
        {
            mpb.ed.ClearListInBoot();
            loadParams.Clear();
            mpb.StartCoroutine(DataloadListTask());
        }
        /// <summary>
        /// Queues each entry under the first word list it matches, with that list's callback. When
        /// a path could match several lists, later lists never see it, so order matters. Entries
        /// that match no list are not loaded. After all entries are processed the task changes to
        /// Dataload, which starts the loads.
        /// </summary>
        private IEnumerator DataloadListTask()
        {
            var limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;
            foreach (var data in assetBundleList)
            {
				if (AddLoadParam(
					true,
					data,
					languageFontMainParams,
					(ed, asset, d) =>
					{
						ed.SetLanguageFont(asset);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					languageFontSubParams,
					(ed, asset, d) =>
					{
						ed.SetLanguageSubFont(asset);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					languageStringParams,
					(ed, asset, d) =>
					{
						ed.SetLanguageString(asset);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					ngWordDataParams,
					(ed, asset, d) =>
					{
						ed.NgWordData(asset);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					setNotesParams,
					(ed, asset, d) =>
					{
						ed.SetNotes(asset);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					setAgreementParams,
					(ed, asset, d) =>
					{
						ed.SetAgreement(asset);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					setQuotientParams,
					(ed, asset, d) =>
					{
						ed.SetQuotient(asset);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					setSettlementParams,
					(ed, asset, d) =>
					{
						ed.SetSettlement(asset);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					setPrivacyPolicy,
					(ed, asset, d) =>
					{
						ed.SetPrivacyPolicy(asset);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					setCurrency,
					(ed, asset, d) =>
					{
						ed.SetCurrency(asset);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					setRightsExpression,
					(ed, asset, d) =>
					{
						ed.SetRightsExpression(asset);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					setPlayerParamInfoParams,
					(ed, asset, d) =>
					{
						ed.SetPlayerParamInfo(asset);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					commonTextureListParams,
					(ed, asset, d) =>
					{
						ed.SetTextList(asset, ResourceManager.TextureNamesType.CommonTextures);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					criAudioParams,
					(ed, asset, d) =>
					{
						ed.SetCriAudio(asset);
					}
				))
                {
                    continue;
                }
                if (AddLoadParam(
					true,
					data,
					atlasParams,
					(ed, asset, d) =>
					{
						ed.CheckAtlasTextureCRC(asset);
					}
				))
                {
                    continue;
                }

                // A matched entry continues the loop before reaching this check, so time is
                // measured only after an entry that matched no list. A long run of matching
                // entries is therefore handled within one frame.
                if (Time.realtimeSinceStartup > limitTime)
                {
                    yield return null;      // 間伐入れる
                    limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;
                }
            }
            ChangePhase(Phase.Dataload);
        }

        /// <summary>
        /// Resets the text image list through rm and starts the queued loads. UpdatePhase then
        /// polls load.Update and moves to Banner when it returns true.
        /// </summary>
        private void LoadAssetBundle()
        {
            mpb.ed.rm.ResetTextImageList();
            load.Load(loadParams);
        }
        /// <summary>
        /// Saves the cache list and relinks atlas textures. In the callback it deletes unused
        /// cache, destroys the pre-common manager and creates the common, system text, purchase and
        /// tutorial managers, plus the audio manager only when all three audio files for "nrb" are
        /// deployed. It then loads the notes scene at Notes_Top and sets the phase to Idle, so
        /// UpdatePhase does nothing more.
        /// </summary>
        private void Complete()
        {
            try
			{
                UserCaching.AssetBundleCaching.SaveCacheList(true);

                mpb.StartCoroutine(SetAtlasTextureReference(() =>
                {
                    DeleteUnusedCache();

                    SingleObject<ProjectManager>.instance.DestroyPreCommonManager();
                    SingleObject<ProjectManager>.instance.CreateCommonManager();
                    SingleObject<ProjectManager>.instance.CreateSystemTextManager();
                    SingleObject<ProjectManager>.instance.CreatePurchaseManager();
                    SingleObject<ProjectManager>.instance.CreateTutorialManager();
                    if (IsDeployedCriAudio("nrb"))
                        SingleObject<ProjectManager>.instance.CreateCriAudioManager();

                    // Top画面へ
                    mpb.sm.LoadScene(SceneList.SceneNotes, TransitMode.Notes_Top, false, false);
                    ChangePhase(Phase.Idle);
                }));
            }
            catch (Exception)
			{
            
            }
        }

        /// <summary>
        /// Returns true whenever the path matches, whether or not anything was queued. With isLoad
        /// true it queues a LoadParam pairing the entry with its callback; with isLoad false it
        /// runs the callback at once with a null asset. Every call in DataloadListTask passes true.
        /// </summary>
        private bool AddLoadParam(bool isLoad, AssetBundleAssetData assetData, List<string> words, AssetBundleResource.LoadCallback callback)
        {
            if (AssetBundleResource.ABRManager.IsContainedAssetBundlePath(assetData.asset_path, words))
            {
                if (isLoad)
                {
                    loadParams.Add(new AssetBundleResource.LoadParam(assetData, callback));
                }
                else
                {
                    if (callback != null)
                    {
                        callback(mpb.ed, null, assetData);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// isBannerStart stays true from here on, which lets UpdateBannerDownload tell a started
        /// download from one not yet begun. Only the callbacks write isBannerSucceed.
        /// </summary>
        private void StartDownloadBanner()
        {
            isBannerStart = true;
            isBannerDone = false;
            SingleObject<BannerDownloader>.instance.LoadAllTitleBanners(
                () =>
                {
                    isBannerDone = true;
                    isBannerSucceed = true;
                },
                () =>
                {
                    isBannerDone = true;
                    isBannerSucceed = false;
                }
            );
        }

        /// <summary>
        /// Restarts the download only when the last attempt has finished and failed. Clearing
        /// isBannerDone makes the Banner phase wait for the new attempt's callbacks. The method
        /// always returns to Banner, which reads the flags again.
        /// </summary>
        private void RetryBannerDownload()
        {
            if (isBannerDone && !isBannerSucceed)
            {
                isBannerDone = false;
                SingleObject<BannerDownloader>.instance.RetryDownload(0f);
            }
            ChangePhase(Phase.Banner);
        }

        /// <summary>
        /// Waits until the banner download has both started and finished. Success completes the
        /// boot; failure opens the network error dialog and resumes at BannerRetry once it closes.
        /// </summary>
        private void UpdateBannerDownload()
        {
            if (isBannerStart && isBannerDone)
            {
                if (isBannerSucceed)
                {
					ChangePhase(Phase.Complete);
                }
                else
                {
                    ChangePhase(Phase.NetworkError, Phase.BannerRetry);
                }
            }
        }

        private void SetProgressText(string text)
        {
            pageBootDownload.progress.text = text;
        }
        /// <summary>
        /// Each call moves fromProgress 10% of the way toward the target. Easing from 0 toward 1/7
        /// (about 0.143), the first frame shows 0.0143 and the next about 0.0271. When current
        /// reaches max the value snaps to the target, so Complete (7 of 7) fills the slider at
        /// once. With max zero or less, current itself is clamped to 0..1.
        /// </summary>
        private void SetProgress(int current, int max)
        {
            toProgress = 0f;
            if (max > 0)
            {
                toProgress = Mathf.Clamp01((float)current / (float)max);
            }
            else
            {
                toProgress = Mathf.Clamp01((float)current);
            }
            var progress = fromProgress = Mathf.Lerp(fromProgress, toProgress, 0.1f);
            if (current >= max)
            {
                progress = fromProgress = toProgress;
            }
            pageBootDownload.slider.value = progress;
        }
        /// <summary>
        /// True only when the acf, acb and awb files for the name are all deployed. Complete uses
        /// this to decide whether to create the audio manager.
        /// </summary>
        private bool IsDeployedCriAudio(string fileName)
        {
            return
                CriAudioManager.IsDeployedAcf(fileName) && CriAudioManager.IsDeployedAcb(fileName) && CriAudioManager.IsDeployedAwb(fileName);
        }

        /// <summary>
        /// The whole body runs on the coroutine's first step, so the callback executes during the
        /// StartCoroutine call in Complete and carries the rest of that step.
        /// </summary>
        private IEnumerator SetAtlasTextureReference(Action callback)
        {
            // アトラステクスチャーを持つUIAtlasにアトラステクスチャーを再リンクさせる
            mpb.rm.SetAtlasTexture(pageBootDownload.atlases, pageBootDownload.atlasTextureIds);

            if (callback != null)
                callback();
            yield break;
        }
    }
    /// <summary>
    /// Page for Boot_Storage that adds nothing to the base page behaviour.
    /// </summary>
    [Serializable]
    private class PageStorage : PageBase
    {
        public PageStorage(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        public override void Start()
        {
            base.Start();
        }
        public override void End()
        {
            base.End();
        }
        public override void Update()
        {
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Boot_Storage == transitMode;
        }
    }
    /// <summary>
    /// Page for Boot_JailBreak that adds nothing to the base page behaviour.
    /// </summary>
    [Serializable]
    private class PageJailBreak : PageBase
    {
        public PageJailBreak(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        public override void Start()
        {
            base.Start();
        }
        public override void End()
        {
            base.End();
        }
        public override void Update()
        {
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Boot_JailBreak == transitMode;
        }
    }
    /// <summary>
    /// Holds the network error dialog settings. PageNetworkError creates the window itself on first
    /// use.
    /// </summary>
    [Serializable]
    public class DataPageDialogWindow : CommonDialogSetting
    {
    }

    /// <summary>
    /// Shown for Boot_NetworkError, alongside the download page. The dialog window is created the
    /// first time the page starts without one, and its UI is refreshed on every start.
    /// </summary>
    [Serializable]
    public class PageNetworkError : PageBase
    { 
	    public PageNetworkError(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        private DataPageDialogWindow pageDialogWindow { get { return bm.dataPageDialogWindow; } }
        public override void Start()
        {
            base.Start();
            if (pageDialogWindow.window == null)
            { 
                pageDialogWindow.CreateWindow(
                    cpm.rootPageDialogWindow,
                    cpm.OnClickDialogYes,
                    cpm.OnClickDialogNo,
                    null
                );

            }
            pageDialogWindow.UpdateUI();
        }
        public override void End()
        {
            base.End();
        }
        public override void Update()
        {
            base.Update();

            if ((isOnChanged) && (isOn))
            {
            }
            if ((isTweensOnChanged) && (!isTweensOn()))
            {
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Boot_NetworkError == transitMode;
        }
        /// <summary>
        /// Stores the title, body, button labels and callbacks in the dialog data before switching
        /// to Boot_NetworkError, so UpdateUI in Start shows them. With _isCloseNowPage set, the
        /// current scene's page is first sent to Transit_NONE.
        /// </summary>
        public void Open(string _title,string _body,string yesButton,string noButton,Action<Action> _yesCallback,Action<Action> _noCallback,bool _isCloseNowPage=false)
        {
            pageDialogWindow.SetState(_title, _body, yesButton, noButton, _yesCallback, _noCallback);
            if (_isCloseNowPage)
            {
                mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
            }
            mpb.TransitPage(TransitMode.Boot_NetworkError);
        }
        /// <summary>
        /// Leaves the error page by moving this manager to Common_In.
        /// </summary>
        public void Close()
        { 
			mpb.TransitPage(TransitMode.Common_In);
        }

    }
    /// <summary>
    /// Labels filled from the saved selections each time the confirm page starts.
    /// </summary>
    [Serializable]
    public class DataPageSelectConfirm
    {
        public UILabel serverValue;
        public UILabel languageValue;
        public UILabel countryValue;
    }
    public class PageSelectConfirm : PageBase
    {
        public PageSelectConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        private DataPageSelectConfirm pageSelectConfirm { get { return bm.dataPageSelectConfirm; } }
        /// <summary>
        /// Fills the three labels from region_code, the current language and country_code.
        /// country_code is used directly as an index into the country list, so it must lie within
        /// that list.
        /// </summary>
        public override void Start()
        {
            base.Start();
            RegionAssetData regionAsset = mpb.rm.GetRegionAssetData( mpb.ed.userInfo.region_code );
            pageSelectConfirm.serverValue.text = regionAsset.regionName;
            pageSelectConfirm.languageValue.text = mpb.ed.rm.GetLanguageConfigData(mpb.ed.language.ToString()).english;
            pageSelectConfirm.countryValue.text = mpb.ed.rm.getCountryList[mpb.ed.userInfo.country_code].english;
        }
        public override void End()
        {
            base.End();
        }
        public override void Update()
        {
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Boot_SelectConfirm == transitMode;
        }
        protected override void OnChange(bool isOn)
        {
            base.OnChange(isOn);
        }
    }
    [Serializable]
    public class DataPageSelectCountry
    {
        public CommonButtonSetting okButtonSetting;
        public InfiniteScrollSelectCountryList list;
    }
    public class PageSelectCountry : PageBase
    {
        /// <summary>
        /// The list is initialized once, when BootManager.Start builds the page after the
        /// pre-common wait. Start only re-enables the scroll bar and resets the scroll position
        /// each time the page shows, and End hides the bar.
        /// </summary>
        public PageSelectCountry(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            pageSelectCountry.list.Initialize(mpb.rm.getCountryList);
        }
        private DataPageSelectCountry pageSelectCountry { get { return bm.dataPageSelectCountry; } }
        public override void Start()
        {
            base.Start();
            pageSelectCountry.list.SetActiveScrollBar(true);
            pageSelectCountry.list.ResetScrollPosition();
        }
        public override void End()
        {
            base.End();
            pageSelectCountry.list.SetActiveScrollBar(false);
        }
        public override void Update()
        {
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Boot_SelectCountry == transitMode;
        }
        protected override void OnChange(bool isOn)
        {
            base.OnChange(isOn);
        }
    }
    [Serializable]
    public class DataPageSelectLanguage
    {
        public CommonButtonSetting okButtonSetting;
        public InfiniteScrollSelectLanguageList list;
    }
    public class PageSelectLanguage : PageBase
    {
        /// <summary>
        /// Follows the same pattern as the country page, filled from the language list through
        /// ed.rm.
        /// </summary>
        public PageSelectLanguage(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            pageSelectLanguage.list.Initialize(mpb.ed.rm.getLanguageList);
        }
        private DataPageSelectLanguage pageSelectLanguage { get { return bm.dataPageSelectLanguage; } }
        public override void Start()
        {
            base.Start();
            pageSelectLanguage.list.SetActiveScrollBar(true);
            pageSelectLanguage.list.ResetScrollPosition();
        }
        public override void End()
        {
            base.End();
            pageSelectLanguage.list.SetActiveScrollBar(false);
        }
        public override void Update()
        {
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Boot_SelectLanguage == transitMode;
        }
        protected override void OnChange(bool isOn)
        {
            base.OnChange(isOn);
        }
    }
    /// <summary>
    /// isFrame tracks whether the recommended server frame is shown. The two static flags are
    /// shared by every instance and outlive the page; the constructor and OnClickAppropriateServer
    /// both set Recommended_SelectState true.
    /// </summary>
    [Serializable]
    public class DataPageSelectServer
    {
        public CommonButtonSetting okButtonSetting;
        public InfiniteScrollSelectServerList list;
        public bool isFrame;
        public UILabel AppropriateServerNameValue;
        public UISprite AppropriateServerFrameValue;

        public static bool Recommended_SelectState;
        public static bool Other_SelectState;
    }
    public class PageSelectServer : PageBase
    {
        /// <summary>
        /// Shows the region saved in region_code as the recommended server and fills the list with
        /// the regions returned by GetRegionAssetNoPickUpList for that code. A UnityException
        /// anywhere in this setup is caught, and the steps after the one that threw do not run.
        /// </summary>
        public PageSelectServer(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            try
            {
                DataPageSelectServer.Recommended_SelectState = true;
                RegionAssetData regionAsset = null;
                regionAsset = mpb.ed.rm.GetRegionAssetData((GameConfig.RegionList)mpb.ed.userInfo.region_code);
                pageSelectServer.AppropriateServerNameValue.text = regionAsset.regionName;
                pageSelectServer.AppropriateServerFrameValue.enabled = false;
                pageSelectServer.list.Initialize(mpb.rm.GetRegionAssetNoPickUpList(mpb.ed.userInfo.region_code));
                pageSelectServer.isFrame = !pageSelectServer.isFrame;
                pageSelectServer.AppropriateServerFrameValue.enabled = pageSelectServer.isFrame;
                pageSelectServer.okButtonSetting.ChangeGrayOutMode(false);
            }
            catch (UnityException) { }
            
            
        }
        private DataPageSelectServer pageSelectServer { get { return bm.dataPageSelectServer; } }
        public override void Start()
        {
            base.Start();
            pageSelectServer.list.SetActiveScrollBar(true);
            pageSelectServer.list.ResetScrollPosition();
        }
        public override void End()
        {
            base.End();
            pageSelectServer.list.SetActiveScrollBar(false);
        }
        /// <summary>
        /// Recomputes isFrame from the static Recommended_SelectState every frame and shows the
        /// frame sprite to match, so a change to that flag made elsewhere appears on the next
        /// frame.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if(!DataPageSelectServer.Recommended_SelectState)
            {
                pageSelectServer.isFrame = false;
            }
            else
            {
                pageSelectServer.isFrame = true;
            }
            pageSelectServer.AppropriateServerFrameValue.enabled = pageSelectServer.isFrame;
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Boot_SelectServer == transitMode;
        }
        protected override void OnChange(bool isOn)
        {
            base.OnChange(isOn);
        }
    }
}
