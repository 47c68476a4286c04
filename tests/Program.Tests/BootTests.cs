using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using AssetBundleResource;
using UnityEngine;
using UserCaching;
using Xunit;
using static LocalServer;

/// <summary>
/// Each test gets a new instance, so the served files and the bundle list start empty, while the
/// engine's statics are reset around every test.
/// </summary>
public class BootTests : IDisposable
{
	readonly string oldDirectory = Environment.CurrentDirectory;
	// ProjectManager's Awake sets the frame rate (and so the engine's time step); the engine's Reset puts the step back but keeps the frame rate
	readonly int oldFrameRate = Application.targetFrameRate;
	readonly float oldFrameStep = EngineLoop.FrameStep;
	// persistentDataPath (the asset bundle cache, PlayerPrefs) in a folder of these tests' own: one for the run, as the cache's state is static
	static readonly string dataDirectory = Directory.CreateTempSubdirectory("boottests").FullName;

	public BootTests()
	{
		EngineLoop.Reset();
		// The saved data goes under the tests' own folder until Dispose brings the old directory
		// back.
		Environment.CurrentDirectory = dataDirectory;
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		// SceneManager keeps "the managers are made" in statics once true: the next tests start without the managers
		foreach (string flag in new[] { "_isInitialize", "_isInitializePreCommon", "_isInitializeCommon" })
			typeof(SceneManager).GetField(flag, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		Environment.CurrentDirectory = oldDirectory;
		Application.targetFrameRate = oldFrameRate;
		// The step is put back after the frame rate, so the value saved at the start is the one
		// that stays.
		EngineLoop.FrameStep = oldFrameStep;
	}

	// The bundles on the asset bundle server (a zip of one asset each) by path, and their parameters
	readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
	readonly List<AssetBundleCache> bundles = new List<AssetBundleCache>();

	/// <summary>The game server and the asset bundle server on 127.0.0.1: startup.json, the bundle parameters and the bundles.</summary>
	LocalServer Server(string startUp = "")
	{
		// Declared before the handler so the handler can read server.url; it only runs on a
		// request, by which time the assignment is done.
		LocalServer server = null;
		return server = new LocalServer(path =>
		{
			// startUp is spliced in as extra members and must end with a comma. The asset bundle
			// base URL points back at this server under "ab/", so bundle requests come to this
			// same handler.
			if (path == "/api/base/startup.json") return "{\"status_code\":200," + startUp + "\"base_url_assetbundle\":\"" + server.url + "ab/\"}";
			if (path == "/ab/Android/assetbundlelist_param.json")
				return Encoding.UTF8.GetBytes(StringUtil.Serialize(new AssetBundleCaches { bundleVersion = 1, assetBundleCache = bundles }, false));
			// The handler and the test thread both use files, always under this lock; unknown
			// paths answer 404.
			lock (files) return files.TryGetValue(path, out byte[] body) ? body : 404;
		});
	}

	/// <summary>Puts a bundle (a zip of one asset) on the server and in the bundle parameters.</summary>
	void AddBundle(string path, string assetName, byte[] asset, string hash)
	{
		MemoryStream zip = new MemoryStream();
		// leaveOpen keeps the stream usable after the archive is disposed.
		using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
		using (Stream s = archive.CreateEntry(assetName).Open()) s.Write(asset, 0, asset.Length);
		// Read only after the archive is disposed, which completes the zip.
		byte[] bytes = zip.ToArray();
		// The first CRC byte becomes the high byte: 12 34 56 78 gives 0x12345678.
		byte[] crc = new CRC32().ComputeHash(bytes);
		lock (files) files["/ab/Android/" + path] = bytes;
		// One parameter entry per path, so a re-added bundle replaces the old one.
		bundles.RemoveAll(b => b.URL == path);
		bundles.Add(new AssetBundleCache(path, Hash128.Parse(hash), (uint)(crc[0] << 24 | crc[1] << 16 | crc[2] << 8 | crc[3])));
	}

	/// <summary>
	/// 32 hex digits without dashes, the form Hash128.Parse takes; a fresh one per bundle.
	/// </summary>
	static string Hash() { return Guid.NewGuid().ToString("N"); }

	/// <summary>The first two phases of the boot download: startup (the game server gives the asset bundle server), then the manifest.</summary>
	static void StartUpAndLoadManifest(LocalServer server)
	{
		// Startup: the game server gives the asset bundle server
		NetworkManager nm = SingleObject<NetworkManager>.instance;
		nm.syvalixURL = server.url;
		bool? started = null;
		// The error path also sets a value, so the wait below ends either way.
		nm.StartUp(res => started = NetworkManager.IsStartUpConflictResponseOk((Net.StatusCode)res.status_code), ex => started = false);
		RunUntil(() => started != null);
		Assert.True(started);

		// Manifest: the hash and CRC of every bundle
		ABRManager abrm = SingleObject<ABRManager>.instance;
		bool? manifest = null;
		// Drops any parameters already loaded, so this server's list is the one read.
		abrm.UnloadAssetBundleParam();
		abrm.StartCoroutine(abrm.LoadAssetBundleParam(() => manifest = true, () => manifest = false));
		RunUntil(() => manifest != null);
		Assert.True(manifest);
	}

	[Fact]
	public void LoadingSceneBootRunsBootManager()
	{
		Resources.RegisterPrefab("Prefabs/Manager/PreCommonManager", typeof(PreCommonManager));
		Resources.RegisterPrefab("Prefabs/Manager/ProjectManager", go =>
			go.AddComponent<ProjectManager>().preCommonManagerPrefab = Resources.Load<GameObject>("Prefabs/Manager/PreCommonManager"));
		EngineLoop.RegisterScene("SceneBoot", typeof(BootManager));
		UnityEngine.SceneManagement.SceneManager.LoadScene("SceneBoot");
		// One step runs Awake only; Start follows on the next step.
		EngineLoop.Step();

		// Awake: the root is named for its scene, registered with the game's SceneManager, which made the managers
		BootManager boot = UnityEngine.Object.FindObjectOfType<BootManager>();
		Assert.Equal("SceneBoot", boot.name);
		Assert.Same(boot, SingleObject<SceneManager>.instance.GetSceneCache(SceneList.SceneBoot));
		Assert.Equal("1 / 8", boot.GetBootProgressText());
		Assert.True(SingleObject<ProjectManager>.isInstance && SingleObject<ExternalData>.isInstance && SingleObject<ResourceManager>.isInstance);
		Assert.False(SingleObject<PreCommonManager>.isInstance);

		// Start: the pre-common manager from ProjectManager's prefab
		EngineLoop.Step();
		Assert.True(SingleObject<PreCommonManager>.isInstance);
	}

	[Fact]
	public void BootDownloadsTheBundleListAndCachesTheBundles()
	{
		using (LocalServer server = Server())
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			string listPath = string.Format(GameConfig.ASSET_BUNDLE_FIRST_DATA_PATH, ed.language.ToString());
			string listName = string.Format(GameConfig.ASSET_BUNDLE_FIRST_DATA_NAME, ed.language.ToString());
			// Obfuscated as the game's assets are: its XOR transform is its own inverse
			AddBundle(listPath, listName, ObfuscatedText.DecodeToBin(Encoding.UTF8.GetBytes(
				"[{\"asset_path\":\"rulesbin/agreement.bytes\",\"asset_name\":\"agreement.bytes\",\"size\":10}]")), Hash());
			// The list gives size 10 for this bundle; that declared size, not the served bytes, is
			// what assetBundleSize reports below.
			AddBundle("rulesbin/agreement.bytes", "agreement.bytes", Encoding.UTF8.GetBytes("terms"), Hash());

			StartUpAndLoadManifest(server);
			ABRManager abrm = SingleObject<ABRManager>.instance;

			// The bundle list (obfuscated JSON in a bundle)
			string text = null;
			// A failed load sets "", so the wait ends.
			abrm.StartCoroutine(abrm.LoadObfuscatedTextCoroutine(listPath, listName, true, false, t => text = t, name => text = ""));
			RunUntil(() => text != null);
			List<AssetBundleAssetData> list = new List<AssetBundleAssetData>(StringUtil.Deserialize<AssetBundleAssetData[]>(text, true));
			Assert.Equal("rulesbin/agreement.bytes", list[0].asset_path);
			Assert.False(ABRManager.IsCached(list[0]));

			// Download: what is not cached yet
			ABRCache cache = new ABRCache();
			bool? toDownload = null;
			cache.Cache(list, r => toDownload = r);
			RunUntil(() => toDownload != null);
			Assert.True(toDownload);
			Assert.Equal(10, cache.assetBundleSize);
			// Update is pumped until it reports true.
			RunUntil(() => cache.Update());
			Assert.True(ABRManager.IsCached(list[0]));

			// The next boot finds everything cached and downloads nothing
			int asked = server.paths.Count;
			cache.Cache(list, r => toDownload = r);
			RunUntil(() => toDownload == false);
			Assert.Equal(asked, server.paths.Count);
		}
	}

