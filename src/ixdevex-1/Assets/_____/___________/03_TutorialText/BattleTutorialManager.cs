/*
 * Runs the scripted battle tutorial. Start loads an event list chosen by the player's tutorial
 * progress, and each event then waits in nextEvent until its CheckPoint arrives. Battle code
 * reports checkpoints through CheckPointPass; a match promotes the event to currentEvent, shows
 * its navigator message, clears the old focus and cursor unless the event says Keep, and hands it
 * to GameManager.TutorialOpen. Events with the Event checkpoint follow on a touch release in
 * Update. While an event is current, isCtrlMask and isAttackCheck limit player input by its mask.
 * The focus and cursor helpers place highlight objects under the battle UI panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BattleTutorialManager : SingleObject<BattleTutorialManager> {

	/// <summary>
	/// Holds one tutorial step. mask is kept as a uint so it can be ANDed directly with ControlMask
	/// bits.
	/// </summary>
	public class BattleTutorialEvent {
		public BattleTutorialEvent(CheckPoint check, int target, BattleTutorialContents.HelpMessageType helpType, string naviLangID,
		                           float naviPointY, FocusType focus, CursorType cursor, ControlMask mask) {
			this.check	   = check;
			this.mask      = (uint)mask;
			this.target    = target;
			this.helpType  = helpType;
			this.naviLangID     = naviLangID;
			this.naviPointY     = naviPointY;
			this.cursor    = cursor;
			this.focus     = focus;
			controlNaviLangID = null;
		}

		/// <summary>
		/// Adds controlNaviLangID, the message isAttackCheck shows when the player tries an attack
		/// this step does not allow.
		/// </summary>
		public BattleTutorialEvent(CheckPoint check, int target, BattleTutorialContents.HelpMessageType helpType, string naviLangID,
		                           float naviPointY, FocusType focus, CursorType cursor, ControlMask mask,
		                           string controlNaviLangID) {
			this.check	   = check;
			this.mask      = (uint)mask;
			this.target    = target;
			this.helpType  = helpType;
			this.naviLangID      = naviLangID;
			this.naviPointY      = naviPointY;
			this.cursor    = cursor;
			this.focus     = focus;
			this.controlNaviLangID = controlNaviLangID;
		}

		public CheckPoint					check		   { get; private set; }
		public uint							mask       { get; private set; }
		public int							target     { get; private set; }
		public BattleTutorialContents.HelpMessageType helpType   { get; private set; }
		public string                       naviLangID       { get; private set; }
		public float                        naviPointY       { get; private set; }
		public FocusType                    focus      { get; private set; }
		public CursorType                   cursor     { get; private set; }
		public string                       controlNaviLangID { get; private set; }
	}
	
	public enum CheckPoint
	{
		None,		 //なし（起動時ウェイト
		Event,		 //イベント間切り替え
		TurnChangeStart,//TC開始
		TurnChangeEnd,  //TC終了
		ActionEnd,		//一連のアクション終わり
		EnemyWaveEnd,	//ウェーブ終わり
		EnemyWaveBossEnd,//ボス戦終わり
		EnemyActionEnd, //敵全連続行動終了
		MissionClear,   //ミッションクリア
		NextFloorStart, //インターバル開始
		ChangeSkill,
		ChangeBuddy,
	}
	
	/// <summary>
	/// Bit flags for allowed operations. Stop and AllStop are 0, so an event with either mask
	/// blocks everything isCtrlMask checks.
	/// </summary>
	public enum ControlMask : uint {
		Stop      = 0,
		FieldTouch = (1 << 0),
		CharaView  = (1 << 1),
		BuddyChange= (1 << 2),
		SkillChange= (1 << 3),
		Attack     = (1 << 4),
		FieldSkill = (1 << 5),
		FieldAttr  = (1 << 6),
		ChakraMax  = (1 << 7),
		Meter      = (1 << 8),
		BuddyInfo  = (1 << 9),
		BuddyUse   = (1 << 10),
		AllStop    = Stop,	// 全部止める (^ で許可する操作を足す)
		FieldAttack= (FieldTouch|Attack),
		Free = (FieldTouch|CharaView|BuddyChange|SkillChange|Attack),
	}
	
	public enum CursorType { None, Keep, ToTarget, ToFriend, ToSkill, IconTouch, IconSlide }
	public enum FocusType { None, Keep, Target, HpBar, CurrentIcon, IconAttribute, Attribute }
	
	const int kTutorialSpriteDepth = 60;
	Transform _cachedTransform;
	/// <summary>
	/// These lazy getters use Unity's overloaded null test, so a destroyed cached object is fetched
	/// again.
	/// </summary>
	public new Transform cachedTransform {get{if (!_cachedTransform) _cachedTransform = transform; return _cachedTransform;}}
	GameObject _cachedGameObject;
	UIAtlas _cachedCommonAtlas;
	InputManager _cachedInput;
	public new GameObject cachedGameObject {get{if (!_cachedGameObject) _cachedGameObject = gameObject; return _cachedGameObject;}}
	UIAtlas cachedCommonAtlas {get{if (!_cachedCommonAtlas) _cachedCommonAtlas = GameManager.instance.container.commonAtlasPrefab; return _cachedCommonAtlas;}}
	InputManager cachedInput {get{if (!_cachedInput) _cachedInput = InputManager.getInstance; return _cachedInput;}}
	
	Transform _zoomRoot;
	Transform zoomRoot {get{if (!_zoomRoot) _zoomRoot = GameManager.instance.container.panel.cachedTransform; return _zoomRoot;}}
	Transform _noZoomRoot;
	Transform noZoomRoot {get{if (!_noZoomRoot) _noZoomRoot = GameManager.instance.container.unitPanel.cachedTransform; return _noZoomRoot;}}
	Transform _tutorialRoot;
	Transform tutorialRoot {get{if (!_tutorialRoot) _tutorialRoot = GameManager.instance.container.tutorialTopPanel.cachedTransform; return _tutorialRoot;}}
	
	/// <summary> TutorialManagerの参照を保持 /// </summary>
	public TutorialManager tm { get{return SingleObject<TutorialManager>.instance;} }

	// 外部参照データ.
	public ExternalData ed { get{return SingleObject<ExternalData>.instance;} }

	public bool isTutorial { get ; private set; }
	
	void Awake () {
		// Set in Awake so the value is ready before any Start, including this class's own.
		isTutorial = ed.isNowTutorialPlay && ed.battleMode == GameConfig.BattleMode.Normal;
	}
	
	void Start ()
	{
		if (!isTutorial) return;
		// Only progress values 0 and 2 load an event list.
		switch (ed.getPlayerTutorialProgress)
		{
		case 0:
			tutorialEvents = new Queue<BattleTutorialEvent>(BattleTutorialContents.tutorial_0);
			break;
		case 2:
			tutorialEvents = new Queue<BattleTutorialEvent>(BattleTutorialContents.tutorial_1);
			break;
		}
		eventCount = tutorialEvents.Count;
		// On this first call currentEvent stays null and nextEvent becomes the first event,
		// waiting for its checkpoint.
		EventQueue();
	}
	
	public bool isTutorialUpdate() { return eventStart || naviStart; }
	
	bool eventStart = false;
	bool naviStart = false;
	int naviNextWait = 0;
	GameObject cursorObj;
	Queue<BattleTutorialEvent> tutorialEvents;
	int eventCount;
	BattleTutorialEvent currentEvent;
	BattleTutorialEvent nextEvent;
	bool autoNext = false;
	
	List<GameObject> focusList = new List<GameObject>();

	/// <summary>
	/// eventStart holds back CheckPointPass while the current event is on screen. A touch release,
	/// or autoNext, either starts a following Event step at once or lifts the hold.
	/// </summary>
	void Update () {
		if (nextEvent == null) eventStart = false;
		if (eventStart) {
			if (cachedInput.isTouch_End() || autoNext) {
				if (nextEvent.check == CheckPoint.Event) {
					StartCurrentEvent();
					return;
				}
				eventStart = false;
			}
		}
		if (naviStart) {
			// The post-decrement makes the first Update after isAttackCheck sets a wait of 1 fail
			// the test (1 → 0), so the message stays up at least one frame before a touch can
			// close it.
			if (naviNextWait-- <= 0 && cachedInput.isTouch_End()) {
				RemoveNavi();
				naviStart = false;
			}
		}
	}
	
	void TransIdentity (Transform trans, float x, float y, Transform parent)
	{
		trans.parent = parent;
		trans.localPosition = new Vector3 (x, y, -100);
		trans.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Calls are ignored when nothing is pending, while an event still holds, or when the
	/// checkpoint differs from the pending event's, so repeated reports do nothing.
	/// </summary>
	public void CheckPointPass(CheckPoint check) {
		if (nextEvent == null) return;
		if (eventStart) return;
		if (nextEvent.check != check) return;
		eventStart = true;
		StartCurrentEvent();
	}
	
	/// <summary>
	/// EventQueue runs first so currentEvent becomes the event just triggered before its message,
	/// focus and cursor settings are applied.
	/// </summary>
	void StartCurrentEvent() {
		EventQueue();
		SetNavi(currentEvent.naviLangID, currentEvent.naviPointY);
		if (currentEvent.focus  != FocusType.Keep) FocusClear();
		if (currentEvent.cursor != CursorType.Keep) RemoveCursor();
		GameManager.instance.TutorialOpen(currentEvent);
	}
	
	/// <summary>
	/// eventCount is tested before it is decremented, so a list of 3 events gives 3 dequeues and
	/// then leaves nextEvent null for good. autoNext is set when an Event step is followed by a
	/// non-Event step, so Update lifts the hold without waiting for a tap.
	/// </summary>
	void EventQueue() {
		currentEvent = nextEvent;
		
		nextEvent = null;
		autoNext = false;
		if (0 < eventCount--) {
			nextEvent = tutorialEvents.Dequeue();
			if (currentEvent != null) {
				autoNext = (currentEvent.check == CheckPoint.Event && nextEvent.check != CheckPoint.Event);
			}
		}
	}
	
	/// <summary>
	/// Allows everything outside the tutorial or before the first event starts. Otherwise any
	/// shared bit is enough, so FieldAttack passes when either FieldTouch or Attack is allowed.
	/// </summary>
	public bool isCtrlMask(ControlMask mask) {
		return !isTutorial || currentEvent == null || ((currentEvent.mask & (uint)mask) != 0);
	}
	
	/// <summary>
	/// Each of FieldSkill, FieldAttr and Attack in the mask adds a condition. FieldSkill needs the
	/// unit to have any field entries, FieldAttr needs a target whose attribute multiplier is above
	/// 1, and Attack needs target ≤ list.Count. On failure the step's control message is shown.
	/// </summary>
	public bool isAttackCheck(CharacterUnit unit, List<CharacterUnit> list) {
		if (!isTutorial || currentEvent == null) return true;
		bool healthy = true;
		if (healthy && (currentEvent.mask & (uint)ControlMask.FieldSkill) != 0) {
			var anyfield = unit.fieldEnumerator.Any();
			healthy &= anyfield;
		}
		if (healthy && (currentEvent.mask & (uint)ControlMask.FieldAttr) != 0) {
			bool hit = false;
			float? per = null;
			foreach (CharacterUnit chara in list) {
				per = GameBattle.GameUtility.AttributeConflict(unit.attribute, chara.attribute);
				if (per.HasValue && per.Value > 1.0f) {
					hit = true;
					break;
				}
			}
			healthy &= hit;
		}
		
		if (healthy && (currentEvent.mask & (uint)ControlMask.Attack) != 0) {
			healthy &= currentEvent.target <= list.Count;
		}
		
		if (healthy) return true;
		if (!string.IsNullOrEmpty(currentEvent.controlNaviLangID)) {
			SetNavi(currentEvent.controlNaviLangID, currentEvent.naviPointY);
			naviStart = true;
			naviNextWait = 1;
		}
		return false;
	}
	
	void SetNavi(string langID, float pointY)
	{
		// An empty ID closes the current navigator window, so events without text clear the
		// previous message.
		if (string.IsNullOrEmpty(langID)) {
			RemoveNavi();
			return;
		}
		TutorialData data = new TutorialData();
		data.navigateLangId = langID;
		data.navigateImage = "img_tchr_001";
		data.naviNameLangId = "ch_name_0004";
		tm.tpm.pageNaviCharaMessageRight.Open();
		tm.tpm.dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3(0, pointY);
		tm.tpm.dataTutorialCommon.naviMessageWindowRight.SetNaviMessage(tm, data);
	}
	
	void RemoveNavi() {
		if (tm.tpm != null && tm.tpm.pageNaviCharaMessageRight != null)
			tm.tpm.pageNaviCharaMessageRight.Close();
	}
	
	public void ViewClose() {
		if (!isTutorial) return;
		RemoveNavi();
		FocusClear();
		RemoveCursor();
	}
	
	#region Focus
	/// <summary>
	/// Each highlight is kept in focusList so FocusClear can destroy all of them together.
	/// </summary>
	void AddFocus(float x, float y, float w, float h, Transform parent)
	{
		GameObject obj = new GameObject("Focus");
		obj.layer = 17;
		
		TransIdentity(obj.transform, x, y, parent);
		
		TutorialFocus focus = obj.AddComponent<TutorialFocus>();
		focus.SetFocus(new Rect(0, 0, w, h), cachedCommonAtlas, 35f);
		
		UISprite spr = focus.GetComponent<UISprite>();
		if (spr) spr.depth = kTutorialSpriteDepth;
		
		focusList.Add(obj);
	}
	
	void FocusClear() {
		foreach (GameObject obj in focusList){
			if (obj) Destroy(obj);
		}
		focusList.Clear();
	}
	
	public void AddCharaFocus(CharacterUnit target) {
		Vector2 pos = target.mapTutorialCenterPosition.FlipY();
		AddFocus(pos.x, pos.y, 150, 230, zoomRoot);
	}
	
	public void AddHPBarFocus(CharacterUnit target) {
		Vector3 pos = (Vector3)target.mapPosition.FlipY();
		pos += CharacterEnemy.cHpBarViewOffset;
		AddFocus(pos.x, pos.y, 150, 20, zoomRoot);
	}
	
	public void AddIconFocus(GameManager.BuddyUnit buddy) {
		// The frame's world position is scaled into panel units and then offset, the same way the
		// icon cursor helpers do it.
		Vector2 pos = buddy.frame.cachedTransform.position * 1334f * 0.5f;
		AddFocus(pos.x - 20, pos.y - 20, 250, 230, noZoomRoot);
	}

	public void AddIconAttributeFocus(GameManager.BuddyUnit buddy) {
		Vector2 pos = buddy.frame.attrPosition * 1334f * 0.5f;
		AddFocus(pos.x, pos.y, 50, 50, noZoomRoot);
	}
	
	public void AddAttributeFocus() {
		AddFocus(-300, 625, 136, 85, noZoomRoot);
	}
	#endregion
	
	#region Cursor
	
	/// <summary>
	/// Only one cursor exists at a time; any previous one is destroyed first.
	/// </summary>
	void SetCursor(Vector2 from, Vector2 to, Transform parent)
	{
		RemoveCursor();
		cursorObj = new GameObject("Cursor");
		
		TransIdentity(cursorObj.transform, 0, 0, parent);
		
		TutorialCursor cursor = cursorObj.AddComponent<TutorialCursor>();
		cursor.SetCursor(from, to, cachedCommonAtlas);
		
		UISprite spr = cursor.GetComponent<UISprite>();
		if (spr) spr.depth = kTutorialSpriteDepth;
	}
	
	void RemoveCursor() {
		if (!cursorObj) return;
		Destroy(cursorObj);
		cursorObj = null;
	}
	
	public void SetCursorTarget(CharacterUnit use, CharacterUnit target) {
		SetCursor(use.mapPosition.FlipY(), target.mapPosition.FlipY(), zoomRoot);
	}
	
	public void SetCursorTarget(CharacterUnit use, Vector2 pos) {
		SetCursor(use.mapPosition.FlipY(), pos, zoomRoot);
	}

	public void SetCursorIconSlide(GameManager.BuddyUnit buddy) {
		Vector2 pos = buddy.frame.cachedTransform.position * 1334f * 0.5f;
		pos.x += 40;
		pos.y -= 65;
		Vector2 dst = pos + new Vector2(-80, -80);
		SetCursor(pos, dst, tutorialRoot);
	}

	/// <summary>
	/// Start and end are equal, so the cursor points at one spot for a tap instead of showing a
	/// slide.
	/// </summary>
	public void SetCursorIconTouch(GameManager.BuddyUnit buddy) {
		Vector2 pos = buddy.frame.cachedTransform.position * 1334f * 0.5f;
		pos.x += 40;
		pos.y -= 65;
		SetCursor(pos, pos, tutorialRoot);
	}
	#endregion
}
