/*
 * Plays the drop presentation for the entries in ed.dropResultDataList as a phase machine advanced
 * by Update. Initialize chooses which SpriteStudio effect prefabs are needed and loads them one
 * after another through ReceiveController, which calls SetUp when the chain ends. SetUp places one
 * DropEffect per result on a five-column grid. Update then fades in drop icons, waits for a tap
 * and opens each drop in turn with a shared card effect. For first-time units it also plays a
 * rarity effect with the card texture before loading the unit detail scene. Calling Initialize
 * again in FirstNext resumes or exits, and End calls exitCallback on a tap and starts the close
 * fade.
 */
using System.Collections.Generic;
using GameBattle;
using UnityEngine;

public class DropViewController : MonoBehaviour
{
	#region publish
	public enum DropPivot
	{
		Top,
		Center,
		Bottom,
	}

	/// <summary>
	/// Selects how SetUp anchors the grid rows vertically around the container origin.
	/// </summary>
	private DropPivot pivot = DropPivot.Center;
	public GameObject tapLabelObject;
	#endregion

	private const string cDropFolder = "Drop";
	/// <summary>
	/// Number of icons per grid row; SetUp also uses it to compute the horizontal centring offset.
	/// </summary>
	private const int cNextIndent = 5;
	/// <summary>
	/// Both queue offsets are added to the panel's startingRenderQueue: the shared card effect
	/// draws 500 above it and the first-card effect 200 above it.
	/// </summary>
	private const int cEffectQueueOffset = 500;
	private const int cFirstQueueOffset = 200;
	private const int cViewlayer = 12;
	private const float cDropIconScale = 1f;
	/// <summary>
	/// Drop icon alpha falls by this much per second during Emit, so a full icon fades out in about
	/// 0.3 s.
	/// </summary>
	private const float cDropTimeAlphaInv = 3.33333333f;
	/// <summary>
	/// In Wait each icon starts 0.1 s after the previous one and takes 0.5 s to fade and scale in.
	/// </summary>
	private const float cDropViewNext = 0.1f;
	private const float cDropViewTime = 0.5f;
	private const float cDropViewTInv = 1f / cDropViewTime;
	private const float cOpenViewTime = 0.5f;
	/// <summary>
	/// Serves both as the negative start value of dropViewTime and as the minimum age every icon
	/// must reach before OpenTap.
	/// </summary>
	private const float cDropViewWait = 0.5f;
	private const int cChrTexIndex = 1;
	private const string cLocalPath = "Sprite/UX/";
	private static readonly Vector2 cIconInterval = new Vector2(150f, 150f);

	[SerializeField]
	private UIAtlas commonAtlas;

	[SerializeField]
	private UISprite uiSprite;

	[SerializeField]
	private UnitIconBase icon;

	[SerializeField]
	private UITexture iconTexture;


	/// <summary>
	/// Slot 0 is the card effect shared by every drop; slots 1 to 5 are the first-card effects
	/// chosen by GetRareDropIndex. The bool picks the language loader when true and the common
	/// loader when false.
	/// </summary>
	private static readonly KeyValuePair<string, bool>[] cDropUxDatas = new KeyValuePair<string, bool>[]
	{
		new KeyValuePair<string, bool>("12_03_end01.prefab", false),
		new KeyValuePair<string, bool>("12_03_end00.prefab", false),
		new KeyValuePair<string, bool>("12_03_end02.prefab", true),
		new KeyValuePair<string, bool>("12_03_end03.prefab", true),
		new KeyValuePair<string, bool>("12_03_end04.prefab", true),
		new KeyValuePair<string, bool>("12_03_end05.prefab", true),
	};
	/// <summary>
	/// Marks the slots that ReceiveController must load on the current pass; slots left false keep
	/// their existing controller.
	/// </summary>
	private bool[] checkLoadList = new bool[cDropUxDatas.Length];

	private InputManager input;
	private DropEffect[] drops;
	private DropEffect currentDrop;
	private GameObject currentIcon;
	private bool safePlaySE = false;
	/// <summary>
	/// Negative values delay the icon fade-in; Sync adds frame time to this while assets load.
	/// </summary>
	private float dropViewTime = -0.5f;
	private float openViewTime;
	private bool skip = false;

