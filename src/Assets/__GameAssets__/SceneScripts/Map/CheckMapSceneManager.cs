/*
 * Drives a scene that shows a single map. On startup it hides the shared UI layers, sets the panel
 * render queues, builds a one-pixel mask texture and loads asset-bundle path data into the
 * NetworkManager. Update then works as a small scheduler: queued enumerators are stepped one per
 * frame ahead of everything else. Once resourceCount reaches a non-zero downloadMaxCount and a map
 * id is set, StartMap places the MapRoot objects, fetches MapInfo and calls StartLoadMap.
 * MapLoader builds the map and reaches this manager's state only through the nested
 * MapLoaderAdaptor, while a zoom toggle eases the zoomRoot scale each frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using GameBattle;

/// <summary>
/// バトルシーン全体を管理するクラス
/// </summary>
public class CheckMapSceneManager : MonoBehaviour
{
	//====================================================================================================
	//シングルトンインスタンス
	//====================================================================================================
	private static CheckMapSceneManager _instance;
	/// <summary>
	/// Filled from the GameReferenceContainer on this same GameObject in Awake and cleared in
	/// OnDestroy, so container and grc return null after destruction.
	/// </summary>
	private GameReferenceContainer _container;
	public UITexture maskTexture;//iOS一回目真っ黒対策

	/// <summary>
	/// Compared against downloadMaxCount in Update; it is reset to 0 when a map load is kicked so
	/// the load is not restarted on the following frames.
	/// </summary>
	public int resourceCount;
	/// <summary>
	/// While this stays 0, Update never starts a map load, whatever resourceCount holds.
	/// </summary>
	public int downloadMaxCount;

	//====================================================================================================
	//外部インスタンス参照プロパティ
	//====================================================================================================
	///<summary>バトルシーンマネージャのシングルトンインスタンス</summary>
	public static CheckMapSceneManager instance { get { return _instance; } }
	/// <summary>リソース参照コンテナ</summary>
	public GameReferenceContainer container { get { return _container; } }
	///<summary>リソース参照コンテナ</summary>
	public GameReferenceContainer grc { get { return _container; } }
	///<summary>外部データ管理クラスのシングルトンインスタンス</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	///<summary>ネットワーク通信管理クラスのシングルトンインスタンス</summary>
	public NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
	///<summary>プロジェクト管理クラスのシングルトンインスタンス</summary>
	public ProjectManager pm { get { if(!SingleObject<ProjectManager>.isInstance){ ProjectManager.Create(); } return SingleObject<ProjectManager>.instance; } }
	///<summary>共通アセット管理クラスのシングルトンインスタンス</summary>
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
	///<summary>サウンド管理クラスのシングルトンインスタンス</summary>
	public AudioManager am { get { return SingleObject<AudioManager>.instance; } }
	///<summary>WebView管理クラスのシングルトンインスタンス</summary>
	public WebViewManager wvm { get { return SingleObject<WebViewManager>.instance; } }
	///<summary>リソース管理クラスのシングルトンインスタンス</summary>
	public ResourceManager rm { get { return SingleObject<ResourceManager>.instance; } }
	///<summary>アセットバンドル管理クラスのシングルトンインスタンス</summary>
	public AssetBundleResource.ABRManager abrm { get { return SingleObject<AssetBundleResource.ABRManager>.instance; } }
	///<summary>マップオブジェクト生成窓口クラス</summary>
	public MapObjSpriteCreate mosc { get { if(_mosc == null) { _mosc = SingleObject<MapObjSpriteCreate>.instance; } return _mosc; } set { _mosc = value; } }
	/// <summary>
	/// Cache behind mosc: the getter fills it from the singleton on first read, and a value
	/// assigned through the setter is returned instead.
	/// </summary>
	private MapObjSpriteCreate _mosc;

	//====================================================================================================
	//マップ情報
	//====================================================================================================
	///<summary>現在のBGマップのID</summary>
	public static uint _mapId;
	/// <summary>
	/// Reads and writes the static _mapId, so every instance shares one value; Awake resets it to
	/// 0, and Update only loads a map when it is above 0.
	/// </summary>
	public uint mapId
	{
		get { return _mapId; }
		set { _mapId = value; }
	}
	/// <summary>現在のマップ情報</summary>
	public MapInfo mapInfo { get; private set; }
	///<summary>最後に生成完了したマップID</summary>
	public uint prevMapBgId { get; set; }
	///<summary>通常マップオブジェクト配列</summary>
	public List<EnvEffect> mapEffects { get; set; }
	///<summary>ソートマップオブジェクト配列</summary>
	public List<MapObjSort> mapObjSorts { get; set; }
	///<summary>前面マップオブジェクト配列</summary>
	public List<MapObjSort> mapObjBacks { get; set; }
	///<summary>マップ生成が完了したか</summary>
	public bool isFinishedLoadMap { get; private set; }

	//====================================================================================================
	//マップ作成用
	//====================================================================================================
	/// <summary>マッピングローダー</summary>
	private MapLoader mapLoader { get; set; }
	/// <summary>
	/// Filled by InitializeMapRoots from every MapRoot active in the scene at the moment StartMap
	/// runs.
	/// </summary>
	private MapRoot[] mapRoots { get; set; }

	//====================================================================================================
	//シーン生成にまつわる処理
	//====================================================================================================
	/// <summary>
	/// コンポーネントの初期化
	/// </summary>
	void Awake()
	{
		// The static instance is set before anything else so other objects can reach this manager
		// from their own Start.
		_instance					= this;
		_container					= GetComponent<GameReferenceContainer>();

		// Ensures the ProjectManager singleton exists before any later code reads it; the pm
		// getter repeats the same check.
		if(!SingleObject<ProjectManager>.isInstance) { ProjectManager.Create(); }

		// バトルマネージャ初期化.
		mapId						= 0;
		// Also sets the shared static map id back to 0, so a load can only begin after a new id is
		// assigned.
		prevMapBgId					= 0;
		mapEffects					= new List<EnvEffect>();
		mapObjSorts					= new List<MapObjSort>();
		mapObjBacks					= new List<MapObjSort>();
		mapLoader					= null;
	}

	/// <summary>
	/// シーンの開始処理を行う
	/// このゲームオブジェクトの生成が完了した「後」に1度だけ実行される
	/// </summary>
	void Start()
	{
		// シーン切り替え時に邪魔なので非表示に
		cm.CommonLayer.SetActive(false);
		cm.SystemLayer.SetActive(false);
		cm.StoryLayer.SetActive(false);
		cm.LastLayer.SetActive(false);

		// With StartAt, panelBg draws from queue 3000 and panel from 3100, so panel content always
		// renders after the background panel.
		container.panelBg.renderQueue			= UIPanel.RenderQueue.StartAt;	// α有りは描画順序を変更.
		container.panelBg.startingRenderQueue	= 3000;
		container.panel.renderQueue				= UIPanel.RenderQueue.StartAt;	// α有りは描画順序を変更.
		container.panel.startingRenderQueue		= 3100;
		// テクスチャ生成.
		Texture2D mask								= new Texture2D(1, 1, TextureFormat.ARGB32, false);
		// One entry per pixel in row-major order (index y * width + x); at 1×1 this is a single
		// opaque green pixel.
		Color[] colors								= new Color[mask.width * mask.height];
		for(int y = 0; y < mask.height; ++y) {
			for(int x = 0; x < mask.width; ++x) {
				colors[y * mask.width + x]	= new Color(0, 1, 0, 1);
			}
		}
		mask.SetPixels(colors);
		mask.wrapMode								= TextureWrapMode.Repeat;
		mask.Apply();
		// The texture is only assigned here; Apply above must run first or the GPU copy would not
		// hold the new pixels.
		maskTexture.mainTexture						= mask;

		// アセットバンドルのパス情報ダウンロード
		StartCoroutine(abrm.LoadObfuscatedTextCoroutine(GameConfig.ASSET_BUNDLE_DATA_PATH, GameConfig.ASSET_BUNDLE_DATA_NAME, false, true, text => {
			// Runs when the text has been loaded: the data is deserialized, passed to the
			// NetworkManager, and only then does LoadStart add to the download count.
			var temp = StringUtil.Deserialize<AssetBundleAssetData[]>(text, true);
			nm.SetAssetConvertData(temp);
			LoadStart();
		}, null));
	}

	/// <summary>
	/// 画面更新処理
	/// </summary>
	void Update()
	{
		// Queued enumerators take priority: one step per frame on the front item, and the early
		// return also skips the map check and the zoom update until the queue is empty.
		if(queues.Count > 0)
		{
			// An enumerator is removed only after MoveNext reports it has finished, so the next
			// one starts on the frame after that.
			if( !queues.Peek().MoveNext() )
			{
				queues.Dequeue();
			}
			return;
		}

		// ダウンロード予定のアセットバンドルを全てダウンロードできたらパスのロードを開始する
		if( downloadMaxCount != 0 && resourceCount >= downloadMaxCount )
		{
			// Example: downloadMaxCount 3, resourceCount 3 and mapId 12 start a load; with mapId 0
			// the counters stay as they are and the check repeats every frame.
			if(mapId > 0)
			{
				//BG変更フラグがあったらマップを切り替える
				resourceCount = 0;
				StartCoroutine(StartMap(StartLoadMap));
			}
		}

		// Runs only on frames with an empty queue, so zoom easing pauses while queued work is
		// running.
		UpdateZoomScale();
	}
	void LoadStart()
	{
		LoadStart(false);
	}


	void LoadStart(bool isTutorial)
	{
		// Adds the number of enumerators queued right now to the total that resourceCount must
		// reach.
		downloadMaxCount += queues.Count;
	}
	//====================================================================================================
	//マップ生成関連
	//====================================================================================================
	/// <summary>
	/// マップロードのキック
	/// </summary>
	/// <returns></returns>
	public IEnumerator StartMap(Action callback)
	{
		// MapRoot transforms are positioned before map info arrives, so they are already in place
		// when the loader runs.
		InitializeMapRoots();
		// Set to false by the MapInfo callback; the loop below keeps waiting a frame at a time if
		// the inner coroutine ends before the callback has run.
		var wait = true;
		yield return StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadMapInfo(mapId, (MapInfo x) => { mapInfo = x; wait = false; }, null));
		while(wait) { yield return null; }
		callback();
	}

	private void InitializeMapRoots()
	{
		// Vertical offset for the 1.25 scale: for example, a screen height of 960 and a map field
		// height of 640 give (960 − 640) × 0.5 × 1.25 = 200.
		var zoom = (SystemConfig.virtualScreenHeight - grc.mapFieldHeight) * 0.5f * 1.25f;
		mapRoots = (MapRoot[])GameObject.FindObjectsOfType(typeof(MapRoot));
		foreach(var mapRoot in mapRoots)
		{
			mapRoot.transform.localPosition = new Vector3(0, zoom, 0);
			mapRoot.transform.localScale = new Vector3(1.25f, 1.25f, 1);
		}
	}

	/// <summary>
	/// マップの読み込みを開始する
	/// </summary>
	public void StartLoadMap()
	{
		//前マップの削除
		DeleteMapObject();
		//新マップの作成
		StartCoroutine(LoadMap());
	}

	/// <summary>
	/// マップオブジェクトのロード
	/// </summary>
	/// <returns></returns>
	IEnumerator LoadMap()
	{
		isFinishedLoadMap = false;

		// A new loader is created for each map, and DeleteMapObject flushes only the latest one,
		// so StartLoadMap must run through DeleteMapObject first.
		mapLoader = new MapLoader( new MapLoaderAdaptor(this) );
		yield return StartCoroutine(mapLoader.Load(this, x => { FinishedLoadMap(x); }));
	}

	/// <summary>
	/// 生成が終わった時の処理
	/// </summary>
	void FinishedLoadMap(List<WaveInfo> oldAttackerSet)
	{
		// The wave list passed in is not used; only the completion flag changes.
		isFinishedLoadMap = true;
	}

	/// <summary>
	/// マップオブジェクトの削除
	/// </summary>
	void DeleteMapObject()
	{
		if(mapLoader != null)
		{
			// On the first load mapLoader is still the null set in Awake, so nothing is flushed.
			mapLoader.Flash();
		}
	}

	// ズームの目標値.
	float zoomScale = 1;
	/// <summary>
	/// Scale at the moment the current tween began; zoomScale is eased from this value toward
	/// zoomTargetScale.
	/// </summary>
	float zoomLastScale = 1;
	float zoomTargetScale = 1;
	/// <summary>
	/// Seconds left in the current tween; 0 means no tween, and UpdateZoomScale then does nothing.
	/// </summary>
	float zoomTime = 0;
	/// <summary>
	/// Reciprocal of the full tween length, so remaining time × this value gives the fraction still
	/// to run.
	/// </summary>
	float zoomTimeInverse = 1;
	bool isZoomIn = true;
	/// <summary>
	/// Starts a tween from the current scale: the duration is at least 0.1 s and the target is
	/// clamped to 1–1.25, so float.MaxValue gives 1.25.
	/// </summary>
	private void SetZoomScale(float zoomScale, float zoomTime)
	{
		zoomLastScale = this.zoomScale;
		this.zoomTime = Mathf.Max(0.1f, zoomTime);
		zoomTimeInverse = 1.0f / this.zoomTime;
		zoomTargetScale = Mathf.Clamp(zoomScale, 1f, 1.25f);
	}
	/// <summary>
	/// Progress is 1 − remaining/duration, eased with EaseOutQuart. On the frame where zoomTime
	/// reaches 0 the progress is exactly 1, so the scale lands on the target before updates stop.
	/// </summary>
	private void UpdateZoomScale()
	{
		if(0 < zoomTime) {
			zoomTime = Mathf.Max(0, zoomTime - Time.deltaTime);
			zoomScale = Mathf.Lerp(zoomLastScale, zoomTargetScale, GameBattle.GameUtility.EaseOutQuart(1f - zoomTime * zoomTimeInverse));
			if(container.zoomRoot != null){
				float viscale = 1.0f / zoomScale;
				// The root is scaled by the inverse of the zoom, so zoomScale 1.25 gives a
				// localScale of 0.8 on x and y.
				container.zoomRoot.localScale = new Vector3(viscale, viscale, 1);
			}
		}
	}

	void OnDestroy()
	{
		_container = null;
	}

	/// <summary>
	/// Gives MapLoader access to this manager: every getter reads live from cmm or its container,
	/// and the setters write prevMapBgId and the three object lists back to the manager.
	/// </summary>
	public class MapLoaderAdaptor : MapLoader.IDestinationAdaptor
	{
		CheckMapSceneManager cmm;
		internal MapLoaderAdaptor(CheckMapSceneManager cmm)
		{
			this.cmm = cmm;
		}

		/// <summary>
		/// Always reports the Battle caller type, and enemySetData below is always null.
		/// </summary>
		public MapLoader.CallerType callerType { get { return MapLoader.CallerType.Battle; } }
		public GameReferenceContainer grc { get { return cmm.grc; } }
		public ExternalData ed { get { return cmm.ed; } }
		public ResourceManager rm { get { return cmm.rm; } }
		public AssetBundleResource.ABRManager abrm { get { return cmm.abrm; } }
		public MapObjSpriteCreate mosc { get { return cmm.mosc; } }
		public uint mapId { get { return cmm.mapId; } }
		public MapInfo mapInfo { get { return cmm.mapInfo; } }
		public EnemySetData enemySetData { get { return null; } }
		public Map map { get { return cmm.grc.map; } }
		public uint prevMapBgId { get { return cmm.prevMapBgId; } set { cmm.prevMapBgId = value; } }
		public Transform mapInCharaRoot { get { return cmm.grc.mapInCharaRoot; } }
		public GameObject mapObjSortTexturePrefab { get { return cmm.grc.mapObjSortTexturePrefab; } }
		public GameObject mapObjSortSpriteStudioPrefab { get { return cmm.grc.mapObjSortSpriteStudioPrefab; } }
		public List<EnvEffect> mapEffects { get { return cmm.mapEffects; } set { cmm.mapEffects = value; } }
		public List<MapObjSort> mapObjSorts { get { return cmm.mapObjSorts; } set { cmm.mapObjSorts = value; } }
		public List<MapObjSort> mapObjBacks { get { return cmm.mapObjBacks; } set { cmm.mapObjBacks = value; } }
		public Transform mapEffectBackRoot { get { return cmm.grc.mapEffectBackRoot; } }
		public Transform mapEffectFloorRoot { get { return cmm.grc.mapEffectFloorRoot; } }
		public Transform mapEffectFrontRoot { get { return cmm.grc.mapEffectFrontRoot; } }
		public GameObject mapEffectPrefab { get { return cmm.grc.mapEffectPrefab; } }
	}

	/// <summary>
	/// Field initialiser, so the queue already exists when Update first reads it.
	/// </summary>
	private Queue<IEnumerator> queues = new Queue<IEnumerator>();

	/// <summary>
	/// Plays the select SE and toggles isZoomIn. Because isZoomIn starts true, the first click
	/// zooms out to 1 over 0.5 s and the next zooms in to 1.25 over 1 s.
	/// </summary>
	public void OnClickChangeZoom()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		isZoomIn = !isZoomIn;
		if(isZoomIn) {
			SetZoomScale(float.MaxValue, 1f);

		} else {
			SetZoomScale(1f, 0.5f);

		}
	}
}