	[Fact]
	public void APackedBundleStillServesItsDataFromTheCacheAfterAMissingId()
	{
		using (LocalServer server = Server())
		{
			// The asset carries the id it packs, as "_1", and id 1 is asked below.
			AddBundle("mapinfobin/mapinfo.bytes", "mapinfo.bytes_1", ObfuscatedText.DecodeToBin(Encoding.UTF8.GetBytes("{\"id\":1}")), Hash());
			StartUpAndLoadManifest(server);
			ABRManager abrm = SingleObject<ABRManager>.instance;
			string got = null;
			// got is cleared before each load, so each wait sees only its own result.
			Action<string> ask = id => { got = null; abrm.StartCoroutine(abrm.LoadObfuscatedPackingTextCoroutine("mapinfobin/mapinfo.bytes", "mapinfo.bytes", id, true, false, t => got = t, name => got = "failed")); };

			ask("1");
			RunUntil(() => got != null);
			Assert.Equal("{\"id\":1}", got);

			// From now on only the cache: an id the bundle lacks fails, the next one still loads
			lock (files) files.Clear();
			ask("9");
			RunUntil(() => got != null);
			Assert.Equal("failed", got);
			ask("1");
			RunUntil(() => got != null);
			Assert.Equal("{\"id\":1}", got);
		}
	}