	private Transform _cachedTransform;
	private Transform _cachedChildTransform;
	private GameObject cachedChildObject;
	private GameObject _cachedGameObject;
	private UIPanel _cachedPanel;
	private SpriteStudioForUnity.SSController[] dropUXs;
	private SpriteStudioForUnity.SSController[] dropUxObjs;
	private GameObject iconPrefabObject;
	private GameObject iconTextureObject;
	private int currentIndex;
	private int resultLen;
	private bool listLock = false;
	/// <summary>
	/// closeFadeT runs from 1 to 0 while closeFade is set, capping the alpha of every unit icon
	/// widget.
	/// </summary>
	bool closeFade = false;
	float closeFadeT = 1f;
	bool firstExit = false;
	float fadeDropWaitT = 0f;
	float iconEmitT = 0f;
	private float fadeOutTime;
	private float iconTime;

	/// <summary>
	/// True while a card texture coroutine is pending; EmitSync waits for it to clear.
	/// </summary>
	private bool syncLoadTexture = false;
	private Texture2D loadCardTexture;

	private DropPhase phase;
	private System.Action exitCallback;

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public AudioManager am { get { return SingleObject<AudioManager>.instance; } }

	/// <summary>
	/// ドロップが開始したかどうか取得する
	/// </summary>
	/// <returns></returns>
	public bool IsUpdateStart()
	{
		return this.phase != DropPhase.Init;
	}
	/// <summary>
	/// ドロップが終わったかどうか取得する
	/// </summary>
	/// <returns></returns>
	public bool IsEnd()
	{
		return this.phase == DropPhase.End;
	}

	// ドロップ表示位置を取得
	public DropPivot IsDropPivot()
	{
		return this.pivot;
	}

	// リストを変化をやめるかどうか取得
	public bool IsListLock()
	{
		return this.listLock;
	}
	/// <summary>
	/// 看過前に閉じているか
	/// </summary>
	/// <returns></returns>
	public bool IsFirstExit()
	{
		return this.firstExit;
	}

	/// <summary>
	/// ドロップ表示位置の設定
	/// </summary>
	public void SetDropPivot(DropPivot pivot)
	{
		this.pivot = pivot;
	}

	/// <summary>
	/// リストを変化をやめるかどうか設定
	/// </summary>
	public void SetListLock(bool listLock)
	{
		this.listLock = listLock;
	}
	/// <summary>
	/// 看過前に閉じるかを設定
	/// </summary>
	/// <param name="firstExit"></param>
	public void SetFirstExit(bool firstExit)
	{
		this.firstExit = firstExit;
	}

	/// <summary>
	/// 終了コールバックを設定
	/// </summary>
	/// <param name="callback"></param>
	public void SetExitCallback(System.Action callback)
	{
		exitCallback = callback;
	}

