/*
 * Runs the location screen: it builds the team decks and the scrolling list items, registers one
 * page object per screen state, and after the scene fade moves to the start state chosen from
 * ed.transitParam. Each page turns on for a set of TransitMode values, and PageLocationTop
 * rebuilds the buttons, deck display and room info each time it starts. It also polls the
 * multiplayer singleton every frame to create rooms, join a room from mail, track the standby
 * player list and react to disconnects, kicks and room deletion. The button handlers branch on the
 * mission play mode (solo, host or guest). When the team was changed, they send it to the server
 * before going on. The pages share dataPageLocationTop, locationDecks and the MultiplayManager
 * flags isFailed and connectCaller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;
using MultiplayCode = ExitGames.Client.MultiplayCode;


/// <summary>
/// ロケーション ページマネージャー.
/// </summary>
public class LocationPageManager : ManagerPageBase
{
	/// <summary>
	/// public変数
	/// </summary>
	public Transform rootPageLocationTop;
	/// <summary>
	/// Root transforms, each handed to one page constructor in Start; rootPageLocationSubMission is
	/// also used as the parent when the sub-mission dialog window is first created.
	/// </summary>
	public Transform rootPageLocationTopReload;
	public Transform rootPageLocationSubMission;
	public Transform rootPageLocationHostRoomBreakUp;
	public Transform rootPageLocationGuestRoomBreakUp;
	public Transform rootPageLocationConnectOut;
	public Transform rootPageLocationRoomKickOut;
	public Transform rootPageLocationTopChangePosition;
	/// <summary>
	/// One deck per u_chara_team_mission entry, filled in Awake; UpdateStandby indexes it by the
	/// current mission team number minus one, and the SetDeck* methods rewrite deckType on every
	/// entry before the roll list is reset.
	/// </summary>
	public List<LocationDeck> locationDecks = new List<LocationDeck>();
	/// <summary>
	/// The three list items created in Awake; SetTabsState refreshes each of them.
	/// </summary>
	public List<LocationListItem> locationListItems = new List<LocationListItem>();
	/// <summary>
	/// Input source that Update uses to drag the selected unit icon; Awake and OnEnable create the
	/// singleton if it does not exist yet.
	/// </summary>
	public InputManager im;
	public DataPageLocationSubMission dataPageSubMission;
	public DataPageLocationTop dataPageLocationTop;

	/// <summary>
	/// private変数
	/// </summary>
	private PageLocationTop pageLocationTop;
	/// <summary>
	/// Both page references are kept so SetMissionStartButtonActive and ReloadLocationTop can reach
	/// them; they stay null until Start has finished waiting for common initialization.
	/// </summary>
	private PageLocationTopReload pageLocationTopReload;

	/// <summary>
	/// public継承メソッド
	/// </summary>
	public override void Awake()
	{
		// Base setup runs before SetParam so the manager is registered for SceneLocation before
		// anything here reads ed.
		base.Awake();

		SetParam(SceneList.SceneLocation);

		im = InputManager.getInstance;
		if (im == null)
		{
			InputManager.Create();
			im = InputManager.getInstance;
		}

		// The deck count follows the player's team mission data, so a player with no team entries
		// gets an empty list and every later deck loop does nothing.
		for (int i = 0; i < ed.userInfo.playerData.u_chara_team_mission.Count; ++i)
		{
			locationDecks.Add(new LocationDeck(i));
		}
		{
			// Three list items are laid out side by side at x = i * itemSize; with an itemSize of
			// 600 they sit at x 0, 600 and 1200.
			for (int i = 0; i < 3; ++i)
			{
				GameObject go = Instantiate(dataPageLocationTop.locationListItemPrefab);
				Transform tr = go.transform;

				tr.parent = dataPageLocationTop.locationListContents;
				// Scale is reset after reparenting so the instantiated prefab keeps unit scale
				// under the content transform.
				tr.localScale = Vector3.one;
				tr.localPosition = new Vector3(((float)i * dataPageLocationTop.rollListAdviser.itemSize), 0);

				LocationListItem ll = go.GetComponent<LocationListItem>();
				// Each item gets a back-reference to this manager and its slot index.
				ll._mpb = this;
				ll.itemIndex = i;
				locationListItems.Add(ll);
			}
		}
	}

	/// <summary>
	/// Runs as a coroutine so page creation waits until the common managers report that they are
	/// initialized, checking once per frame.
	/// </summary>
	IEnumerator Start()
	{
		// マネージャの初期化待ち.
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}

		// All pages must be added before the first TransitPage call, because a transit only turns
		// on the pages already registered for the target mode.
		pages.AddPage(pageLocationTop = new PageLocationTop(this, rootPageLocationTop));
		pages.AddPage(pageLocationTopReload = new PageLocationTopReload(this, rootPageLocationTopReload));
		pages.AddPage(new PageLocationSubMission(this, rootPageLocationSubMission));
		pages.AddPage(new PageLocationHostRoomBreakUp(this, rootPageLocationHostRoomBreakUp));
		pages.AddPage(new PageLocationGuestRoomBreakUp(this, rootPageLocationGuestRoomBreakUp));
		pages.AddPage(new PageLocationConnectOut(this, rootPageLocationConnectOut));
		pages.AddPage(new PageLocationRoomKickOut(this, rootPageLocationRoomKickOut));
		pages.AddPage(new PageLocationTopChangePosition(this, rootPageLocationTopChangePosition));

		// The start page is picked inside the fade callback, so isReady stays false until the fade
		// has run and the first transit has been requested; Location_Top is the fallback passed to
		// CheckStartTransitMode.
		cm.SceneFadeOut(() =>
		{
			TransitPage(CheckStartTransitMode(TransitMode.Location_Top, ed.transitParam));
			isReady = true;
		});

		yield break;
	}

	/// <summary>
	/// On the first enable, common initialization is normally still pending and Start's wait loop
	/// does this work; on later re-enables it repeats the input manager check and the fade and
	/// transit.
	/// </summary>
	void OnEnable()
	{
		if (SceneManager.isInitializeCommon)
		{
			im = InputManager.getInstance;
			if (im == null)
			{
				InputManager.Create();
				im = InputManager.getInstance;
			}
			cm.SceneFadeOut(() =>
			{
				TransitPage(CheckStartTransitMode(TransitMode.Location_Top, ed.transitParam));
				isReady = true;
			});
		}
	}

	protected override void Update()
	{
		base.Update();

		// Only the first selected icon is moved, and only while a touch is in progress (any action
		// other than None or End).
		if (ed.GetSelectUnitIconBases.Count > 0)
		{
			// 選択中のユニットアイコンをドラッグに追従させる.
			if (im.Action != InputManager.TouchAction.None && im.Action != InputManager.TouchAction.End)
			{
				// The vertical move is subtracted, so Move.y runs opposite to the icon's local y
				// axis.
				ed.GetSelectUnitIconBases[0].transform.localPosition += new Vector3(im.Move.x, -im.Move.y);
			}

			if (transitMode == TransitMode.Location_Top_ChangePosition
				|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Guest_Setting
				|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Host_Setting
				|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Solo_Setting)
			{
				// In the four change-position modes the dragged icon gets a Rigidbody with gravity
				// off; the existence check stops a second component from being added every frame.
				if (!ed.GetSelectUnitIconBases[0].GetComponent<Rigidbody>())
				{
					Rigidbody rb = ed.GetSelectUnitIconBases[0].gameObject.AddComponent<Rigidbody>();
					rb.useGravity = false;
				}
			}
		}
	}

	/// <summary>
	/// UI処理
	/// </summary>
	[System.Serializable]
	public class DataPageLocationTop
	{
		/// <summary>
		/// Serialized UI references for the top page; PageLocationTop,
		/// PageLocationTopChangePosition and the manager's own methods all read this single
		/// instance through lpm.dataPageLocationTop.
		/// </summary>
		public LocationRollListAdviser rollListAdviser;
		public BoxCollider rollListAdviserCollider;
		public Transform							ScrollObjectParentTransform;
		public Transform locationListContents;
		public GameObject locationListItemPrefab;
		public GameObject StageInfo;
		public GameObject missionSubjectPrefab;
		public Transform missionSubjectParent;
		public MissionSubject missionSubject;
		public GameObject SubMissionButton;
		public UISprite[] SubMissionStateSprite;
		public GameObject RoomSettingInfo;
		public GameObject RoomSettingButton;
		public GameObject MailSendButton;
		public GameObject RoomId;
		public UILabel RoomIdValue;
		public GameObject Password;
		public UILabel PasswordValue;
		public GameObject UnitPositionChangeButton;
		public CommonButtonSetting CbsUnitPositionChangeButton;
		public GameObject UnitMemberAllChageButton;
		public CommonButtonSetting CbsUnitMemberAllChageButton;
		public GameObject UnitPositionDecisionButton;
		public CommonButtonSetting CbsUnitPositionDecisionButton;
		public GameObject MissionStartButton;
		public CommonButtonSetting CbsMissionStartButton;
		public GameObject OkButton;
		public BoxCollider mask;
		public UISprite maskSprite;

		/// <summary>
		/// ミッションリストのオブジェクト生成
		/// </summary>
		/// <param name="_selectMissionData">選択中のミッションデータ</param>
		public void CreateMissionListItemObject(SelectMissionData _selectMissionData, float posY)
		{
			// The mission subject is created on first use and reused afterwards; if creation
			// yields null, nothing is positioned or filled.
			if (missionSubject == null)
			{
				missionSubject = ResourceManager.CreateObject<MissionSubject>(missionSubjectPrefab, missionSubjectParent);
			}
			if (missionSubject != null)
			{
				// The parent transform is moved rather than the subject itself, so the whole
				// mission block shifts to posY.
				var pos = missionSubjectParent.localPosition;
				pos.y = posY;
				missionSubjectParent.localPosition = pos;

				missionSubject.SetMissionData(_selectMissionData);
			}
		}

		/// <summary>
		/// Shows or hides the room id and password block; when it is hidden, it returns at once and
		/// leaves the child objects' states untouched.
		/// </summary>
		public void SetRoomSettingInfo(bool isActive, bool isSettingButton = false, bool isSendMailButton = false, float posY = 310f)
		{
			RoomSettingInfo.SetActive(isActive);
			if (isActive == false) { return; }

			{
				{
					var pos = RoomSettingInfo.transform.localPosition;
					pos.y = posY;
					RoomSettingInfo.transform.localPosition = pos;
				}

				RoomSettingButton.SetActive(isSettingButton);
				MailSendButton.SetActive(isSendMailButton);
				RoomId.SetActive(true);
				Password.SetActive(true);
				// With either button visible the id starts at x 35 and the password at 235; with
				// neither it starts at -100 and the password at 100, which closes the gap the
				// buttons would take.
				float x = ((isSettingButton || isSendMailButton) ? 35f : -100f);
				{
					var pos = RoomId.transform.localPosition;
					pos.x = x;
					RoomId.transform.localPosition = pos;
				}
				{
					var pos = Password.transform.localPosition;
					pos.x = x + 200f;
					Password.transform.localPosition = pos;
				}
			}
		}

		public void SetLocationButtonPositions(bool _isOKButton, bool _isMissionStartButton = false, bool _isSettingButtons = true, bool _isDecisionButtons = false)
		{
			// When the OK or mission start button occupies the centre, the side buttons spread to
			// x ±245; otherwise they sit closer at ±175, both at y -428.
			Vector3 leftPos = (_isOKButton || _isMissionStartButton) ? new Vector3(-245f, -428f, 0) : new Vector3(-175f, -428f, 0);
			Vector3 rightPos = (_isOKButton || _isMissionStartButton) ? new Vector3(245, -428f, 0) : new Vector3(175, -428f, 0);

			OkButton.SetActive(_isOKButton);
			OkButton.gameObject.transform.localPosition = GameConfig.OK_BUTTON_POSITION;
			MissionStartButton.SetActive(_isMissionStartButton);
			MissionStartButton.gameObject.transform.localPosition = GameConfig.OK_BUTTON_POSITION;

			// The position change and position decision buttons share leftPos, and the change
			// button is hidden whenever decision buttons are requested, so only one of them shows
			// in that slot.
			UnitPositionChangeButton.SetActive(_isSettingButtons && !_isDecisionButtons);
			UnitPositionChangeButton.gameObject.transform.localPosition = leftPos;
			UnitMemberAllChageButton.SetActive(_isSettingButtons);
			UnitMemberAllChageButton.gameObject.transform.localPosition = rightPos;
			UnitPositionDecisionButton.SetActive(_isDecisionButtons);
			UnitPositionDecisionButton.gameObject.transform.localPosition = leftPos;
		}
	}

	/// <summary>
	/// ミッション情報UI処理
	/// </summary>
	[System.Serializable]
	public class SubMissionObject
	{
		public UISprite SubMissionStateSprite;
		public UISprite SubMissionStateNumSprite;
		public UILabel SubMissionLabel;
	}

	/// <summary>
	/// ミッション情報ダイアログUI
	/// </summary>
	[System.Serializable]
	public class DataPageLocationSubMission : CommonDialogSetting
	{
		/// <summary>
		/// Tween and reward item view for the mission info dialog; the window itself comes from
		/// CommonDialogSetting and is created lazily by PageLocationSubMission.
		/// </summary>
		public Tween dialogTween;
		public CommonMissionSpacialRewardItems missionSpacialRewardItems;
	}

	/// <summary>
	/// ロケーション画面
	/// </summary>
	[System.Serializable]
	public class PageLocationTop : PageBase
	{
		/// <summary>
		/// private変数
		/// </summary>
		private DataPageLocationTop _dataPageLocationTop
		{
			// Read through the manager every time, so this page and the other pages always share
			// the same data object.
			get
			{
				return lpm.dataPageLocationTop;
			}
		}

		// ロケーション画面基本処理
		#region -PageLocationTop-
		public PageLocationTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		/// <summary>
		/// The layout is rebuilt first, then the mask is cleared. In the host and guest setting
		/// modes, the connection is stopped, and the stored leave cause and failure flag are reset.
		/// This keeps state left over from an earlier session away from the per-frame polling in
		/// Update.
		/// </summary>
		public override void Start()
		{
			base.Start();

			ChangePageLocationMode();

			_dataPageLocationTop.mask.enabled = false;
			_dataPageLocationTop.maskSprite.alpha = 0f;
			switch ((TransitMode)mpb.ed.transitParam.to)
			{
				case TransitMode.Location_Top_mission_Host_Setting:
				case TransitMode.Location_Top_mission_Guest_Setting:
					SingleObject<MultiplayCode.MultiplayManager>.instance.ConnectStop();
					SingleObject<MultiplayCode.MultiplayManager>.instance.GetAndResetLeaveCause();
					SingleObject<MultiplayCode.MultiplayManager>.instance.isFailed = false;
					break;
			}

			StartMultiMode();

			// The panel starts non-static; the roll list callback later asks for a static state
			// with a two-frame delay whenever the list reports it has settled.
			RequestWidgetsAreStatic(false);

			_dataPageLocationTop.rollListAdviser.SetItemCallback((isStatic) => RequestWidgetsAreStatic(isStatic, 2));
		}

		/// <summary>
		/// Clears the half-transparent mask that PageLocationTopChangePosition turns on.
		/// </summary>
		public override void End()
		{
			base.End();

			_dataPageLocationTop.mask.enabled = false;
			_dataPageLocationTop.maskSprite.alpha = 0f;
		}

		/// <summary>
		/// Resets the per-entry flags so room creation and the standby transit can happen again
		/// each time this page starts.
		/// </summary>
		void StartMultiMode()
		{
			// チーム編成変更入力.
			mpb.um.isChangePlayerList = false;
			mpb.um.isClickStandbyOk = false;

			isCreateRoom = false;
			toStandby = false;

			// The team number is 1-based and the roll list index is 0-based, so team 1 opens at
			// index 0.
			int teamNo = mpb.ed.getCurrentMissionTeamNo - 1;
			_dataPageLocationTop.rollListAdviser.Initialize(teamNo);

			switch ((TransitMode)mpb.ed.transitParam.to)
			{
				case TransitMode.Location_Top_mission_Solo_Setting:
					SetMissionStartButtonActive(true);
					break;
				case TransitMode.Location_Top_mission_Host_standby:
					// In host standby the start button is greyed out until the room holds at least
					// two players.
					SetMissionStartButtonActive((SingleObject<MultiplayCode.MultiplayManager>.instance.PlayerCountInRoom >= 2));
					break;
			}
		}

		/// <summary>
		/// The widget-static countdown is advanced before the base update; then the per-mode
		/// multiplayer polling runs, and the host setting mode refreshes the id and password every
		/// frame.
		/// </summary>
		public override void Update()
		{
			UpdateWidgetsAreStatic();

			base.Update();

			if (isOnChanged && isOn)
			{
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
			switch ((TransitMode)mpb.ed.transitParam.to)
			{
				case TransitMode.Location_Top_mission_Host_Setting:
					{
						SetIdAndPass(true);
						UpdateSettingHost();
					}
					break;
				case TransitMode.Location_Top_mission_Guest_Setting: UpdateSettingGuest(); break;
				case TransitMode.Location_Top_mission_Host_standby: UpdateStandby(); break;
				case TransitMode.Location_Top_mission_Guest_standby: UpdateStandbyGuest(); break;
			}
		}

		/// <summary>
		/// Stays on for the plain top, setting, standby, change-position and sub-mission modes, so
		/// the sub-mission dialog and the change-position page open over this page instead of
		/// replacing it.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Location_Top
					|| transitMode == TransitMode.Location_Top_mission_Solo_Setting
					|| transitMode == TransitMode.Location_Top_mission_Host_Setting
					|| transitMode == TransitMode.Location_Top_mission_Guest_Setting
					|| transitMode == TransitMode.Location_Top_mission_Host_standby
					|| transitMode == TransitMode.Location_Top_mission_Guest_standby
					|| transitMode == TransitMode.Location_Top_ChangePosition
					|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Solo_Setting
					|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Host_Setting
					|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Guest_Setting
					|| transitMode == TransitMode.Location_Top_mission_Host_standby
					|| transitMode == TransitMode.Location_Top_mission_Guest_standby
					|| transitMode == TransitMode.Location_SubMission
					|| transitMode == TransitMode.Location_SubMission_Mission_Solo
					|| transitMode == TransitMode.Location_SubMission_Mission_Host
					|| transitMode == TransitMode.Location_SubMission_Mission_Guest
				;
		}

		/// <summary>
		/// The panel is made non-static at once, and the requested value is stored. With isStatic
		/// true and delay 2, the panel becomes static two Update calls later. With isStatic false,
		/// the delay is 0 and the panel simply stays non-static.
		/// </summary>
		private void RequestWidgetsAreStatic(bool isStatic, int delay = 0)
		{
			_dataPageLocationTop.rollListAdviser.panel.widgetsAreStatic = false;
			widgetsAreStatic = isStatic;
			widgetsAreStaticDelay = (isStatic ? delay : 0);
		}

		/// <summary>
		/// Counts the stored delay down by one each frame and applies the pending static state when
		/// it reaches zero: a delay of 2 becomes 1 on the next frame and 0, applying, on the one
		/// after.
		/// </summary>
		private void UpdateWidgetsAreStatic()
		{
			if (widgetsAreStaticDelay > 0)
			{
				if (--widgetsAreStaticDelay == 0)
				{
					_dataPageLocationTop.rollListAdviser.panel.widgetsAreStatic = widgetsAreStatic;
				}
			}

			// When tween activity differs from prevTween, the panel goes non-static at once. It
			// becomes static two frames later if tweens are now active, and stays non-static if
			// they have stopped.
			if (prevTween != isTweenActive())
			{
				RequestWidgetsAreStatic(isTweenActive(), 2);
			}
		}
		#endregion

		// ロケーションモード状態更新
		#region -ChangePageLocationMode-
		public void ChangePageLocationMode()
		{
			mpb.ed.tabItemTypeLocation = ExternalData.TabItemTypeLocation.Parameter;
			lpm.SetTabsState();
			_dataPageLocationTop.rollListAdviser.panel.enabled = false;
			switch ((TransitMode)mpb.ed.transitParam.to)
			{
				case TransitMode.Location_Top:
					{
						// Plain top mode: the roll list is scrollable, there is no room info or OK
						// or start button, and the stage info is hidden.
						lpm.SetScrollViewY(8f);
						lpm.SetDeckMembers();
						lpm.SetRollListEnable(true);
						_dataPageLocationTop.SetRoomSettingInfo(false, false, false);
						_dataPageLocationTop.SetLocationButtonPositions(false, false);
						_dataPageLocationTop.CbsUnitMemberAllChageButton.ChangeGrayOutMode(false);
						SetStageInfo();
					}
					break;
				case TransitMode.Location_Top_ChangePosition:
					{
						lpm.SetScrollViewY(8f);
						lpm.SetDeckMembers();
						lpm.SetRollListEnable(false);
						_dataPageLocationTop.SetRoomSettingInfo(false, false, false);
						_dataPageLocationTop.UnitPositionChangeButton.SetActive(true);
						_dataPageLocationTop.SetLocationButtonPositions(false, false, true, true);
						_dataPageLocationTop.UnitMemberAllChageButton.SetActive(true);
						SetStageInfo();
					}
					break;
				case TransitMode.Location_Top_mission_Solo_Setting:
					{
						// Solo setting mode shows the mission start button and the stage info at y
						// 310, with the list lowered to -50.
						lpm.SetScrollViewY(-50f);
						lpm.SetDeckMembers();
						lpm.SetRollListEnable(true);
						_dataPageLocationTop.SetRoomSettingInfo(false, false, false);
						_dataPageLocationTop.SetLocationButtonPositions(false, true);
						SetStageInfo(true, 310f);
					}
					break;
				case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
					{
						lpm.SetScrollViewY(-50f);
						lpm.SetDeckMembers();
						lpm.SetRollListEnable(false);
						_dataPageLocationTop.SetRoomSettingInfo(false, false, false);
						_dataPageLocationTop.SetLocationButtonPositions(false, true, true, true);
						SetStageInfo(true, 310f);
					}
					break;
				case TransitMode.Location_Top_mission_Host_Setting:
					{
						// Host setting mode resets the multiplayer player list, shows room info
						// with its settings button, and shows the OK button that starts room
						// creation.
						lpm.ed.InitializeMultiPlayerList();
						lpm.SetScrollViewY(-50f);
						lpm.SetDeckMembers();
						lpm.SetRollListEnable(true);
						_dataPageLocationTop.SetRoomSettingInfo(true, true, false);
						_dataPageLocationTop.SetLocationButtonPositions(true, false);
						SetStageInfo();
						SetIdAndPass(true);
					}
					break;
				case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
					{
						lpm.ed.InitializeMultiPlayerList();
						lpm.SetScrollViewY(-50f);
						lpm.SetDeckMembers();
						lpm.SetRollListEnable(false);
						_dataPageLocationTop.SetRoomSettingInfo(true, true, false);
						_dataPageLocationTop.SetLocationButtonPositions(true, false, true, true);
						SetStageInfo();
						SetIdAndPass(true);
					}
					break;
				case TransitMode.Location_Top_mission_Guest_Setting:
					{
						// Guest setting mode shows the OK button but no room info, because the
						// room id only exists after joining.
						lpm.SetScrollViewY(0f);
						lpm.SetDeckMembers();
						lpm.SetRollListEnable(true);
						_dataPageLocationTop.SetRoomSettingInfo(false, false, false);
						_dataPageLocationTop.SetLocationButtonPositions(true, false);
						SetStageInfo();
					}
					break;
				case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
					{
						lpm.SetScrollViewY(0f);
						lpm.SetDeckMembers();
						lpm.SetRollListEnable(false);
						_dataPageLocationTop.SetRoomSettingInfo(false, false, false);
						_dataPageLocationTop.SetLocationButtonPositions(true, false, true, true);
						SetStageInfo();
					}
					break;
				case TransitMode.Location_Top_mission_Host_standby:
					{
						// Both standby modes fill every deck from the multiplayer name list, lock
						// the list and raise the room info to 230. The host also gets the mail
						// button and the mission start button, and it reads id and password from
						// its own room setting.
						lpm.SetScrollViewY(-140f);
						lpm.SetMultiStanByTeam();
						lpm.SetRollListEnable(false);
						_dataPageLocationTop.SetRoomSettingInfo(true, false, true, 230f);
						_dataPageLocationTop.SetLocationButtonPositions(false, true, false);
						SetStageInfo(true, 328f);
						SetIdAndPass(true);
					}
					break;
				case TransitMode.Location_Top_mission_Guest_standby:
					{
						lpm.SetScrollViewY(-140f);
						lpm.SetMultiStanByTeam();
						lpm.SetRollListEnable(false);
						_dataPageLocationTop.SetRoomSettingInfo(true, false, false, 230f);
						_dataPageLocationTop.SetLocationButtonPositions(false, false, false);
						SetStageInfo(true, 328f);
						// The guest reads id and password from the connection rather than from its
						// own room setting.
						SetIdAndPass(false);
					}
					break;
			}
			_dataPageLocationTop.rollListAdviser.panel.enabled = true;
		}

		/// <summary>
		/// ステージ情報を設定する
		/// </summary>
		void SetStageInfo(bool _isStageInfo = false, float posY = 0)
		{
			_dataPageLocationTop.StageInfo.SetActive(_isStageInfo);
			_dataPageLocationTop.SubMissionButton.SetActive(_isStageInfo);
			if (_isStageInfo == false) { return; }

			// A guest on standby does not have the host's choice locally, so the stage and mission
			// ids are parsed from the current room name, and they overwrite the selected mission
			// data before it is displayed.
			if (mpb.ed.transitParam.to == (uint)TransitMode.Location_Top_mission_Guest_standby)
			{
				MultiplayCode.MultiplayManager.RoomInfoData data = new MultiplayCode.MultiplayManager.RoomInfoData();
				MultiplayCode.MultiplayManager.GetRoomInfoDataFromName(SingleObject<MultiplayCode.MultiplayManager>.instance.CurrentRoom.Name, data);

				GameConfig.StageCategory stageType = mpb.ed.GetMissionCategoryId(data.stageId);
				StageData stageData = mpb.ed.GetStageData(stageType, data.stageId);
				MissionInfo info = mpb.ed.GetMissionInfo(data.missionId);

				mpb.ed.userInfo.selectMissionData.SetStageData(data.stageId, stageData.publicID, stageData.name, mpb.ed.GetLanguageData(stageData.langStageNameId), stageType);
				mpb.ed.userInfo.selectMissionData.SetMissionData((int)data.missionId, mpb.ed.IsMissionClear(data.missionId), stageData.publicID, mpb.ed.GetLanguageData(info.langMissionTitleId), mpb.ed.GetSubMissionProgress(data.missionId), false);
			}

			_dataPageLocationTop.CreateMissionListItemObject(mpb.ed.userInfo.selectMissionData, posY);
			var pos = _dataPageLocationTop.SubMissionButton.transform.localPosition;
			pos.y = posY;
			_dataPageLocationTop.SubMissionButton.transform.localPosition = pos;
		}

		/// <summary>
		/// A host reads its own room setting, showing "-" when no room is set, or when the password
		/// is off or there is no room. A null setting leaves both values as empty strings. A guest
		/// reads the lobby id and the password from the multiplayer manager, and "-" stands in for
		/// an empty password.
		/// </summary>
		void SetIdAndPass(bool isHost)
		{
			string id = string.Empty;
			string pass = string.Empty;

			if (isHost == true)
			{
				RoomSettingData roomSetting = lpm.ed.userInfo.roomSetting;
				if (roomSetting != null)
				{
					id = roomSetting.isRoom ? roomSetting.roomId : "-";
					pass = (roomSetting.isPassword && roomSetting.isRoom) ? roomSetting.password : "-";
				}
			}
			else
			{
				id = ((SingleObject<MultiplayCode.MultiplayManager>.instance.LobbyId.IndexOf("_") == 0) ? "-" : SingleObject<MultiplayCode.MultiplayManager>.instance.LobbyId);
				pass = (SingleObject<MultiplayCode.MultiplayManager>.instance.RoomPassword != string.Empty) ? SingleObject<MultiplayCode.MultiplayManager>.instance.RoomPassword : "-";
			}

			// Any id that contains an underscore anywhere is shown as "-", so both "_x" and "ab_c"
			// display "-".
			_dataPageLocationTop.RoomIdValue.text = id.IndexOf("_") >= 0 ? "-" : id;
			_dataPageLocationTop.PasswordValue.text = pass;
		}
		#endregion

		// ボタンイベント
		#region -SetMissionStartButtonActive-
		public void SetMissionStartButtonActive(bool _enabled)
		{
			// Enabling maps to leaving grey-out mode, so passing true makes the button look
			// active.
			_dataPageLocationTop.CbsMissionStartButton.ChangeGrayOutMode(!_enabled);
		}
		#endregion
		#region -マルチ設定処理・始まり-
		/// <summary>
		/// ゲスト編成選択待ち状態.
		/// </summary>
		public void UpdateSettingGuest()
		{
			// Only acts while the connection was started from a mail invitation. On failure it
			// resets the caller and stops. It waits until multiplayer can connect. In the lobby it
			// joins the room created by the mail sender; once the player has left the lobby, it
			// tries to reach guest standby.
			if (SingleObject<MultiplayCode.MultiplayManager>.instance.connectCaller == MultiplayCode.MultiplayManager.CallerType.Mail)
			{
				// 異常結果.
				if (SingleObject<MultiplayCode.MultiplayManager>.instance.isFailed)
				{
					SingleObject<MultiplayCode.MultiplayManager>.instance.connectCaller = MultiplayCode.MultiplayManager.CallerType.Default;
					return;
				}

				// マルチプレイヤーが接続可能か調べる.
				if (mpb.um.CheckConnectMulti() == false)
				{
					return;
				}

				// 接続から.
				if (SingleObject<MultiplayCode.MultiplayManager>.instance.CurrentPlayerState == MultiplayCode.MultiplayPlayer.ActionStateCode.InLobby)
				{
					// Nothing is done until the room list is available; the callback passed here
					// stops the connection.
					if (mpb.um.CheckRoomList(() =>
					{
						// ちょっと取得できなくて問題なので書いとく.
						SingleObject<MultiplayCode.MultiplayManager>.instance.ConnectStop();
					}))
					{
						MailData data = mpb.ed.selectMailData;

						ulong _targetID = data.partner_player_id;
						Dictionary<string, ExitGames.Client.Photon.LoadBalancing.RoomInfo> rooms = SingleObject<MultiplayCode.MultiplayManager>.instance.GetRoomInfoList();

						bool _cloudRoomExists = false;
						MultiplayCode.MultiplayManager.RoomInfoData rid;

						// Each room is decoded and matched on the owner's player id against the
						// mail partner. A match is joined with the mail's password, and a failed
						// join stops the connection and shows the leave cause.
						foreach (var room in rooms.Values)
						{
							rid = MultiplayCode.MultiplayManager.GetRoomInfoData(room, 0, 0, 0, 0);
							if (rid.player_id == _targetID)
							{
								_cloudRoomExists = true;

								if (SingleObject<MultiplayCode.MultiplayManager>.instance.JoinRoom(room, data.room_pass))
								{
									// ゲストのミッション確定待機中演出.
									SingleObject<CommonManager>.instance.ConnectOpen();
								}
								else
								{
									SingleObject<MultiplayCode.MultiplayManager>.instance.ConnectStop();
									// 入室失敗演出.
									mpb.um.FailedJoinRoom(SingleObject<MultiplayCode.MultiplayManager>.instance.GetAndResetLeaveCause());
								}
							}
						}

						// When no listed room belongs to the partner, the join fails with
						// NotExist.
						if (!_cloudRoomExists)
						{
							SingleObject<MultiplayCode.MultiplayManager>.instance.ConnectStop();

							// 入室失敗演出.
							mpb.um.FailedJoinRoom(MultiplayCode.MultiplayClient.LeaveCause.NotExist);
						}
					}
				}
				else if (mpb.um.TryTransitToGuestStandby())
				{
					// スタンバイシーンまでたどり着けた.
					SingleObject<MultiplayCode.MultiplayManager>.instance.connectCaller = MultiplayCode.MultiplayManager.CallerType.Default;
				}
			}
		}

		/// <summary>
		/// ホスト編成選択待ち状態、及び部屋作成.
		/// </summary>
		public void UpdateSettingHost()
		{
			//接続保留中がfalseの場合OK押してない
			if (mpb.um.isClickStandbyOk == false)
				return;

			// Stays idle once the connection has failed, until something resets isFailed.
			if (SingleObject<MultiplayCode.MultiplayManager>.instance.isFailed) { return; }

			// マルチプレイヤーが接続可能か調べる.
			if (mpb.um.CheckConnectMulti() == false)
			{
				return;
			}

			if (SingleObject<MultiplayCode.MultiplayManager>.instance.CurrentPlayerState == MultiplayCode.MultiplayPlayer.ActionStateCode.InLobby)
			{
				// The first time the player is in the lobby, the room is created with the room
				// setting's password only when both the room and password flags are on. If the
				// player is still in the lobby after creation, that is treated as a failure, and
				// the flag is cleared so that the next frame creates the room again.
				if (!isCreateRoom)
				{
					// 部屋が作成できてない場合.

					string password = (lpm.ed.userInfo.roomSetting.isRoom && lpm.ed.userInfo.roomSetting.isPassword) ? lpm.ed.userInfo.roomSetting.password : string.Empty;
					if (SingleObject<MultiplayCode.MultiplayManager>.instance.CreateRoom(
							lpm.ed.getPlayerRank,
							lpm.ed.getCurrentTeamLeaderData.chara_id,
							lpm.ed.getCurrentTeamLeaderData.chara_level,
							3,
							password,
							lpm.ed.userInfo.roomSetting.comment,
							lpm.ed.stageId,
							lpm.ed.stageTypeIndex,
							lpm.ed.missionId)
					)
					{
						// A new room starts with an empty invited-friends list.
						lpm.ed.userInfo.selectMissionData.InitInvitedFriends();
						isCreateRoom = true;
					}
					else
					{
						mpb.um.FailedCreateRoom();
					}
				}
				else
				{
					isCreateRoom = false;
					// 作成失敗演出.
					mpb.um.FailedCreateRoom();
				}
				return;
			}

			// On the first frame in the Entered state, the connecting page is closed and the top
			// is reloaded. The reload page then sends the host to host standby, and toStandby
			// stops this from repeating.
			if (SingleObject<MultiplayCode.MultiplayManager>.instance.CurrentPlayerState == MultiplayCode.MultiplayPlayer.ActionStateCode.Entered && !toStandby)
			{
				toStandby = true;
				if (cm.pageManager.pageConnecting.isOn)
				{
					cm.pageManager.pageConnecting.Close();
				}
				lpm.ReloadLocationTop();
			}
		}
		#endregion
		#region -マルチ状態監視-
		/// <summary>
		/// ゲストのスタンバイ状態監視.
		/// </summary>
		private void UpdateStandbyGuest()
		{
			// ホストからのミッションデータ受信待ち.
			if (mpb.um.CheckReceiveMissionDataGuest())
			{
				lpm.OnClickMissionStartButton();
				return;
			}

			UpdateStandby();
		}

		private void UpdateStandby()
		{
			// Disconnect and leave handling run first; when either one has moved the screen away,
			// the player list comparison is skipped.
			if (CheckDisconnect()) { return; }
			if (CheckLeaveRoom()) { return; }

			// 編成変更処理.
			bool _changed = false;
			int teamNo = lpm.ed.getCurrentMissionTeamNo - 1;
			if (SingleObject<MultiplayCode.MultiplayManager>.instance.Client.IndexedPlayers != null)
			{
				LocationDeck _ld = lpm.locationDecks[teamNo];
				// Compares each stored player name with the connected players by slot, using "-"
				// for slots with no player. If the first stored name is not the master's name, the
				// comparison stops without a change. Any later mismatch marks the list as changed.
				for (int i = 0; i < _ld.playerNames.Count; ++i)
				{
					if ((i == 0) && (_ld.playerNames[i] != SingleObject<MultiplayCode.MultiplayManager>.instance.MasterPlayer.Name))
					{
						break;
					}

					string _playerName = ((SingleObject<MultiplayCode.MultiplayManager>.instance.Client.IndexedPlayers.Length > i) ? SingleObject<MultiplayCode.MultiplayManager>.instance.Client.IndexedPlayers[i].Name : "-");
					if (_playerName != _ld.playerNames[i])
					{
						_changed = true;
						break;
					}
				}

				// The stored names are replaced from ed every frame, whether or not a change was
				// found.
				_ld.playerNames = lpm.ed.getMultiPlayerNameList;
			}

			if (_changed)
			{
				// ロケーションをリロードしなければならない環境に変わった
				mpb.um.isChangePlayerList = false;
				// A change goes through the reload page, which restarts this page so that
				// SetMultiStanByTeam redraws the decks with the new names.
				mpb.sm.TransitTo(TransitMode.Location_TopReload);
			}
		}

		/// <summary>
		/// Returns true for as long as the player is disconnected, which holds off the other
		/// standby checks. The first disconnected frame records the tick, and after more than 8500
		/// ms it moves to the connect-out page. A disconnect at tick 100000 times out at tick
		/// 108501 or later; a reconnect resets the tick to 0.
		/// </summary>
		public bool CheckDisconnect()
		{
			if (SingleObject<MultiplayCode.MultiplayManager>.instance.CurrentPlayerState == MultiplayCode.MultiplayPlayer.ActionStateCode.Disconnected)
			{
				if (disconnectTick == 0)
				{
					disconnectTick = System.Environment.TickCount;
				}

				if (System.Environment.TickCount - disconnectTick > 8500)
				{
					// タイムアウト
					mpb.sm.TransitTo(TransitMode.Location_ConnectOut);
					SingleObject<MultiplayCode.MultiplayManager>.instance.isFailed = true;
				}

				return true;
			}
			else
			{
				disconnectTick = 0;
			}

			return false;
		}

		public bool CheckLeaveRoom()
		{
			// 正常退出した場合は無視.
			if (SingleObject<MultiplayCode.MultiplayManager>.instance.isFailed || SingleObject<MultiplayCode.MultiplayManager>.instance.CurrentPlayerState == MultiplayCode.MultiplayPlayer.ActionStateCode.Entered)
			{
				 // A session already marked failed was handled before, and a player still in the
				 // room has nothing to report, so both return false.
				 return false;
			}

			if (SingleObject<MultiplayCode.MultiplayManager>.instance.CurrentPlayerState == MultiplayCode.MultiplayPlayer.ActionStateCode.Disconnected || SingleObject<MultiplayCode.MultiplayManager>.instance.CurrentPlayerState == MultiplayCode.MultiplayPlayer.ActionStateCode.Connecting)
			{
				// Dropping to Disconnected or Connecting for any reason other than leaving by
				// choice counts as a connection loss.
				if (SingleObject<MultiplayCode.MultiplayManager>.instance.LastLeaveCause != MultiplayCode.MultiplayClient.LeaveCause.MySelf)
				{
					// サーバとの通信が確立してないのに切断したのは異常.
					mpb.sm.TransitTo(TransitMode.Location_ConnectOut);
					SingleObject<MultiplayCode.MultiplayManager>.instance.isFailed = true;
					return true;
				}
			}

			switch (SingleObject<MultiplayCode.MultiplayManager>.instance.LastLeaveCause)
			{
				// Deletion and kicks each move to their own dialog page, stop the connection and
				// set isFailed so that later frames return early above.
				case MultiplayCode.MultiplayClient.LeaveCause.Deleted:
					// ホストが部屋を解散した.
					mpb.sm.TransitTo(TransitMode.Location_GuestRoomBreakUp);
					SingleObject<MultiplayCode.MultiplayManager>.instance.ConnectStop();
					SingleObject<MultiplayCode.MultiplayManager>.instance.isFailed = true;
					return true;
				case MultiplayCode.MultiplayClient.LeaveCause.Kicked:
					// ロケーション強制退室処理.
					mpb.sm.TransitTo(TransitMode.Location_Kickout);
					SingleObject<MultiplayCode.MultiplayManager>.instance.ConnectStop();
					SingleObject<MultiplayCode.MultiplayManager>.instance.isFailed = true;
					return true;
			}

			return false;
		}
		#region -プライベート-
		/// <summary>
		/// Per-entry state reset in StartMultiMode; disconnectTick 0 means no disconnect is being
		/// timed.
		/// </summary>
		private bool isCreateRoom							= false;
		private bool toStandby								= false;
		private bool widgetsAreStatic = false;
		private int widgetsAreStaticDelay = 0;
		private int disconnectTick							= 0;
		#endregion
		#endregion
	}

	/// <summary>
	/// ロケーション編成選択画面
	/// </summary>
	[System.Serializable]
	public class PageLocationTopChangePosition : PageBase
	{
		/// <summary>
		/// private変数
		/// </summary>
		private DataPageLocationTop _dataPageLocationTop
		{
			get
			{
				return lpm.dataPageLocationTop;
			}
		}

		// ロケーション画面基本処理
		#region -PageLocationTopChangePosition-
		public PageLocationTopChangePosition(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		/// <summary>
		/// Sets the deck types for the current mode and dims the screen with a half-transparent
		/// mask while positions are being changed.
		/// </summary>
		public override void Start()
		{
			base.Start();
			lpm.SetDeckMemberSingle(true);

			_dataPageLocationTop.mask.enabled = true;
			_dataPageLocationTop.maskSprite.alpha = 0.5f;
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		/// <summary>
		/// Only the four change-position modes turn this page on; PageLocationTop stays on for them
		/// as well.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Location_Top_ChangePosition
					|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Solo_Setting
					|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Host_Setting
					|| transitMode == TransitMode.Location_Top_ChangePosition_mission_Guest_Setting
				;
		}

		/// <summary>
		/// Opening goes through the reload page rather than to a change-position mode directly.
		/// </summary>
		public void Open()
		{
			mpb.TransitPage(TransitMode.Location_TopReload);
		}
		#endregion
	}

	/// <summary>
	/// ロケーション画面のリロード
	/// </summary>
	[System.Serializable]
	public class PageLocationTopReload : PageBase
	{
		/// <summary>
		/// private変数
		/// </summary>
		private DataPageLocationTop _dataPageLocationTop
		{
			get
			{
				return lpm.dataPageLocationTop;
			}
		}

		// ロケーション画面基本処理
		#region -PageLocationTopReload-
		public PageLocationTopReload(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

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

			// Acts as a pass-through. Its mode is outside PageLocationTop's set, so entering it
			// turns the top page off. On its first active frame it immediately switches to the top
			// mode for the play mode, so PageLocationTop starts again and rebuilds: none goes to
			// plain top, solo to solo setting, and host or guest to standby.
			if (isOnChanged && isOn)
			{
				switch (mpb.ed.GetMissionPlayMode())
				{
					case ExternalData.MissionPlayMode.None:
						mpb.sm.TransitTo(TransitMode.Location_Top);
						break;
					case ExternalData.MissionPlayMode.Solo:
						mpb.sm.TransitTo(TransitMode.Location_Top_mission_Solo_Setting);
						break;
					case ExternalData.MissionPlayMode.MultiHost:
						mpb.sm.TransitTo(TransitMode.Location_Top_mission_Host_standby);
						break;
					case ExternalData.MissionPlayMode.MultiGuest:
						mpb.sm.TransitTo(TransitMode.Location_Top_mission_Guest_standby);
						break;
				}
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Location_TopReload == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Location_TopReload);
		}
		#endregion
	}

	/// <summary>
	/// ミッションページ
	/// </summary>
	[System.Serializable]
	public class PageLocationSubMission : PageBase
	{
		/// <summary>
		/// private変数
		/// </summary>
		private DataPageLocationSubMission _dataPageSubMission
		{
			get
			{
				return lpm.dataPageSubMission;
			}
		}

		// ミッションページ基本処理
		#region -PageLocationSubMission-
		public PageLocationSubMission(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();

			// The dialog window is built only on the first open, with OnClickSubMissionOk as its
			// OK action; later opens reuse it and only refresh the rewards.
			if (_dataPageSubMission.window == null)
			{
				_dataPageSubMission.CreateWindow(lpm.rootPageLocationSubMission, lpm.OnClickSubMissionOk, null);
				// 所持コイン.
				_dataPageSubMission.SetState(mpb.ed.GetLanguageData("common_name_57"), string.Empty, string.Empty, null);
				_dataPageSubMission.UpdateUI();
			}
			SelectMissionData data = mpb.ed.userInfo.selectMissionData;
			// The reward items are refreshed on every open for the currently selected mission id.
			_dataPageSubMission.missionSpacialRewardItems.Initialize((uint)(data.mission_id), SingleObject<ExternalData>.instance.GetMissionInfo((uint)(data.mission_id)));
			// The common system collider is on while the dialog is open and turned off again in
			// End.
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();

			// A guest keeps watching for the host's mission data while the dialog is open and
			// starts the mission as soon as it arrives.
			if (lpm.ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiGuest)
			{
				// ゲスト側.フレームルータ待ち.
				if (mpb.um.CheckReceiveMissionDataGuest())
				{
					lpm.OnClickMissionStartButton();
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Location_SubMission
					|| transitMode == TransitMode.Location_SubMission_Mission_Solo
					|| transitMode == TransitMode.Location_SubMission_Mission_Host
					|| (transitMode == TransitMode.Location_SubMission_Mission_Guest)
				;
		}
		#endregion
	}

	#region -強制退室ページ処理・始まり-
	[System.Serializable]
	public class PageLocationConnectOut : PageBase
	{
		#region -ひな形-
		public PageLocationConnectOut(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			// After the connect-out dialog, a host stops the connection and reloads the location
			// scene in host setting mode, and every other play mode returns home.
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.MultiConnectOut, (closeDialog) =>
			{
				closeDialog();
				switch (lpm.ed.GetMissionPlayMode())
				{
					case ExternalData.MissionPlayMode.MultiHost:
						SingleObject<MultiplayCode.MultiplayManager>.instance.ConnectStop();
						lpm.sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting, false, false);
						break;
					default:
						lpm.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false, false);
						break;
				}
			});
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
			return TransitMode.Location_ConnectOut == transitMode;
		}
		#endregion

		public void Open()
		{
			mpb.TransitPage(TransitMode.Location_ConnectOut);
		}
	}
	#endregion

	#region -再出撃不可ページ処理・始まり-
	[System.Serializable]
	public class PageLocationCostOver : PageBase
	{
		#region -ひな形-
		public PageLocationCostOver(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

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
			return TransitMode.Location_CostOver == transitMode;
		}
		#endregion

		/// <summary>
		/// Opening switches to Location_CostOver.
		/// </summary>
		public void Open()
		{
			mpb.TransitPage(TransitMode.Location_CostOver);
		}
	}
	#endregion

	#region -ゲスト撤収ページ処理・始まり-
	[System.Serializable]
	public class PageLocationGuestRoomBreakUp : PageBase
	{
		#region -ひな形-
		public PageLocationGuestRoomBreakUp(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			// A guest whose room was deleted is sent back to the home scene.
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.MultiGuestRoomBreakUp, (closeDialog) =>
			{
				closeDialog();
				lpm.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false, false);
			});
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
			return TransitMode.Location_GuestRoomBreakUp == transitMode;
		}
		#endregion

		public void Open()
		{
			mpb.TransitPage(TransitMode.Location_GuestRoomBreakUp);
		}
	}
	#endregion

	#region -ホスト撤収ページ処理・始まり-
	[System.Serializable]
	public class PageLocationHostRoomBreakUp : PageBase
	{
		#region -ひな形-
		public PageLocationHostRoomBreakUp(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			// The host stops the connection and reloads the location scene in host setting mode,
			// which starts room setup from scratch.
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.MultiHostRoomBreakUp, (closeDialog) =>
			{
				closeDialog();
				SingleObject<MultiplayCode.MultiplayManager>.instance.ConnectStop();
				lpm.sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting, false, false);
			});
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
			return TransitMode.Location_HostRoomBreakUp == transitMode;
		}
		#endregion

		public void Open()
		{
			mpb.TransitPage(TransitMode.Location_HostRoomBreakUp);
		}
	}
	#endregion

	#region -ロケーション強制退室ページ処理・始まり-
	[System.Serializable]
	public class PageLocationRoomKickOut : PageBase
	{
		#region -ひな形-
		public PageLocationRoomKickOut(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			// After the kick dialog closes, the OK button flow runs, which saves any team changes
			// and then reconnects or redirects the guest.
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LocationMultiKickout, (closeDialog) =>
			{
				closeDialog();
				lpm.OnClickOkButton();
			});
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
			return TransitMode.Location_Kickout == transitMode;
		}
		#endregion

		public void Open()
		{
			mpb.TransitPage(TransitMode.Location_Kickout);
		}
	}
	#endregion

	// ボタンイベント
	#region -OnClickionSubMissionButton-
	/// <summary>
	/// ミッション情報確認ボタンが押された
	/// </summary>
	public void OnClickSubMissionButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// Opens the sub-mission variant that matches the play mode, so the OK handler later knows
		// which state to return to.
		switch (ed.GetMissionPlayMode())
		{
			case ExternalData.MissionPlayMode.Solo:
				// ソロ.
				sm.TransitTo(TransitMode.Location_SubMission_Mission_Solo);
				break;
			case ExternalData.MissionPlayMode.MultiGuest:
				// ゲスト.
				sm.TransitTo(TransitMode.Location_SubMission_Mission_Guest);
				break;
			case ExternalData.MissionPlayMode.MultiHost:
				// ホスト.
				sm.TransitTo(TransitMode.Location_SubMission_Mission_Host);
				break;
			default:
				sm.TransitTo(TransitMode.Location_SubMission);
				break;
		}
	}

	public void OnClickSubMissionOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// Returns to the state the dialog came from: solo setting, or guest or host standby. With
		// no mission mode, it uses TransitPage to go to Location_Top.
		switch (ed.GetMissionPlayMode())
		{
			case ExternalData.MissionPlayMode.Solo:
				// ミッション選択ステージ.
				sm.TransitTo(TransitMode.Location_Top_mission_Solo_Setting);
				break;
			case ExternalData.MissionPlayMode.MultiGuest:
				// 次ページスタンバイ.
				sm.TransitTo(TransitMode.Location_Top_mission_Guest_standby);
				break;
			case ExternalData.MissionPlayMode.MultiHost:
				// 次ページスタンバイ.
				sm.TransitTo(TransitMode.Location_Top_mission_Host_standby);
				break;
			default:
				TransitPage(TransitMode.Location_Top);
				break;
		}
	}
	#endregion
	#region -OnClickRoomSettingButton-
	/// <summary>
	/// ロケーション情報設定ボタンが押された
	/// </summary>
	public void OnClickRoomSettingButton()
	{
		cm.pageManager.OnClickRoomSetting();
	}
	#endregion
	#region -OnClickMailSendButton-
	/// <summary>
	/// Opens the mail box scene in mail edit mode.
	/// </summary>
	public void OnClickMailSendButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneMailBox, TransitMode.MailBox_MailEdit);
	}
	#endregion
	#region -OnClickOkButton-
	/// <summary>
	/// アタリ画面戻るボタンが押された
	/// </summary>
	public void OnClickOkButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// A changed team is first sent to the server. Only an OK status caches and saves the data,
		// clears the change flag and goes on. Another status or an error leaves the screen where
		// it is.
		if (ed.ModifiedCharaTeamMissionData())
		{
			nm.TeamMission(ed.userInfo.playerData.u_chara_team_mission,
				(res) =>
				{
					if (NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code))
					{
						ed.CacheCharaTeamMissionData();
						ed.userInfo.Save();

						ed.isMemberChange = false;

						SetupBattleOkMulti();
					}
				},
				(text) =>
				{
				});
		}
		else
		{
			SetupBattleOkMulti();
		}
	}

	/// <summary>
	/// 戻るボタンが押された.
	/// </summary>
	private void SetupBattleOkMulti()
	{
		// Stops before setting the OK flag when the current team's cost blocks a mission start, so
		// the host's room creation in UpdateSettingHost never begins.
		if (sm.IsCurrentTeamCostOverMissionStart) { return; }

		// This flag is what UpdateSettingHost waits for before creating a room.
		um.isClickStandbyOk = true;

		switch (ed.GetMissionPlayMode())
		{
			case ExternalData.MissionPlayMode.MultiHost:
				// The host is given an all-off room setting when none exists, so the room creation
				// code can read its fields.
				if (ed.userInfo.roomSetting == null)
				{
					ed.userInfo.roomSetting = new RoomSettingData(false, string.Empty, false, string.Empty, string.Empty);
				}
				// ホスト側.
				um.ConnectMultiHost();
				break;
			case ExternalData.MissionPlayMode.MultiGuest:
				// ゲスト側.
				if (SingleObject<MultiplayCode.MultiplayManager>.instance.connectCaller != MultiplayCode.MultiplayManager.CallerType.Mail)
				{
					if (um.ConnectMultiGuest(ed.userInfo.searchRoomId))
					{
						sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_MultiTop);
					}
				}
				else
				{
					um.ConnectMultiGuest(ed.selectMailData.room_id);
				}
				break;
		}
	}
	#endregion

	/// <summary>
	/// ミッション開始ボタンの有効状態を設定する.
	/// </summary>
	public void SetMissionStartButtonActive(bool enabled)
	{
		// Forwards to the top page, which exists only after Start has registered it.
		pageLocationTop.SetMissionStartButtonActive(enabled);
	}

	//移動前編成選択ボタンが押された.
	#region -OnClickMissionTeamConfirmationButton-
	/// <summary>
	///	ロケーションソロBattleボタンが押された.
	/// </summary>
	public void OnClickMissionTeamConfirmationButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);

		// Multiplayer asks for confirmation first; choosing No always returns to host standby, and
		// solo starts directly.
		if (ed.GetMissionPlayMode() != ExternalData.MissionPlayMode.Solo)
		{
			cm.OpenCommonDialog(CommonManager.CommonDialogType.MultiMissionTeamConfirmation,
			(closeDialogYes) =>
			{
				closeDialogYes();
				OnClickMissionStartButton();
			},
			(closeDialogNo) =>
			{
				closeDialogNo();
				// キャンセル（スタンバイへ戻る）.
				sm.TransitTo(TransitMode.Location_Top_mission_Host_standby);

			});
		}
		else
		{
			OnClickMissionStartButton();
		}
	}
	#endregion

	#region -OnClickMissionStartButton-
	/// <summary>
	///	ロケーションソロBattleボタンが押された.
	/// </summary>
	public void OnClickMissionStartButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);

		// The same save-then-continue pattern as OnClickOkButton: the mission starts only after
		// the server accepts a changed team, or at once when nothing changed.
		if (ed.ModifiedCharaTeamMissionData())
		{
			nm.TeamMission(ed.userInfo.playerData.u_chara_team_mission,
			(res) =>
			{
				if (NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code))
				{
					ed.CacheCharaTeamMissionData();
					ed.userInfo.Save();

					ed.isMemberChange = false;

					StartBattleSolo();
				}
			},
			(text) =>
			{
			});
		}
		else
		{
			StartBattleSolo();
		}
	}

	/// <summary>
	/// 各モードごとのミッション開始処理
	/// </summary>
	private void StartBattleSolo()
	{
		// Starts the mission for every play mode despite the method's name; the team cost check
		// applies only to solo, and no mission mode does nothing.
		switch (ed.GetMissionPlayMode())
		{
			case ExternalData.MissionPlayMode.Solo:
				if (sm.IsCurrentTeamCostOverMissionStart) { return; }
				um.OnClickSelectMissionStageSolo();
				break;
			case ExternalData.MissionPlayMode.MultiHost:
				um.OnClickSelectMissionStageMultiHost();
				break;
			case ExternalData.MissionPlayMode.MultiGuest:
				um.OnClickSelectMissionStageMultiGuest();
				break;
		}
	}
	#endregion

	//編成位置ボタン
	#region -OnClickUnitPositionChangeButton-
	/// <summary>
	/// 編成位置ボタンが押された.
	/// </summary>
	public void OnClickUnitPositionChangeButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// Switches each setting mode to or from its change-position partner. Leaving
		// change-position makes the roll list scrollable again, and entering it locks the list.
		// Standby and other modes do nothing.
		switch (transitMode)
		{
			case TransitMode.Location_Top_ChangePosition:
				sm.TransitTo(TransitMode.Location_Top, () => SetRollListEnable(true));
				break;
			case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
				sm.TransitTo(TransitMode.Location_Top_mission_Guest_Setting, () => SetRollListEnable(true));
				break;
			case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
				sm.TransitTo(TransitMode.Location_Top_mission_Host_Setting, () => SetRollListEnable(true));
				break;
			case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
				sm.TransitTo(TransitMode.Location_Top_mission_Solo_Setting, () => SetRollListEnable(true));
				break;
			case TransitMode.Location_Top:
				sm.TransitTo(TransitMode.Location_Top_ChangePosition, () => SetRollListEnable(false));
				break;
			case TransitMode.Location_Top_mission_Guest_Setting:
				sm.TransitTo(TransitMode.Location_Top_ChangePosition_mission_Guest_Setting, () => SetRollListEnable(false));
				break;
			case TransitMode.Location_Top_mission_Host_Setting:
				sm.TransitTo(TransitMode.Location_Top_ChangePosition_mission_Host_Setting, () => SetRollListEnable(false));
				break;
			case TransitMode.Location_Top_mission_Solo_Setting:
				sm.TransitTo(TransitMode.Location_Top_ChangePosition_mission_Solo_Setting, () => SetRollListEnable(false));
				break;
		}
	}

	public void SetRollListEnable(bool _isEnable)
	{
		// The roll list is always locked during the tutorial, whatever the caller asks for.
		if (SingleObject<TutorialManager>.instance.isTutorialPlay) { _isEnable = false; }

		dataPageLocationTop.rollListAdviserCollider.enabled = _isEnable;
		// Both the collider and the scroll view are switched, so the list neither takes touches
		// nor scrolls.
		dataPageLocationTop.rollListAdviser.scrollView.GetComponent<UIScrollView>().enabled = _isEnable;
	}

	/// <summary>
	/// リスト項目のタブ状態を更新する
	/// </summary>
	public void SetTabsState()
	{
		for (var i = 0; i < locationListItems.Count; ++i)
		{
			locationListItems[i].UpdateTabType();
		}
	}
	#endregion
	#region -OnClickUnitMemberAllChangeButton-
	/// <summary>
	/// 編成全て変更ボタンが押された
	/// </summary>
	public void OnClickUnitMemberAllChangeButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		um.OnClickUnitMemberAllChangeButton();
	}
	#endregion

	// メソッド
	#region - 
	/// <summary>
	/// ホーム位置を設定する(Place Topの位置)
	/// </summary>
	/// <param name="y">The height.</param>
	public void SetScrollViewY(float y)
	{
		// Passes the vertical offset to the roll list; ChangePageLocationMode picks values from
		// -140 to 8 by mode.
		dataPageLocationTop.rollListAdviser.SetScrollViewY(y);
	}

	/// <summary>
	/// デッキをセットする
	/// </summary>
	public void SetDeckMembers()
	{
		// Chooses the deck type from the current mode for every deck and then redraws all list
		// items. Standby modes are not listed, so their deck types stay unchanged here.
		for (var i = 0; i < locationDecks.Count; ++i)
		{
			switch ((TransitMode)ed.transitParam.to)
			{
				case TransitMode.Location_Top:
				case TransitMode.Location_Top_mission_Host_Setting:
				case TransitMode.Location_Top_mission_Guest_Setting:
				case TransitMode.Location_Top_ChangePosition:
					locationDecks[i].deckType = LocationDeck.DeckType.DeckMembersWithoutFriend;
					break;
				case TransitMode.Location_Top_mission_Solo_Setting:
				case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
					locationDecks[i].deckType = LocationDeck.DeckType.DeckMembersWithFriend;
					break;
				// Here the host and guest change-position modes use the standby type, while
				// SetDeckMemberSingle gives them the type without friend.
				case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
				case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
					locationDecks[i].deckType = LocationDeck.DeckType.MultiStandby;
					break;
			}
		}
		dataPageLocationTop.rollListAdviser.ResetAllItems();
	}

	public void SetDeckMemberSingle(bool _isChangePosition = false)
	{
		for (var i = 0; i < locationDecks.Count; ++i)
		{
			switch ((TransitMode)ed.transitParam.to)
			{
				case TransitMode.Location_Top:
				case TransitMode.Location_Top_mission_Host_Setting:
				case TransitMode.Location_Top_mission_Guest_Setting:
				case TransitMode.Location_Top_ChangePosition:
				case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
				case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
					locationDecks[i].deckType = LocationDeck.DeckType.DeckMembersWithoutFriend;
					break;
				case TransitMode.Location_Top_mission_Solo_Setting:
				case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
					locationDecks[i].deckType = LocationDeck.DeckType.DeckMembersWithFriend;
					break;
				case TransitMode.Location_Top_mission_Host_standby:
				case TransitMode.Location_Top_mission_Guest_standby:
					{
						locationDecks[i].deckType = LocationDeck.DeckType.MultiStandby;
					}
					break;
			}
		}
		// Every deck is redrawn after its type is set, so the list matches the new types.
		dataPageLocationTop.rollListAdviser.ResetAllItems();
	}

	public void SetMultiStanByTeam()
	{
		for (var i = 0; i < locationDecks.Count; ++i)
		{
			// Every deck gets the standby type and the list returned by ed.getMultiPlayerNameList,
			// which UpdateStandby later compares against the connected players.
			locationDecks[i].deckType = LocationDeck.DeckType.MultiStandby;
			locationDecks[i].playerNames = ed.getMultiPlayerNameList;
		}
		dataPageLocationTop.rollListAdviser.ResetAllItems();
	}

	/// <summary>
	/// マルチプレイヤーのダイアログが押されたとき起こる.
	/// </summary>
	public void OnClickMultiDialogOkButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// Solo and guest return home and a host reloads location in host setting mode; with no
		// mission mode nothing happens.
		switch (ed.GetMissionPlayMode())
		{
			case ExternalData.MissionPlayMode.Solo:
			case ExternalData.MissionPlayMode.MultiGuest:
				// シーン遷移.
				sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
				break;
			case ExternalData.MissionPlayMode.MultiHost:
				// シーン遷移.
				sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting);
				break;
		}
	}

	/// <summary>
	/// 再出撃不可ボタンが押されたとき起こる.
	/// </summary>
	public void OnClickCostOver()
	{
		// Only plays the select sound; no page change follows.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
	}

	/// <summary>
	/// ロケーションのリロードを行う
	/// </summary>
	public void ReloadLocationTop()
	{
		// Reloads through the reload page, which sends PageLocationTop back through its Start for
		// the current play mode.
		pageLocationTopReload.Open();
	}
	#endregion
}