	[Fact]
	public void AcceptingTheTermsOnTheTitleIsKeptForTheNextStart()
	{
		TitleManager title = new GameObject("title").AddComponent<TitleManager>();
		SingleObject<ExternalData>.instance.userInfo.IsAgreementConfirm = false;
		// Saved as false first, so reading true back can only come from the click.
		SingleObject<ExternalData>.instance.userInfo.Save();
		title.OnClickAgreementCheckOk();
		Assert.True(new UserInfo().Load(0).IsAgreementConfirm);
	}

	/// <summary>A new child of the parent (a scene or prefab object).</summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// false keeps the child's local position as made.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static T Child<T>(GameObject parent) where T : Component { return Child(parent, typeof(T).Name).AddComponent<T>(); }

	// A new player's start: the scenes loaded, and the server page's region name
	readonly List<string> loaded = new List<string>();
	UILabel serverName;
	/// <summary>
	/// The language of a new UserInfo, since the fresh install below has none saved; it names the
	/// bundle list paths.
	/// </summary>
	static readonly string Language = ((LanguageStringParams.LANGUAGE)new UserInfo().language).ToString();

	/// <summary>A first start on a fresh install, through the start's own sequence (launcher, boot, notes) up to the title, with the
	/// managers' prefabs and the boot and title scenes' objects (the Unity project's part) and the boot's and the game's bundle lists given.</summary>
	TitleManager StartToTitle(LocalServer server, string bootList, string gameList)
	{
		// The managers' prefabs; the project manager's holds the resource manager with the one region, served here
		Resources.RegisterPrefab("Prefabs/Manager/PreCommonManager", go =>
		{
			PreCommonManager pcm = go.AddComponent<PreCommonManager>();
			pcm.pageManager = Child<PreCommonPageManager>(go);
			pcm.pageManager.dataPageCommon.systemMask = Child<BoxCollider>(go);
		});
		Resources.RegisterPrefab("Prefabs/Manager/CommonManager", go =>
		{
			CommonManager cm = go.AddComponent<CommonManager>();
			cm.pageManager = Child<CommonPageManager>(go);
			cm.systemFade = Child<SystemFade>(go);
			cm.systemFade.gameObject.AddComponent<UIOperator>();
			cm.LastLayer = Child(go, "LastLayer");
			cm.CommonLayer = Child(go, "CommonLayer");
			cm.StoryLayer = Child(go, "StoryLayer");
			cm.SystemLayer = Child(go, "SystemLayer");
			CommonPageManager.DataPageOtherMenuSetting setting = cm.pageManager.dataPageOtherMenuSetting;
			// One slider stands in for all three volume sliders.
			setting.BgmSlider = setting.SeSlider = setting.VoiceSlider = Child<UISlider>(go);
		});
		Resources.RegisterPrefab("Prefabs/Manager/SystemTextManager", go => go.AddComponent<SystemTextManager>().stpm = Child<SystemTextPageManager>(go));
		Resources.RegisterPrefab("Prefabs/Manager/PurchaseManager", typeof(PurchaseManager));
		Resources.RegisterPrefab("Prefabs/Manager/TutorialManager", typeof(TutorialManager));
		Resources.RegisterPrefab("Prefabs/Manager/ProjectManager", go =>
		{
			// Its builder loads the managers' prefabs by the paths registered above.
			ProjectManager pm = go.AddComponent<ProjectManager>();
			pm.preCommonManagerPrefab = Resources.Load<GameObject>("Prefabs/Manager/PreCommonManager");
			pm.commonManagerPrefab = Resources.Load<GameObject>("Prefabs/Manager/CommonManager");
			pm.systemTextManagerPrefab = Resources.Load<GameObject>("Prefabs/Manager/SystemTextManager");
			pm.purchaseManagerPrefab = Resources.Load<GameObject>("Prefabs/Manager/PurchaseManager");
			pm.tutorialManagerPrefab = Resources.Load<GameObject>("Prefabs/Manager/TutorialManager");
			RegionAsset regions = go.AddComponent<RegionAsset>();
			// The only region points at this server; its name is checked against the server page.
			regions.regionList.Add(new RegionAssetData((int)GameConfig.RegionList.Tokyo, "Tokyo", "ja", server.url, ""));
			go.AddComponent<ResourceManager>().regionAssetBNE = regions;
		});

		// The start's scene table, and the boot scene's objects: the camera, the language, country and server pages and the download page's progress
		Program.RegisterScenes();
		EngineLoop.RegisterScene("SceneBoot", typeof(BootManager), go =>
		{
			BootManager boot = go.GetComponent<BootManager>();
			boot.mainCamera = Child<UICamera>(go);
			// Kept for the check on the server page's region name.
			boot.dataPageSelectServer.AppropriateServerNameValue = serverName = Child<UILabel>(go);
			boot.dataPageSelectServer.AppropriateServerFrameValue = Child<UISprite>(go);
			boot.dataPageSelectServer.list = Child<InfiniteScrollSelectServerList>(go);
			boot.dataPageSelectServer.okButtonSetting = Child<CommonButtonSetting>(go);
			boot.dataPageSelectCountry.list = Child<InfiniteScrollSelectCountryList>(go);
			boot.dataPageSelectLanguage.list = Child<InfiniteScrollSelectLanguageList>(go);
			boot.dataPageBootDownload.progress = Child<UILabel>(go);
			boot.dataPageBootDownload.slider = Child<UISlider>(go);
		});

		// The title scene's objects: the input mask and the banner list
		EngineLoop.RegisterScene("SceneTitle", typeof(TitleManager), go =>
		{
			TitleManager title = go.GetComponent<TitleManager>();
			title.titleMask = Child(go, "titleMask");
			title.dataPageTitleBanner.bannerRollListAdviser = Child<TitleBannerRollListAdviser>(go);
		});

		// The bundle lists, the boot's and the game's
		AddBundle(string.Format(GameConfig.ASSET_BUNDLE_FIRST_DATA_PATH, Language), string.Format(GameConfig.ASSET_BUNDLE_FIRST_DATA_NAME, Language), ObfuscatedText.DecodeToBin(Encoding.UTF8.GetBytes(bootList)), Hash());
		AddBundle(string.Format(GameConfig.ASSET_BUNDLE_DATA_PATH, Language), string.Format(GameConfig.ASSET_BUNDLE_DATA_NAME, Language), ObfuscatedText.DecodeToBin(Encoding.UTF8.GetBytes(gameList)), Hash());

		// A fresh install: no saved player
		File.Delete(Path.Combine(Application.persistentDataPath, "userinfo0.json"));
		Action<string> onLoaded = loaded.Add;
		EngineLoop.SceneLoaded += onLoaded;
		TitleManager title = null;
		try
		{
			Program.Start();
			// The title can exist before it is ready.
			RunUntil(() => (title = UnityEngine.Object.FindObjectOfType<TitleManager>()) != null && title.isReady);
		}
		finally
		{
			// Unhooked even on failure, so the static event keeps no hold on this test's list.
			EngineLoop.SceneLoaded -= onLoaded;
		}
		return title;
	}