	/// <summary>
	/// Update処理の初期化
	/// </summary>
	public void Initialize()
	{
		// Only Init and FirstNext change the phase; in any other phase the call just hides the tap
		// label, unloads a held card texture, fetches input and re-shows the child container.
		if (tapLabelObject) {
			tapLabelObject.SetActive(false);
		}
		if (loadCardTexture) {
			Resources.UnloadAsset(loadCardTexture);
		}
		loadCardTexture = null;

		this.input = InputManager.getInstance;
		if (!this.input)
		{
			InputManager.Create();
			this.input = InputManager.getInstance;
		}

		if (cachedChildObject)
		{
			cachedChildObject.SetActive(true);
		}
		switch (this.phase)
		{
		case DropPhase.Init:
			// A previous load exists, so only rarity slots needed by first-time drops and missing
			// a controller are flagged; slot 0 is not reloaded.
			if (this.dropUXs != null)
			{
				this.phase = DropPhase.Sync;
				for (int i = checkLoadList.Length - 1; 0 <= i; --i) checkLoadList[i] = false;
				foreach (var data in this.ed.dropResultDataList)
				{
					if(!data.isFirst) continue;
					int rareIndex = this.GetRareDropIndex(data.unit.rare);
					this.checkLoadList[rareIndex] = !this.dropUXs[rareIndex];
				}
				// Passing -1 makes the chain start at slot 0 without storing anything.
				ReceiveController(-1, this.dropUXs.Length, null);
			}
			else
			{
				// First run: slot 0 and every rarity slot used by a first-time drop are loaded.
				// Load time counts against the 0.5 s wait, e.g. a 0.3 s load leaves -0.2, and
				// SetUp clamps any positive result to 0.
				dropUXs = new SpriteStudioForUnity.SSController[cDropUxDatas.Length];
				dropUxObjs = new SpriteStudioForUnity.SSController[cDropUxDatas.Length];
				this.phase = DropPhase.Sync;
				for (int i = checkLoadList.Length - 1; 0 <= i; --i) checkLoadList[i] = false;
				checkLoadList[0] = true;
				foreach (var data in this.ed.dropResultDataList)
				{
					if(!data.isFirst) continue;
					this.checkLoadList[this.GetRareDropIndex(data.unit.rare)] = true;
				}
				this.dropViewTime = -cDropViewWait;
				ReceiveController(-1, this.dropUXs.Length, null);
			}
			break;

		case DropPhase.FirstNext:
			// A single result with firstExit closes the view at once instead of returning to the
			// list: close fade, footer collider off, tap label shown and exit callback invoked.
			if (firstExit && resultLen == 1)
			{
				this.phase = DropPhase.Init;
				this.closeFade = true;
				if (SingleObject<CommonManager>.isInstance)
				{
					var cm = SingleObject<CommonManager>.instance;
					cm.pageManager.dataPageCommon.FooterColliderEnable(false);
				}
				if (tapLabelObject) {
					tapLabelObject.SetActive(true);
				}
				if (currentDrop != null)
				{
					currentDrop.firstCardEffect.cachedGameObject.SetActive(false);
				}
				if (exitCallback != null)
				{
					this.exitCallback();
				}
			}
			else
			{
				// Otherwise FirstReturn makes Update re-show the unit icon and advance to Next.
				this.phase = DropPhase.FirstReturn;
				if (currentDrop != null)
				{
					currentDrop.firstCardEffect.cachedGameObject.SetActive(false);
					currentDrop.icon.gameObject.SetActive(true);
				}
			}
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Recursive loader that stores the controller for idx (unless idx is negative) and then moves
	/// to idx+1. Unflagged slots recurse at once with their existing value; flagged slots start a
	/// coroutine whose callback continues the chain, so loads run one at a time. Example with
	/// length 6 and flags {0,3}: load 0, skip 1 and 2, load 3, skip 4 and 5, then SetUp.
	/// </summary>
	private void ReceiveController(int idx, int length, SpriteStudioForUnity.SSController controller)
	{
		if (0 <= idx)
		{
			this.dropUXs[idx] = controller;
		}
		KeyValuePair<string, bool> dataUnit;
		if (++idx < length)
		{
			dataUnit = cDropUxDatas[idx];
			if (!this.checkLoadList[idx])
			{
				ReceiveController(idx, length, this.dropUXs[idx]);
			}
			else if(dataUnit.Value)
			{
				this.SafeStartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadLanguageUXSpriteCoroutine(dataUnit.Key, cDropFolder,
				(SpriteStudioForUnity.SSController ctrl) => { ReceiveController(idx, length, ctrl); }));
			}
			else
			{
				this.SafeStartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonUXSpriteCoroutine(dataUnit.Key, cDropFolder,
				(SpriteStudioForUnity.SSController ctrl) => { ReceiveController(idx, length, ctrl); }));
			}
		}
		else
		{
			SetUp();
		}
	}

	private System.Collections.IEnumerator cacheCoroutine = null;
	/// <summary>
	/// Unity cannot start a coroutine on an inactive object, so the routine is held and Update
	/// starts it once the object runs again. Only one routine is held, and each call discards any
	/// pending one.
	/// </summary>
	private void SafeStartCoroutine(System.Collections.IEnumerator routine)
	{
		this.cacheCoroutine = null;
		if (this.cachedGameObject.activeInHierarchy)
		{
			this.StartCoroutine(routine);
		}
		else
		{
			this.cacheCoroutine = routine;
		}
	}

	/// <summary>
	/// Rarities 1 and 2 share slot 1, 3 to 5 map to slots 2 to 4, and any other value goes to slot
	/// 5. Slot 0 is never returned, so it stays reserved for the shared card effect.
	/// </summary>
	private int GetRareDropIndex(int rarity)
	{
		switch (rarity)
		{
		case 1:
		case 2:
			return 1;

		case 3:
			return 2;

		case 4:
			return 3;

		case 5:
			return 4;

		default:
			return 5;
		}
	}

