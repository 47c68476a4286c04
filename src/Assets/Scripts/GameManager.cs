/*
 * Runs one battle scene as a scene-wide singleton component. Start wires the sub-managers and
 * queues StartLoad; RoutineUpdate then drains queued load routines one at a time behind a progress
 * dialog. LateUpdate first picks at most one blocking state per frame (pause, tutorial, network
 * sync, exit moves, loading, wipe, finish or floor effect, move-ins, waves, buddy change, time
 * stop), and when nothing blocks, BattleUpdate advances the TurnPhase state machine whose
 * transitions are all chosen in NextPhase. Player units sit in deck1 as three front/back pairs
 * that share one HP pool, enemies sit in deck2, and units and managers reach back into this class
 * only through the callbacks and lazy enumerables handed to them. Turn input goes out through
 * BattleInfoConnecter and is applied only when it comes back through ReceiveInfo, and Normal
 * battles snapshot progress into BattleInterruptedData so they can resume.
 */
using System;
using UnityEngine;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using GameBattle;
using ExitGames.Client.MultiplayCode;
using P31RestKit;
using Net;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// One of the three deck1 slots. front is the acting unit that GetMyUnits yields; back is built
	/// in StartLoad as a 0.64-scale gauge under frame.underFrame. The four icon fields snapshot
	/// each gauge's local position and scale right after that setup.
	/// </summary>
	public class BuddyUnit
	{
		public CharacterUnit front;
		public CharacterUnit back;
		public Vector3 frontIconP;
		public Vector3 backIconP;
		public Vector3 frontIconS;
		public Vector3 backIconS;
		public bool frontView;
		/// <summary>
		/// Copied into interruptedData.changes per slot by UpdateInterruption; on resume, slots
		/// saved as true are swapped back with changeMng.NoUpdateChangeBuddy before the first turn.
		/// </summary>
		public bool change;
		public UnitBattleGuageFrame frame;


		/// <summary>
		/// True only when the front unit still exists (Unity's bool conversion, so a destroyed
		/// object counts as absent) and its plate is not covered; most code uses this as "the slot
		/// is in play".
		/// </summary>
		public bool isFront
		{
			get { return (bool)front && !front.IsPlateCover(); }
		}

		/// <summary>
		/// Same test as isFront for the back unit; GetMyBackUnits and the buddy-change checks
		/// depend on it.
		/// </summary>
		public bool isBack
		{
			get { return (bool)back && !back.IsPlateCover(); }
		}


		/// <summary>
		/// Lets a BuddyUnit stand where a CharacterUnit is expected; the conversion always picks
		/// front, never back.
		/// </summary>
		public static implicit operator CharacterUnit(BuddyUnit v)
		{
			return v.front;
		}
	}

	/// <summary>
	/// Set in Awake and cleared at the end of OnDestroy; the while loops in RoutineUpdate and
	/// UpdateBuffEffect stop once it is null.
	/// </summary>
	private static GameManager _instance;
	private GameReferenceContainer _container;
	private BattlePageManager _bpMng;
	/// <summary>
	/// Load routines run strictly in queue order by RoutineUpdate; while the queue is non-empty
	/// LateUpdate halts character updates and SetGamePause refuses to pause.
	/// </summary>
	private Queue<IEnumerator> loadQueue = new Queue<IEnumerator>();
	private SpriteResourceManager srm;
	private UnitSpriteCreate usc;
	private EffectSpriteCreate esc;
	private BattleInfoConnecter connecter;
	private BattleInterruptedData interruptedData;
	private BattleHelpMessage helpMsg, nextTap;
	private BattleNetworkTimer netTimer;
	private BattleTutorialManager tutorialMng;
	private Transform _cacheTrans;
	private GameObject _cacheObject;
	/// <summary>
	/// Both rectangles are in map pixel coordinates; code that needs area-centred coordinates
	/// subtracts half the virtual screen from them, as PositionToInMapArea and PushUnit do.
	/// </summary>
	private Rect _mapArea = new Rect(0f, 0f, 750f, 1050f);
	private Rect _touchArea = new Rect(0f, 200f, 750f, 850f);
	/// <summary>
	/// Filled on the first read of screenAreaCenter and returned unchanged afterwards.
	/// </summary>
	private Nullable<Rect> cacheScreen;
	/// <summary>
	/// moveUnits is worked through one entry at a time from the head, while every exitUnits entry
	/// is updated on the same frame and removed when its Update returns true.
	/// </summary>
	private Queue<CharacterUnit.MoveUnitData> moveUnits = new Queue<CharacterUnit.MoveUnitData>();
	private List<CharacterUnit.MoveUnitData> exitUnits = new List<CharacterUnit.MoveUnitData>();
	private Queue<CharacterUnit> pushUnits = new Queue<CharacterUnit>();
	private List<BattleFieldItem> items = new List<BattleFieldItem>();
	private List<uint> drops = new List<uint>();
	/// <summary>
	/// Counts dropped cards per rarity, rarity r at index r-1 for r in 1..99. The same array is
	/// handed to _bpMng.battleDropCounts and to interruptedData.raritys, so updates made here
	/// appear there without copying.
	/// </summary>
	private int[] dropRares = new int[99];
	private int dropCount;
	/// <summary>
	/// One counter per SpriteUserSettingManager.HitType, passed by ref into PlayEffectLabelNext so
	/// each hit type keeps its own running count.
	/// </summary>
	private int[] hitEfCount = new int[3];
	/// <summary>
	/// call_continue and call_gameover are raised by the connecter callbacks and consumed at the
	/// start of the next LateUpdate, so the work runs inside the frame loop rather than inside the
	/// network callback.
	/// </summary>
	private bool call_continue;
	private bool call_gameover;
	private Rect frontIconArea = new Rect(-75f, -75f, 150f, 150f);
	private Rect backIconArea = new Rect(-42f, -48f, 84f, 96f);
	private Vector3 centerTopScreenOffset = new Vector3(0f, 187f, -10f);
	private SpriteEffectController floorEffect;
	private bool bossEvent;
	private Vector2 invScreen;
	/// <summary>
	/// Seconds of frozen character and fixed updates; only counted down in the last branch of
	/// LateUpdate's chain, so any earlier blocking state also holds the countdown.
	/// </summary>
	private float timeStop;
	private bool updatePause;
	private bool updateAuto;
	private bool eventPause;
	private int pvpTurn;
	private CharaData[] pvpDatas;
	/// <summary>
	/// unitCurrentUniqueId grows by one for every unit passed through SettingUnit, friend or foe;
	/// unitPvPUniqueId numbers PvP enemies from 1 and is reset at each NextLoadMap.
	/// </summary>
	private int unitCurrentUniqueId;
	private int unitPvPUniqueId;
	private int multiCount;
	/// <summary>
	/// Cursor over deck2 during EnemyAction. emActionLen is taken in the TurnUpdate phase, so
	/// enemies added to deck2 later in the same turn do not act until the next one.
	/// </summary>
	private int emActionIdx;
	private int emActionLen;
	private BattleWipe wipe;
	private SpriteEffectController healEffect, finishEffect;
	private CharacterUnit touchBuddyUnit;
	private GameManager.BuddyUnit selectBuddy;
	private GameManager.TurnPhase turnPhase;
	private bool unitChange;
	private bool bossBattle;
	private bool isDialog;
	private float multiThinkTime;
	/// <summary>
	/// Shared HP pools. Each player unit is given GetHP and GetMaxHP, which add to and return these
	/// same objects, so every front and back unit reads one pool.
	/// </summary>
	private EntangledInt currentHP, currentMaxHP;
	private EntangledInt pvpEmHP, pvpEmMaxHP;
	private float touchHoldTime;
	/// <summary>
	/// Last ConnectInfo delivered by the connecter; cleared at TurnChange and after it has been
	/// applied in the Touch phase.
	/// </summary>
	private Nullable<BattleInfoConnecter.ConnectInfo> receiveInfo;
	private bool selector;
	/// <summary>
	/// Starts at -1 so the first TurnChange step, (-1 + 1) % 3, lands on slot 0.
	/// </summary>
	private int selectIndex = -1;
	private RandomMT rMT;
	private int hitCount;
	private SpriteEffectController chainHitEf;
	private ActionManager actionMng = new ActionManager();
	private MarkerManager markerMng = new MarkerManager();
	private BattleTouchManager touchMng = new BattleTouchManager();
	private BattleLabelManager labelMng = new BattleLabelManager();
	private BattleWaveManager waveMng = new BattleWaveManager();
	private BattleChangeManager changeMng = new BattleChangeManager();
	private BattleClearManager clearMng = new BattleClearManager();
	private BattleFailedManager failedMng = new BattleFailedManager();
	private BattleScreenManager screenMng = new BattleScreenManager();
	private BattleTimeManager timeMng = new BattleTimeManager();
	/// <summary>
	/// deck1 is always three slots created in Start; deck2 grows through MountEmUnit and is emptied
	/// when the next floor loads and on destroy.
	/// </summary>
	private BuddyUnit[] deck1 = new BuddyUnit[3];
	private List<CharacterUnit> deck2 = new List<CharacterUnit>();
	private bool isBuddyChange;
	private Vector2 touchBuddyP = Vector2.zero;
	private int loadProgressCurrent;
	private int loadProgressMax = 1;

	private MapManager mapManager = new MapManager();
	private bool blind;
	private BossBattleManager bossBattleManager;


	public static GameManager instance
	{
		get
		{
			return _instance;
		}
	}

	public GameReferenceContainer container
	{
		get
		{
			return _container;
		}
	}

	public ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}

	public AudioManager audioMng
	{
		get
		{
			return SingleObject<AudioManager>.instance;
		}
	}

	public BattlePageManager bpMng
	{
		get { return _bpMng; }
	}

	public int viewLayer { get; private set; }

	public CommonManager cm
	{
		get
		{
			return SingleObject<CommonManager>.instance;
		}
	}

	public Transform cacheTrans
	{
		get
		{
			// Unity's overloaded bool is used, so the cached transform is fetched again if it has
			// been destroyed.
			if (!_cacheTrans)
			{
				_cacheTrans = transform;
			}
			return _cacheTrans;
		}
	}

	public GameObject cacheObject
	{
		get
		{
			if (!_cacheObject)
			{
				_cacheObject = gameObject;
			}
			return _cacheObject;
		}
	}

	public Rect mapArea
	{
		get { return _mapArea; }
	}

	public Rect touchArea
	{
		get { return _touchArea; }
	}

	/// <summary>
	/// Builds the map area in area-centred coordinates. With the default mapArea (0, 0, 750, 1050)
	/// width stays 750 and height 1050, and the origin moves to (-W/2, -H/2) of the virtual screen.
	/// The result is cached after the first call and never rebuilt.
	/// </summary>
	public Rect screenAreaCenter
	{
		get
		{
			if (cacheScreen.HasValue)
			{
				return cacheScreen.Value;
			}
			Rect inMapArea = mapArea;
			inMapArea.width += inMapArea.x * 2f;
			inMapArea.height += inMapArea.y;
			inMapArea.x = -SystemConfig.virtualScreenWidth * 0.5f;
			inMapArea.y = -SystemConfig.virtualScreenHeight * 0.5f;
			cacheScreen = inMapArea;
			return cacheScreen.Value;
		}
	}

	public Vector2 halfScreen
	{
		get
		{
			return new Vector2(SystemConfig.virtualScreenWidth * 0.5f, SystemConfig.virtualScreenHeight * 0.5f);
		}
	}

	public Vector2 Screen
	{
		get
		{
			return new Vector2(SystemConfig.virtualScreenWidth, SystemConfig.virtualScreenHeight);
		}
	}

	public float ScreenWidth
	{
		get { return SystemConfig.virtualScreenWidth; }
	}

	public float ScreenHeight
	{
		get { return SystemConfig.virtualScreenHeight; }
	}

	/// <summary>
	/// invScreen holds the reciprocals of the virtual screen size set in Start; both values read
	/// zero before Start runs.
	/// </summary>
	public float invHeight
	{
		get
		{
			return invScreen.y;
		}
	}

	public float invWidth
	{
		get
		{
			return invScreen.x;
		}
	}

	/// <summary>
	/// Each renderQueue_* value is set once in Start from its panel's starting render queue plus a
	/// fixed offset, and every factory below uses these to order what it creates.
	/// </summary>
	public int renderQueue_bgPanel
	{
		get;
		private set;
	}

	public int renderQueue_centerPanel
	{
		get;
		private set;
	}

	public int renderQueue_topPanel
	{
		get;
		private set;
	}

	public int renderQueue_hudUnderPanel
	{
		get;
		private set;
	}

	public int renderQueue_hudPanel
	{
		get;
		private set;
	}

	public int renderQueue_unitPanel
	{
		get;
		private set;
	}

	public GameConfig.BattleMode battleMode
	{
		get;
		private set;
	}

	public int unitPvPLength
	{
		get;
		private set;
	}

	public GameManager.TurnPhase GetTurnPhase
	{
		get
		{
			return turnPhase;
		}
	}

	public bool enableSumiLineDamage
	{
		get;
		set;
	}

	/// <summary>
	/// My active fronts (nothing while the HP pool is exactly 0) followed by every deck2 unit, dead
	/// or alive. Being an iterator, each enumeration re-reads the decks, so the enumerables stored
	/// by managers in StartLoad always see current contents.
	/// </summary>
	private IEnumerable<CharacterUnit> GetAllUnits()
	{
		foreach (CharacterUnit obj in GetMyUnits())
		{
			yield return obj;
		}

		foreach (CharacterUnit obj in deck2)
		{
			yield return obj;
		}
		yield break;
	}

	/// <summary>
	/// Active fronts plus living enemies; used for collisions, targeting fallbacks and per-frame
	/// resets.
	/// </summary>
	private IEnumerable<CharacterUnit> GetAliveAllUnits()
	{
		foreach (CharacterUnit obj in GetMyUnits())
		{
			yield return obj;
		}

		foreach (CharacterUnit obj in GetEmUnits())
		{
			yield return obj;
		}
		yield break;
	}

	/// <summary>
	/// Once the shared pool is exactly 0 this yields nothing, so a wiped party drops out of
	/// targeting and updates. The null check covers calls made before StartLoad creates the pool.
	/// </summary>
	private IEnumerable<CharacterUnit> GetMyUnits()
	{
		if (currentHP != null && currentHP.Value == 0)
		{
			yield break;
		}

		foreach (BuddyUnit obj in deck1)
		{
			if (obj.isFront)
			{
				yield return (CharacterUnit)obj;
			}
		}
		yield break;
	}

	/// <summary>
	/// Same as GetMyUnits without the HP check, so it still yields fronts after the pool hits 0.
	/// </summary>
	private IEnumerable<CharacterUnit> GetMyMountUnits()
	{
		foreach (BuddyUnit obj in deck1)
		{
			if (obj.isFront)
			{
				yield return (CharacterUnit)obj;
			}
		}
		yield break;
	}

	private IEnumerable<CharacterUnit> GetMyBackUnits()
	{
		foreach (BuddyUnit obj in deck1)
		{
			if (obj.isBack)
			{
				yield return obj.back;
			}
		}
		yield break;
	}

	/// <summary>
	/// For each slot yields front then back, skipping covered plates; used for buff cleanup, turn
	/// updates and the interruption snapshot.
	/// </summary>
	private IEnumerable<CharacterUnit> GetAllMyUnitPlate()
	{
		foreach (BuddyUnit obj in deck1)
		{
			if (obj.isFront)
			{
				yield return obj.front;
			}

			if (obj.isBack)
			{
				yield return obj.back;
			}
		}
		yield break;
	}

	private IEnumerable<CharacterUnit> GetEmUnits()
	{
		foreach (CharacterUnit obj in deck2)
		{
			if (!obj.isAlive)
			{
				continue;
			}
			yield return obj;
		}
		yield break;
	}

	private IEnumerable<CharacterUnit> GetAllEmUnits()
	{
		foreach (CharacterUnit obj in deck2)
		{
			yield return obj;
		}
		yield break;
	}

	/// <summary>
	/// Returns the slot holding unit as front or back, or null for null or for any unit not in
	/// deck1, such as an enemy.
	/// </summary>
	private BuddyUnit GetBuddyUnit(CharacterUnit unit)
	{
		if (unit == null)
		{
			return null;
		}
		foreach (BuddyUnit buddy in deck1)
		{
			if (buddy.front == unit)
			{
				return buddy;
			}
			else if (buddy.back == unit)
			{
				return buddy;
			}
		}
		return null;
	}

	/// <summary>
	/// When min equals max the generator is not called, so the random sequence is not advanced; in
	/// Multi the generator is seeded from the shared room seed, so call counts matter for keeping
	/// clients in step.
	/// </summary>
	public int RandomRange(int min, int max)
	{
		if (min == max)
		{
			return min;
		}
		return rMT.Next(min, max);
	}

	/// <summary>
	/// Always draws one value and scales it into [min, max) by linear interpolation.
	/// </summary>
	public float RandomRange(float min, float max)
	{
		return min + rMT.NextFloat() * (max - min);
	}

	public float RandomValue
	{
		get
		{
			return rMT.NextFloat();
		}
	}

	/// <summary>
	/// Shifts mapArea into area-centred coordinates and clamps the point into it. With a 750-wide
	/// virtual screen x is clamped to [-375, 375], and y to [-H/2, 1050 - H/2].
	/// </summary>
	private Vector2 PositionToInMapArea(Vector2 position)
	{
		Rect inMapArea = mapArea;
		inMapArea.x -= SystemConfig.virtualScreenWidth * 0.5f;
		inMapArea.y -= SystemConfig.virtualScreenHeight * 0.5f;
		position.x = Mathf.Clamp(position.x, inMapArea.xMin, inMapArea.xMax);
		position.y = Mathf.Clamp(position.y, inMapArea.yMin, inMapArea.yMax);
		return position;
	}

	/// <summary>
	/// Map.MoveCircle works from the grid origin, so the unit's position is shifted by
	/// virtualHalfScreen plus cMapGridOffset; the returned step toward basePoint is added to the
	/// area-centred position and the result clamped into the map.
	/// </summary>
	private Vector2 MoveAreaPoint(CharacterUnit unit, Vector2 basePoint)
	{
		Vector2 position = unit.mapPosition;
		Vector2 movePoint = container.map.MoveCircle(position + container.vrRoot.virtualHalfScreen
			+ GameUtility.cMapGridOffset, basePoint - position, unit.radius);
		Vector2 newPosition = position + movePoint;
		return PositionToInMapArea(newPosition);
	}
	

	/// <summary>
	/// Map pixels to area-centred coordinates. With mapArea.x = 0 and a 750-wide screen, map x 0
	/// becomes -375.
	/// </summary>
	private Vector2 MapToAreaCenter(Vector2 position)
	{
		position.x += -SystemConfig.virtualScreenWidth * 0.5f + mapArea.x;
		position.y += -SystemConfig.virtualScreenHeight * 0.5f + mapArea.y;
		return position;
	}

	/// <summary>
	/// Inverse of MapToAreaCenter followed by grid quantisation. Example: after undoing the offset,
	/// x 117.1875 / 1.171875 = 100, (100 + 32) / 32 = 4; y 52.5 / 1.640625 = 32, 32 / 32 = 1,
	/// giving cell (4, 1). The +32 here cancels the -32 in SetItemPoint.
	/// </summary>
	private IVector2 AreaCenterToMapGrid(Vector2 position)
	{
		position.x -= -SystemConfig.virtualScreenWidth * 0.5f + mapArea.x;
		position.y -= -SystemConfig.virtualScreenHeight * 0.5f + mapArea.y;
		int x = ((int)(position.x / 1.171875f) + 32) / 32;
		int y = ((int)(position.y / 1.640625f)) / 32;
		return new IVector2(x, y);
	}

	/// <summary>
	/// Returns an item's area-centred position. Fixed items use mii.x and mii.y as pixels; random
	/// ones pick a free cell. Round trip: cell (4, 1) gives x 128, y 32, then ((128 - 32) *
	/// 1.171875, 32 * 1.640625) = (112.5, 52.5), which AreaCenterToMapGrid maps back to (4, 1).
	/// </summary>
	private Vector2 SetItemPoint(MapItemInfo mii)
	{
		int x = mii.x;
		int y = mii.y;
		int hitPoint_Margin = 1;
		if (mii.randPos)
		{
			List<IVector2> grids = new List<IVector2>();
			// Candidate cells run from 1 to 20 on each axis (margin 1 inside 0..21) and exclude
			// cells the map reports as hit.
			for (int yP = 0 + hitPoint_Margin; yP < 22 - hitPoint_Margin; ++yP)
			{
				for (int xP = 0 + hitPoint_Margin; xP < 22 - hitPoint_Margin; ++xP)
				{
					if (!IsHitItemOnMap(xP, yP))
					{
						grids.Add(new IVector2(xP, yP));
					}
				}
			}
			// Cells already occupied by existing items are removed so two random items never share
			// a cell.
			List<IVector2> itemGrids = new List<IVector2>();
			foreach (var item in items)
			{
				itemGrids.Add(AreaCenterToMapGrid(item.mapPosition));
			}
			grids.RemoveAll((pos) => {
				foreach (var ig in itemGrids)
				{
					if (ig.x == pos.x && ig.y == pos.y)
					{
						return true;
					}
				}
				return false;
			});
			// If every cell is taken, x and y keep the mii values, so the item falls back to its
			// configured position.
			if (0 < grids.Count)
			{
				// Drawn from rMT, so in Multi every client places random items identically as long
				// as earlier draws matched.
				IVector2 point = grids[RandomRange(0, grids.Count)];
				x = point.x * 32;
				y = point.y * 32;
			}
		}
		return MapToAreaCenter(new Vector2((x - 32) * 1.171875f, y * 1.640625f));
	}

	/// <summary>
	/// Converts a 32-pixel item cell to the map's 64-pixel hit cell by halving, e.g. (5, 7) checks
	/// map cell (2, 3).
	/// </summary>
	private bool IsHitItemOnMap(int x, int y)
	{
		int cellSize = 64;
		int xP = x * 32 / cellSize;
		int yP = y * 32 / cellSize;
		return container.map.isHit(xP, yP);
	}

	/// <summary>
	/// The pause flag has no effect in Multi, so one client cannot freeze the shared simulation.
	/// </summary>
	public bool IsUpdatePause()
	{
		return updatePause && battleMode != GameConfig.BattleMode.Multi;
	}

	/// <summary>
	/// The effective state, not the raw flag, is pushed to actionMng, so in Multi actions keep
	/// running even if updatePause is set.
	/// </summary>
	private void SetUpdatePause(bool pause)
	{
		updatePause = pause;
		actionMng.ActionPauseUpdate(IsUpdatePause());
	}

	/// <summary>
	/// Scales the drop root's world position by half the virtual height, the same world-to-pixel
	/// scaling InputUpdate uses for icon hit areas.
	/// </summary>
	public Vector2 GetDropPoint()
	{
		return (Vector2)(_container.dropRoot.position * (SystemConfig.virtualScreenHeight * 0.5f));
	}

	/// <summary>
	/// Returned inactive; callers decide when to show it.
	/// </summary>
	private UISprite CreateUISprite(Transform parent)
	{
		UISprite sprite = Instantiate(container.battlePrefab);
		sprite.cachedGameObject.SetActive(false);
		sprite.cachedTransform.parent = parent;
		sprite.cachedTransform.localScale = Vector3.one;
		return sprite;
	}

	/// <summary>
	/// Each field item gets its own panel at the centre render queue on layer 12, with the sprite
	/// under that panel.
	/// </summary>
	private void CreateItemSprite(out UIPanel panel, out UISprite sprite)
	{
		panel = new GameObject("itemPanel", typeof(UIPanel)).GetComponent<UIPanel>();
		panel.cachedTransform.parent = container.panelCenterRoot;
		panel.cachedTransform.localPosition = Vector3.zero;
		panel.cachedTransform.localScale = Vector3.one;
		panel.cachedTransform.localRotation = Quaternion.identity;
		panel.cachedGameObject.layer = 12;
		panel.renderQueue = UIPanel.RenderQueue.Explicit;
		panel.startingRenderQueue = renderQueue_centerPanel;
		panel.generateNormals = true;
		sprite = CreateUISprite(panel.cachedTransform);
	}

	private UISprite CreateCommonUISprite(Transform parent)
	{
		UISprite sprite = CreateUISprite(parent);
		sprite.atlas = container.commonAtlasPrefab;
		return sprite;
	}

	private UISprite CreateUIArrow(Transform parent, string spriteName)
	{
		UISprite sprite = CreateUISprite(parent);
		sprite.spriteName = spriteName;
		sprite.pivot = UIWidget.Pivot.Left;
		sprite.type = UIBasicSprite.Type.Sliced;
		return sprite;
	}

	/// <summary>
	/// Drawn 5 queues above the centre panel and placed on the given panel's layer.
	/// </summary>
	private BattleRangeBlock CreateUIRangeBlock(UIPanel panel)
	{
		BattleRangeBlock block = Instantiate(container.rangeBlockPrefab);
		block.cachedGameObject.SetActive(false);
		block.renderQueue = renderQueue_centerPanel + 5;
		block.cachedGameObject.layer = panel.cachedGameObject.layer;
		block.cachedTransform.SetTransIdentity(panel.cachedTransform);
		return block;
	}

	private UILabel CreateUILabel(Transform parent)
	{
		UILabel label = Instantiate(container.commonLabelPrefab);
		label.cachedGameObject.SetActive(false);
		label.cachedTransform.parent = parent;
		label.cachedTransform.localScale = Vector3.one;
		return label;
	}

	private UILabel CreateFieldSkillLabel(Transform parent)
	{
		UILabel label = Instantiate(container.fieldSkillLabelPrefab);
		label.cachedGameObject.SetActive(false);
		label.cachedTransform.parent = parent;
		label.cachedTransform.localScale = Vector3.one;
		label.depth += 10;
		return label;
	}

	/// <summary>
	/// Damage labels render 10 queues above their panel's starting queue; the matching sprites in
	/// CreateDCSprite render at the panel's own queue, beneath them.
	/// </summary>
	private DamageCountLabel CreateDCLabel(UIPanel parentPanel)
	{
		DamageCountLabel label = Instantiate(container.dcLabelPrefab);
		label.cachedGameObject.SetActive(false);
		label.cachedTransform.parent = parentPanel.cachedTransform;
		label.cachedTransform.localScale = Vector3.one;
		label.startRenderQueue = parentPanel.startingRenderQueue + 10;
		return label;
	}

	private UISprite CreateDCSprite(UIPanel parentPanel)
	{
		UISprite sprite = Instantiate(container.dcSpritePrefab);
		sprite.cachedGameObject.SetActive(false);
		sprite.cachedTransform.parent = parentPanel.cachedTransform;
		sprite.cachedTransform.localScale = Vector3.one;
		sprite.material.renderQueue = parentPanel.startingRenderQueue;
		return sprite;
	}

	private TextureString CreateTextureString(UIPanel parentPanel)
	{
		TextureString textureString = new GameObject("TextureString",
			typeof(TextureString), typeof(UITexture)).GetComponent<TextureString>();
		textureString.cachedGameObject.SetActive(false);
		textureString.cachedGameObject.layer = parentPanel.cachedGameObject.layer;
		textureString.cachedTransform.parent = parentPanel.cachedTransform;
		textureString.cachedTransform.localScale = Vector3.one;
		textureString.renderQueue = parentPanel.startingRenderQueue;
		return textureString;
	}

	/// <summary>
	/// Rendered at the wipe's queue so the movie is ordered with the wipe overlay, on the main
	/// panel's layer.
	/// </summary>
	private CriMovieViewer CreateCRIMovieView()
	{
		CriMovieViewer mv = new GameObject("movie", typeof(CriMovieViewer)).GetComponent<CriMovieViewer>();
		mv.startingRenderQueue = wipe.startRenderQueue;
		mv.cacheObj.layer = container.panel.cachedGameObject.layer;
		return mv;
	}

	private CutInLabel CreateCutInLabel()
	{
		CutInLabel cil = Instantiate(container.cutinLabelPrefab);
		cil.transform.SetTransIdentity(container.panelHudRoot);
		cil.enabled = true;
		return cil;
	}

	/// <summary>
	/// Initialised, moved onto the main panel's layer recursively, then deactivated until the unit
	/// shows it.
	/// </summary>
	private HpBar CreateHpBar()
	{
		HpBar hpBar = Instantiate(container.hpBarPrefab);
		hpBar.cacheObject.name = container.hpBarPrefab.name;
		hpBar.cacheTrans.SetTransIdentity(container.panel.cachedTransform);
		hpBar.Init();
		hpBar.cacheObject.SetLayerRecursively(container.panel.cachedGameObject.layer);
		hpBar.cacheObject.SetActive(false);
		return hpBar;
	}

	private BattleParticle CreateParticle(UIPanel panel, int renderQueue)
	{
		BattleParticle particle = new GameObject("particle", typeof(BattleParticle)).GetComponent<BattleParticle>();
		particle.cachedTransform.SetTransIdentity(panel.cachedTransform);
		particle.cachedGameObject.layer = panel.cachedGameObject.layer;
		particle.renderQueue = renderQueue;
		return particle;
	}

	private BattleParticle CreateComboSphereParticle(UIPanel panel, int renderQueue)
	{
		BattleParticle particle = CreateParticle(panel, renderQueue);
		particle.SetTexture(container.comboSphereTexture);
		return particle;
	}

	private BattleParticle CreateCardParticle(UIPanel panel, int renderQueue)
	{
		BattleParticle particle = CreateParticle(panel, renderQueue);
		particle.SetTexture(container.cardDropTexture);
		return particle;
	}

	/// <summary>
	/// The drop is recorded at creation: the card id is added to drops and the clamped rarity
	/// counted. Rarity 0 clamps to 1 and increments dropRares[0]. AddCard, handed over through
	/// SetParam, is what raises the on-screen count.
	/// </summary>
	private BattleItemCard CreateItemCard(CharacterUnit unit)
	{
		UISprite sprite = CreateCommonUISprite(container.panelHudUnderRoot);
		BattleItemCard card = new BattleItemCard(sprite, null, () =>
				CreateCardParticle(container.panelHudUnder, renderQueue_hudUnderPanel - 50));
		card.SetParam(AddCard);
		card.mapPosition = unit.mapPosition;
		sprite.cachedGameObject.SetActive(true);
		sprite.depth = -40;
		int rarity = Mathf.Clamp(unit.dropCardRarity, 1, 99);
		sprite.spriteName = GameConfig.dropIconList[rarity];
		drops.Add(unit.dropCardId);
		dropRares[rarity - 1]++;
		sprite.MakePixelPerfect();
		items.Add(card);
		return card;
	}

	private PolyLine CreatePolyLine()
	{
		PolyLine line = Instantiate(container.polyLinePrefab);
		line.cacheTransform.SetTransIdentity(container.panel.cachedTransform);
		line.renderQueue = renderQueue_centerPanel;
		line.SetArrow(PolyLine.ArrowType.Red, Vector2.zero, Vector2.zero, 0f, 0f, 0f, 0f);
		return line;
	}

	/// <summary>
	/// Shared factory for sprite effects: parents, places at startP, resets scale, puts the effect
	/// on viewLayer with the given render queue, and leaves it inactive unless active is true.
	/// </summary>
	private SpriteEffectController CreateEffect(string EffectName, Transform parent, int baseOrderQueue, Vector3 startP, bool active)
	{
		SpriteEffectController effect = esc.CreateEffect(EffectName);
		effect.cacheTrans.parent = parent;
		effect.cacheTrans.localPosition = startP;
		effect.cacheTrans.localScale = Vector3.one;
		effect.SetLayer(viewLayer);
		effect.SetRenderQueue(baseOrderQueue);
		effect.SetActive(active);
		return effect;
	}

	private SpriteEffectController CreateCursorEffect()
	{
		return CreateEffect("sys_0003_cursor", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, false);
	}

	private SpriteEffectController CreateSmokeEffect()
	{
		return CreateEffect("sys_0007_kemuri", container.panelCenterRoot, renderQueue_centerPanel, -Vector3.forward * 3f, true);
	}

	private SpriteEffectController CreateRemoveShadowEffect(Transform parent)
	{
		return CreateEffect("sys_0012_kemuri_b", parent, renderQueue_centerPanel, -Vector3.forward * 3f, true);
	}
	
	private SpriteEffectController CreateShadowEffect(Transform parent)
	{
		return CreateEffect("sys_0008_shadow", parent, renderQueue_bgPanel, -Vector3.forward, true);
	}

	private SpriteEffectController CreateStartEffect()
	{
		return CreateEffect("sys_0100_kaishi", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
	}

	private SpriteEffectController CreateBossEffect()
	{
		return CreateEffect("sys_0105_boss_toujyou", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
	}

	/// <summary>
	/// PvP uses its own result effect names; every other mode uses the default pair.
	/// </summary>
	private SpriteEffectController CreateClearEffect()
	{
		return CreateEffect(battleMode == GameConfig.BattleMode.PvP ?
			"sys_0103_win" : "sys_0101_tassei", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
	}

	private SpriteEffectController CreateFailedEffect()
	{
		return CreateEffect(battleMode == GameConfig.BattleMode.PvP ?
			"sys_0104_lose" : "sys_0102_sippai", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
	}

	private SpriteEffectController CreateCutInEffect()
	{
		return CreateEffect("Cutin_1", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.forward * -10f, false);
	}

	private SpriteEffectController CreateRareCutInEffect()
	{
		return CreateEffect("cutin_3", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.forward * -10f, false);
	}

	private SpriteEffectController CreateSecretCutInEffect()
	{
		return CreateEffect("Cutin_2", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.forward * -10f, false);
	}

	private SpriteEffectController CreateChainEffect()
	{
		return CreateEffect("sys_0084_renkei_hatudou", container.panelCenterRoot, renderQueue_centerPanel, centerTopScreenOffset, false);
	}

	private SpriteEffectController CreateChainEnemyEffect()
	{
		return CreateEffect("sys_0085_renkei_hatudou", container.panelCenterRoot, renderQueue_centerPanel, centerTopScreenOffset, false);
	}

	private SpriteEffectController CreateChangeEffect()
	{
		return CreateEffect("sys_0092_koutai", container.panelCenterRoot, renderQueue_centerPanel, Vector3.forward * -10f, true);
	}

	private SpriteEffectController CreateChakraSignEffect()
	{
		return CreateEffect("sys_0094_chakra_standby", container.panelCenterRoot, renderQueue_centerPanel, Vector3.forward * 10f, true);
	}

	private SpriteEffectController CreateNoSupportFieldEffect()
	{
		return CreateEffect("sys_0080_aka", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, false);
	}

	private SpriteEffectController CreateSupportFieldEffect()
	{
		return CreateEffect("sys_0081_ao", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, false);
	}

	private SpriteEffectController CreateChainLinkEffect()
	{
		return CreateEffect("sys_0083_renkei_ao", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateChainHitEffect()
	{
		return CreateEffect("sys_0091_rengeki_chou", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateChainCutInEffect(bool countFirst)
	{
		return CreateEffect(countFirst ? "chain_cutin_2" : "chain_cutin_3", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateHealBarEffect()
	{
		return CreateEffect("sys_0011_recovery_gauge", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateItemEmitEffect()
	{
		return CreateEffect("sys_0010_recovery_chara", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateItemLevelUpEffect()
	{
		return CreateEffect("sys_0013_recovery_item", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateChakraItemEmitEffect()
	{
		return CreateEffect("sys_0014_recovery_chakra", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateChakraItemLevelUpEffect()
	{
		return CreateEffect("sys_0015_recovery_chakra2", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateHealCharaEffect()
	{
		return CreateEffect("sys_0010_recovery_chara", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	/// <summary>
	/// Picks the effect by item level and by HP versus chakra; any unlisted level falls through the
	/// default label into the Normal branch. The effect follows the unit and destroys itself after
	/// playing.
	/// </summary>
	private void PlayHealCharaEffect(CharacterUnit unit, GameUtility.ItemLevelType level, bool isChakra)
	{
		string effectName;
		switch (level)
		{
			default:
			case GameUtility.ItemLevelType.Normal:
				effectName = isChakra ? "sys_0115_recovery_chakra" : "sys_0111_recovery_chara";
				break;
			case GameUtility.ItemLevelType.Rare:
				effectName = isChakra ? "sys_0014_recovery_chakra" : "sys_0010_recovery_chara";
				break;
			case GameUtility.ItemLevelType.SRare:
				effectName = isChakra ? "sys_0116_recovery_chakra" : "sys_0112_recovery_chara";
				break;
		}

		SpriteEffectController effect = CreateEffect(effectName, container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		unit.AttachHealEffectFakeTrans(effect);
		effect.SetPlayEndDestroy(true);
		effect.PlayEffect();
	}

	/// <summary>
	/// Boss parts get no mount effect (null). Otherwise the unit's own mountEffectName is used when
	/// EffectSpriteCreate knows it, else a generic effect.
	/// </summary>
	private SpriteEffectController CreateMountEffect(CharacterUnit unit, Transform trans)
	{
		if (unit.isBossParts)
		{
			return null;
		}

		if (esc.IsEffect(unit.mountEffectName))
		{
			return CreateEffect(unit.mountEffectName, trans, renderQueue_centerPanel, Vector3.forward * -10f, true);
		}
		return CreateEffect("sys_0018_mob_append", trans, renderQueue_centerPanel, Vector3.forward * -10f, true);
	}

	private SpriteEffectController CreateTeleportEffect()
	{
		return CreateEffect("sys_0019_mob_teleport", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateChainTeleportEffect()
	{
		return CreateEffect("sys_0019_mob_teleport", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateScapeGoatEffect(Transform trans)
	{
		SpriteEffectController kawarimi = CreateEffect("sys_0006_kawarimi", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		kawarimi.cacheTrans.position = trans.position;
		kawarimi.cacheTrans.localScale = trans.localScale;
		return kawarimi;
	}

    /// <summary>
    /// Reuses a pooled SumiLine when SumiLine.Get returns one, otherwise instantiates the prefab.
    /// It is placed at trans, lifted 100 local units, and mirrored on x when isFlipX is set.
    /// </summary>
    public SumiLine CreateSumiLine(Transform trans, bool isFlipX = false)
    {
		SumiLine sumiLine = SumiLine.Get();
		if (sumiLine == null)
			sumiLine = Instantiate(container.sumiLinePrefab);

		sumiLine.cacheTransform.SetTransIdentity(container.panel.cachedTransform);
        sumiLine.renderQueue = 3010;
        sumiLine.cacheTransform.position = trans.position;
		sumiLine.cacheTransform.localPosition += Vector3.up * 100f;
		sumiLine.cacheTransform.localScale = new Vector3(isFlipX ? -1 : 1, 1, 1);
		return sumiLine;
	}

	/// <summary>
	/// Head position is scaled to virtual pixels, passed through the screen follow transform,
	/// converted into the unit's map space and Y-flipped.
	/// </summary>
	public Vector3 GetSumiMapPosition(CharacterUnit unit)
	{
		Vector3 pos = unit.HeadPosition * ScreenHeight * 0.5f;
		screenMng.FollowConvertToPoint(ref pos);
		return unit.InvertMapPosition(pos).FlipY();
	}

	private SpriteEffectController TurnStartEffect(Transform parent)
	{
		SpriteEffectController effect = CreateEffect("sys_0093_chakra_recovery", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		effect.cacheTrans.SetTransFakeIdentity(parent);
		effect.cacheTrans.localPosition += Vector3.back * 10f;
		return effect;
	}

	private SpriteEffectController CreateStandBySkillEffect()
	{
		return CreateEffect("sys_0070_jyutu_standby", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateStandBySecretEffect()
	{
		return CreateEffect("sys_0071_ougi_standby", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateStartSkillEffect()
	{
		return CreateEffect("sys_0072_jyutu_hatudou", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateStartSecretEffect()
	{
		return CreateEffect("sys_0073_ougi_hatsdou", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreatePlateSkillMaxEffect()
	{
		return CreateEffect("sys_0118_chakramax", container.panelHudRoot, renderQueue_unitPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreatePlateSecretMaxEffect()
	{
		return CreateEffect("sys_0119_chakramax_ougi", container.panelHudRoot, renderQueue_unitPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreatePlateSkillEffect()
	{
		return CreateEffect("sys_0108_ninjutsu", container.panelHudRoot, renderQueue_hudPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreatePlateSecretEffect()
	{
		return CreateEffect("sys_0109_ougi", container.panelHudRoot, renderQueue_hudPanel, Vector3.zero, true);
	}

	/// <summary>
	/// A long-lived iterator handed to the unit through SetBuffEffectEnumerator. Each step creates
	/// the effect for the next active buff in this fixed order and yields its GameObject, so
	/// several buffs are shown one after another; a pass with no active buff yields null. It ends
	/// once this manager or the unit is destroyed.
	/// </summary>
	private IEnumerator<GameObject> UpdateBuffEffect(CharacterUnit unit, SpriteController ctrl)
	{
		yield return null;
		BattleCompute.BuffStatus buff = unit.buff;
		while ((bool)_instance && unit)
		{
			bool isBuffEffect = false;
			// エフェクト描画
			if (buff.isAtkUp())
			{
				isBuffEffect = true;
				yield return CreateBuffEffect("sys_0042_kougeki_up", ctrl);
			}
			if (buff.isProtect())
			{
				isBuffEffect = true;
				yield return CreateBuffEffect("sys_0043_bunshin", ctrl);
			}
			if (buff.isBarrier())
			{
				isBuffEffect = true;
				yield return CreateBuffEffect("sys_0044_baria", ctrl);
			}
			if (buff.isAtkDown())
			{
				isBuffEffect = true;
				yield return CreateBuffEffect("sys_0045_kougeki_down", ctrl);
			}
			if (buff.isSlip())
			{
				isBuffEffect = true;
				yield return CreateBuffEffect("sys_0046_doku", ctrl);
			}
			if (buff.isHealBind())
			{
				isBuffEffect = true;
				yield return CreateBuffEffect("sys_0047_noroi", ctrl);
			}
			if (buff.isBind())
			{
				isBuffEffect = true;
				yield return CreateBuffEffect("sys_0048_genjyutu", ctrl);
			}
			if (buff.isSkillBind())
			{
				isBuffEffect = true;
				yield return CreateBuffEffect("sys_0050_jyutu_fuin", ctrl);
			}
			if (buff.isChangeBind())
			{
				isBuffEffect = true;
				yield return CreateBuffEffect("sys_0051_koutai_fuin", ctrl);
			}
			if (buff.isChakraBind())
			{
				isBuffEffect = true;
				yield return CreateBuffEffect("sys_0052_keiro_mahi", ctrl);
			}
			if (!isBuffEffect)
			{
				yield return null;
			}
		}
		yield break;
	}

	/// <summary>
	/// parentLink binds the effect to the unit's sprite controller and the effect destroys itself
	/// when it finishes.
	/// </summary>
	private GameObject CreateBuffEffect(string effectName, SpriteController ctrl)
	{
		SpriteEffectController effect = CreateEffect(effectName, container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		if ((bool)effect)
		{
			effect.parentLink = ctrl;
			effect.SetPlayEndDestroy(true);
			effect.PlayEffect();
		}
		return effect.cacheObject;
	}

	/// <summary>
	/// The effect name comes from cHitEfNames by hit-type index, and that type's shared counter is
	/// advanced by ref so successive hits of one type keep counting.
	/// </summary>
	private SpriteEffectController CreateHitTypeEffect(SpriteUserSettingManager.HitType hitType, Transform parent)
	{
		int index = (int)hitType;
		SpriteEffectController effect = CreateEffect(SpriteUserSettingManager.cHitEfNames[index], parent, renderQueue_centerPanel, Vector3.back, true);
		if ((bool)effect)
		{
			effect.PlayEffectLabelNext(ref hitEfCount[index]);
		}
		return effect;
	}

	/// <summary>
	/// None yields null and plays nothing; Damage, SpecialDamage and Killer share one effect name.
	/// </summary>
	private SpriteEffectController CreateComHitEffect(BattleScript.ComHitType hitType, Transform parent)
	{
		SpriteEffectController effect = null;
		switch (hitType)
		{
			case BattleScript.ComHitType.None:
				break;
			case BattleScript.ComHitType.Strengthen:
				effect = CreateEffect("sys_0042_kougeki_up", parent, renderQueue_centerPanel, Vector3.back, true);
				break;
			case BattleScript.ComHitType.Heal:
				effect = CreateEffect("sys_0010_recovery_chara", parent, renderQueue_centerPanel, Vector3.back, true);
				break;
			case BattleScript.ComHitType.Damage:
				effect = CreateEffect("sys_0021_hit_zangeki", parent, renderQueue_centerPanel, Vector3.back, true);
				break;
			case BattleScript.ComHitType.SpecialDamage:
				effect = CreateEffect("sys_0021_hit_zangeki", parent, renderQueue_centerPanel, Vector3.back, true);
				break;
			case BattleScript.ComHitType.Killer:
				effect = CreateEffect("sys_0021_hit_zangeki", parent, renderQueue_centerPanel, Vector3.back, true);
				break;
			case BattleScript.ComHitType.Dispel:
				effect = CreateEffect("sys_0070_jyutu_standby", parent, renderQueue_centerPanel, Vector3.back, true);
				break;
			case BattleScript.ComHitType.BadStatus:
				effect = CreateEffect("sys_0041_down", parent, renderQueue_centerPanel, Vector3.back, true);
				break;
			case BattleScript.ComHitType.BadAttack:
				effect = CreateEffect("sys_0048_genjyutu", parent, renderQueue_centerPanel, Vector3.back, true);
				break;
		}
		if ((bool)effect)
		{
			effect.PlayEffect();
		}
		return effect;
	}

	private SpriteEffectController CreateStatusUpEffect(Transform trans)
	{
		return CreateEffect("sys_0040_up", trans, renderQueue_centerPanel, Vector3.zero, true);
	}

	private SpriteEffectController CreateStatusDownEffect(Transform trans)
	{
		return CreateEffect("sys_0041_down", trans, renderQueue_centerPanel, Vector3.zero, true);
	}

	/// <summary>
	/// Only one finish effect exists at a time. It plays in unscaled time, switches timeMng to
	/// finish time and dims the map; its destroy callback reverses both. While it exists LateUpdate
	/// stops character, fixed and item updates.
	/// </summary>
	public void PlayFinishEffect()
	{
		if (finishEffect)
		{
			return;
		}
		finishEffect = CreateEffect("sys_0074_last_hit_back", container.panelHudUnderRoot, renderQueue_bgPanel,
				Vector3.forward * 100f, true);
		finishEffect.SetPlayEndDestroy(true);
		finishEffect.unscaledTime = true;
		finishEffect.PlayEffect();
		finishEffect.SetDestroyEndCallback(() =>
		{
			timeMng.SetTime_Finish(false);
			FinishEndBlind();
		});
		timeMng.SetTime_Finish(true);
		FinishBeginBlind();
	}

	/// <summary>
	/// Runs for the life of the scene. The head routine starts only after the wipe-in has finished,
	/// so loading is hidden behind the wipe, and a progress dialog fed by ProgressCallback is
	/// opened while it runs.
	/// </summary>
	private IEnumerator RoutineUpdate()
	{
		while (_instance)
		{
			if (loadQueue.Count != 0 && wipe.isWipeInEnd)
			{
				// ロードプログレスダイアログ表示イベント
				if (!isDialog)
				{
					cm.ConnectOpen(ProgressCallback);
					// The routine is pumped here and each yielded value is passed to Unity, so a
					// yielded nested coroutine is waited on before the routine continues.
					while (loadQueue.Peek().MoveNext())
					{
						yield return loadQueue.Peek().Current;
					}
				}
				// A routine is dequeued and the dialog closed only while no disconnect dialog is
				// up; if one appeared meanwhile, a later pass finds the routine finished and
				// dequeues it then.
				if (!isDialog)
				{
					loadQueue.Dequeue();
					cm.ConnectClose();
				}
			}
			yield return null;
		}
	}

	private void AddLoadRoutine(IEnumerator load)
	{
		loadQueue.Enqueue(load);
	}

	/// <summary>
	/// Sets the singleton before any Start runs, so other components can reach instance from their
	/// own Start.
	/// </summary>
	private void Awake()
	{
		_instance = this;
		_container = GetComponent<GameReferenceContainer>();
	}

	/// <summary>
	/// Order matters here: slots, wipe, caches and render queues must exist before StartLoad, which
	/// runs later through the load queue.
	/// </summary>
	private void Start()
	{
		isDialog = false;

		StartCoroutine(RoutineUpdate());

		// Zeroes every hit-type counter so effect labels start from the beginning each battle.
		for (int i = hitEfCount.Length - 1; 0 <= i; --i)
		{
			hitEfCount[i] = 0;
		}
		battleMode = ed.battleMode;
		unitPvPLength = 3;
		_bpMng = GetComponent<BattlePageManager>();
		helpMsg = container.helpMessage;
		nextTap = container.nextTap;
		netTimer = container.networkTimer;
		tutorialMng = SingleObject<BattleTutorialManager>.instance;
		tutorialMng.cachedTransform.parent = cacheTrans;
		netTimer.cachedGameObject.SetActive(false);

		// Auto is off at start, so the auto-play plate starts hidden.
		container.AutoPlayPlateObject.SetActive(updateAuto);
		container.vsLifeGauge.cachedGameObject.SetActive(false);

		// All 99 rarity counters are zeroed before the array is shared with the page manager.
		for (int i = 98; 0 <= i; --i)
		{
			dropRares[i] = 0;
		}
		_bpMng.battleDropCounts = dropRares;
		// マルチプレイ通信処理
		connecter = SingleObject<BattleInfoConnecter>.instance;
		// The callbacks only store state or set flags; the frame loop acts on them later.
		connecter.SetReceiveCallBack(ReceiveInfo, ReceiveNext, ReceiveGiveup, ReceiveContinue, ReceiveGameOver);
		connecter.cachedTransform.parent = cacheTrans;

		// 中断セーブ読込
		if (ed.isInterrupted && battleMode == GameConfig.BattleMode.Normal)
		{
			interruptedData = BattleInterruptedData.Load();
			if (interruptedData != null && !interruptedData.useInterruption)
			{
				interruptedData = null;
			}
		}
		// Restores all 16 sub-mission values, indices 15 down to 0, from the saved data.
		if (interruptedData != null)
		{
			MissionInfo info = ed.GetMissionInfo(ed.userInfo.missionId);
			ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(info.subMission);
			for (int i = 15; 0 <= i; --i)
			{
				ed.subMissionAchievementInfo.SetAchievementValue((GameConfig.SubMissionConditionType)i,
						interruptedData.subMissions[i]);
			}
		}

		InputManager.Create();
		InputManager.getInstance.SetVR(container.vrRoot);
		// 常駐要素
		unitCurrentUniqueId = 0;
		unitPvPUniqueId = 0;

		// Empty slots are created now; StartLoad fills their frames and units.
		for (int i = 2; 0 <= i; --i)
		{
			deck1[i] = new BuddyUnit();
		}
		// Wipe
		wipe = new GameObject("wipe", typeof(BattleWipe)).GetComponent<BattleWipe>();
		wipe.cacheTrans.SetTransIdentity(cacheTrans);
		wipe.cacheObject.layer = container.panel.cachedGameObject.layer;
		wipe.WipeIn(0.1f);
		// キャッシュ
		srm = SingleObject<SpriteResourceManager>.instance;
		usc = SingleObject<UnitSpriteCreate>.instance;
		esc = SingleObject<EffectSpriteCreate>.instance;

		// 描画サイズ
		wipe.startRenderQueue = container.unitPanel.startingRenderQueue + 200;
		renderQueue_bgPanel = container.panelBg.startingRenderQueue + 25;
		renderQueue_centerPanel = container.panelCenter.startingRenderQueue;
		renderQueue_topPanel = container.panel.startingRenderQueue + 50;
		renderQueue_hudUnderPanel = container.panelHudUnder.startingRenderQueue + 50;
		renderQueue_hudPanel = container.panelHud.startingRenderQueue + 50;
		renderQueue_unitPanel = container.unitPanel.startingRenderQueue + 50;

		invScreen = new Vector2(1f / SystemConfig.virtualScreenWidth, 1f / SystemConfig.virtualScreenHeight);
		viewLayer = container.panel.cachedGameObject.layer;

		// 共通エフェクト読込
		esc.LoadLocalEffects();
		// キャラクター演出初期化
		GameUtility.DefaultSetting();
		// 状態異常情報
		BattleCompute.CharacterUnitCompute.DefaultSetting();
		BattleCompute.BuffStatus.DefaultSetting();
		if (tutorialMng.isTutorial)
		{
			BattleTutorialContents.DefaultSetting();
		}
		// SS
		SpriteStudioForUnity.SSController.gPixelParInv = 0.01f;

		// Added only when the field is still empty.
		if (bossBattleManager == null)
		{
			bossBattleManager = gameObject.AddComponent<BossBattleManager>();
		}

		// Progress is set before queueing so the dialog shows the first step as soon as it opens.
		SetProgress(ProgressStartLoad.Start);
		AddLoadRoutine(StartLoad());
	}

	/// <summary>
	/// Seeds the random generator, builds the three slots and HP pools, then initialises each
	/// sub-manager in turn, yielding a frame between steps so the progress dialog can update, and
	/// finally runs StartBattle as a nested coroutine.
	/// </summary>
	private IEnumerator StartLoad()
	{
		SetProgress(ProgressStartLoad.Sync);
		switch (battleMode)
		{
			case GameConfig.BattleMode.Normal:
			case GameConfig.BattleMode.PvP:
				// Normal and PvP use an unseeded generator; Multi uses the shared seed so every
				// client draws the same sequence.
				rMT = new RandomMT();
				break;
			case GameConfig.BattleMode.Multi:
				rMT = new RandomMT(SingleObject<MultiplayManager>.instance.randomSeed);
				// Blocks loading until the multiplayer manager reports start sync ready, then
				// marks the connecter synced.
				while (!connecter.isSync)
				{
					if (SingleObject<MultiplayManager>.instance.IsBattleStartSyncReady)
					{
						connecter.isSync = true;
					}
					yield return null;
				}
				multiCount = SingleObject<MultiplayManager>.instance.PlayerCountOnStart;
				break;
		}

		SetProgress(ProgressStartLoad.Setting);
		// 味方登録
		for (int i = 0; i < 3; i++)
		{
			Transform parentFrame = container.unitFrameParents[i];
			BuddyUnit buddy = deck1[i];
			buddy.frame = Instantiate(container.unitBattleGaugeFramePrefab);
			buddy.frame.cachedTransform.parent = parentFrame;
			buddy.frame.cachedTransform.localPosition = Vector3.zero;
			buddy.frame.cachedTransform.localScale = Vector3.one;
			buddy.frame.SetCloudParent(parentFrame);

			UnitBattleGuage unitGauge = Instantiate(container.unitBattleGuagePrefab);
			CharacterUnit unit = unitGauge.cachedGameObject.AddComponent<CharacterUnit>();
			unitGauge.cachedTransform.parent = buddy.frame.cachedTransform;
			unitGauge.cachedTransform.SetTransFakeIdentity(parentFrame);
			unitGauge.cachedTransform.localScale = Vector3.one;
			buddy.front = unit;
			unit.SetHPInt(GetHP);
			unit.SetMaxHPInt(GetMaxHP);
			unit.SetSimulateCall(SimulateHp);
			unit.SetNumber(i);
			unit.SetBattleGauge(unitGauge, buddy.frame);

			unitGauge = Instantiate(container.unitBattleGuagePrefab);
			unit = unitGauge.cachedGameObject.AddComponent<CharacterUnit>();
			unitGauge.cachedTransform.parent = buddy.frame.cachedTransform;
			unitGauge.cachedTransform.SetTransFakeIdentity(buddy.frame.underFrame);
			unitGauge.cachedTransform.localScale = Vector3.one * 0.64f;
			buddy.back = unit;
			unit.SetHPInt(GetHP);
			unit.SetMaxHPInt(GetMaxHP);
			unit.SetSimulateCall(SimulateHp);
			unit.SetNumber(i);
			unit.SetBattleGauge(unitGauge, buddy.frame);
			// PvP時は非表示
			if (battleMode == GameConfig.BattleMode.PvP)
			{
				unitGauge.cachedGameObject.SetActive(false);
			}

			buddy.frontIconP = buddy.front.cacheTrans.localPosition;
			buddy.frontIconS = buddy.front.cacheTrans.localScale;
			buddy.backIconP = buddy.back.cacheTrans.localPosition;
			buddy.backIconS = buddy.back.cacheTrans.localScale;
		}
		IconFrameSetting();
		// HP情報
		currentHP = new EntangledInt(0);
		currentMaxHP = new EntangledInt(0);
		switch (battleMode)
		{
			case GameConfig.BattleMode.Normal:
				NormalSetting();
				break;
			case GameConfig.BattleMode.PvP:
				PvPSetting();
				break;
			case GameConfig.BattleMode.Multi:
				MultiSetting();
				break;
		}
		container.lifeGauge.SetLife(currentHP, currentMaxHP);
		// In the tutorial the gauge's minimum life is 1 rather than 0.
		container.lifeGauge.SetMinLife(tutorialMng.isTutorial ? 1 : 0);
		yield return null;

		// ActionManager初期化
		SetProgress(ProgressStartLoad.ActionMng);
		actionMng.Initialize();
		actionMng.SetCutInEffectCreate(CreateCutInEffect);
		actionMng.SetRareCutInEffectCreate(CreateRareCutInEffect);
		actionMng.SetSecretCutInEffectCreate(CreateSecretCutInEffect);
		actionMng.SetCRIMovieCreate(CreateCRIMovieView);
		actionMng.SetChainEffectCreate(CreateChainEffect);
		actionMng.SetChainEnemyEffectCreate(CreateChainEnemyEffect);
		actionMng.SetChainCutInEffectCreate(CreateChainCutInEffect);
		actionMng.SetCutInLabelCreate(CreateCutInLabel);
		actionMng.SetBlindControl(SkillBeginBlind, SkillEndBlind);
		// The enumerable is stored, not a list, so later enumerations see units added after this
		// point.
		actionMng.SetAllDeckEnumerable(GetAllUnits());
		actionMng.SetComboCallback(ComboBonus);
		yield return null;

		// MarkerManager初期化
		SetProgress(ProgressStartLoad.MarkerMng);
		markerMng.Initialize();
		markerMng.SetCreateBackUIArrowCall(() => { return CreateUIArrow(container.panelBgRoot, "06_yajirushi_bk"); });
		markerMng.SetCreateFrontUIArrowCall(() => { return CreateUIArrow(container.panelRoot, "06_yajirushi_yellow"); });
		markerMng.SetCreateBackUISArrowCall(() => { return CreateUIArrow(container.panelBgRoot, "06_yajirushi_kunai"); });
		markerMng.SetCreateBackBlockCall(() => { return CreateUIRangeBlock(container.panelBg); });
		markerMng.SetCreatePolyLineCall(CreatePolyLine);
		yield return null;

		// BattleTouchManager初期化
		SetProgress(ProgressStartLoad.TouchMng);
		touchMng.Initialize();
		touchMng.SetUpAllDeck(GetAliveAllUnits(), GetMyUnits());
		touchMng.SetHalfScreen(container.vrRoot.virtualHalfScreen);
		touchMng.SetArea(mapArea, touchArea);
		touchMng.SetMarkerCall(markerMng.AddMarker, markerMng.Remove);
		touchMng.SetCursorEffectCall(CreateCursorEffect);
		touchMng.SetFieldEffectCall(CreateSupportFieldEffect);
		touchMng.SetNoFieldEffectCall(CreateNoSupportFieldEffect);
		touchMng.SetChainLinkEffectCall(CreateChainLinkEffect);
		touchMng.SetSelectDeckCallBack(SelectUnitDeck);
		touchMng.SetFieldNameCall(EmitFieldLabel);
		touchMng.SetFieldSkillLabelCreateCall(() => { return CreateFieldSkillLabel(container.panelRoot); });
		touchMng.Reset();
		yield return null;

		// BattleLabelManager初期化
		SetProgress(ProgressStartLoad.LabelMng);
		labelMng.Initialize();
		// isHud selects noZoomPanel, so HUD labels ignore screen zoom; other labels follow the
		// zoomed main panel.
		labelMng.SetCreateDCLabelCall((bool isHud) => { return CreateDCLabel(isHud ? container.noZoomPanel : container.panel); });
		labelMng.SetCreateDCSpriteCall(() => { return CreateDCSprite(container.noZoomPanel); });
		labelMng.SetCreateTextureStringCall((bool isHud) => { return CreateTextureString(isHud ? container.noZoomPanel : container.panel); });
		yield return null;

		// BattleWaveManager初期化
		SetProgress(ProgressStartLoad.WaveMng);
		waveMng.Initialize();
		waveMng.SetMountWaveUnitCall(MountEmUnit);
		waveMng.SetMountUnitCall((CharacterUnit u) => { return MountMyUnit(u, true); });
		yield return null;

		// ChangeManager初期化
		SetProgress(ProgressStartLoad.ChangeMng);
		changeMng.Initialize();
		changeMng.SetInEffectCreateCall(CreateChangeEffect);
		changeMng.SetEndMountCall(SelectStandMotion);

		yield return null;

		// クリア初期化
		SetProgress(ProgressStartLoad.ClearMng);
		clearMng.Initialize();
		clearMng.SetTouchInputCallBack(TouchClearConnect);
		clearMng.SetExitCallBack(ClearBattleExit);
		clearMng.SetLoopStartCallBack(() =>
		{
			nextTap.ViewMessage(BattleHelpMessage.MessageType.NextTap);
		});
		clearMng.SetClearEffectCallBack(CreateClearEffect);

		// フェイル初期化
		SetProgress(ProgressStartLoad.FailedMng);
		failedMng.Initialize();
		failedMng.SetFailedCallBack(ContinueBattle);
		failedMng.SetGiveUpCallBack(GiveUpBattleExit);
		failedMng.SetFailedEffectCallBack(CreateFailedEffect);
		yield return null;

		// スクリーン管理初期化
		SetProgress(ProgressStartLoad.ScreenMng);
		screenMng.Initialize();
		screenMng.SetRoot(container.zoomRoot);
		yield return null;

		// 時間管理初期化
		SetProgress(ProgressStartLoad.TimeMng);
		timeMng.Initialize();
		yield return null;

		// StartBattle runs as a nested coroutine, so RoutineUpdate keeps this routine at the head
		// of the queue until the battle is fully set up.
		yield return StartCoroutine(StartBattle());
	}

	private IEnumerator StartBattle()
	{
		// 共通リソース
		srm.ListClear();

		// 中断データ読込（マップ読込の前に行う）
		SetProgress(ProgressStartLoad.InterruptedData);
		// The map index and selection must be restored before mapManager.Setup and StartMap load
		// the floor.
		if (interruptedData != null)
		{
			mapManager.SetMapIndexInterruption(interruptedData.map);
			selectIndex = interruptedData.select;
			drops.Clear();
			drops.AddRange(interruptedData.drops);
			dropCount = drops.Count;
			for (int j = 98; 0 <= j; --j)
			{
				dropRares[j] = interruptedData.raritys[j];
			}
			// D2 formats the count with two digits, e.g. 7 as "07".
			container.dropLabel.text = dropCount.ToString("D2");
		}

		// マップ読込
		SetProgress(ProgressStartLoad.MapManager);
		mapManager.Setup(this, ed, SingleObject<ResourceManager>.instance,
			SingleObject<AssetBundleResource.ABRManager>.instance,
			SingleObject<MapObjSpriteCreate>.instance);
		mapManager.SetDeck(GetMyUnits(), GetEmUnits());
		yield return StartCoroutine(mapManager.StartMap(ed.userInfo.missionId,
				mapManager.StartLoadMap, null));

        // StartMap may return before the map is finished, so the flag is polled until it is.
        while (!mapManager.isFinishedLoadMap)
        {
            yield return null;
        }
		UpdateMapFloorLabel();
		SetMapItem();
		// 個人戦はワーム生成しない
		if (battleMode != GameConfig.BattleMode.PvP)
		{
			mapManager.CreateWaveList();
		}

		// 味方ユニット
		SetProgress(ProgressStartLoad.Unit);
		Net.CharaData[] myDeck;
		switch (ed.battleMode)
		{
			case GameConfig.BattleMode.Normal:
			default:
				myDeck = ed.getCurrentTeamAddFriendCharaDatas;
				break;
			case GameConfig.BattleMode.PvP:
				myDeck = ed.getCurrentPvPTeamAddFriendCharaDatas;
				break;
			case GameConfig.BattleMode.Multi:
				myDeck = ed.getMultiTeamCharaData.ToArray();
				break;
		}

		// Deck index i goes to slot buddyIdx[i]: even indices fill front, odd fill back, so 0 and
		// 1 are slot 0, 4 and 5 slot 2. The loop runs backwards, so with all six present index 5
		// receives unique id 0 and index 0 id 5; null entries are skipped and take no id.
		int rootLen = myDeck.Length;
		int[] buddyIdx = { 0, 0, 1, 1, 2, 2 };
		bool isInterruption = (interruptedData != null);
		for (int i = myDeck.Length - 1; 0 <= i; --i)
		{
			Net.CharaData data = myDeck[i];
			if (data == null)
			{
				continue;
			}
			CharacterUnit unit = null;
			int buddyI = buddyIdx[i];
			unit = i < rootLen ? ((i % 2) == 0 ? deck1[buddyI].front : deck1[buddyI].back) : null;

			if ((bool)(unit))
			{
				unit.cacheObj.SetActive(true);
			}
			unit.SetBattleMode(ed.battleMode);
			SettingUnit(data, unit);
			unit.SetDeadReceiveCall(DeadMineReceive);
			unit.SetRemoveShadowEfCreateCall(CreateRemoveShadowEffect);
			unit.SetFieldBuff(GetMyField);
			unit.SetFieldBuffEnemy(GetEmField);
			unit.SetCurrentDeck(GetMyUnits());
			unit.SetEnemyDeck(GetEmUnits());
			unit.SetTargetSelectCall(GetMyTargetDeck);
			unit.SetChakraEffect(CreateChakraSignEffect);
			unit.SetComboSphere(() => { return CreateComboSphereParticle(container.panelCenter, renderQueue_unitPanel); });
			if (isInterruption)
			{
				unit.SetInterruption(interruptedData);
			}
			// Sprite orders and mount effects are queued here and loaded together by EffectLoad
			// and srm.LoadAll below.
			usc.AddLoadList(unit.order);
			esc.AddLoadList(unit.mountEffectName);
		}
		// 交代状態をロード
		if (isInterruption)
		{
			for (int i = 0; i < 3; ++i)
			{
				if (!interruptedData.changes[i])
				{
					continue;
				}
				changeMng.NoUpdateChangeBuddy(deck1[i]);
			}
		}
		// PvP情報
		if (battleMode == GameConfig.BattleMode.PvP)
		{
			pvpDatas = ed.getPvPOpponentTeam;
			unitPvPLength = pvpDatas.Length;
			foreach (CharaData pvpUnit in pvpDatas)
			{
				AddPvPUnitMotionList(pvpUnit.chara_id);
			}
		}
		// 中断データ復帰
		if (interruptedData != null)
		{
			currentHP.Value = interruptedData.hp;
		}
		UpdateInterruption(-1);

		// When both plates exist each buffs the other; when only back exists changeMng is asked to
		// change the slot.
		for (int i = 2; 0 <= i; --i)
		{
			BuddyUnit buddy = deck1[i];
			buddy.frame.AttrInit(buddy);
			if (buddy.isBack)
			{
				if (buddy.isFront)
				{
					buddy.front.SetBuddyBuff(buddy.back);
					buddy.back.SetBuddyBuff(buddy.front);
				}
				else
				{
					changeMng.SetChangeBuddy(buddy);
				}
			}
		}

		// 配置情報
		int mountIndex = 0;
		foreach (var unit in GetMyUnits())
		{
			waveMng.MyDeckEmit(unit);
			unit.mapPosition = Map.ToPosition(container.map.deployFloors[mountIndex++]);
		}

		// エフェクトファイル読み込み
		esc.EffectLoad();
		yield return esc.SystemLoad();

		yield return StartCoroutine(srm.LoadAll());

		SetProgress(ProgressStartLoad.BackUnit);
		yield return null;
		yield return null;
		// Back units are parked at x 2000 and mounted without effect so their sprites exist off
		// screen; MountUnit then converts that position with MapToAreaCenter.
		foreach (CharacterUnit unit in GetMyBackUnits())
		{
			unit.mapPosition = Vector3.right * 2000f;
			MountMyUnit(unit, false);
		}
		SingleObject<ExternalData>.instance.rm.UnloadUnusedAssets();
	}

	/// <summary>
	/// Queued by the NextFloor phase. Clears the old floor's items, labels and enemies, unloads my
	/// units' sprites and re-queues their loads, waits for the next map, then redeploys fronts and
	/// parks back units.
	/// </summary>
	private IEnumerator NextLoadMap()
	{
		SetProgress(ProgressNextLoadMap.LoadMap);

		unitPvPUniqueId = 0;

		srm.ListClear();

		// セーブする直前に、NextMapにする
		mapManager.GoToNextMap();
		// The map index is advanced before UpdateInterruption below, so a resume starts on the new
		// floor.
		mapManager.StartLoadMap();
		if (battleMode == GameConfig.BattleMode.PvP)
		{
			// PvP resets the enemy pools; other modes hide the boss gauge.
			pvpEmHP.Value = 0;
			pvpEmMaxHP.Value = 0;
		}
		else
		{
			container.vsLifeGauge.cachedGameObject.SetActive(false);
		}
		yield return null;
		SetProgress(ProgressNextLoadMap.InterruptedData);
		UpdateInterruption(selectIndex);
		yield return null;
		SetProgress(ProgressNextLoadMap.MarkerMng);
		markerMng.Clear();
		markerMng.Update();
		foreach (BattleFieldItem item in items)
		{
			item.Destroy();
		}
		items.Clear();
		labelMng.Destroy();
		// それまで出てた敵を削除
		foreach (CharacterUnit unit in deck2)
		{
			unit.RemoveSpriteController();
			Destroy(unit.gameObject);
		}
		deck2.Clear();
		SetProgress(ProgressNextLoadMap.Unit);
		foreach (CharacterUnit unit in GetMyUnits())
		{
			unit.RemoveSpriteController();
			usc.AddLoadList(unit.order);
			esc.AddLoadList(unit.mountEffectName);
		}
		SetProgress(ProgressNextLoadMap.BackUnit);
		foreach (CharacterUnit unit in GetMyBackUnits())
		{
			unit.RemoveSpriteController();
			usc.AddLoadList(unit.order);
		}
		yield return null;

		// 次のマップ読み込み
		SetProgress(ProgressNextLoadMap.MapManager);
		esc.EffectLoad();
        // The map was started at the top of this routine; this wait only covers whatever loading
        // is still outstanding.
        while (!mapManager.isFinishedLoadMap)
        {
            yield return null;
        }
		SetProgress(ProgressNextLoadMap.LoadAll);
		UpdateMapFloorLabel();
		SetMapItem();
		yield return StartCoroutine(srm.LoadAll());

		// 常駐ユニット生成
		SetProgress(ProgressNextLoadMap.Setting);
		yield return null;
		yield return null;
		// 個人戦はワーム生成しない
		if (battleMode != GameConfig.BattleMode.PvP)
		{
			mapManager.CreateWaveList();
		}
		int mountIndex = 0;
		foreach (var unit in GetMyUnits())
		{
			unit.mapPosition = Map.ToPosition(container.map.deployFloors[mountIndex++]);
			waveMng.MyDeckEmit(unit);
		}
		// Unlike StartBattle, the back unit is mounted first and parked at x 2000 afterwards.
		foreach (CharacterUnit unit in GetMyBackUnits())
		{
			MountMyUnit(unit, false);
			unit.mapPosition = Vector3.right * 2000f;
		}
		SingleObject<ExternalData>.instance.rm.UnloadUnusedAssets();
	}

	/// <summary>
	/// Always creates or reinitialises the snapshot object, but only Normal mode fills and saves
	/// it. currentIndex is stored as the slot to resume from.
	/// </summary>
	private void UpdateInterruption(int currentIndex)
	{
		if (interruptedData == null)
		{
			interruptedData = new BattleInterruptedData();
		}
		interruptedData.Initialize();
		// 中断セーブがない場合は生成のみで帰る
		if (ed.battleMode != GameConfig.BattleMode.Normal)
		{
			return;
		}
		// 現在保持している情報を記述する
		interruptedData.hp = currentHP.Value;
		interruptedData.drops = drops.ToArray();
		// The saved rarity array is the live dropRares array, not a copy.
		interruptedData.raritys = dropRares;
		interruptedData.map = mapManager.mapIndex;
		interruptedData.select = currentIndex;
		// Chakra and buffs are stored by unique id; ids outside 0..5 are skipped, e.g. 7 clamps to
		// 5, differs from 7, and is ignored.
		foreach (var unit in GetAllMyUnitPlate())
		{
			int uId = unit.uniqueId;
			if (uId != Mathf.Clamp(uId, 0, 5))
			{
				continue;
			}
			interruptedData.chakras[uId] = unit.current_chakra;
			interruptedData.buffs[uId].Get(unit.buff);
		}
		for (int i = 0; i < 3; ++i)
		{
			interruptedData.changes[i] = deck1[i].change;
		}
		for (int i = 15; 0 <= i; --i)
		{
			interruptedData.subMissions[i] = ed.subMissionAchievementInfo.GetAchievementValue((GameConfig.SubMissionConditionType)i);
		}
		interruptedData.useInterruption = true;
		interruptedData.Save();
	}

	/// <summary>
	/// Tears down the map, restores the sleep timeout, destroys items and managers, frees pooled
	/// objects, stops multiplayer if a room is open, destroys units, and clears the singleton last
	/// so running loops end.
	/// </summary>
	void OnDestroy()
	{
		mapManager.DeleteMap();
		UnityEngine.Screen.sleepTimeout = SleepTimeout.SystemSetting;
		foreach (BattleFieldItem item in items)
		{
			item.Destroy();
		}
		items.Clear();
		timeMng.Destroy();
		screenMng.Destroy();
		failedMng.Destroy();
		clearMng.Destroy();
		changeMng.Destroy();
		waveMng.Destroy();
		labelMng.Destroy();
		touchMng.Destroy();
		markerMng.Destroy();
		actionMng.Destroy();
		tutorialMng.ViewClose();

		SumiLine.Free();
		PolyLine.Free();
		BattleParticle.Free();
		BattleRangeBlock.Free();
		AssetBundleResource.ABRManager.DeleteAllCaches();
		InputManager.Delete();
		if (SingleObject<MultiplayManager>.isInstance && battleMode == GameConfig.BattleMode.Multi)
		{
			MultiplayManager manager = SingleObject<MultiplayManager>.instance;
			if (manager.CurrentRoom != null)
			{
				manager.ConnectStop();
			}
		}

		foreach (CharacterUnit unit in GetAllUnits())
		{
			if ((bool)(unit))
			{
				Destroy(unit.gameObject);
			}
		}
		deck2.Clear();
		Destroy(_container);
		_container = null;
		_instance = null;
	}

	/// <summary>
	/// Counts one CharaDead per call, then plays DeadAction on every active front. GetMyMountUnits
	/// is used because, unlike GetMyUnits, it does not depend on the HP pool.
	/// </summary>
	private bool DeadMineReceive(CharacterUnit unit)
	{
		AddSubAchivement(GameConfig.SubMissionConditionType.CharaDead, 1);
		foreach (CharacterUnit mountedUnit in GetMyMountUnits())
		{
			mountedUnit.DeadAction();
		}
		return false;
	}

	/// <summary>
	/// In PvP enemies share one pool, so one enemy dying makes every other enemy play DeadAction.
	/// Otherwise the map is notified and a drop card, if any, is created and used at once.
	/// </summary>
	private bool DeadEnemyReceive(CharacterUnit unit)
	{
		audioMng.SE_UI_play(AudioManager.SE_Type.SE_BOSS_AVOID_AUDIO,
				SingleObject<ExternalData>.instance.getSEVolume, false);
		if (battleMode == GameConfig.BattleMode.PvP)
		{
			foreach (var deck in GetAllEmUnits())
			{
				if (unit == deck)
				{
					continue;
				}
				else
				{
					deck.DeadAction();
				}
			}
			return true;
		}
		else
		{
			mapManager.ReceiveEnemyIsDead(unit);
			// A resurrected enemy never drops a second card.
			if (!unit.IsResurrected() && unit.isDropCard)
			{
				CreateItemCard(unit).UseItem();
			}
			return true;
		}
	}

	/// <summary>
	/// Defenders never drop; others drop like a kill, once per non-resurrected drop-card unit.
	/// </summary>
	public void EscapeCardDrop(CharacterUnit unit)
	{
		if (unit.isDefender)
		{
			return;
		}
		if (!unit.IsResurrected() && unit.isDropCard)
		{
			CreateItemCard(unit).UseItem();
		}
	}

	/// <summary>
	/// An escaped enemy counts toward AllDestroyEnemy and is reported to the map like a death.
	/// </summary>
	private void EscapeReceive(CharacterUnit unit)
	{
		AddSubAchivement(GameConfig.SubMissionConditionType.AllDestroyEnemy, 1);
		mapManager.ReceiveEnemyIsDead(unit);
		EscapeCardDrop(unit);
	}

	/// <summary>
	/// Builds enemy data with ability_count 10. The optional callback may adjust or replace the
	/// enemy before boss setup; bosses get the boss gauge path instead of a per-unit HP bar.
	/// </summary>
	public CharacterUnit CreateWaveUnit(uint cid, uint level, WaveInfo.Type waveType,
			Func<CharacterEnemy, CharacterEnemy> callback)
	{
		CharaData charData = new CharaData()
		{
			chara_id = cid,
			chara_level = level,
			ability_count = 10,
		};
		CharacterEnemy enemy = EmitEmUnit(charData);
		enemy.enemyType = waveType;
		if (callback != null)
		{
			enemy = callback(enemy);
		}
		if (enemy.isBoss)
		{
			MountBossSetting(enemy);
		}
		else
		{
			enemy.SetHpBar(CreateHpBar);
		}
		return enemy;
	}

	/// <summary>
	/// PvP enemies share the PvP pools and are numbered from 1. Every enemy is wired for targeting
	/// and emitted through waveMng.
	/// </summary>
	private CharacterEnemy EmitEmUnit(CharaData data)
	{
		CharacterEnemy emUnit = new GameObject("unit", typeof(CharacterEnemy)).GetComponent<CharacterEnemy>();
		emUnit.cacheTrans.parent = cacheTrans;
		emUnit.SetBattleMode(battleMode);
		if (battleMode == GameConfig.BattleMode.PvP)
		{
			emUnit.SetHPInt(GetPvPEmHP);
			emUnit.SetMaxHPInt(GetPvPEmMaxHp);
			emUnit.SetSimulateCall(EmSimulateHp);
			emUnit.SetNumber(++unitPvPUniqueId);
			emUnit.SetChakraEffect(CreateChakraSignEffect);
		}
		SettingUnit(data, emUnit);
		emUnit.SetDeadReceiveCall(DeadEnemyReceive);
		emUnit.SetFieldBuff(GetEmField);
		emUnit.SetFieldBuffEnemy(GetMyField);
		emUnit.SetCurrentDeck(GetEmUnits());
		emUnit.SetAllCurrentDeck(GetAllEmUnits());
		emUnit.SetEnemyDeck(GetMyUnits());
		emUnit.SetTargetSelectCall(GetEnemyTargetDeck);
		emUnit.SetLabelCreateCall(() => { return CreateUILabel(container.panelRoot); });
		emUnit.WaveTurn();
		waveMng.EmDeckEmit(emUnit);
		return emUnit;
	}

	/// <summary>
	/// Clears the shared id (-1) on the first living unit whose unique id matches, then stops.
	/// </summary>
	private void DeadRemoveSharedBind(int uniqueId)
	{
		foreach (var unit in GetAliveAllUnits())
		{
			if (unit.uniqueId != uniqueId)
			{
				continue;
			}
			unit.buff.SetSharedId(-1);
			break;
		}
	}

	/// <summary>
	/// Null data returns before an id is taken. Otherwise the unit gets the next unique id and
	/// every effect, label and movement callback.
	/// </summary>
	private void SettingUnit(CharaData data, CharacterUnit unit)
	{
		if (data == null)
		{
			return;
		}
		unit.SetUnitData(data);
		unit.SetUniqueId(unitCurrentUniqueId++);
		unit.SetSmokeEffectCreateCall(CreateSmokeEffect);
		unit.SetTeleportEffectCreateCall(CreateTeleportEffect);
		unit.SetChainTeleportEffectCreateCall(CreateChainTeleportEffect);
		unit.SetScapeGoatEffectCreateCall(CreateScapeGoatEffect);
		unit.SetSumiLineCreateCall(CreateSumiLine);
		unit.SetDamageEmitCall(EmitDamageLabel);
		unit.SetHitEmitCall(EmitHitLabel);
		unit.SetSlipEmitCall(CreateDamageLabel);
		unit.SetHealEmitCall(EmitHealLabel);
		unit.SetMissEmitCall(EmitMissLabel);
		unit.SetStandBySkillEffect(CreateStandBySkillEffect);
		unit.SetStandBySecretEffect(CreateStandBySecretEffect);
		unit.SetStartSkillEffect(CreateStartSkillEffect);
		unit.SetStartSecretEffect(CreateStartSecretEffect);
		unit.SetPlateSkillEffect(CreatePlateSkillEffect);
		unit.SetPlateSecretEffect(CreatePlateSecretEffect);
		unit.SetPlateSkillMaxEffect(CreatePlateSkillMaxEffect);
		unit.SetPlateSecretMaxEffect(CreatePlateSecretMaxEffect);
		unit.SetStatusUpEffectCreateCall(CreateStatusUpEffect);
		unit.SetStatusDownEffectCreateCall(CreateStatusDownEffect);
		unit.SetStatusLabelCreateCall(CreateStatusLabel);
		unit.SetHitTypeCall(CreateHitTypeEffect);
		unit.SetComHitCall(CreateComHitEffect);
		unit.SetMoveAreaCall(MoveAreaPoint);
		unit.SetEscapeReceiveCall(EscapeReceive);
		unit.SetSharedRemoveCall(DeadRemoveSharedBind);
	}

	/// <summary>
	/// Queues the unit's sprite order built from every skill its AI data can use, plus its mount
	/// effect.
	/// </summary>
	public void AddUnitMotionList(uint cid)
	{
		Unit unitData = ed.GetUnit(cid);
		var aiData = ed.GetAIData((int)unitData.aiid);
		List<Skill> skillList = new List<Skill>();
		foreach (uint skillId in aiData.FindSkillIds())
		{
			skillList.Add(ed.GetSkill(skillId));
		}
		usc.AddLoadList(GameUtility.OrderCreate(unitData, skillList.ToArray()));
		esc.AddLoadList(unitData.mountEffect);
	}

	/// <summary>
	/// PvP units load only their two PvP skills instead of the AI skill list.
	/// </summary>
	public void AddPvPUnitMotionList(uint cid)
	{
		Unit unitData = ed.GetUnit(cid);
		usc.AddLoadList(GameUtility.OrderCreate(unitData, new Skill[] {
				ed.GetSkill(unitData.skillIdPvP),
				ed.GetSkill(unitData.sSkillIdPvP),
		}));
		esc.AddLoadList(unitData.mountEffect);
	}

	/// <summary>
	/// Collects every character id reachable through AI data. The Contains check stops cycles: if A
	/// calls B and B calls A, starting from A gives [B, A].
	/// </summary>
	public List<uint> GetUnitIdListInAIData(uint cid)
	{
		List<uint> idList = new List<uint>();
		AddUnitIdListInAIData(cid, ref idList);
		return idList;
	}

	private void AddUnitIdListInAIData(uint cid, ref List<uint> idList)
	{
		Unit unitData = ed.GetUnit(cid);
		var aiData = ed.GetAIData((int)unitData.aiid);
		foreach (uint callChrId in aiData.FindCharacterIds())
		{
			if (!idList.Contains(callChrId))
			{
				idList.Add(callChrId);
				AddUnitIdListInAIData(callChrId, ref idList);
			}
		}
	}

	/// <summary>
	/// A resurrected enemy already has a sprite and is in deck2, so it only gets a mount effect. A
	/// new enemy is mounted, added to deck2 and registered as a boss when the boss manager accepts
	/// it.
	/// </summary>
	private SpriteEffectController MountEmUnit(CharacterUnit enemy)
	{
		if (enemy.IsResurrected())
		{
			enemy.isMounted = true;
			return CreateMountEffect(enemy, enemy.ControllerTrans);
		}
		enemy.isMounted = true;
		var unit = MountUnit(enemy);
		enemy.dir = enemy.dir;
		deck2.Add(enemy);

		if (SingleObject<BossBattleManager>.instance.IsValidBoss(enemy))
		{
			SingleObject<BossBattleManager>.instance.CreateBoss(BossBase.Camp.Foe, enemy);
		}
		return CreateMountEffect(enemy, unit.cacheTrans);
	}

	/// <summary>
	/// Player units are mounted without an effect; the null return tells waveMng there is nothing
	/// to play.
	/// </summary>
	private SpriteEffectController MountMyUnit(CharacterUnit mine, bool effect)
	{
		mine.isMounted = true;
		MountUnit(mine);
		mine.dir = mine.dir;
		mine.gameObject.SetActive(true);
		mine.line_marker.topView = false;
		mine.line_marker.lastBack = false;
		mine.BattleUpdate();
		return null;
	}

	/// <summary>
	/// Creates the sprite hidden in the stand pose and converts the unit's current map position to
	/// area-centred coordinates, so callers set a map position before mounting; e.g. x 2000 on a
	/// 750-wide screen with mapArea.x 0 becomes 1625.
	/// </summary>
	private SpriteUnitController MountUnit(CharacterUnit unit)
	{
		SpriteUnitController ctrl = usc.CreateUnit(unit.order);
		ctrl.cacheTrans.parent = container.panelCenterRoot;
		ctrl.SetLayer(viewLayer);
		ctrl.SetRenderQueue(renderQueue_centerPanel);
		ctrl.cacheTrans.localScale = new Vector3(1f, 1f, 1f);
		ctrl.SetActive(false);
		ctrl.PlayStand();
		unit.mapPosition = MapToAreaCenter(unit.mapPosition);
		unit.SetSpriteController(ctrl);
		unit.SetPlateSprite(() => { return CreateUISprite(container.panel.cachedTransform); });
		unit.SetShadowSprite(() =>
		{
			return CreateShadowEffect(container.panelCenterRoot);
		});
		unit.SetBuffEffectEnumerator(UpdateBuffEffect(unit, ctrl));
		return ctrl;
	}

	/// <summary>
	/// Only when no floor effect is pending and the unit is not yet mounted does it start the boss
	/// entrance: BGM paused, boss SE, and on the effect's end the boss BGM and vs gauge. Multi
	/// skips the story event.
	/// </summary>
	private void MountBossSetting(CharacterUnit unit)
	{
		// 前ボス時も最初だけ
		if (!floorEffect && !unit.isMounted)
		{
			floorEffect = CreateBossEffect();
			if (unit.isBossParts)
			{
				screenMng.BossZoomSetting(unit.mapPosition.x);
			}
			if ((bool)floorEffect)
			{
				audioMng.SetPause(CriAudioManager.AudioCategory.BGM, true);
				audioMng.SE_UI_play(AudioManager.SE_Type.SE_BOSS_AWAKE_AUDIO,
						SingleObject<ExternalData>.instance.getSEVolume, false);
				floorEffect.SetDestroyEndCallback(() =>
				{
					audioMng.BGMPlay("bgm_6_battle_boss", ed.getBgmVolume, true);
					container.vsLifeGauge.cachedGameObject.SetActive(true);
					unit.SetBossHPGauge(container.vsLifeGauge);
				});
				bossBattle = true;
				bossEvent = ed.battleMode != GameConfig.BattleMode.Multi;
			}
		}
		// Runs for every boss unit, including later ones, so the vs gauge leaves PvP mode and HP
		// previews go to it.
		container.vsLifeGauge.SetPvPMode(false, null);
		unit.SetSimulateCall(EmSimulateHp);
	}

	/// <summary>
	/// Pauses the battle and time while the story plays, with eventPause blocking auto toggling and
	/// pause requests; the end callback restores all three and restarts the boss BGM.
	/// </summary>
	private void BossEventStart()
	{
		ed.SetMissionStoryMode(ed.missionId, GameConfig.StoryMode.Talk,
				() =>
				{
					SetUpdatePause(true);
					eventPause = true;
					timeMng.SetTime_Story(true);
					cm.storyPlayer.StartStory(ed.missionStoryData.story_id, () =>
					{
						timeMng.SetTime_Story(false);
						SetUpdatePause(false);
						eventPause = false;
						audioMng.BGMPlay("bgm_6_battle_boss", ed.getBgmVolume, true);
					});
				},
				() => { });
	}

	/// <summary>
	/// Normal and PvP frames show player number 0, PvP also hiding the back frame; Multi numbers
	/// slots 1 to 3.
	/// </summary>
	private void IconFrameSetting()
	{
		switch (battleMode)
		{
			// シンボルでプレイヤーマスクを表示しない
			case GameConfig.BattleMode.Normal:
				for (int i = 2; 0 <= i; --i)
				{
					deck1[i].frame.SetPlayerNumber(0);
				}
				break;
			// シンボルでプレイヤー番号を表示しない
			case GameConfig.BattleMode.PvP:
				for (int i = 2; 0 <= i; --i)
				{
					UnitBattleGuageFrame frame = deck1[i].frame;
					frame.underFrame.gameObject.SetActive(false);
					frame.SetPlayerNumber(0);
				}
				break;
			case GameConfig.BattleMode.Multi:
				for (int i = 2; 0 <= i; --i)
				{
					deck1[i].frame.SetPlayerNumber(i + 1);
				}
				break;
		}
	}

	private void NormalSetting()
	{
		if (tutorialMng.isTutorial)
		{
			container.autoIcon.cachedGameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Creates the opponent's pools, shows the vs gauge in PvP mode, and starts the turn countdown
	/// from arenaTurn with a warning at 3.
	/// </summary>
	private void PvPSetting()
	{
		pvpEmHP = new EntangledInt(0);
		pvpEmMaxHP = new EntangledInt(0);
		container.vsLifeGauge.SetPvPMode(true, ed.PvPOopponentData.player_name);
		container.vsLifeGauge.cachedGameObject.SetActive(true);
		container.vsLifeGauge.SetLife(pvpEmHP, pvpEmMaxHP);

		netTimer.cachedGameObject.SetActive(true);
		pvpTurn = ed.PvPParamData.arenaTurn;
		netTimer.SetCount(pvpTurn);
		netTimer.warningCount = 3;
	}

	/// <summary>
	/// Multi hides auto and runs a think timer of MultiThinkTime with a warning at 10.
	/// </summary>
	private void MultiSetting()
	{
		// マルチ
		container.autoIcon.cachedGameObject.SetActive(false);
		netTimer.cachedGameObject.SetActive(true);
		netTimer.SetCount(-1);
		netTimer.SetLimit(GameUtility.MultiThinkTime);
		netTimer.warningCount = 10;
	}

	/// <summary>
	/// Picks at most one blocking state per frame from the if/else chain, in priority order; the
	/// flags it clears decide whether BattleUpdate, fixed character updates and item updates run
	/// this frame.
	/// </summary>
	private void LateUpdate()
	{
		if (isDialog)
		{
			return;
		}
		bool characterUpdate = true;
		bool fixedUpdate = true;
		bool itemUpdate = true;
		// ダイアログが上がりっぱなしだった時にゲームオーバーが来る場合があったようなので
		if (call_continue)
		{
			// Continue and game-over requests from the network are applied here, on the main loop.
			GameContinue();
			call_continue = false;
		}
		if (call_gameover)
		{
			FailedBattleExit();
			call_gameover = false;
		}
		// Runs every frame before the chain, even while paused.
		ResetCharacterUpdate();
		if (IsUpdatePause())
		{
			itemUpdate = fixedUpdate = characterUpdate = false;
		}
		else if (tutorialMng.isTutorialUpdate())
		{
			if (turnPhase == TurnPhase.Touch)
			{
				touchMng.ViewUpdate();
				markerMng.Update();
			}
			characterUpdate = false;
		}
		else if (battleMode == GameConfig.BattleMode.Multi && !connecter.isSync)
		{
			characterUpdate = false;
		}
		else if (exitUnits.Count != 0)
		{
			// Exit moves wait until the floor heal effect is gone.
			if (!healEffect)
			{
				for (int i = exitUnits.Count - 1; 0 <= i; --i)
				{
					if (exitUnits[i].Update())
					{
						exitUnits.RemoveAt(i);
					}
				}
			}
			characterUpdate = false;
			touchMng.Disable();
		}
		else if (loadQueue.Count != 0)
		{
			// Loading: once the wipe-out has finished, wipe in again; RoutineUpdate starts the
			// load when the wipe-in ends.
			if (wipe.isWipeOutEnd)
			{
				wipe.WipeIn(container.wipeInTime);
			}
			characterUpdate = false;
			touchMng.Disable();
		}
		else if (!wipe.isWipeOutEnd)
		{
			// After loading, once the wipe-in has ended the wipe-out starts, and characters stay
			// frozen until it completes.
			if (wipe.isWipeInEnd)
			{
				wipe.WipeOut(container.wipeOutTime);
			}
			characterUpdate = false;
		}
		else if ((bool)finishEffect)
		{
			// Freezes everything but lets the finish effect run; it is paused while an action
			// effect is playing.
			finishEffect.Pause(actionMng.IsEffectUpdate());
			characterUpdate = false;
			fixedUpdate = false;
			itemUpdate = false;
		}
		else if (floorEffect)
		{
			// The start or boss effect plays once and destroys itself, which clears floorEffect
			// and releases the chain.
			floorEffect.SetPlayEndDestroy(true);
			floorEffect.Pause(false);
			if (!floorEffect.isActive)
			{
				floorEffect.SetActive(true);
				floorEffect.PlayEffect();
			}
			characterUpdate = false;
			touchMng.Disable();
		}
		else if (moveUnits.Count != 0)
		{
			// A pending buddy change runs before the head move entry.
			if (changeMng.isChange())
			{
				changeMng.Update();
			}
			else
			{
				var moveData = moveUnits.Peek();
				if (moveData.Update())
				{
					moveUnits.Dequeue();
				}
				markerMng.Update();
			}
			characterUpdate = false;
		}
		else if (waveMng.IsWave())
		{
			waveMng.WaveUpdate();
			// The start effect appears only when wave number 2 has just finished.
			if (waveMng.waveCount == 2 && !waveMng.IsWave())
			{
				floorEffect = CreateStartEffect();
				audioMng.SEPlay("SE_93_mission_start", ed.getSEVolume, false);
			}
			characterUpdate = false;
			touchMng.Disable();
			if (!waveMng.IsWave())
			{
				// The boss story runs once after the boss wave ends; otherwise the normal wave-end
				// checkpoint passes.
				if (bossEvent)
				{
					BossEventStart();
					bossEvent = false;
					tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.EnemyWaveBossEnd);
				}
				else
				{
					tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.EnemyWaveEnd);
				}
			}
		}
		else if (changeMng.isChange())
		{
			changeMng.Update();
			touchMng.ViewUpdate();
			markerMng.Update();
			if (!changeMng.isChange())
			{
				tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.ChangeBuddy);
			}
			characterUpdate = false;
		}
		else if (0f < timeStop)
		{
			characterUpdate = false;
			fixedUpdate = false;
			timeStop -= Time.deltaTime;
		}

		// Checked after the chain; when it returns true the rest of the frame is skipped.
		if (DisconnectCheck())
		{
			return;
		}
		// Update
		if (characterUpdate)
		{
			// BattleUpdate returns false while an action effect runs, which also suppresses the
			// fixed update.
			fixedUpdate &= BattleUpdate();
		}

		if (fixedUpdate)
		{
			FixedCharacterUpdate();
			PushCharacterUpdate();
		}

		if (itemUpdate)
		{
			foreach (var item in items)
			{
				item.Update();
			}
		}

		if (!IsUpdatePause())
		{
			BattleRangeBlock.GlobalUpdate();
			CharacterUnit.GlobalUpdate();
			SpriteUnitController.GlobalUpdate();
			if (!timeMng.IsTime_Finish())
			{
				screenMng.Update();
			}
			labelMng.Update();
		}
		// Destroyed items are removed even while paused.
		for (int i = items.Count - 1; 0 <= i; --i)
		{
			if (items[i].SafeDestroy())
			{
				items.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Runs one step of the TurnPhase machine; NextPhase decides each transition. Nothing advances
	/// while actionMng is playing an effect.
	/// </summary>
	private bool BattleUpdate()
	{
		if (actionMng.IsEffectUpdate())
		{
			return false;
		}
		switch (turnPhase)
		{
			// Spawns the floor's first enemies, then waits in RefreshWait for the next sync.
			case TurnPhase.Start:
				CreateEnemyAtTurnStart();
				NextPhase();
				break;
			// Resets the previous slot, runs per-turn cleanup, then tries up to three slots
			// round-robin. From slot 0 with slot 1 inactive, slot 2 is selected. If none is
			// active, selectBuddy ends on the last slot tried and ChakraPileUp routes to Bind.
			case TurnPhase.TurnChange:
				touchMng.Reset();
				if (selectBuddy != null)
				{
					selectBuddy.front.SetFrontRiseUp(false);
					selectBuddy.front.AnimIdle();
					if (selectBuddy.isBack)
					{
						selectBuddy.back.SetBackRiseUp(false);
					}
				}
				foreach (var item in items)
				{
					item.TurnUpdate();
				}
				foreach (var unit in GetAllMyUnitPlate())
				{
					unit.buff.CleanUp();
				}
				foreach (var unit in GetEmUnits())
				{
					unit.buff.CleanUp();
				}
				for (int i = 3; 0 < i; --i)
				{
					selectIndex = (selectIndex + 1) % 3;
					selectBuddy = deck1[selectIndex];
					if (!selectBuddy.isFront)
					{
						continue;
					}
					touchMng.SetCurrentBuddy(selectBuddy);
					selectBuddy.front.SetFrontRiseUp(true);
					selectBuddy.front.AnimChainIdle();
					if (selectBuddy.isBack)
					{
						selectBuddy.back.SetBackRiseUp(true);
					}
					UpdateSelector();
					SpriteEffectController effect = TurnStartEffect(selectBuddy.front.ControllerTrans);
					effect.SetPlayEndDestroy(true);
					effect.PlayEffect();
					break;
				}
				tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.TurnChangeStart);
				receiveInfo = null;
				NextPhase();
				break;
			// Both plates of the selected slot gain chakra; the SE plays only if the slot goes on
			// to Touch.
			case TurnPhase.ChakraPileUp:
				tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.TurnChangeEnd);
				if (selectBuddy.isFront)
				{
					selectBuddy.front.PileUpChakra();
				}
				if (selectBuddy.isBack)
				{
					selectBuddy.back.PileUpChakra();
				}
				NextPhase();
				if (turnPhase == TurnPhase.Touch)
				{
					audioMng.SE_UI_play(AudioManager.SE_Type.SE_CHAEA_ACTIVE_AUDIO,
							SingleObject<ExternalData>.instance.getSEVolume, false);
				}
				break;
			case TurnPhase.Touch:
				if (bossBattleManager.IsBossEvent())
				{
					break;
				}
				// When the received change flag differs from unitChange the buddy is swapped first
				// and the frame ends; unitChange is toggled, so the next frame the flags match and
				// the action is applied.
				if (receiveInfo.HasValue)
				{
					touchMng.Reset();
					var info = receiveInfo.Value;
					if (info.change != unitChange)
					{
						changeMng.SetChangeBuddy(selectBuddy);
						unitChange ^= true;
						break;
					}
					actionMng.SetInfo(selectBuddy.front, GetReceiveAttackInfo());
				}
				else
				{
					bool isMulti = (battleMode == GameConfig.BattleMode.Multi);
					// Auto chooses by AI unless the character detail view is open; Multi never
					// uses auto.
					if (updateAuto && !isMulti)
					{
						if (ed.isBattleCharaDetail)
						{
							break;
						}
						touchMng.Reset();
						actionMng.SetInfo(selectBuddy.front, selectBuddy.front.GetAIActionInfo());
					}
					else
					{
						InputUpdate();
						// Until the touch is fixed, only the selecting Multi player's think timer
						// runs; at zero a timeout packet is sent in place of a choice.
						if (!touchMng.isFix() || updatePause)
						{
							if (isMulti && selector)
							{
								netTimer.SetTime(multiThinkTime = Mathf.Max(0f, multiThinkTime - Time.deltaTime));
								if (0f < multiThinkTime)
								{
									break;
								}
								if (ed.isBattleCharaDetail)
								{
									_bpMng.CloseCharaDetail();
								}
								SendTimeOut();
								touchMng.Reset();
							}
							break;
						}
						if (ed.isBattleCharaDetail)
						{
							_bpMng.CloseCharaDetail();
						}
						// Local input is only sent; it is applied when it comes back through
						// ReceiveInfo.
						SendInfo();
						touchMng.Reset();
						break;
					}
				}
				// Reached only after an action was handed to actionMng, from a received packet or
				// from auto.
				markerMng.AddMarker(selectBuddy.front.line_marker);
				helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
				NextPhase();
				audioMng.SE_UI_play(AudioManager.SE_Type.SE_SELECT_ENTRY_AUDIO,
						SingleObject<ExternalData>.instance.getSEVolume, false);
				receiveInfo = null;
				break;
			case TurnPhase.Action:
				if (actionMng.ActionUpdate())
				{
					markerMng.Clear();
					NextPhase();
				}
				break;
			// Shows the bind message, then waits until it is closed.
			case TurnPhase.Bind:
				if (helpMsg.messageType != BattleHelpMessage.MessageType.Bind)
				{
					helpMsg.ViewMessage(BattleHelpMessage.MessageType.Bind);
				}
				else if (helpMsg.isClose)
				{
					helpMsg.CloseTypeReset();
					NextPhase();
				}
				break;
			// Attack types are reset to Attack, and every plate and living enemy runs its turn
			// update.
			case TurnPhase.DamageCheck:
				if (selectBuddy.isFront)
				{
					selectBuddy.front.attackType = CharacterBase.UseAttackType.Attack;
				}
				if (selectBuddy.isBack)
				{
					selectBuddy.back.attackType = CharacterBase.UseAttackType.Attack;
				}
				foreach (var unit in GetAllMyUnitPlate())
				{
					unit.TurnUpdate();
				}
				foreach (var unit in GetEmUnits())
				{
					unit.TurnUpdate();
				}
				ViewMapSetCharacter();
				tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.ActionEnd);
				NextPhase();
				break;
			// Spawns turn-start enemies, fixes the acting count, and lets each enemy prepare its
			// AI before EnemyAction.
			case TurnPhase.TurnUpdate:
				CreateEnemyAtTurnNextStart();
				emActionIdx = 0;
				emActionLen = deck2.Count;
				for (int i = 0; i < emActionLen; ++i)
				{
					deck2[i].AIPreRefresh();
				}
				NextPhase();
				UpdatePvPTurn();
				AddSubAchivement(GameConfig.SubMissionConditionType.TurnCount, 1);
				break;
			// Each time actionMng goes idle the next enemy in deck2 is tried; enemies whose
			// SetInfo returns false are skipped within the same frame. When none remain the phase
			// ends.
			case TurnPhase.EnemyAction:
				if (bossBattleManager.IsBossEvent())
				{
					break;
				}
				if (actionMng.ActionUpdate())
				{
					// 攻撃者が消滅するかチェック
					CheckAllAttackerDestroy();
					markerMng.Clear();
					bool wait = false;
					while (emActionIdx < emActionLen)
					{
						CharacterUnit unit = deck2[emActionIdx++];
						if (!actionMng.SetInfo(unit, unit.GetAIActionInfo()))
						{
							continue;
						}
						markerMng.AddMarker(unit.line_marker);
						wait = true;
						break;
					}
					ViewMapSetCharacter();
					if (wait)
					{
						break;
					}
					NextPhase();
				}
				break;
			case TurnPhase.EnemyEnd:
				tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.EnemyActionEnd);
				markerMng.Clear();
				NextPhase();
				// Turn-end spawns happen only when the battle continues to RefreshWait.
				if (turnPhase == TurnPhase.RefreshWait)
				{
					CreateEnemyAtTurnNextEnd();
				}
				foreach (var unit in GetEmUnits())
				{
					unit.AIRefresh();
				}
				break;
			// SendNext is sent on every frame spent here until ReceiveNext advances the phase.
			case TurnPhase.RefreshWait:
			case TurnPhase.RefreshGameOver:
			case TurnPhase.RefreshGameClear:
				if (battleMode == GameConfig.BattleMode.Multi)
				{
					helpMsg.ViewMessage(BattleHelpMessage.MessageType.ConnectWait);
				}
				if (ed.battleMode == GameConfig.BattleMode.Multi)
				{
					netTimer.SetCount(-1);
				}
				unitChange = false;
				SendNext();
				break;
			case TurnPhase.NextFloor:
				if (bossBattleManager.IsBossEvent())
				{
					break;
				}
				// ボス演出が出てから踏破するまでの間にバトルが進行する事象の対策
				if (actionMng.ActionUpdate())
				{
					// Queues the next floor's load, walks fronts off, heals half the missing HP
					// and runs next-floor abilities, all in one frame.
					SetProgress(ProgressNextLoadMap.Start);
					AddLoadRoutine(NextLoadMap());
					ExitUnit();
					DamageHeal_Half();
					NextFloorAbilityUnit();
					NextPhase();
				}
				break;
			case TurnPhase.GameClear:
				helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
				if (actionMng.ActionUpdate())
				{
					// Starts the clear sequence once, then updates it every frame.
					if (!clearMng.IsClear())
					{
						timeMng.SetTime_Clear(true);
						clearMng.GameClear();
					}
					clearMng.ClearUpdate();
				}
				break;
			case TurnPhase.GameOver:
				helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
				if (!failedMng.IsFailed())
				{
					timeMng.SetTime_Failed(true);
					failedMng.GameFailed();
				}
				failedMng.FailedUpdate();
				break;
			// Idles every living unit once before the give-up sequence starts.
			case TurnPhase.GiveUp:
				helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
				if (!failedMng.IsFailed())
				{
					foreach (var unit in GetAliveAllUnits())
					{
						unit.AnimIdle();
					}
					timeMng.SetTime_Failed(true);
					failedMng.GameGiveUp();
				}
				failedMng.FailedUpdate();
				break;
			case TurnPhase.Recovery:
				helpMsg.ViewMessage(BattleHelpMessage.MessageType.None);
				audioMng.BGMPlay(bossBattle ? "bgm_6_battle_boss" : "bgm_5_battle_normal", ed.getBgmVolume, true);
				NextPhase();
				break;
		}
		markerMng.Update();
		return true;
	}

	/// <summary>
	/// Transition table. The turn loop is RefreshWait, TurnChange, ChakraPileUp, Touch or Bind,
	/// Action, DamageCheck, TurnUpdate, EnemyAction, EnemyEnd, and back to RefreshWait. GameClear
	/// has no exit.
	/// </summary>
	private void NextPhase()
	{
		switch (turnPhase)
		{
			case TurnPhase.Start:
				turnPhase = TurnPhase.RefreshWait;
				break;
			case TurnPhase.TurnChange:
				turnPhase = TurnPhase.ChakraPileUp;
				break;
			case TurnPhase.ChakraPileUp:
				// A bound or missing front skips input and action and goes straight to Bind.
				if (selectBuddy.isFront && !selectBuddy.front.buff.isBind())
				{
					turnPhase = TurnPhase.Touch;
				}
				else
				{
					turnPhase = TurnPhase.Bind;
				}
				break;
			case TurnPhase.Touch:
				turnPhase = TurnPhase.Action;
				break;
			case TurnPhase.Action:
				turnPhase = TurnPhase.DamageCheck;
				break;
			case TurnPhase.Bind:
				turnPhase = TurnPhase.DamageCheck;
				break;
			case TurnPhase.DamageCheck:
				// Defeat is checked first, so when both sides are wiped the result is game over;
				// CheckAllAttackerDestroy is reached only when the party survives.
				if (CheckAllDefenderDestroy())
				{
					turnPhase = TurnPhase.RefreshGameOver;
				}
				else if (!CheckAllAttackerDestroy())
				{
					turnPhase = TurnPhase.TurnUpdate;
				}
				else if (ExistNextMap())
				{
					turnPhase = TurnPhase.NextFloor;
				}
				else
				{
					turnPhase = TurnPhase.RefreshGameClear;
				}
				break;
			case TurnPhase.TurnUpdate:
				turnPhase = TurnPhase.EnemyAction;
				break;
			case TurnPhase.EnemyAction:
				turnPhase = TurnPhase.EnemyEnd;
				break;
			case TurnPhase.EnemyEnd:
				if (CheckAllDefenderDestroy())
				{
					turnPhase = TurnPhase.RefreshGameOver;
				}
				else if (!CheckAllAttackerDestroy())
				{
					turnPhase = TurnPhase.RefreshWait;
				}
				else if (ExistNextMap())
				{
					turnPhase = TurnPhase.NextFloor;
				}
				else
				{
					turnPhase = TurnPhase.RefreshGameClear;
				}
				break;
			case TurnPhase.RefreshWait:
				turnPhase = TurnPhase.TurnChange;
				break;
			case TurnPhase.RefreshGameClear:
				turnPhase = TurnPhase.GameClear;
				break;
			case TurnPhase.RefreshGameOver:
				turnPhase = TurnPhase.GameOver;
				break;
			case TurnPhase.NextFloor:
				turnPhase = TurnPhase.Start;
				break;
			case TurnPhase.GameClear:
				break;
			case TurnPhase.GameOver:
				turnPhase = TurnPhase.Recovery;
				break;
			case TurnPhase.Recovery:
				turnPhase = TurnPhase.RefreshWait;
				break;
		}
	}

	/// <summary>
	/// The connecter decides whether this client controls the selected slot. Controllers get a
	/// fresh think time; others see the change-ready message and touch runs in spectator mode.
	/// </summary>
	private void UpdateSelector()
	{
		selector = connecter.SetSelectorIndex(selectIndex);
		if (selector)
		{
			multiThinkTime = GameUtility.MultiThinkTime;
		}
		else
		{
			netTimer.SetCount(-1);
		}
		helpMsg.ViewMessage(selector ? BattleHelpMessage.MessageType.None :
				BattleHelpMessage.MessageType.BuddyChangeReadyMode);
		touchMng.SetSpector(!selector);
	}

	private void SendInfo()
	{
		// Bundles the touch result with the front's attack type and the change flag.
		BattleInfoConnecter.ConnectInfo info = touchMng.GetSendInfo();
		info.action = (byte)selectBuddy.front.attackType;
		info.change = unitChange;
		connecter.SendInfo(info);
	}

	/// <summary>
	/// Sends the front's current position, floored, with action 0 and the current change flag, so a
	/// pending swap still applies.
	/// </summary>
	private void SendTimeOut()
	{
		BattleInfoConnecter.ConnectInfo info;
		info = new BattleInfoConnecter.ConnectInfo();
		Vector2 currentPosition = selectBuddy.front.mapPosition;
		info.px = Mathf.FloorToInt(currentPosition.x);
		info.py = Mathf.FloorToInt(currentPosition.y);
		info.action = (byte)0;
		info.change = unitChange;
		connecter.SendInfo(info);
	}

	private void SendNext()
	{
		connecter.SendNext();
	}

	private void ReceiveInfo(BattleInfoConnecter.ConnectInfo info)
	{
		receiveInfo = info;
	}

	/// <summary>
	/// Next messages are ignored outside the three refresh phases.
	/// </summary>
	private void ReceiveNext()
	{
		switch (turnPhase)
		{
			case TurnPhase.RefreshWait:
			case TurnPhase.RefreshGameOver:
			case TurnPhase.RefreshGameClear:
				NextPhase();
				break;
		}
	}

	private void ReceiveGiveup()
	{
		GiveUpBattleExit();
	}

	private void ReceiveContinue()
	{
		call_continue = true;
	}

	private void ReceiveGameOver()
	{
		call_gameover = true;
	}

	/// <summary>
	/// Rebuilds the front's attack from the packet: attack type from the action byte, select point
	/// from px and py, target deck from the skill's target type, and the search point and rotation
	/// derived from those.
	/// </summary>
	private AttackInfo GetReceiveAttackInfo()
	{
		var info = receiveInfo.Value;
		CharacterUnit selected = selectBuddy.front;
		selected.attackType = (CharacterBase.UseAttackType)info.action;
		CharacterUnit.AttackParamInfo paramInfo = selected.paramInfo;
		AttackInfo attackInfo = selected.GetAttackInfo();
		attackInfo.selectPos = new Vector2(info.px, info.py);
		attackInfo.targetDeck = GetMyTargetDeck(selected, paramInfo.targetType);
		attackInfo.paramInfo = paramInfo;
		paramInfo.GetSearchPointRot(attackInfo.targetDeck, attackInfo.selectPos,
				out attackInfo.searchPos, out attackInfo.searchRot);
		selectBuddy.front.line_marker.enable = true;
		return attackInfo;
	}

	/// <summary>
	/// Multi only; returns true to skip the rest of the frame. While a dialog is up the frame
	/// halts. If the host has gone and this client is not host, it falls back to Normal and, unless
	/// clearing, shows a dialog that changes scene.
	/// </summary>
	private bool DisconnectCheck()
	{
		if (battleMode != GameConfig.BattleMode.Multi)
		{
			return false;
		}
		if (isDialog)
		{
			return true;
		}

		switch (turnPhase)
		{
			case TurnPhase.RefreshWait:
			case TurnPhase.RefreshGameOver:
			case TurnPhase.RefreshGameClear:
			case TurnPhase.GameOver:
			case TurnPhase.Start:
			case TurnPhase.Touch:
				MultiplayManager mpMng = SingleObject<MultiplayManager>.instance;
				multiCount = mpMng.PlayerCountInRoom;
				bool isGameClear = (turnPhase == TurnPhase.RefreshGameClear);
				bool isHostAlive = mpMng.IsHostPlayerExist;
				if (!isHostAlive && !mpMng.IsHost)
				{
					SingleObject<MultiplayManager>.instance.ConnectStop();
					connecter.SyncPause();
					battleMode = GameConfig.BattleMode.Normal;
					connecter.ExitMulti();
					if (!isGameClear)
					{
						isDialog = true;
						SingleObject<CommonManager>.instance.OpenConfirmDialog(
							CommonManager.ConfirmDialogType.MultiDisconnectError, (closeDialog) =>
						{
							closeDialog();
							SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneLocation,
								SingleObject<MultiplayManager>.instance.IsHost ? TransitMode.MultiEnd_Host : TransitMode.MultiEnd_Member);
						});
					}
					return true;
				}
				if (mpMng.LeftPlayerCount == 0)
				{
					break;
				}
				// Joins at most two pulled names with ", "; any further leavers remain for the
				// recheck run when the dialog closes.
				string leftName = mpMng.PullLeftPlayerName();
				if (0 < mpMng.LeftPlayerCount)
				{
					leftName += ", " + mpMng.PullLeftPlayerName();
				}
				// A host left alone falls back to Normal mode.
				if (mpMng.IsHost && multiCount <= 1)
				{
					SingleObject<MultiplayManager>.instance.ConnectStop();
					battleMode = GameConfig.BattleMode.Normal;
					connecter.ExitMulti();
				}
				if (!isGameClear)
				{
					connecter.SyncPause();
					UpdateSelector();
					isDialog = true;
					SingleObject<CommonManager>.instance.pageManager.pageConfirmDialogWindow.Open(string.Empty,
						string.Format(GameUtility.DisconnectUser, leftName), ed.GetLanguageData("common_name_372"), (closeDialog) =>
					{
						closeDialog();
						connecter.SyncRestart();
						isDialog = false;
						DisconnectCheck();
					}, false);
				}
				break;
		}
		return false;
	}

	/// <summary>
	/// PvP spawns the opponent team mirrored: x becomes W - x, e.g. floor x 100 on a 750-wide
	/// screen spawns at 650, facing left. Their pool is then scaled by arenaHp.
	/// </summary>
	private void CreateEnemyAtTurnStart()
	{
		if (battleMode == GameConfig.BattleMode.PvP)
		{
			for (int i = 0; i < unitPvPLength; ++i)
			{
				CharacterEnemy emUnit = EmitEmUnit(pvpDatas[i]);
				Vector2 position = Map.ToPosition(container.map.deployFloors[i]);
				position.x = SystemConfig.virtualScreenWidth - position.x;
				emUnit.mapPosition = position;
				emUnit.dir = Vector2.left;
				emUnit.SetHpBar(CreateHpBar);
			}
			SetPvPParamLife(pvpEmHP, pvpEmMaxHP);
		}
		else
		{
			mapManager.CreateEnemyAtTurnStart();
		}
	}

	private void CreateEnemyAtTurnNextStart()
	{
		if (battleMode == GameConfig.BattleMode.PvP)
		{
			return;
		}
		mapManager.CreateEnemyAtTurnStart();
	}

	private void CreateEnemyAtTurnNextEnd()
	{
		if (battleMode == GameConfig.BattleMode.PvP)
		{
			return;
		}
		mapManager.CreateEnemyAtTurnEnd();
	}

	/// <summary>
	/// In PvP with no turns left, the lower pool loses. At equal HP this returns false and
	/// CheckAllAttackerDestroy returns true, so 500 against 500 is a win.
	/// </summary>
	private bool CheckAllDefenderDestroy()
	{
		if (battleMode == GameConfig.BattleMode.PvP && pvpTurn <= 0)
		{
			if (currentHP.Value < pvpEmHP.Value)
			{
				return true;
			}
		}
		return currentHP.Value <= 0;
	}

	/// <summary>
	/// In non-PvP, a true result also hands an EscapeInfo to every living enemy.
	/// </summary>
	private bool CheckAllAttackerDestroy()
	{
		if (battleMode == GameConfig.BattleMode.PvP)
		{
			if (pvpTurn <= 0 && pvpEmHP.Value <= currentHP.Value)
			{
				return true;
			}
			return pvpEmHP.Value <= 0;
		}

		bool result = mapManager.CheckAllAttackerDestroy();
		if (result)
		{
			foreach (var unit in GetEmUnits())
			{
				actionMng.SetInfo(unit, new EscapeInfo());
			}
		}
		return result;
	}

	private bool ExistNextMap()
	{
		if (battleMode == GameConfig.BattleMode.PvP)
		{
			return false;
		}
		return mapManager.ExistNextMap();
	}

	private bool IsUseBuddyCheck()
	{
		return selector && tutorialMng.isCtrlMask(BattleTutorialManager.ControlMask.BuddyChange);
	}

	/// <summary>
	/// Touch picks the icon under the finger, back icons first, then fronts, and may start a swap
	/// drag. Hold or Move drags toward a swap or opens detail after 0.3 s. End resets the drag and
	/// applies the swap or cycles the attack type.
	/// </summary>
	private void InputUpdate()
	{
		const bool next_change = true;
		if (updatePause)
		{
			return;
		}
		// プレイヤーが操作可能な場合
		bool isDetail = ed.isBattleCharaDetail;
		InputManager input = InputManager.getInstance;
		if (!isDetail)
		{
			touchMng.TouchUpdate();
		}
		switch (input.Action)
		{
			case InputManager.TouchAction.Touch:
				if (touchMng.isSelectUnit)
				{
					break;
				}
				Vector2 touchPos = input.TouchPos_Center.FlipY();
				float halfHeight = SystemConfig.virtualScreenHeight * 0.5f;
				isBuddyChange = false;
				touchBuddyP = touchPos;
				// 選択中ユニット確認
				foreach (var my in GetMyBackUnits())
				{
					// Icon hit areas are centred on the icon's world position scaled to pixels. A
					// front icon at (100, 200) tests x 25 to 175, y 125 to 275.
					var area = backIconArea;
					Vector2 up = my.cacheTrans.position;
					up *= halfHeight;
					area.x += up.x;
					area.y += up.y;
					if (area.Contains(touchPos))
					{
						touchBuddyUnit = my;
						// 交代が可能か判定
						if (IsUseBuddyCheck() &&
								selectBuddy.back == touchBuddyUnit && selectBuddy.isBack)
						{
							changeMng.SetDrag(GetBuddyUnit(touchBuddyUnit), false);
						}
						break;
					}
				}
				if (!touchBuddyUnit)
				{
					foreach (var my in GetMyUnits())
					{
						var area = frontIconArea;
						Vector2 up = my.cacheTrans.position;
						up *= halfHeight;
						area.x += up.x;
						area.y += up.y;
						if (area.Contains(touchPos))
						{
							touchBuddyUnit = my;
							// 交代が可能か判定
							if (IsUseBuddyCheck() &&
									selectBuddy.front == touchBuddyUnit && selectBuddy.isBack)
							{
								changeMng.SetDrag(GetBuddyUnit(touchBuddyUnit), true);
							}
							break;
						}
					}
				}
				touchHoldTime = 0.3f;
				break;
			case InputManager.TouchAction.Hold:
			case InputManager.TouchAction.Move:
				if (touchBuddyUnit == null)
				{
					break;
				}

				// 交代チェック
				if (IsUseBuddyCheck())
				{
					if (touchBuddyUnit == selectBuddy.front ||
						touchBuddyUnit == selectBuddy.back)
					{
						if (!isDetail && selectBuddy.isBack)
						{
							// The front needs the finger 10 pixels one way and the back 10 the
							// other. Drag progress is moveY / 50, so 5 pixels shows 0.1 and the
							// swap fires at 10.
							Vector2 touchMove = input.TouchPos_Center.FlipY() - touchBuddyP;
							float moveY;
							bool isFront = selectBuddy.front == touchBuddyUnit;
							if (isFront)
							{
								moveY = Mathf.Clamp(-touchMove.y, 0f, 10f);
							}
							else
							{
								moveY = Mathf.Clamp(touchMove.y, 0f, 10f);
							}
							// 指定位置を超えた？
							if (10f <= moveY)
							{
								isBuddyChange = true;
								// Crossing the threshold ends the touch at once through the End
								// case.
								goto case InputManager.TouchAction.End;
							}
							changeMng.Drag(GetBuddyUnit(touchBuddyUnit), isFront, moveY / 50f);
						}
					}
				}

				if (tutorialMng.isCtrlMask(BattleTutorialManager.ControlMask.CharaView))
				{
					// 長押し検知 or 他キャラ
					touchHoldTime = touchHoldTime - Time.deltaTime;
					if (touchHoldTime < 0f || isDetail)
					{
						touchBuddyUnit.OpenDetail(_bpMng);
						goto case InputManager.TouchAction.End;
					}
				}
				break;
			case InputManager.TouchAction.End:
				if (touchBuddyUnit != null && IsUseBuddyCheck() && selectBuddy.isBack)
				{
					if (selectBuddy.front == touchBuddyUnit)
					{
						changeMng.ResetDrag(GetBuddyUnit(touchBuddyUnit), true);
					}
					else if (selectBuddy.back == touchBuddyUnit)
					{
						changeMng.ResetDrag(GetBuddyUnit(touchBuddyUnit), false);
					}
				}

				// 選択＋拡大
				if (!ed.isBattleCharaDetail && touchBuddyUnit != null &&
						touchBuddyUnit)
				{
					if (isBuddyChange)
					{
						// A change-bound front shows the message; SetChangeBuddy is still called
						// and decides whether the swap happens.
						if (selectBuddy.front.buff.isChangeBind())
						{
							helpMsg.ViewMessage(BattleHelpMessage.MessageType.ChangeBind);
						}
						if (changeMng.SetChangeBuddy(selectBuddy))
						{
							audioMng.SE_UI_play(AudioManager.SE_Type.SE_BUDDY_CHANGE_AUDIO,
									SingleObject<ExternalData>.instance.getSEVolume, false);
							unitChange ^= next_change;
							touchMng.DetachParamter();
						}
					}
					else if (selectBuddy.front == touchBuddyUnit && selector)
					{
						// A skill-bound unit is forced back to a plain attack.
						if (touchBuddyUnit.buff.isSkillBind())
						{
							touchBuddyUnit.attackType = CharacterBase.UseAttackType.Attack;
							helpMsg.ViewMessage(BattleHelpMessage.MessageType.SkillBind);
						}
						else if (tutorialMng.isCtrlMask(BattleTutorialManager.ControlMask.SkillChange))
						{
							if (!touchBuddyUnit.UseAtkChange() && touchBuddyUnit.attackType == CharacterBase.UseAttackType.Attack)
							{
								helpMsg.ViewMessage(BattleHelpMessage.MessageType.SkillLack);
							}
							tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.ChangeSkill);
						}
						SelectStandMotion(touchBuddyUnit);
					}
				}
				touchBuddyUnit = null;
				break;
		}
		// For the controller, a bind or lack message stays until closed, then the targeting hint
		// shows for single-target skills.
		if (selector)
		{
			switch (helpMsg.messageType)
			{
				case BattleHelpMessage.MessageType.SkillLack:
				case BattleHelpMessage.MessageType.SkillBind:
				case BattleHelpMessage.MessageType.ChangeBind:
					if (!helpMsg.isClose)
					{
						return;
					}
					break;
			}
			helpMsg.ViewMessage(selectBuddy.front.paramInfo.isSingle ?
					BattleHelpMessage.MessageType.TargetMode : BattleHelpMessage.MessageType.None);
		}
	}

	private void TouchClearConnect()
	{
		nextTap.ViewMessage(BattleHelpMessage.MessageType.None);
		clearMng.GameExit();
	}

	/// <summary>
	/// Ignored after a clear. Give up goes through the connecter; ReceiveGiveup performs the exit.
	/// </summary>
	public void GameGiveUpExit()
	{
		if (turnPhase == TurnPhase.GameClear)
		{
			return;
		}
		connecter.SendGiveUp();
	}

	public bool IsGameOver()
	{
		return turnPhase == TurnPhase.GameOver;
	}

	/// <summary>
	/// Only from GameOver or GiveUp. HP is refilled before the fronts are remounted, because
	/// GetMyUnits yields nothing while the pool is 0.
	/// </summary>
	private void GameContinue()
	{
		switch (turnPhase)
		{
			case TurnPhase.GameOver:
			case TurnPhase.GiveUp:
				break;
			default:
				return;
		}
		timeMng.SetTime_Failed(false);
		audioMng.SEPlay("SE_94_continue", ed.getSEVolume, false);
		foreach (var unit in GetAllMyUnitPlate())
		{
			unit.ContinueRefresh();
		}
		AddSubAchivement(GameConfig.SubMissionConditionType.Continue, 1);
		currentHP.Value = currentMaxHP.Value;
		actionMng.Reset();
		touchMng.Reset();
		foreach (CharacterUnit unit in GetMyUnits())
		{
			unit.MountController();
		}
		turnPhase = TurnPhase.Recovery;
		failedMng.Continue();
		audioMng.SetPause(CriAudioManager.AudioCategory.BGM, false);
	}

	private void ClearBattleExit()
	{
		bpMng.ClearBattleExit();
	}

	private void GiveUpBattleExit()
	{
		bpMng.GiveUpBattleExit();
	}

	private void ContinueBattle()
	{
		bpMng.ContinueBattle();
	}

	private void FailedBattleExit()
	{
		bpMng.FailedBattleExit();
	}

	/// <summary>
	/// Restores half the missing HP, rounded up: max 1000 at 301 gains 350, reaching 651. While the
	/// heal bar effect exists, exit moves and pausing wait.
	/// </summary>
	private void DamageHeal_Half()
	{
		healEffect = CreateHealBarEffect();
		healEffect.SetPlayEndDestroy(true);
		healEffect.PlayEffect();
		healEffect.cacheTrans.position = _container.lifeGauge.GetGlobalBarCenterPoint();
		healEffect.SetDestroyEndCallback(() =>
		{
			tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.NextFloorStart);
		});
		int oldValue = currentHP.Value;
		int maxHp = currentMaxHP.Value;
		currentHP.Value = Mathf.Min(maxHp, oldValue + Mathf.CeilToInt((maxHp - oldValue) * 0.5f));
	}

	private void NextFloorAbilityUnit()
	{
		SpriteEffectController effect;
		foreach (var unit in GetMyUnits())
		{
			effect = CreateHealCharaEffect();
			unit.AttachHealEffectFakeTrans(effect);
			effect.SetPlayEndDestroy(true);
			effect.PlayEffect();
			unit.NextFloorAbility();
		}
	}

	/// <summary>
	/// Normal heals half the selected front's base HP, rounded up; Rare the full base HP; SRare 75%
	/// of the max pool. At 900 of 1000, Rare with base 300 caps at 1000 and the label shows 100.
	/// </summary>
	private void HealPotion(GameUtility.ItemLevelType itemLevel, Vector2 position)
	{
		int cache;
		int value = cache = currentHP.Value;
		audioMng.SE_UI_play(AudioManager.SE_Type.SE_GET_HEAL_ITEM_AUDIO,
				SingleObject<ExternalData>.instance.getSEVolume, false);
		switch (itemLevel)
		{
			case GameUtility.ItemLevelType.Normal:
				value += Mathf.CeilToInt(selectBuddy.front.baseHp * 0.5f);
				PlayHealCharaEffect(selectBuddy.front, itemLevel, false);
				break;
			case GameUtility.ItemLevelType.Rare:
				value += selectBuddy.front.baseHp;
				PlayHealCharaEffect(selectBuddy.front, itemLevel, false);
				break;
			case GameUtility.ItemLevelType.SRare:
				value += Mathf.CeilToInt(currentMaxHP.Value * 0.75f);
				foreach (var unit in GetMyUnits())
				{
					PlayHealCharaEffect(unit, itemLevel, false);
				}
				break;
		}
		value = Mathf.Min(value, currentMaxHP.Value);
		EmitHealLabel(value - cache, position);
		currentHP.Value = value;
	}

	/// <summary>
	/// Normal gives the selected front 1 hidden chakra, Rare 2, SRare 1 to every active front; each
	/// shows one combo chakra.
	/// </summary>
	private void HealChakra(GameUtility.ItemLevelType itemLevel, Vector2 position)
	{
		switch (itemLevel)
		{
			case GameUtility.ItemLevelType.Normal:
				selectBuddy.front.AddHiddenChakra(1);
				selectBuddy.front.EmitComboChakra(1, position);
				PlayHealCharaEffect(selectBuddy.front, itemLevel, true);
				break;
			case GameUtility.ItemLevelType.Rare:
				selectBuddy.front.AddHiddenChakra(2);
				selectBuddy.front.EmitComboChakra(1, position);
				PlayHealCharaEffect(selectBuddy.front, itemLevel, true);
				break;
			case GameUtility.ItemLevelType.SRare:
				foreach (var unit in GetMyUnits())
				{
					unit.AddHiddenChakra(1);
					unit.EmitComboChakra(1, position);
					PlayHealCharaEffect(unit, itemLevel, true);
				}
				break;
		}
		audioMng.SE_UI_play(AudioManager.SE_Type.SE_GET_HEAL_ITEM_AUDIO,
				SingleObject<ExternalData>.instance.getSEVolume, false);
	}

	private void AddCard()
	{
		++dropCount;
		container.dropLabel.text = dropCount.ToString("D2");
	}

	/// <summary>
	/// Floors are shown 1-based: index 0 of 5 maps reads "1/5".
	/// </summary>
	private void UpdateMapFloorLabel()
	{
		container.mapFloorLabel.text = (mapManager.mapIndex + 1) + "/" + mapManager.missionInfo.mapCount;
	}

	public void OnClickExitBattle()
	{
		ClearBattleExit();
	}

	/// <summary>
	/// The longer stop wins; a shorter request never cuts an existing one.
	/// </summary>
	public void GameStop(float time)
	{
		timeStop = Mathf.Max(timeStop, time);
	}

	/// <summary>
	/// Scales the max pool to arenaHp percent and sets current to it, truncating; 10000 at 50 gives
	/// 5000.
	/// </summary>
	private void SetPvPParamLife(EntangledInt life, EntangledInt maxLife)
	{
		float pervent = ed.PvPParamData.arenaHp * 0.01f;
		life.Value = maxLife.Value = (int)(maxLife.Value * pervent);
	}

	/// <summary>
	/// Adds to the pool and returns the shared object, so every unit holds the same instance.
	/// </summary>
	private EntangledInt GetMaxHP(int hp)
	{
		currentMaxHP.Value += hp;
		return currentMaxHP;
	}

	private EntangledInt GetHP(int hp)
	{
		currentHP.Value += hp;
		return currentHP;
	}

	private EntangledInt GetPvPEmMaxHp(int hp)
	{
		pvpEmMaxHP.Value += hp;
		return pvpEmMaxHP;
	}

	private EntangledInt GetPvPEmHP(int hp)
	{
		pvpEmHP.Value += hp;
		return pvpEmHP;
	}

	private void UpdatePvPTurn()
	{
		if (battleMode != GameConfig.BattleMode.PvP)
		{
			return;
		}
		// Runs once per TurnUpdate; at 0 or below the PvP checks decide the result by remaining
		// HP.
		pvpTurn -= 1;
		netTimer.SetCount(pvpTurn);
	}

	private void SimulateHp(int value)
	{
		container.lifeGauge.Simulate(value);
	}

	private void EmSimulateHp(int value)
	{
		container.vsLifeGauge.Simulate(value);
	}

	/// <summary>
	/// Pausing is refused while the tutorial, loading, wipe, effects, waves, clear, fail, change,
	/// story or heal is active; unpausing is always accepted.
	/// </summary>
	public bool SetGamePause(bool pause)
	{
		if (pause)
		{
			if (tutorialMng.isTutorial)
			{
				return false;
			}
			if (loadQueue.Count != 0)
			{
				return false;
			}
			if (!wipe.isWipeOutEnd)
			{
				return false;
			}
			if (floorEffect)
			{
				return false;
			}
			if (finishEffect)
			{
				return false;
			}
			if (waveMng.IsWave())
			{
				return false;
			}
			if (clearMng.IsClear())
			{
				return false;
			}
			if (failedMng.IsFailed())
			{
				return false;
			}
			if (changeMng.isChange())
			{
				return false;
			}
			if (eventPause)
			{
				return false;
			}
			if (healEffect)
			{
				return false;
			}
		}
		SetUpdatePause(pause);
		return true;
	}

	public void TutorialOpen(BattleTutorialManager.BattleTutorialEvent tutorialEvent)
	{
		helpMsg.ViewMessage(tutorialEvent.helpType);
		switch (tutorialEvent.focus)
		{
			case BattleTutorialManager.FocusType.Target:
				// Only the first living enemy is focused.
				foreach (var unit in GetEmUnits())
				{
					tutorialMng.AddCharaFocus(unit);
					break;
				}
				break;
			case BattleTutorialManager.FocusType.HpBar:
				foreach (var unit in GetEmUnits())
				{
					if (!unit.isBoss)
					{
						tutorialMng.AddHPBarFocus(unit);
					}
				}
				break;
			case BattleTutorialManager.FocusType.CurrentIcon:
				if (selectBuddy != null)
				{
					tutorialMng.AddIconFocus(selectBuddy);
				}
				break;
			case BattleTutorialManager.FocusType.IconAttribute:
				for (int i = 2; 0 <= i; --i)
				{
					if (!deck1[i].isFront)
					{
						continue;
					}
					tutorialMng.AddIconAttributeFocus(deck1[i]);
				}
				foreach (var unit in GetEmUnits())
				{
					if (!unit.isBoss)
					{
						tutorialMng.AddHPBarFocus(unit);
					}
				}
				break;
			case BattleTutorialManager.FocusType.Attribute:
				tutorialMng.AddAttributeFocus();
				break;
		}
		switch (tutorialEvent.cursor)
		{
			case BattleTutorialManager.CursorType.ToTarget:
				if (selectBuddy != null && selectBuddy.isFront)
				{
					foreach (var enemy in GetEmUnits())
					{
						tutorialMng.SetCursorTarget(selectBuddy.front, enemy);
						break;
					}
				}
				break;
			case BattleTutorialManager.CursorType.ToFriend:
				if (selectBuddy != null && selectBuddy.isFront)
				{
					foreach (var ally in GetMyUnits())
					{
						if (ally == selectBuddy.front)
						{
							continue;
						}
						tutorialMng.SetCursorTarget(selectBuddy.front, ally);
						break;
					}
				}
				break;
			case BattleTutorialManager.CursorType.ToSkill:
				if (selectBuddy != null && selectBuddy.isFront)
				{
					Vector2 targetPos = Vector2.zero;
					int count = 0;
					// Averages the first target enemies' positions, e.g. (100, 0) and (300, 0)
					// give (200, 0), then subtracts the skill circle offset for the cursor.
					foreach (var unit in GetEmUnits())
					{
						targetPos += unit.mapPosition;
						if (tutorialEvent.target <= ++count)
						{
							break;
						}
					}
					if (count != 0)
					{
						targetPos /= count;
					}
					Vector2 offset = targetPos - GameUtility.CircleOffsetToVector2(selectBuddy.front.paramInfo.circle);
					tutorialMng.SetCursorTarget(selectBuddy.front, offset.FlipY());
				}
				break;
			case BattleTutorialManager.CursorType.IconSlide:
				if (selectBuddy != null)
				{
					tutorialMng.SetCursorIconSlide(selectBuddy);
				}
				break;
			case BattleTutorialManager.CursorType.IconTouch:
				if (selectBuddy != null)
				{
					tutorialMng.SetCursorIconTouch(selectBuddy);
				}
				break;
		}
		if (tutorialMng.isCtrlMask(BattleTutorialManager.ControlMask.ChakraMax))
		{
			SpriteEffectController effect;
			foreach (var unit in GetMyUnits())
			{
				effect = CreateHealCharaEffect();
				unit.AttachHealEffectFakeTrans(effect);
				effect.SetPlayEndDestroy(true);
				effect.PlayEffect();
				unit.TutorialChakraMax();
			}
		}
	}

	public void TutorialViewClose()
	{
		tutorialMng.ViewClose();
	}

	public bool IsAuto { get { return updateAuto; } }

	/// <summary>
	/// Outside Multi and the tutorial, auto toggles; elsewhere the XOR with false leaves it
	/// unchanged but icons refresh. The screen stays awake during auto, and any speed-up is turned
	/// off.
	/// </summary>
	public void ChangeAuto()
	{
		if (eventPause)
		{
			return;
		}
		updateAuto ^= (ed.battleMode != GameConfig.BattleMode.Multi) && !tutorialMng.isTutorial;
		container.autoIcon.fileName = updateAuto ? "06_Auto_on" : "06_Auto_off";
		container.autoIcon.SetTexture(ResourceManager.ShaderFormat.RGBA);
		container.AutoPlayPlateObject.SetActive(updateAuto);
		UnityEngine.Screen.sleepTimeout = updateAuto ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
		timeMng.SetTime_Double(false);
		container.SpeedBlender.blend = false;
	}

	public bool IsTimeDouble { get { return timeMng.IsTime_Double(); } }

	/// <summary>
	/// Double and triple speed toggle separately but share the one blend flag.
	/// </summary>
	public void ChangeSpeed()
	{
		if (timeMng.IsTime_Double())
		{
			container.SpeedBlender.blend = false;
			timeMng.SetTime_Double(false);
		}
		else
		{
			container.SpeedBlender.blend = true;
			timeMng.SetTime_Double(true);
		}
	}

	public bool IsTimeTriple { get { return timeMng.IsTime_Triple(); } }

	public void ChangeSpeed3()
	{
		if (timeMng.IsTime_Triple())
		{
			container.SpeedBlender.blend = false;
			timeMng.SetTime_Triple(false);
		}
		else
		{
			container.SpeedBlender.blend = true;
			timeMng.SetTime_Triple(true);
		}
	}

	public void StartDamageLabel()
	{
		ClearHits();
	}

	public void EndDamageLabel()
	{
		DisablePauseAllLabels();
		SkipPhaseAllLabels();
		if ((bool)chainHitEf)
		{
			chainHitEf.PlayEffect("out", string.Empty);
			chainHitEf.SetPlayEndDestroy(true);
			chainHitEf = null;
		}
	}

	/// <summary>
	/// Counts hits since StartDamageLabel; the label appears from the second hit. At exactly
	/// SpecialChainHit, with a defender attacker, the chain effect replaces any previous one and
	/// every front gains a combo chakra.
	/// </summary>
	private void EmitHitLabel(CharacterUnit attacker, CharacterUnit defender)
	{
		// 2hit以上から演出を入れる
		if (++hitCount < 2)
		{
			return;
		}

		CreateHitsLabel(hitCount, new Vector2(254f, 445f), new Vector2(250f, 470f));
		// スペシャル
		if (attacker.isDefender && hitCount == GameUtility.SpecialChainHit)
		{
			if ((bool)chainHitEf)
			{
				Destroy(chainHitEf.cacheObject);
			}
			chainHitEf = CreateChainHitEffect();
			chainHitEf.PlayEffect(string.Empty, "out");
			Vector2 v2 = defender.ControllerTrans.localPosition;
			foreach (var unit in GetMyUnits())
			{
				unit.EmitComboChakra(1, v2);
			}
		}
	}

	/// <summary>
	/// Critical and normal damage use separate labels. If only one sub value exists it serves as
	/// both ends, so from null, to 40 shows 40 to 40.
	/// </summary>
	private void EmitDamageLabel(BattleLabelManager.DamageParams damageParams,
		CharacterUnit attacker, CharacterUnit defender)
	{
		int id = defender.uniqueId;
		Vector2 position = defender.WaistTopPosition;
		screenMng.FollowConvertToPoint(ref position);
		if (damageParams.isCritical)
		{
			CreateUniqueCriticalDamageLabel(id,
					damageParams.fromMainDamage, damageParams.toMainDamage, position);
			if (damageParams.fromSubDamage.HasValue || damageParams.toSubDamage.HasValue)
			{
				int from = damageParams.fromSubDamage.HasValue ? damageParams.fromSubDamage.Value :
						damageParams.toSubDamage.Value;
				int to = damageParams.toSubDamage.HasValue ? damageParams.toSubDamage.Value :
						damageParams.fromSubDamage.Value;
				CreateSubUniqueCriticalDamageLabel(id, from, to, position);
			}
		}
		else
		{
			CreateUniqueDamageLabel(id,
					damageParams.fromMainDamage, damageParams.toMainDamage, position);
			if (damageParams.fromSubDamage.HasValue || damageParams.toSubDamage.HasValue)
			{
				int from = damageParams.fromSubDamage.HasValue ? damageParams.fromSubDamage.Value :
						damageParams.toSubDamage.Value;
				int to = damageParams.toSubDamage.HasValue ? damageParams.toSubDamage.Value :
						damageParams.fromSubDamage.Value;
				CreateSubUniqueDamageLabel(id, from, to, position);
			}
		}
	}

	private void EmitHealLabel(int healValue, Vector2 position)
	{
		screenMng.FollowConvertToPoint(ref position);
		CreateHealLabel(healValue, position);
	}

	private void EmitMissLabel(Vector2 position)
	{
		screenMng.FollowConvertToPoint(ref position);
		CreateMissLabel(position);
	}

	private void EmitFieldLabel(string label, Vector2 position)
	{
		CreateFieldLabel(label, position);
	}

	// ダメージマーカー直接出したい場合
	private void CreateDamageLabel(int fromDamage, int toDamage, Vector2 position)
	{
		screenMng.FollowConvertToPoint(ref position);
		BattleLabelManager.DamageLabel dl = new BattleLabelManager.DamageLabel();
		dl.fromDamage = fromDamage;
		dl.toDamage = toDamage;
		dl.rootScale = 1f;
		dl.toUp = 50f;
		dl.labelP = position;
		labelMng.AddLabel(dl, 60, true, false);
	}

	// ダメージマーカー消されるが、紐付けできるの持ってるタイプ
	private void CreateUniqueDamageLabel(int uniqueId, int fromDamage, int toDamage, Vector2 position)
	{
		BattleLabelManager.UniqueDamageLabel dl = new BattleLabelManager.UniqueDamageLabel();
		dl.fromDamage = fromDamage;
		dl.toDamage = toDamage;
		dl.rootScale = 1f;
		dl.toUp = 50f;
		dl.labelP = position;
		dl.uniqueId = uniqueId;
		labelMng.AddLabel(dl, 90, true, false);
	}

	private void CreateUniqueCriticalDamageLabel(int uniqueId, int fromDamage, int toDamage, Vector2 position)
	{
		BattleLabelManager.UniqueCriticalDamageLabel udl = new BattleLabelManager.UniqueCriticalDamageLabel();
		udl.fromDamage = fromDamage;
		udl.toDamage = toDamage;
		udl.toUp = 50f;
		udl.labelP = position;
		udl.uniqueId = uniqueId;
		labelMng.AddLabel(udl, 60, true, false, true, false);
	}

	/// <summary>
	/// Sub labels sit 50 right and 50 down at 0.75 scale.
	/// </summary>
	private void CreateSubUniqueDamageLabel(int uniqueId, int fromDamage, int toDamage, Vector2 position)
	{
		BattleLabelManager.UniqueSubDamageLabel dl = new BattleLabelManager.UniqueSubDamageLabel();
		dl.fromDamage = fromDamage;
		dl.toDamage = toDamage;
		dl.rootScale = 0.75f;
		dl.toUp = 50f;
		dl.labelP = new Vector2(position.x + 50f, position.y - 50f);
		dl.uniqueId = uniqueId;
		labelMng.AddLabel(dl, 90, true, false);
	}

	private void CreateSubUniqueCriticalDamageLabel(int uniqueId, int fromDamage, int toDamage, Vector2 position)
	{
		BattleLabelManager.UniqueSubCriticalDamageLabel udl = new BattleLabelManager.UniqueSubCriticalDamageLabel();
		udl.fromDamage = fromDamage;
		udl.toDamage = toDamage;
		udl.rootScale = 0.75f;
		udl.toUp = 50f;
		udl.labelP = new Vector2(position.x + 50f, position.y - 50f);
		udl.uniqueId = uniqueId;
		labelMng.AddLabel(udl, 60, true, false);
	}

	private void CreateHealLabel(int healValue, Vector2 position)
	{
		BattleLabelManager.HealLabel dl = new BattleLabelManager.HealLabel();
		dl.heal = healValue;
		dl.toUp = 50f;
		dl.labelP = position;
		labelMng.AddLabel(dl, 60, true, false);
	}

	private void CreateMissLabel(Vector2 position)
	{
		BattleLabelManager.MissLabel dl = new BattleLabelManager.MissLabel();
		dl.toUp = 100f;
		dl.labelP = position;
		labelMng.AddLabel(dl, 60, true, false);
	}

	private void CreateFieldLabel(string label, Vector2 position)
	{
		BattleLabelManager.RiseLabel dl = new BattleLabelManager.RiseLabel();
		dl.labelP = position;
		labelMng.AddLabel(dl, 60, true, false);
		dl.label.text = label;
	}

	// 連撃紋
	private void CreateHitsLabel(int hitsValue, Vector2 position, Vector2 labelPos)
	{
		BattleLabelManager.HitsLabel hl = new BattleLabelManager.HitsLabel();
		hl.hits = hitsValue;
		hl.labelP = labelPos;
		hl.spriteP = position;
		labelMng.AddLabel(hl, 60, true, false, true, true);
	}

	private void ClearHits()
	{
		hitCount = 0;
	}

	private void DisablePauseAllLabels()
	{
		labelMng.DisablePause();
	}

	private void SkipPhaseAllLabels()
	{
		labelMng.SkipPhase();
	}

	private void CreateStatusLabel(string text, Vector2 position)
	{
		BattleLabelManager.StatusLabel sl = new BattleLabelManager.StatusLabel();
		sl.toUp = 100f;
		sl.labelP = position;
		sl.text = text;
		labelMng.AddLabel(sl, 60, true, false);
	}

	public void SafeZoomReset()
	{
		screenMng.ZoomReset();
	}

	public void SafeTargetFollowRoot(Transform followRoot, Transform zoomRoot)
	{
		screenMng.SetTargetFollowRoot(followRoot, zoomRoot);
	}

	public void SafeFollowTo(Vector2 followTo)
	{
		screenMng.SetFollowTo(followTo);
	}

	public void SafeShakeRight(float shakeScalar, float shakeSpeed, float shakeTime)
	{
		screenMng.SetScreenShake(Vector2.right * shakeScalar, Vector2.right * shakeSpeed, shakeTime);
	}

	public void SafeShakeUp(float shakeScalar, float shakeSpeed, float shakeTime)
	{
		screenMng.SetScreenShake(Vector2.up * shakeScalar, Vector2.up * shakeSpeed, shakeTime);
	}

	public void SafeShakeVector(float shakeScalar, float shakeSpeed, float shakeTime)
	{
		Vector2 init = new Vector2(shakeSpeed + UnityEngine.Random.value, shakeSpeed + UnityEngine.Random.value);
		screenMng.SetScreenShake(Vector2.one * shakeScalar, init, shakeTime);
	}

	/// <summary>
	/// With flipY, y is negated around the conversion, so flipped-Y callers get a flipped-Y result.
	/// </summary>
	public void SafeFollowConvertToPoint(ref Vector2 point, bool flipY = false)
	{
		if (flipY)
		{
			point.y = -point.y;
		}
		screenMng.FollowConvertToPoint(ref point);
		if (flipY)
		{
			point.y = -point.y;
		}
	}

	public void SafePointConvertToFollow(ref Vector2 point, bool flipY)
	{
		if (flipY)
		{
			point.y = -point.y;
		}
		screenMng.PointConvertToFollow(ref point);
		if (flipY)
		{
			point.y = -point.y;
		}
	}

	/// <summary>
	/// Each call at or above SpecialChainHit adds 1 hidden chakra to every active front.
	/// </summary>
	private void ComboBonus(int combo)
	{
		if (GameUtility.SpecialChainHit <= combo)
		{
			foreach (var unit in GetMyUnits())
			{
				unit.AddHiddenChakra(1);
			}
		}
	}

	/// <summary>
	/// Only HealHp and HealChakra entries create items; other types are skipped.
	/// </summary>
	private void SetMapItem()
	{
		foreach (var mii in container.map.mapItemList)
		{
			BattleFieldItem item = null;
			if (mii.mainType == MapItem.MainType.HealHp)
			{
				UISprite sprite;
				UIPanel panel;
				CreateItemSprite(out panel, out sprite);
				BattleItemPotion po = new BattleItemPotion(sprite, panel,
						CreateShadowEffect(container.panelCenterRoot),
						() => CreateParticle(container.panelCenter, renderQueue_centerPanel));
				po.SetInfo(mii, SetItemPoint, CreateItemEmitEffect, CreateItemLevelUpEffect);
				po.SetResultCallback(HealPotion);
				item = po;
			}
			if (mii.mainType == MapItem.MainType.HealChakra)
			{
				UISprite sprite;
				UIPanel panel;
				CreateItemSprite(out panel, out sprite);
				BattleItemChakra ch = new BattleItemChakra(sprite, panel,
						CreateShadowEffect(container.panelCenterRoot),
						() => CreateParticle(container.panelCenter, renderQueue_centerPanel));
				ch.SetInfo(mii, SetItemPoint, CreateChakraItemEmitEffect, CreateChakraItemLevelUpEffect);
				ch.SetResultCallback(HealChakra);
				item = ch;
			}
			if (item != null)
			{
				items.Add(item);
			}
		}
	}

	/// <summary>
	/// Enemy perspective: Mine means enemies, Enemy means my fronts; unlisted types fall back to
	/// every living unit.
	/// </summary>
	private IEnumerable<CharacterUnit> GetEnemyTargetDeck(CharacterUnit unit, Skill.TargetType type)
	{
		switch (type)
		{
			case Skill.TargetType.Self:
				return unit.CurrentEnumerable();
			case Skill.TargetType.MineAll:
			case Skill.TargetType.Mine:
				return GetEmUnits();
			case Skill.TargetType.EnemyAll:
			case Skill.TargetType.Enemy:
				return GetMyUnits();
		}
		return GetAliveAllUnits();
	}

	private IEnumerable<CharacterUnit> GetMyTargetDeck(CharacterUnit unit, Skill.TargetType type)
	{
		switch (type)
		{
			case Skill.TargetType.Self:
				return unit.CurrentEnumerable();
			case Skill.TargetType.MineAll:
			case Skill.TargetType.Mine:
				return GetMyUnits();
			case Skill.TargetType.EnemyAll:
			case Skill.TargetType.Enemy:
				return GetEmUnits();
		}
		return GetAliveAllUnits();
	}

	private void SelectStandMotion(CharacterUnit unit)
	{
		switch (unit.attackType)
		{
			case CharacterBase.UseAttackType.Attack:
				unit.AnimChainIdle();
				break;
			case CharacterBase.UseAttackType.Skill:
				audioMng.SE_UI_play(AudioManager.SE_Type.SE_SKILL_MODE_ON_AUDIO,
						SingleObject<ExternalData>.instance.getSEVolume, false);
				unit.AnimEx_Idle();
				break;
			case CharacterBase.UseAttackType.Secret:
				audioMng.SE_UI_play(AudioManager.SE_Type.SE_SSKILL_MODE_ON_AUDIO,
						SingleObject<ExternalData>.instance.getSEVolume, false);
				unit.AnimEx_Idle();
				break;
		}
	}

	private void SelectUnitDeck(CharacterUnit unit)
	{
		touchMng.SetTargetDeck(GetMyTargetDeck(unit, unit.paramInfo.targetType));
	}

	/// <summary>
	/// Yields buffs of other active fronts whose support flag matches and whose circle reaches
	/// baseUnit.
	/// </summary>
	private IEnumerable<BattleScript.FieldBuff> GetMyField(CharacterUnit baseUnit, bool support)
	{
		foreach (var unit in GetMyUnits())
		{
			if (unit == baseUnit)
			{
				continue;
			}
			BattleScript.FieldBuff unitField = unit.fieldBuff;
			if (support && !unitField.friendSupport)
			{
				continue;
			}
			if (!support && !unitField.enemySupport)
			{
				continue;
			}
			if (GameUtility.SearchUnit_Simple(unit.fieldBuff.circle, unit.mapPosition,
					baseUnit.CurrentEnumerable()).Count == 0)
			{
				continue;
			}
			yield return unitField;
		}
		yield break;
	}

	private IEnumerable<BattleScript.FieldBuff> GetEmField(CharacterUnit baseUnit, bool support)
	{
		foreach (var unit in GetEmUnits())
		{
			if (unit == baseUnit)
			{
				continue;
			}
			BattleScript.FieldBuff unitField = unit.fieldBuff;
			if (support && !unitField.friendSupport)
			{
				continue;
			}
			if (!support && !unitField.enemySupport)
			{
				continue;
			}
			if (GameUtility.SearchUnit_Simple(unit.fieldBuff.circle, unit.mapPosition,
					baseUnit.CurrentEnumerable()).Count == 0)
			{
				continue;
			}
			yield return unitField;
		}
		yield break;
	}

	private void ResetCharacterUpdate()
	{
		foreach (var unit in GetAliveAllUnits())
		{
			unit.UpdateReset();
		}
	}

	/// <summary>
	/// Dead enemies in deck2 still get DeadUpdate.
	/// </summary>
	private void FixedCharacterUpdate()
	{
		foreach (var unit in GetAllUnits())
		{
			if (unit.isAlive)
			{
				unit.BattleUpdate();
			}
			else
			{
				unit.DeadUpdate();
			}
		}
		foreach (var unit in GetMyBackUnits())
		{
			if (unit.isAlive)
			{
				unit.BackUpdate();
			}
			else
			{
				unit.BackDeadUpdate();
			}
		}
	}

	private void ViewMapSetCharacter()
	{
		foreach (CharacterUnit unit in GetAliveAllUnits())
		{
			unit.UpdatePushPoint();
		}
	}

	/// <summary>
	/// PushUnit may enqueue units it shoves, and they are handled in this same loop.
	/// </summary>
	private void PushCharacterUpdate()
	{
		while (pushUnits.Count != 0)
		{
			PushUnit(pushUnits.Dequeue());
		}
	}

	/// <summary>
	/// Raises items under the point and lowers the rest, using them when use is set; no point
	/// lowers all.
	/// </summary>
	public void CheckItemPoint(Nullable<Vector2> point, bool use = false)
	{
		if (point.HasValue)
		{
			foreach (var item in items)
			{
				if (item.IsHit(point.Value))
				{
					item.SetRiseUp(true);
					if (use)
					{
						item.UseItem();
					}
				}
				else
				{
					item.SetRiseUp(false);
				}
			}
		}
		else
		{
			foreach (var item in items)
			{
				item.SetRiseUp(false);
			}
		}
	}

	public Nullable<Vector2> GetFrontPotionPoint()
	{
		foreach (var item in items)
		{
			if (!(item is BattleItemPotion))
			{
				continue;
			}
			if (!item.IsHit(item.mapPosition))
			{
				continue;
			}
			return item.mapPosition;
		}
		return default(Nullable<Vector2>);
	}

	/// <summary>
	/// Each front walks to 0.7 of the screen width, 525 on a 750-wide screen, keeping its y.
	/// </summary>
	private void ExitUnit()
	{
		foreach (var unit in GetMyUnits())
		{
			Vector2 moveP = unit.mapPosition;
			moveP.x = SystemConfig.virtualScreenWidth * 0.7f;
			exitUnits.Add(new CharacterUnit.MoveUnitData(unit, unit.mapPosition, moveP, false, null));
		}
	}

	/// <summary>
	/// Starts one map width to the left but not beyond -0.6 width: x 100 with width 750 starts at
	/// -450.
	/// </summary>
	public void MoveInUnit(CharacterUnit unit)
	{
		unit.MountController();
		Vector2 startPos = unit.mapPosition;
		startPos.x = Mathf.Max(startPos.x - mapArea.width, -mapArea.width * 0.6f);
		moveUnits.Enqueue(
			new CharacterUnit.MoveUnitData(unit, startPos, unit.mapPosition, false, () =>
			{
				AddPushUnit(unit);
				unit.AnimIdle();
			}));
	}

	public void AddPushUnit(CharacterUnit unit)
	{
		if (!unit.isBossParts)
		{
			pushUnits.Enqueue(unit);
		}
	}

	private void AddPushChain(CharacterUnit unit)
	{
		if (!unit.isBossParts)
		{
			pushUnits.Enqueue(unit);
		}
	}

	/// <summary>
	/// Clamps the push into the map, limits it by map collision, then shoves each overlapping unit
	/// to exactly combined radius plus 1 away. Radii 20 and 20, new position (0, 0), other at (10,
	/// 0): it moves to (41, 0).
	/// </summary>
	private void PushUnit(CharacterUnit unit)
	{
		if (!unit.isAlive)
		{
			return;
		}
		Vector2 movePoint = unit.push;
		Vector2 position = unit.mapPosition + movePoint;
		Rect inMapArea = mapArea;
		inMapArea.x -= SystemConfig.virtualScreenWidth * 0.5f;
		inMapArea.y -= SystemConfig.virtualScreenHeight * 0.5f;
		if (position.x < inMapArea.xMin)
		{
			movePoint.x += inMapArea.xMin - position.x;
		}
		if (position.y < inMapArea.yMin)
		{
			movePoint.y += inMapArea.yMin - position.y;
		}
		if (inMapArea.xMax < position.x)
		{
			movePoint.x += inMapArea.xMax - position.x;
		}
		if (inMapArea.yMax < position.y)
		{
			movePoint.y += inMapArea.yMax - position.y;
		}
		movePoint = container.map.MoveCircle(unit.mapPosition + container.vrRoot.virtualHalfScreen
			+ GameUtility.cMapGridOffset,
			movePoint, unit.radius);
		foreach (CharacterUnit capUnit in GetAliveAllUnits())
		{
			if (unit == capUnit)
			{
				continue;
			}
			Vector2 heading = unit.mapPosition + movePoint - capUnit.mapPosition;
			// Exact overlap pushes the other unit toward the origin by the combined radius plus 1.
			if (heading == Vector2.zero)
			{
				if (pushUnits.Contains(capUnit))
				{
					continue;
				}
				Vector2 mix = -capUnit.mapPosition.normalized;
				capUnit.push = mix * (unit.radius + capUnit.radius + 1f);
				AddPushChain(capUnit);
				continue;
			}
			float mag = heading.sqrMagnitude;
			float uRadius = unit.radius + capUnit.radius;
			if (uRadius * uRadius <= mag)
			{
				continue;
			}
			if (pushUnits.Contains(capUnit))
			{
				continue;
			}
			// Zero heading components become ±1, pointing toward the other unit's side of the
			// origin.
			if (heading.x == 0f)
			{
				heading.x = capUnit.mapPosition.x < 0f ? 1f : -1f;
			}
			if (heading.y == 0f)
			{
				heading.y = capUnit.mapPosition.y < 0f ? 1f : -1f;
			}
			Vector2 normal = heading.normalized;
			capUnit.push = -normal * (uRadius + 1f) + heading;
			AddPushChain(capUnit);
		}
		unit.mapPosition += movePoint;
		unit.push = Vector2.zero;
	}

	public void AddSubAchivement(GameConfig.SubMissionConditionType conditionType, int value)
	{
		ed.subMissionAchievementInfo.AddAchievementValue(conditionType, value);
	}

	public void SetSubAchivement(GameConfig.SubMissionConditionType conditionType, int value)
	{
		ed.subMissionAchievementInfo.SetAchievementValue(conditionType, value);
	}

	public int GetTargetEmUnitCount()
	{
		return waveMng.GetTargetEmUnitCount();
	}

	/// <summary>
	/// Only enemy parents are changed; the new unit takes the parent's wave type.
	/// </summary>
	public void ChangeEmUnit(CharacterUnit parent, uint characterId, uint level)
	{
		if (!(parent is CharacterEnemy))
		{
			return;
		}
		CharacterUnit unit = CreateWaveUnit(characterId, level, parent.enemyType, (x) =>
		{
			x.Change((CharacterEnemy)parent);
			return x;
		});
		mapManager.ReceiveEnemyIsChange(unit);
	}
	/// <summary>
	/// Revives every dead enemy with this id.
	/// </summary>
	public void ResurrectEmUnit(uint characterId)
	{
		foreach (var unit in GetAllEmUnits())
		{
			if (unit.unitData.chara_id != characterId || unit.isAlive)
			{
				continue;
			}
			ResurrectEmUnit(unit);
		}
	}

	public void ResurrectEmUnit(CharacterUnit enemy)
	{
		if (!(enemy is CharacterEnemy))
		{
			return;
		}
		// MountEmUnit has a resurrected branch that does not add the enemy to deck2 again.
		mapManager.ReceiveEnemyIsResurrect(enemy);
		((CharacterEnemy)enemy).Ressurect();
		enemy.WaveTurn();
		waveMng.EmDeckEmit(enemy);
	}

	/// <summary>
	/// Stops once the map's attacker count exceeds its maximum; a non-enemy parent creates nothing.
	/// </summary>
	public void CreateEmUnit(CharacterUnit parent, uint characterId, uint level, uint max)
	{
		for (int j = 0; j < max; ++j)
		{
			if (mapManager.GetTargetAttackerCount() > MapManager.maxTargetAttacker)
			{
				break;
			}
			if (!(parent is CharacterEnemy))
			{
				continue;
			}
			CharacterUnit unit = CreateWaveUnit(characterId, level, parent.enemyType, (x) =>
					{
						float dist = x.radius + parent.radius;
						x.Create((CharacterEnemy)parent, dist + 20f, dist + 100f);
						return x;
					});
			mapManager.ReceiveEnemyIsCreate(unit);
		}
	}

	public List<CharacterUnit> BuffEmUnit(uint characterId,
			int atkUpValue, int atkUpTurn,
			int protectValue, int protectTurn,
			int barrierValue, int barrierTurn)
	{
		List<CharacterUnit> found = new List<CharacterUnit>();
		foreach (var unit in GetAllEmUnits())
		{
			if (unit.unitData.chara_id != characterId ||
				!unit.isAlive)
			{
				continue;
			}
			if (!(unit is CharacterEnemy))
			{
				continue;
			}
			((CharacterEnemy)unit).Buff(atkUpValue, atkUpTurn, protectValue, protectTurn,
					barrierValue, barrierTurn);
			found.Add(unit);
		}
		return found;
	}

	/// <summary>
	/// Max equals BackUnit, so the last step shows full progress: MapManager is 14 of 16.
	/// </summary>
	private enum ProgressStartLoad
	{
		Start = 0,
		Sync,
		Setting,
		ActionMng,
		MarkerMng,
		TouchMng,
		LabelMng,
		WaveMng,
		ChangeMng,
		ClearMng,
		FailedMng,
		ScreenMng,
		TimeMng,
		InterruptedData,
		MapManager,
		Unit,
		BackUnit,
		Max = BackUnit,
	}

	/// <summary>
	/// Max equals Setting; LoadAll is 7 of 8.
	/// </summary>
	private enum ProgressNextLoadMap
	{
		Start = 0,
		LoadMap,
		InterruptedData,
		MarkerMng,
		Unit,
		BackUnit,
		MapManager,
		LoadAll,
		Setting,
		Max = Setting,
	}

	public enum TurnPhase : int
	{
		Start = 0,
		TurnChange,
		ChakraPileUp,
		Touch,
		Action,
		Bind,
		DamageCheck,
		TurnUpdate,
		EnemyAction,
		EnemyEnd,
		RefreshWait,
		RefreshGameOver,
		RefreshGameClear,
		NextFloor,
		GameClear,
		GameOver,
		GiveUp,
		Recovery,
	}

	private void SetProgress(ProgressStartLoad progress)
	{
		loadProgressCurrent = (int)progress;
		loadProgressMax = (int)ProgressStartLoad.Max;
	}

	private void SetProgress(ProgressNextLoadMap progress)
	{
		loadProgressCurrent = (int)progress;
		loadProgressMax = (int)ProgressNextLoadMap.Max;
	}

	/// <summary>
	/// Handed to cm.ConnectOpen so the dialog reports the current step.
	/// </summary>
	private CommonPageManager.CommonPageConnecting.ProgressResult ProgressCallback()
	{
		CommonPageManager.CommonPageConnecting.ProgressResult pr = new CommonPageManager.CommonPageConnecting.ProgressResult();
		pr.current = loadProgressCurrent;
		pr.max = loadProgressMax;
		return pr;
	}

	/// <summary>
	/// Dims background objects to 0.3 grey; other non-boss objects are hidden at baseLine 0 or
	/// more, dimmed otherwise. Units enter blind mode and items hide.
	/// </summary>
	private void SkillBeginBlind()
	{
		blind = true;
		Color hide = new Color(0.3f, 0.3f, 0.3f, 1f);
		foreach (var obj in mapManager.mapObjBacks)
		{
			switch (obj.format)
			{
				case MapObj.Format.SpriteStudio:
					obj.spriteController.mulColor = hide;
					break;
				case MapObj.Format.Texture:
					obj.objTexture.color = hide;
					break;
			}
		}
		foreach (var obj in mapManager.mapObjSorts)
		{
			if (obj.layer == MapObj.Layer.FoeBoss ||
				obj.layer == MapObj.Layer.FriendBoss)
			{
				continue;
			}
			hide.a = (0f <= obj.baseLine) ? 0f : 1f;
			switch (obj.format)
			{
				case MapObj.Format.SpriteStudio:
					obj.spriteController.mulColor = hide;
					break;
				case MapObj.Format.Texture:
					obj.objTexture.color = hide;
					break;
			}
		}
		foreach (var unit in GetAllUnits())
		{
			unit.BlindBegin();
		}
		foreach (var item in items)
		{
			item.SetView(false);
		}
	}

	private void SkillEndBlind()
	{
		blind = false;
		foreach (var obj in mapManager.mapObjBacks)
		{
			switch (obj.format)
			{
				case MapObj.Format.SpriteStudio:
					obj.spriteController.mulColor = null;
					break;
				case MapObj.Format.Texture:
					obj.objTexture.color = Color.white;
					break;
			}
		}
		foreach (var obj in mapManager.mapObjSorts)
		{
			if (obj.layer == MapObj.Layer.FoeBoss ||
				obj.layer == MapObj.Layer.FriendBoss)
			{
				continue;
			}
			switch (obj.format)
			{
				case MapObj.Format.SpriteStudio:
					obj.spriteController.mulColor = null;
					break;
				case MapObj.Format.Texture:
					obj.objTexture.color = Color.white;
					break;
			}
		}
		foreach (var unit in GetAllUnits())
		{
			unit.BlindEnd();
		}
		foreach (var item in items)
		{
			item.SetView(true);
		}
	}

	/// <summary>
	/// When a skill blind is already on, items and non-boss objects keep their blind state. Boss
	/// SpriteStudio objects get Pause(false) here and Pause(true) in FinishEndBlind.
	/// </summary>
	private void FinishBeginBlind()
	{
		if (!blind)
		{
			foreach (var item in items)
			{
				item.SetViewFix(false);
			}
		}
		Color hide = new Color(0.3f, 0.3f, 0.3f, 1f);
		foreach (var obj in mapManager.mapObjSorts)
		{
			if (obj.layer == MapObj.Layer.FoeBoss ||
				obj.layer == MapObj.Layer.FriendBoss)
			{
				if (obj.format == MapObj.Format.SpriteStudio)
				{
					obj.spriteController.Pause(false);
				}
			}
			else
			{
				if (blind)
				{
					continue;
				}
				hide.a = (0f <= obj.baseLine) ? 0f : 1f;
				switch (obj.format)
				{
					case MapObj.Format.SpriteStudio:
						obj.spriteController.mulColor = hide;
						break;
					case MapObj.Format.Texture:
						obj.objTexture.color = hide;
						break;
				}
			}
		}
	}

	private void FinishEndBlind()
	{
		if (!blind)
		{
			foreach (var item in items)
			{
				item.SetViewFix(true);
			}
		}
		foreach (var obj in mapManager.mapObjSorts)
		{
			if (obj.layer == MapObj.Layer.FoeBoss ||
				obj.layer == MapObj.Layer.FriendBoss)
			{
				if (obj.format == MapObj.Format.SpriteStudio)
				{
					obj.spriteController.Pause(true);
				}
			}
			else
			{
				if (blind)
				{
					continue;
				}
				switch (obj.format)
				{
					case MapObj.Format.SpriteStudio:
						obj.spriteController.mulColor = null;
						break;
					case MapObj.Format.Texture:
						obj.objTexture.color = Color.white;
						break;
				}
			}
		}
	}

	public MapObjSort GetBossMapObjSort(BossBase.Camp camp)
	{
		return mapManager.GetBossMapObjSort(camp);
	}

	/// <summary>
	/// Exposes this manager's map state to MapLoader. Values are indexed by mapManager.mapIndex, so
	/// read them after GoToNextMap; setters write back into mapManager.
	/// </summary>
	public class MapLoaderAdaptor : MapLoader.IDestinationAdaptor
	{
		private GameManager gm;

		internal MapLoaderAdaptor(GameManager gm)
		{
			this.gm = gm;
		}

		public MapLoader.CallerType callerType
		{
			get { return MapLoader.CallerType.Battle; }
		}

		public GameReferenceContainer grc
		{
			get { return gm.container; }
		}

		public ExternalData ed
		{
			get { return gm.mapManager.ed; }
		}

		public ResourceManager rm
		{
			get { return gm.mapManager.rm; }
		}

		public AssetBundleResource.ABRManager abrm
		{
			get { return gm.mapManager.abrm; }
		}

		public MapObjSpriteCreate mosc
		{
			get { return gm.mapManager.mosc; }
		}

		public uint mapId
		{
			get { return gm.mapManager.missionInfo.mapList[gm.mapManager.mapIndex]; }
		}

		public MapInfo mapInfo
		{
			get { return gm.mapManager.mapInfos[gm.mapManager.mapIndex]; }
		}

		public EnemySetData enemySetData
		{
			get { return gm.mapManager.enemySets != null ? gm.mapManager.enemySets[gm.mapManager.mapIndex] : null; }
		}

		public Map map
		{
			get { return grc.map; }
		}

		public uint prevMapBgId
		{
			get { return gm.mapManager.prevMapBgId; }
			set { gm.mapManager.prevMapBgId = value; }
		}

		public Transform mapInCharaRoot
		{
			get { return gm.container.mapInCharaRoot; }
		}

		public GameObject mapObjSortTexturePrefab
		{
			get { return gm.container.mapObjSortTexturePrefab; }
		}

		public GameObject mapObjSortSpriteStudioPrefab
		{
			get { return gm.container.mapObjSortSpriteStudioPrefab; }
		}

		public List<EnvEffect> mapEffects
		{
			get { return gm.mapManager.mapEffects; }
			set { gm.mapManager.mapEffects = value; }
		}

		public List<MapObjSort> mapObjSorts
		{
			get { return gm.mapManager.mapObjSorts; }
			set { gm.mapManager.mapObjSorts = value; }
		}

		public List<MapObjSort> mapObjBacks
		{
			get { return gm.mapManager.mapObjBacks; }
			set { gm.mapManager.mapObjBacks = value; }
		}

		public Transform mapEffectBackRoot
		{
			get { return gm.container.mapEffectBackRoot; }
		}

		public Transform mapEffectFloorRoot
		{
			get { return gm.container.mapEffectFloorRoot; }
		}

		public Transform mapEffectFrontRoot
		{
			get { return gm.container.mapEffectFrontRoot; }
		}

		public GameObject mapEffectPrefab
		{
			get { return gm.container.mapEffectPrefab;  }
		}
	}

	public BossUnit GetBossUnit(BossBase.Camp camp)
	{
		return bossBattleManager.GetBossUnit(camp);
	}
}