	[Fact]
	public void TheBootAndDownloaderDataLoadsReadTheLanguageStringsAndTheUnitListFromPrefabsInBundles()
	{
		// The extra startup members end with a comma, as the startup reply requires.
		using (LocalServer server = Server("\"m_loginbonus_continuity\":{\"1\":{\"login_count\":1}},\"m_loginbonus_total\":{\"1\":{\"login_count\":1}},"))
		{
			string language = "language/" + Language + "/string/languagestring.prefab";
			AddBundle(language, "languagestring.prefab", Encoding.UTF8.GetBytes(
				"LanguageStringAsset {\"lsd\":{\"dataLsd\":{\"lss\":[{\"id\":\"ticker_12\",\"languageString\":\"Welcome\"}]}}}"), Hash());
			AddBundle("unitdata/unitlist.prefab", "unitlist.prefab", Encoding.UTF8.GetBytes(
				"UnitList {\"units\":[{\"id\":7,\"nameJP\":\"Hero\",\"hp\":{\"s\":100}}]}"), Hash());

			// The boot's data load: the language strings
			StartToTitle(server, "[{\"asset_path\":\"" + language + "\",\"asset_name\":\"languagestring.prefab\"}]",
				"[{\"asset_path\":\"unitdata/unitlist.prefab\",\"asset_name\":\"unitlist.prefab\"}]");
			ExternalData ed = SingleObject<ExternalData>.instance;
			Assert.Equal("Welcome", ed.GetLanguageData("ticker_12"));

			// The downloader's data load: the unit list
			EngineLoop.RegisterScene("SceneDownLoader", typeof(DownLoaderPageManager), go =>
			{
				DownLoaderPageManager.DataPageDownLoaderLoginBonus bonus = MissionTests.WithParts(go.GetComponent<DownLoaderPageManager>()).dataPageDownLoaderLoginBonus;
				LoginBonusListItem bonusList = Child<LoginBonusListItem>(go);
				bonusList.loginBonusAnchors.Add(Child(bonusList.gameObject, "anchor").transform);
				bonus.loginBonusListItemPrefab = bonusList.gameObject;
				bonus.loginBonusItemPrefab = MissionTests.WithParts(Child<LoginBonusItem>(go)).gameObject;
			});
			// The downloader's data load reads the game list given to StartToTitle.
			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneDownLoader, TransitMode.DownLoader_DataLoader);
			RunUntil(() => ed.units.ContainsKey(7));
			Assert.Equal("Hero", ed.units[7].nameJP);
			Assert.Equal(100, ed.units[7].hp.s);
		}
	}

	[Fact]
	public void ANewPlayerGoesFromTheLauncherThroughTheBootToTheTermsOnTheTitle()
	{
		using (LocalServer server = Server())
		{
			// Empty lists: nothing to download.
			TitleManager title = StartToTitle(server, "[]", "[]");

			// The managers made on the way live on in the launcher; the server page was built for the default region; the terms come first
			Assert.Equal(new[] { "SceneLauncher", "SceneBoot", "SceneNotes", "SceneTitle" }, loaded);
			Assert.True(SingleObject<SceneManager>.isInstance && SingleObject<ExternalData>.isInstance && SingleObject<NetworkManager>.isInstance && SingleObject<CommonManager>.isInstance);
			Assert.Equal("Tokyo", serverName.text);
			Assert.Equal(TransitMode.Title_AgreementCheck, title.transitMode);
		}
	}
}