	private void SetUp()
	{
		List<ExternalData.DropResultData> list = null;
		list = this.ed.dropResultDataList;
		this.currentIndex = 0;
		this.resultLen = list.Count;
		closeFadeT = 1f;

		closeFade = false;
		// Keeps a remaining negative delay but drops extra time gathered during Sync.
		dropViewTime = Mathf.Min(0f, dropViewTime);
		// With no results the view goes straight to End, which shows the tap label and waits for a
		// tap.
		if (this.resultLen == 0)
		{
			this.phase = DropPhase.End;
			return;
		}
		// Drop icons and unit icons from a previous run are destroyed before the array is
		// replaced.
		if (this.drops != null)
		{
			foreach (var d in this.drops)
			{
				d.Destroy();
			}
		}
		this.drops = new DropEffect[this.resultLen];

		this.iconPrefabObject = this.icon.gameObject;
		this.iconTextureObject = this.iconTexture.gameObject;

		int x = 0;
		int y = 0;
		float m = 0f;
		float M = 0f;

		// Counts rows as ceil(resultLen / 5), stored as a float; 7 results give m = 2.
		for (; m * cNextIndent < resultLen; ++m) ;
		// M is half the used column span in icon units, since 5 * 0.1 = 0.5; 3 results give M = 1,
		// so columns 0 to 2 land at -1, 0 and 1. listLock always centres on all five columns,
		// which gives M = 2.
		M = ((listLock ? cNextIndent : Mathf.Min(resultLen, cNextIndent)) - 1) * cNextIndent * 0.1f;

		// Bottom keeps m as the row count, so rows sit from m down to 1; Center centres the rows
		// on 0; Top puts the first row at 0 and the rest below it.
		switch (pivot)
		{
		case DropPivot.Bottom:
			// Nothing to do.
			break;

		case DropPivot.Center:
			m = (m - 1f) * 0.5f;
			break;

		case DropPivot.Top:
			m = 0f;
			break;
		}
		for (int i = 0; i < this.resultLen; ++i)
		{
			ExternalData.DropResultData data = list[i];
			DropEffect e = this.drops[i] = new DropEffect();
			e.unit = data.unit;
			e.charaData = data.charaData;
			e.isNew = data.isNew;
			e.rare = data.unit.rare;
			e.dropAlpha = 1f;
			// Example with 7 results and Center pivot: M = 2 and m = 0.5, so the sixth entry (x 0,
			// y 1) sits at (-300, -75).
			e.iconPoint = new Vector2((x - M) * cIconInterval.x, (m - y) * cIconInterval.y);
			// -1 marks a drop that is not first-time, so Open skips the rarity effect and texture
			// load.
			e.firstRarity = data.isFirst ? GetRareDropIndex(data.unit.rare) : -1;
			if (cNextIndent <= ++x)
			{
				x = 0;
				++y;
			}
		}

		this.phase = DropPhase.Wait;
	}

	/// <summary>
	/// Frees the loaded prefabs and unloads any card texture still held.
	/// </summary>
	void OnDestroy()
	{
		if (dropUXs != null)
		{
			for (int i = dropUXs.Length - 1; 0 <= i; --i)
			{
                SafeDestroyResource(ref dropUXs[i]);
			}
		}

		dropUXs = null;
		if (loadCardTexture) {
			Resources.UnloadAsset(loadCardTexture);
		}
		loadCardTexture = null;
	}

	private void SafeDestroyResource(ref SpriteStudioForUnity.SSController ctrl)
	{
		if (ctrl)
		{
			ctrl.Free();
		}
		ctrl = null;
	}

	/// <summary>
	/// Handles string events from a first-card animation. The text is split on LF and CR; "se"
	/// plays the sound named by the second piece. With a CR LF separator the second piece is empty.
	/// Events are ignored on the frame when First starts the result segment.
	/// </summary>
	private void FirstCardEvent(string value)
	{
		if (safePlaySE) { return; }

		var events = value.Split('\n', '\r');
		var key = events[0];
		var option = 1 < events.Length ? events[1] : string.Empty;

		// キーで分岐処理
		switch (key.ToLower())
		{
		case "se":
			// SE再生
			am.SEPlay(option, ed.getSEVolume);
			break;
		default:
			break;
		}
	}

	public void Close()
	{
		if (tapLabelObject) {
			tapLabelObject.SetActive(false);
		}
	}

	/// <summary>
	/// 起動時処理
	/// </summary>
	private void Awake()
	{
	}

	/// <summary>
	/// 開始時処理
	/// </summary>
	private void Start()
	{
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	private void Update()
	{
		// Starts the routine that SafeStartCoroutine held while the object was inactive.
		if (this.cacheCoroutine != null)
		{
			StartCoroutine(this.cacheCoroutine);
			this.cacheCoroutine = null;
		}

		float d = Time.deltaTime;
		// Cleared every frame, so SE suppression lasts only until the next Update.
		this.safePlaySE = false;
		if (this.closeFade)
		{
			// The fade lasts one second; Min means it only lowers widget alpha and never raises
			// it.
			this.closeFadeT = Mathf.Max(0f, this.closeFadeT - d);

			if (this.drops != null)
			{
				float value = GameUtility.EaseInQuart(this.closeFadeT);

				foreach (var p in this.drops)
				{
					if (p.iconWidgets == null)
						continue;

					foreach (var widget in p.iconWidgets)
					{
						widget.alpha = Mathf.Min(widget.alpha, value);
					}
				}
			}
			if (this.closeFadeT <= 0f)
			{
				this.closeFade = false;
			}
		}

		switch (this.phase)
		{
		case DropPhase.Init:

			break;
		// Time keeps running while assets load, which shortens the remaining icon delay.
		case DropPhase.Sync:
			this.dropViewTime += Time.deltaTime;
			break;

		// Icon i uses t = dropViewTime - 0.1 * i. The loop stops at the first icon whose t is
		// negative, so later icons are neither created nor checked yet. OpenTap begins only when
		// every icon has t >= 0.5; with 3 drops that means dropViewTime >= 0.7.
		case DropPhase.Wait:
			this.dropViewTime += Time.deltaTime;
			float t = this.dropViewTime;
			bool w = true;
			for (int i = 0; i < this.resultLen; ++i)
			{
				if (t < 0f)
				{
					w = false;
					break;
				}

				DropEffect p = this.drops[i];
				float tt = Mathf.Clamp01(t * cDropViewTInv);

				if (!p.dropIcon)
				{
					p.dropIcon = UnityEngine.Object.Instantiate<UISprite>(this.uiSprite);
					p.dropIcon.atlas = this.commonAtlas;
					// The drop icon sprite is chosen by indexing GameConfig.dropIconList with the
					// raw rarity.
					p.dropIcon.spriteName = GameConfig.dropIconList[p.rare];
					p.dropIcon.cachedTransform.parent = this.cachedChildTransform;
					p.dropIcon.MakePixelPerfect();
					p.dropIcon.cachedTransform.localPosition = p.iconPoint;
					p.dropIcon.cachedGameObject.SetActive(true);
				}

				p.dropIcon.alpha = GameUtility.EaseOutQuad(tt);
				p.dropIcon.cachedTransform.localScale = Vector3.one * cDropIconScale * (2f - GameUtility.EaseOutBack(tt));

				w = w && cDropViewWait <= t;
				t -= cDropViewNext;
			}

			if (w) this.phase = DropPhase.OpenTap;

			break;

		case DropPhase.OpenTap:
			if (this.input.isTouch_End())
			{ this.phase = DropPhase.Open; }
			break;

		// Ends the previous drop, takes the next one and reuses the cached slot-0 effect. A
		// first-time drop also fetches its rarity effect and starts an asynchronous card texture
		// load.
		case DropPhase.Open:
			if (this.currentDrop != null)
			{
				this.currentDrop.CurrentEnd();
			}

			if (this.currentIndex < this.resultLen)
			{
				DropEffect drop
					= this.currentDrop = this.drops[this.currentIndex++];

				this.phase = DropPhase.EmitSync;

				drop.cardEffect = GetDropUxObject(0);

				if (0 <= drop.firstRarity)
				{
					this.syncLoadTexture = true;
					drop.firstCardEffect = this.GetDropUxObject(drop.firstRarity);
					StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadUnitCardTextureCoroutine(drop.unit.cardImageId, (Texture2D texture) =>
					{
						loadCardTexture = texture;
						syncLoadTexture = false;
					}));
					drop.cardEffect.cachedSSTRPlayer.endLabel = "new";
				}
				else
				{
					drop.cardEffect.cachedSSTRPlayer.endLabel = string.Empty;
					this.syncLoadTexture = false;
				}

			}
			else
			{
				// All drops have been opened, so End waits for the closing tap.
				this.phase = DropPhase.End;
			}
			break;

		// Once any texture has arrived, places the card effect on the drop icon and builds the
		// unit icon hidden at its grid point.
		case DropPhase.EmitSync:
			if (this.syncLoadTexture) break;
			this.phase = DropPhase.Emit;

			this.currentDrop.cardEffect.cachedTransform.localPosition = this.currentDrop.dropIcon.cachedTransform.localPosition;
			this.currentDrop.cardEffect.SetRenderQueue(this.cachedPanel.startingRenderQueue + cEffectQueueOffset);
			this.currentDrop.cardEffect.cachedGameObject.SetActive(true);
			this.currentDrop.icon
				= ResourceManager.CreateObject<UnitIconBase>(this.iconPrefabObject, this.cachedChildTransform);
			this.currentDrop.icon.iconTexture
				= ResourceManager.CreateObject<UITexture>(this.iconTextureObject, this.currentDrop.icon.transform);
			this.currentDrop.icon.EditUnitData(this.currentDrop.charaData);
			this.currentDrop.icon.transform.localScale = Vector3.one;
			this.currentDrop.icon.gameObject.SetActive(false);
			// Inactive children are included so the close fade also reaches widgets that are not
			// shown yet.
			this.currentDrop.iconWidgets = this.currentDrop.icon.GetComponentsInChildren<UIWidget>(true);
			this.currentDrop.icon.newIcon.enabled = this.currentDrop.isNew;
			this.currentDrop.icon.transform.localPosition = this.currentDrop.iconPoint;
			currentIcon = currentDrop.icon.gameObject;
			// Both delays come from label times read when the slot-0 instance was first created,
			// and they are reused for every later drop.
			fadeDropWaitT = fadeOutTime;
			iconEmitT = iconTime;

			// First-time drop: system text is disabled and the rarity effect plays with the card
			// texture until its "loop" label.
			if((bool)this.currentDrop.firstCardEffect) {
				SingleObject<SystemTextManager>.instance.SetDisable();
				this.currentDrop.firstCardEffect.SetTexture(cChrTexIndex, loadCardTexture);
				this.currentDrop.firstCardEffect.SetTextureScale(cChrTexIndex, MixUXcontroller.GetCardTextureScale(loadCardTexture));
				this.currentDrop.firstCardEffect.SetRenderQueue(this.cachedPanel.startingRenderQueue + cFirstQueueOffset);
				this.currentDrop.firstCardEffect.cachedTransform.position = Vector3.zero;
				this.currentDrop.firstCardEffect.cachedGameObject.SetActive(true);
				var p = this.currentDrop.firstCardEffect.cachedSSTRPlayer;
				p.startLabel = string.Empty;
				p.endLabel = "loop";
				p.Play(null, 1, false);
			}
			this.am.SEPlay("SE_88_char_open", ed.getSEVolume);
			this.currentDrop.cardEffect.cachedSSTRPlayer.Play(null, 1, false);
			break;

		// After fadeDropWaitT the drop icon fades out; after iconEmitT the unit icon appears
		// unless a first-card effect is running. A tap skips the rest only for drops without a
		// first-card effect.
		case DropPhase.Emit:
			if(0f < fadeDropWaitT) {
				fadeDropWaitT = Mathf.Max(fadeDropWaitT - d, 0f);
			} else {
				this.currentDrop.dropIcon.alpha = this.currentDrop.dropAlpha
					= Mathf.Clamp01(this.currentDrop.dropAlpha - d * cDropTimeAlphaInv);
			}

			if(0f < iconEmitT) {
				iconEmitT = Mathf.Max(iconEmitT - d, 0f);
			} else if(!this.currentIcon.activeSelf && !this.currentDrop.firstCardEffect) {
				this.currentIcon.SetActive(true);
			}

			if(this.currentDrop.firstCardEffect) {
				this.currentDrop.firstCardEffect.cachedTransform.position = Vector3.zero;
			}

			this.skip |= this.input.isTouch_End();
			if (this.currentDrop.cardEffect.cachedSSTRPlayer.stop || (!this.currentDrop.firstCardEffect && this.skip))
			{
				this.currentDrop.cardEffect.cachedGameObject.SetActive(false);
				this.currentDrop.dropIcon.cachedGameObject.SetActive(false);
				this.currentIcon.SetActive(!this.currentDrop.firstCardEffect);
				if (this.currentDrop.firstCardEffect)
				{
					this.am.SEPlay("JG_1_feature_chara", ed.getSEVolume);
					this.phase = DropPhase.First;
					this.skip = false;
					if (SingleObject<CommonManager>.isInstance)
					{
						var cm = SingleObject<CommonManager>.instance;
						// While the first-card effect plays, only SystemLayer stays visible among
						// the common layers.
						cm.LastLayer.SetActive(false);
						cm.CommonLayer.SetActive(false);
						cm.StoryLayer.SetActive(false);
						cm.SystemLayer.SetActive(true);
					}
				}
				else
				{
					this.phase = DropPhase.Next;
				}
			}

			break;

		// When the intro stops, the effect plays from "loop" to "result", and taps are ignored for
		// cOpenViewTime.
		case DropPhase.First:
			if (this.currentDrop.firstCardEffect.cachedSSTRPlayer.stop)
			{
				var p = this.currentDrop.firstCardEffect.cachedSSTRPlayer;
				p.startLabel = "loop";
				p.endLabel = "result";
				p.Play(null, 0, false);
				this.safePlaySE = true;
				this.skip = false;
				this.phase = DropPhase.FirstTap;
				openViewTime = cOpenViewTime;
			}
			break;

		case DropPhase.FirstTap:
			this.openViewTime = Mathf.Max(0f, this.openViewTime - Time.deltaTime);

			if (0f < this.openViewTime)
			{
				break;
			}

			if (input.isTouch_End())
			{
				// Passes the texture and either the unit's chara data or its id to ed before
				// loading the unit detail scene.
				ed.SetSelectCharaTexture(loadCardTexture);
				if (currentDrop.icon.charaData != null)
				{
					ed.SetSelectCharaData(currentDrop.icon.charaData);
				} else {
					ed.SetSelectCharaData(this.currentDrop.icon.id);
				}

				if (cachedChildObject)
				{
					cachedChildObject.SetActive(false);
				}
				SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status_GetFirst);
				// Once cleared here, Initialize and OnDestroy no longer unload the texture handed
				// to ed.
				loadCardTexture = null;

				this.phase = DropPhase.FirstNext;
				this.skip = false;

				if (SingleObject<CommonManager>.isInstance)
				{
					var cm = SingleObject<CommonManager>.instance;
					cm.LastLayer.SetActive(false);
					cm.CommonLayer.SetActive(true);
					cm.StoryLayer.SetActive(true);
					cm.SystemLayer.SetActive(true);
				}
			}

			break;
		// Waits here until Initialize is called again.
		case DropPhase.FirstNext:

			break;

		case DropPhase.FirstReturn:
			this.phase = DropPhase.Next;
			this.currentIcon.SetActive(true);
			break;

		case DropPhase.Next:
			this.phase = DropPhase.Open;
			break;

		// Shows the tap label every frame. A tap disables the footer collider, but only a set
		// exitCallback returns the view to Init and starts the close fade; without one it stays in
		// End.
		case DropPhase.End:
			if (input.isTouch_End())
			{
				if (SingleObject<CommonManager>.isInstance)
				{
					var cm = SingleObject<CommonManager>.instance;
					cm.pageManager.dataPageCommon.FooterColliderEnable(false);
				}
				if (exitCallback != null)
				{
					this.exitCallback();

					this.phase = DropPhase.Init;
					this.closeFade = true;
				}
			}
			if (tapLabelObject) {
				tapLabelObject.SetActive(true);
			}
			break;

		default: break;
		}
	}

	/// <summary>
	/// Creates each slot's instance once and caches it in dropUxObjs. Slot 0 goes under the child
	/// container and supplies the fadeout and icon label times. Other slots are parented to this
	/// transform, so hiding the child container leaves them untouched, and they get the string
	/// event hook.
	/// </summary>
	private SpriteStudioForUnity.SSController GetDropUxObject(int index)
	{
		if (index == 0)
		{
			if (this.dropUxObjs[0]) {
				return this.dropUxObjs[0];
			}
			var obj = this.dropUxObjs[0] = UnityEngine.Object.Instantiate<SpriteStudioForUnity.SSController>(this.dropUXs[0]);
			obj.cachedTransform.parent = this.cachedChildTransform;
			obj.cachedTransform.localScale = Vector3.one;
			obj.SetLayer(cViewlayer);
			foreach(var data in obj.cachedSSTRPlayer.animeData.labels) {
				switch(data.label) {
				case "fadeout":
					this.fadeOutTime = data.time;
					break;
				case "icon":
					this.iconTime = data.time;
					break;
				}
			}
			return obj;
		}
		else
		{
			if (this.dropUxObjs[index]) {
				return this.dropUxObjs[index];
			}
			var obj = this.dropUxObjs[index] = UnityEngine.Object.Instantiate<SpriteStudioForUnity.SSController>(this.dropUXs[index]);
			if (!obj)
			{
				return null;
			}
			obj.cachedTransform.parent = this.cachedTransform;
			obj.cachedTransform.localScale = Vector3.one;
			obj.SetLayer(cViewlayer);
			obj.OnStringEvent = this.FirstCardEvent;
			return obj;
		}
	}

	/// <summary>
	/// Transformをキャッシュ化
	/// </summary>
	public Transform cachedTransform
	{ get { if (!this._cachedTransform) { this._cachedTransform = this.transform; } return this._cachedTransform; } }

	/// <summary>
	/// ChildをTransformをキャッシュ化
	/// </summary>
	public Transform cachedChildTransform
	{
		// Lazily creates the "child" container under this transform at the origin. It holds drop
		// icons, unit icons and the slot-0 effect; FirstTap hides it and Initialize shows it
		// again.
		get
		{
			if (!this._cachedChildTransform)
			{
				cachedChildObject = new GameObject("child");
				cachedChildObject.SetActive(true);
				this._cachedChildTransform = cachedChildObject.transform;
				this._cachedChildTransform.parent = this.transform;
				this._cachedChildTransform.localPosition = Vector3.zero;
				this._cachedChildTransform.localScale = Vector3.one;
			}
			return this._cachedChildTransform;
		}
	}

	/// <summary>
	/// ゲームオブジェクトキャッシュ化.
	/// </summary>
	public GameObject cachedGameObject
	{ get { if (!this._cachedGameObject) { this._cachedGameObject = this.gameObject; } return this._cachedGameObject; } }

	/// <summary>
	/// PanelをキャッシュTransform
	/// </summary>
	private UIPanel cachedPanel
	{
		get
		{
			// Looks up the panel through UIPanel.Find for layer 12; its startingRenderQueue is the
			// base for both effect offsets.
			if (!this._cachedPanel)
			{ this._cachedPanel = UIPanel.Find(this.cachedTransform, true, cViewlayer); }
			return this._cachedPanel;
		}
	}

	private enum DropPhase
	{
		Init,
		Sync,
		Wait,
		OpenTap,
		Open,

		EmitSync,
		Emit,

		First,
		FirstTap,
		FirstNext,
		FirstReturn,
		Next,

		End,
	}

	/// <summary>
	/// Per-result state: the drop icon, the grid point, the effect instances in use and the unit
	/// icon with its widgets.
	/// </summary>
	private class DropEffect
	{
		public UISprite dropIcon;
		public Vector3 iconPoint;

		// 演出に必要なパラメータ
		public float dropAlpha;
		public SpriteStudioForUnity.SSController cardEffect;
		public SpriteStudioForUnity.SSController firstCardEffect;

		public int rare;
		public int firstRarity = -1;

		public UnitIconBase icon;
		public UIWidget[] iconWidgets;

		public Unit unit;
		public Net.CharaData charaData;
		public bool isNew;

		/// <summary>
		/// Destroy removes both the drop icon and the unit icon and is used when SetUp rebuilds the
		/// list. The effect instances are cached and shared, so only the references to them are
		/// dropped.
		/// </summary>
		public void Destroy()
		{
			if (this.dropIcon) { UnityEngine.Object.Destroy(this.dropIcon.cachedGameObject); }
			if (this.icon) { UnityEngine.Object.Destroy(this.icon.gameObject); }

			this.dropIcon = null;
			this.icon = null;
			this.cardEffect = null;
			this.firstCardEffect = null;
			this.firstRarity = -1;
			this.iconWidgets = null;
			this.charaData = null;
		}

		/// <summary>
		/// Destroys only the drop icon and leaves the unit icon in the grid; the first-card effect
		/// is hidden, not destroyed, because GetDropUxObject reuses it.
		/// </summary>
		public void CurrentEnd()
		{
			if (this.dropIcon)
			{ UnityEngine.Object.Destroy(this.dropIcon.cachedGameObject); }

			if (this.firstCardEffect)
			{ this.firstCardEffect.cachedGameObject.SetActive(false); }

			this.dropIcon = null;
			this.cardEffect = null;
			this.firstCardEffect = null;
			this.firstRarity = -1;
		}
	}
}
