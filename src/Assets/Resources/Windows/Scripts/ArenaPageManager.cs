/*
 * Runs the arena scene's UI as a set of pages, one nested page class per screen. Each page takes
 * an inspector-assigned root transform and a data block, and turns itself on for the TransitMode
 * values its isOnTransitMode accepts. Awake builds one deck-location item and one confirm-deck
 * item per PvP team. The Start coroutine waits for common initialization, registers every page,
 * shuffles the opponent list, then fades in and transits to the start mode. Click handlers play a
 * select sound, usually issue a network request, and transit only when the response status is
 * accepted. The result page animates points floor by floor through an enumerator that its Update
 * steps once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;

public partial class ArenaPageManager : ManagerPageBase
{
	/// <summary>
	/// Root transforms for the pages; Start passes each one to exactly one page constructor, and
	/// the page shows and hides that subtree.
	/// </summary>
	public Transform rootPageArenaTop;
	public Transform rootPageArenaTopNavi;
	
	/// <summary>
	/// Roots of the reward pages: a header shared by the floor and ranking reward tabs, plus one
	/// root per tab.
	/// </summary>
	public Transform rootPageArenaRewardHeader;
	public Transform rootPageArenaRewardFloor;
	public Transform rootPageArenaRewardRanking;
	
	/// <summary>
	/// Roots of the ranking header and of the general, friend, around, record-list and
	/// single-record ranking pages.
	/// </summary>
	public Transform rootPageArenaRankingHeader;
	public Transform rootPageArenaRankingGeneral;
	public Transform rootPageArenaRankingFriend;
	public Transform rootPageArenaRankingAround;
	public Transform rootPageArenaRankingRecordList;
	public Transform rootPageArenaRankingRecord;

	/// <summary>
	/// Roots of the confirm page and its two point-recovery sub-pages, which are reached through
	/// their own transit modes.
	/// </summary>
	public Transform rootPageArenaConfirm;
	public Transform rootPageArenaConfirmRecoverArenaPoint;
	public Transform rootPageArenaConfirmRecoverArenaPointtJewelError;

	/// <summary>
	/// The prepare page opens the result page, so both roots are needed for a result to show.
	/// </summary>
	public Transform rootPageArenaResultPrepare;
	public Transform rootPageArenaResult;

	public Transform rootPageArenaLocation;

	public Transform rootPageArenaOpponentTeamConfirm;

	public Transform rootPageArenaLocationTopChangePosition;

	public Transform rootPageArenaTopHeader;

	/// <summary>
	/// Obtained in Awake and again in OnEnable, creating the InputManager if none exists; Update
	/// reads its Action and Move to drag a selected unit icon.
	/// </summary>
	public InputManager im;
	
	/// <summary>
	/// References kept only for pages whose methods the click handlers call directly; every other
	/// page is registered without a field.
	/// </summary>
	PageArenaRewardHeader pageArenaRewardHeader;
	PageArenaRankingHeader pageArenaRankingHeader;
	PageArenaConfirm pageArenaConfirm;
	PageArenaResult pageArenaResult;
	PageArenaOpponentTeamConfirm pageArenaOpponentTeamConfirm;

	/// <summary>
	/// Serialized data blocks filled in the inspector; the nested pages reach them through apm
	/// rather than holding their own copies.
	/// </summary>
	public DataPageArenaConfirm dataPageArenaConfirm;
	public DataPageArenaLocation dataPageArenaLocation;
	public DataPageArenaOpponentTeamConfirm dataPageArenaOpponentTeamConfirm;
	public DataPageArenaRankingAround dataPageArenaRankingAround;
	public DataPageArenaRankingFriend dataPageArenaRankingFriend;
	public DataPageArenaRankingGeneral dataPageArenaRankingGeneral;
	public DataPageArenaRankingHeader dataPageArenaRankingHeader;
	public DataPageArenaRankingRecord dataPageArenaRankingRecord;
	public DataPageArenaRankingRecordList dataPageArenaRankingRecordList;
	public DataPageArenaResult dataPageArenaResult;
	public DataPageArenaRewardFloor dataPageArenaRewardFloor;
	public DataPageArenaRewardHeader dataPageArenaRewardHeader;
	public DataPageArenaRewardRanking dataPageArenaRewardRanking;
	public DataPageArenaTop dataPageArenaTop;

	/// <summary>
	/// Filled in Awake with one item per PvP team, in team order, so index i holds the item for
	/// team number i + 1.
	/// </summary>
	[SerializeField]
	public List<ArenaListItem> arenalocationListItems = new List<ArenaListItem>();

	/// <summary>
	/// Working copy rebuilt by ShaffleOpponentDatas; the confirm page reads it through the property
	/// below.
	/// </summary>
	private List<PvPOopponentData> _shaffledOpponentDatas = new List<PvPOopponentData>();
	/// <summary>
	/// Falls back to the unshuffled ed.getOpponentDatas whenever the copy is empty, for example
	/// when the source list itself had no entries at the last shuffle.
	/// </summary>
	private List<PvPOopponentData> shaffledOpponentDatas
	{
		get { return (_shaffledOpponentDatas.Count == 0) ? ed.getOpponentDatas : _shaffledOpponentDatas; }
	}
	#region struct define
	/// <summary>
	/// Inspector data for the confirm page. arenaPlayerDeck is populated in Awake, one per team;
	/// arenaEnemyDeck is indexed up to MaxOpponentDecks, so it must hold at least that many
	/// entries. rollListAdviser sets item spacing and is moved by ChangePlayerDeck, while
	/// arenaPlayerDeckRollListAdviser is the one initialized to the current team.
	/// </summary>
	[System.Serializable]
	public class DataPageArenaConfirm
	{
		public ArenaPlayerDeckRollListAdviser arenaPlayerDeckRollListAdviser;

		public UILabel RankValueLabel;
		public UILabel PointValueLabel;
		public UILabel WinValueLabel;
		public UILabel LoseValueLabel;

		public ArenaPlayerDeckRollListAdviser rollListAdviser;
		public BoxCollider rollListAdviserCollider;
		public Transform arenaConfirmListContents;
		public GameObject arenaConfirmListItemPrefab;

		public ArenaEnemyDeck[] arenaEnemyDeck;
		public List<ArenaPlayerDeck> arenaPlayerDeck = new List<ArenaPlayerDeck>();
	}

	/// <summary>
	/// Confirm page shown before a battle: the player's decks in a scrolling roll list and up to
	/// three shuffled opponents.
	/// </summary>
	[System.Serializable]
	public class PageArenaConfirm : PageBase
	{
		/// <summary>
		/// Number of enemy deck slots SetEnemyDeck fills or hides.
		/// </summary>
		private static int MaxOpponentDecks = 3;
		ArenaPageManager.DataPageArenaConfirm dataPageArenaConfirm { get { return apm.dataPageArenaConfirm; }}
		public PageArenaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();

			// _i indexes the deck objects Awake created, one per team, so the dictionary count and
			// list count match; _j is the 1-based team number passed to SetPlayerDeck. The values
			// are taken in the dictionary's enumeration order.
			var _i = 0;
			var _j = 1;
			foreach (var _charaTeamPvPData in mpb.ed.userInfo.playerData.u_chara_team_pvp.Values)
			{
				dataPageArenaConfirm.arenaPlayerDeck[_i].SetPlayerDeck(_charaTeamPvPData, _j);
				// Rank, points, wins and losses are player-wide, so every deck slot shows the same
				// four values.
				dataPageArenaConfirm.arenaPlayerDeck[_i].rankingLabel.text = mpb.ed.getPvPRanking.ToString();
				dataPageArenaConfirm.arenaPlayerDeck[_i].pointLabel.text = mpb.ed.getPlayerPvPPoint.ToString();
				dataPageArenaConfirm.arenaPlayerDeck[_i].winLabel.text = mpb.ed.getPvPWinCount.ToString();
				dataPageArenaConfirm.arenaPlayerDeck[_i].loseLabel.text = mpb.ed.getPvPLoseCount.ToString();
				_i++; _j++;
			}
			SetEnemyDeck();
		}
		public override void End() { base.End(); }
		public override void Update()
		{
			base.Update();
			
			// Runs once on the frame the page turns on. getCurrentPvPTeamNo is 1-based and the
			// adviser wants an index, so team 2 gives index 1.
			if (isOnChanged && isOn)
			{
				var _currentTeamNo = mpb.ed.getCurrentPvPTeamNo - 1;
				dataPageArenaConfirm.arenaPlayerDeckRollListAdviser.Initialize((int)_currentTeamNo);
			}
		}

		/// <summary>
		/// Also on during the two recovery modes, so the confirm screen stays up underneath their
		/// dialogs.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) { return (transitMode == TransitMode.Arena_Confirm || transitMode == TransitMode.Arena_ConfirmRecoverArenaPoint || TransitMode.Arena_ConfirmRecoverArenaPointJewelError == transitMode); }
		/// <summary>
		/// Slot i is shown only when the list has at least i + 1 opponents. With two opponents,
		/// slots 0 and 1 are filled and slot 2 is hidden; with none, all three are hidden.
		/// </summary>
		public void SetEnemyDeck()
		{
			List<PvPOopponentData> opponentDatas = mpb.arenaPageManager.shaffledOpponentDatas;

			for (int i = 0; i < MaxOpponentDecks; i++)
			{
				if (opponentDatas.Count < i + 1)
				{
					dataPageArenaConfirm.arenaEnemyDeck[i].gameObject.SetActive(false);
				}
				else
				{
					dataPageArenaConfirm.arenaEnemyDeck[i].gameObject.SetActive(true);
					dataPageArenaConfirm.arenaEnemyDeck[i].SetEnemyDeck(opponentDatas[i]);
				}
			}

		}
		/// <summary>
		/// Moves the roll list one step and ignores steps that leave the range [0, max): at target
		/// 0, -1 gives -1 and returns; at target max - 1, +1 gives max and returns.
		/// </summary>
		public void ChangePlayerDeck(int addIndex)
		{
			int _adjustedIndex = dataPageArenaConfirm.rollListAdviser.target + addIndex;
			if (_adjustedIndex < 0) return;
			if (_adjustedIndex >= dataPageArenaConfirm.rollListAdviser.max) return;
			dataPageArenaConfirm.rollListAdviser.SetCenterChild(_adjustedIndex);
		}
	}
	/// <summary>
	/// Page for the dialog that restores arena points, paid with jewels.
	/// </summary>
	[System.Serializable]
	public class PageArenaConfirmRecoverArenaPoint : PageBase
	{
		public PageArenaConfirmRecoverArenaPoint(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start(){ base.Start(); }
		public override void End() { base.End(); }
		/// <summary>
		/// The confirm dialog opens once per activation. Its first callback is the consume path;
		/// the second only closes the dialog.
		/// </summary>
		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				// With fewer than 1 jewel the consume path transits to the jewel-error page and
				// makes no request. Otherwise it calls PvPEnergy and shows a completion dialog on
				// OK.
				cm.OpenCustumDialog(CommonManager.CommonDialogType.PvPRecoveryConfirm,
					(System.Action consumeDialog) =>
				{
					// Jewel is 0 ; Transit Jewel Error
					if (mpb.ed.getPlayerJewel < 1)
					{
						mpb.sm.TransitTo(TransitMode.Arena_ConfirmRecoverArenaPointJewelError);
						return;
					}

					mpb.nm.PvPEnergy((PvPEnergyeRes) =>
					{
						switch ((StatusCode)PvPEnergyeRes.status_code)
						{
							case StatusCode.OK:
								cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.PvPStaminaRecoveryComplete,
									(System.Action closeDialogOK) =>
								{
									closeDialogOK.Invoke();
							});
								break;
							// Conflict reloads the boot scene at Boot_Top after the user closes
							// the data-update dialog; any other status code opens no dialog here.
							case StatusCode.Conflict:
								cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate,
									(System.Action closeDialogOK) =>
								{
									closeDialogOK.Invoke();
									mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false);
							});
								break;
							}
					});
				},
				(System.Action closeDialog) =>
				{
					closeDialog.Invoke();
				});
			}
		}
		/// <summary>
		/// On only for its own mode; the confirm page's wider mode check keeps the confirm page
		/// visible alongside it.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) { return (TransitMode.Arena_ConfirmRecoverArenaPoint == transitMode); }
	}
	/// <summary>
	/// Reached when recovery is attempted with fewer than one jewel; on activation it hands off to
	/// um.CheckJewellPurchaseDialog with no callback.
	/// </summary>
	[System.Serializable]
	public class PageArenaConfirmRecoverArenaPointtJewelError : PageBase
	{
		public PageArenaConfirmRecoverArenaPointtJewelError(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start() { base.Start(); }
		public override void End() { base.End(); }
		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				mpb.um.CheckJewellPurchaseDialog(CommonManager.CommonDialogType.PvPRecoveryConfirm, null);				
			}
		}
		public override bool isOnTransitMode(TransitMode transitMode) { return (TransitMode.Arena_ConfirmRecoverArenaPointJewelError == transitMode); }
	}
	/// <summary>
	/// Inspector data for deck editing. positionChangeMask is switched on and off by the
	/// change-position page, and the two buttons are shown or hidden according to deck type.
	/// </summary>
	[System.Serializable]
	public class DataPageArenaLocation
	{
		public ArenaLocationRollListAdviser rollListAdviser;
		public BoxCollider rollListAdviserCollider;
		public Transform arenalocationListContents;
		public GameObject arenalocationListItemPrefab;
		public GameObject positionChangeMask;

		public Transform DeckSettingButtonsAnchor;

		public GameObject UnitPositionChangeButton;
		public CommonButtonSetting CbsUnitPositionChangeButton;
		public GameObject UnitMemberAllChageButton;

		public void SetChangeMask(bool _isActive)
		{
			positionChangeMask.SetActive(_isActive);
		}
	}
	/// <summary>
	/// Deck-editing page, on for both Arena_Location and the change-position mode; Start runs the
	/// mode setup below.
	/// </summary>
	[System.Serializable]
	public class PageArenaLocation : PageBase
	{
		ArenaPageManager.DataPageArenaLocation _dataPageArenaLocation { get { return apm.dataPageArenaLocation; } }
		
		public PageArenaLocation(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
			ChangePageArenaLocationMode();
		}
		public override void End() { base.End(); }
		public override void Update()
		{
			base.Update();
			
			// Initializes the roll list to the current team the same way the confirm page does:
			// 1-based team number minus one.
			if (isOnChanged && isOn)
			{
				var _currentTeamNo = mpb.ed.getCurrentPvPTeamNo - 1;
				apm.dataPageArenaLocation.rollListAdviser.Initialize((int)_currentTeamNo);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) { return (transitMode == TransitMode.Arena_Location || TransitMode.Arena_Location_Top_ChangePosition == transitMode); }

		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.Arena_Location);
		}

		/// <summary>
		/// Puts every location item on the Parameter tab and refreshes all deck members, then sets
		/// scrolling and buttons by deck type. For Location, scrolling is off in Arena_Location and
		/// on in any other mode this page is on for, and both buttons show. For Ohter, scrolling
		/// and both buttons are off. A deck type matching neither case leaves them as they were.
		/// </summary>
		void ChangePageArenaLocationMode()
		{
			mpb.ed.tabItemTypePvPLocation = ExternalData.TabItemTypePvPLocation.Parameter;
			apm.SetTabsState();
			apm.SetDeckMembers();

			switch (apm.ed.arenaDeckType)
			{
				case ExternalData.ArenaDeckType.Location:
					if (apm.transitMode == TransitMode.Arena_Location)
					{
						apm.SetRollListEnable(false);
					}
					else
					{
						apm.SetRollListEnable(true);
					}
					apm.dataPageArenaLocation.UnitPositionChangeButton.SetActive(true);
					apm.dataPageArenaLocation.UnitMemberAllChageButton.SetActive(true);
					break;
				case ExternalData.ArenaDeckType.Ohter:
					apm.SetRollListEnable(false);
					apm.dataPageArenaLocation.UnitPositionChangeButton.SetActive(false);
					apm.dataPageArenaLocation.UnitMemberAllChageButton.SetActive(false);
					break;
			}
		}
	}
	/// <summary>
	/// Change-position mode: the mask is on for as long as the page is on.
	/// </summary>
	[System.Serializable]
	public class PageArenaLocationTopChangePosition : PageBase
	{
		ArenaPageManager.DataPageArenaLocation _dataPageArenaLocation { get { return apm.dataPageArenaLocation; } }

		public PageArenaLocationTopChangePosition(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
			_dataPageArenaLocation.SetChangeMask(true);
		}
		public override void End()
		{
			base.End();
			_dataPageArenaLocation.SetChangeMask(false);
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

		public override bool isOnTransitMode(TransitMode transitMode) { return TransitMode.Arena_Location_Top_ChangePosition == transitMode;}

		/// <summary>
		/// Uses mpb.TransitPage, not sm.TransitTo, to switch modes.
		/// </summary>
		public void Open()
		{
			mpb.TransitPage(TransitMode.Arena_Location_Top_ChangePosition);
		}
	}
	/// <summary>
	/// teamCharas is replaced by Open before each display; arenaTeamConfirmItem is created by the
	/// page constructor and hidden from the inspector.
	/// </summary>
	[System.Serializable]
	public class DataPageArenaOpponentTeamConfirm
	{
		public Dictionary<string, PvPMemberCharaData> teamCharas = new Dictionary<string, PvPMemberCharaData>();
		public Transform arenaTeamConfirmAnchor;
		[HideInInspector]
		public ArenaListItem arenaTeamConfirmItem;

		public GameObject arenalocationListItemPrefab;
	}
	[System.Serializable]
	public class PageArenaOpponentTeamConfirm : PageBase
	{
		/// <summary>
		/// Instantiates the single list item under the anchor once, at construction, so apm's data
		/// block must already hold the prefab and anchor when Start registers the page.
		/// </summary>
		public PageArenaOpponentTeamConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
			_dataArenaOpponentTeamConfirm.arenaTeamConfirmItem = ResourceManager.CreateObject<ArenaListItem>(_dataArenaOpponentTeamConfirm.arenalocationListItemPrefab, _dataArenaOpponentTeamConfirm.arenaTeamConfirmAnchor);
		}

		ArenaPageManager.DataPageArenaOpponentTeamConfirm _dataArenaOpponentTeamConfirm { get { return apm.dataPageArenaOpponentTeamConfirm; } }

		/// <summary>
		/// Pushes whatever dictionary Open stored last into the item each time the page starts.
		/// </summary>
		public override void Start()
		{
			base.Start();
			_dataArenaOpponentTeamConfirm.arenaTeamConfirmItem.SetOpponentDeckMembers(_dataArenaOpponentTeamConfirm.teamCharas);
		}
		public override void End() { base.End(); }
		public override void Update() { base.Update(); }

		/// <summary>
		/// Also on for Arena_RecordOpponentTeamConfirm, although Open itself only transits to
		/// Arena_OpponentTeamConfirm.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) { return (transitMode == TransitMode.Arena_OpponentTeamConfirm || TransitMode.Arena_RecordOpponentTeamConfirm == transitMode); }
		/// <summary>
		/// Stores the caller's dictionary reference before transiting, so it is in place when the
		/// page starts.
		/// </summary>
		public void Open(Dictionary<string, PvPMemberCharaData> _teamCharas)
		{
			_dataArenaOpponentTeamConfirm.teamCharas = _teamCharas;
			mpb.TransitPage(TransitMode.Arena_OpponentTeamConfirm);
		}
	}
	/// <summary>
	/// Data for the around-me ranking page: the scroll list and the label showing the player's
	/// rank.
	/// </summary>
	[System.Serializable]
	public class DataPageArenaRankingAround
	{
		public InfiniteScrollRankingGeneralList scrollList;

		public UILabel rankLabel;
	}
	[System.Serializable]
	public class PageArenaRankingAround : PageBase
	{
		ArenaPageManager.DataPageArenaRankingAround dataArenaRankingAround { get { return apm.dataPageArenaRankingAround; } }
		public PageArenaRankingAround(ManagerPageBase mpb, Transform root) : base(mpb, root){ }
		public override void Start()
		{
			base.Start();
		}
		public override void End() { base.End(); }
		public override void Update()
		{
			base.Update();

			// Reads rankingTotalData. A null or empty list leaves rank at 0; otherwise the rank is
			// the value Initialize returns after filling the scroll list.
			if (isOnChanged && isOn)
			{
				ulong rank = 0;
				if (mpb.ed.nm.rankingTotalData == null || mpb.ed.nm.rankingTotalData.ranking_list == null || mpb.ed.nm.rankingTotalData.ranking_list.Count < 1)
				{
					rank = 0;
				}
				else
				{
					rank = dataArenaRankingAround.scrollList.Initialize(apm, mpb.ed.nm.rankingTotalData.ranking_list);
				}
				// A rank below 1 displays "-": a returned 15 shows "15", a 0 shows "-".
				dataArenaRankingAround.rankLabel.text = (rank < 1) ? "-" : rank.ToString();
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) { return (TransitMode.Arena_RankingAround == transitMode); }
	}
	/// <summary>
	/// Data for the friend ranking page, with the same two parts as the other ranking pages.
	/// </summary>
	[System.Serializable]
	public class DataPageArenaRankingFriend
	{
		public InfiniteScrollRankingGeneralList scrollList;

		public UILabel rankLabel;
	}
	[System.Serializable]
	public class PageArenaRankingFriend : PageBase
	{
		ArenaPageManager.DataPageArenaRankingFriend dataPageArenaRankingFriend { get { return apm.dataPageArenaRankingFriend; } }
		public PageArenaRankingFriend(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void End() { base.End(); }
		public override void Update()
		{
			base.Update();

			// Same as the around page, but reads rankingFriendData, which
			// OnClickArenaRankingHeader_FriendButton requests before transiting here.
			if (isOnChanged && isOn)
			{
				ulong rank = 0;
				if (mpb.ed.nm.rankingFriendData == null || mpb.ed.nm.rankingFriendData.ranking_list == null || mpb.ed.nm.rankingFriendData.ranking_list.Count < 1)
				{
					rank = 0;
				}
				else
				{
					rank = dataPageArenaRankingFriend.scrollList.Initialize(apm, mpb.ed.nm.rankingFriendData.ranking_list);
				}
				dataPageArenaRankingFriend.rankLabel.text = (rank < 1) ? "-" : rank.ToString();
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) { return (TransitMode.Arena_RankingFriend == transitMode); }
	}
	/// <summary>
	/// Data for the overall ranking page.
	/// </summary>
	[System.Serializable]
	public class DataPageArenaRankingGeneral
	{
		public InfiniteScrollRankingGeneralList scrollList;

		public UILabel rankLabel;
	}
	[System.Serializable]
	public class PageArenaRankingGeneral : PageBase
	{
		ArenaPageManager.DataPageArenaRankingGeneral dataPageArenaRankingGeneral { get { return apm.dataPageArenaRankingGeneral; } }
		public PageArenaRankingGeneral(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void End() { base.End(); }
		public override void Update()
		{
			base.Update();

			// Same null and empty handling as the other ranking pages, reading rankingTotalData,
			// which the RankingTotal request precedes.
			if (isOnChanged && isOn)
			{
				ulong rank = 0;
				if (mpb.ed.nm.rankingTotalData == null || mpb.ed.nm.rankingTotalData.ranking_list == null || mpb.ed.nm.rankingTotalData.ranking_list.Count < 1)
				{
					rank = 0;
				}
				else
				{
					rank = dataPageArenaRankingGeneral.scrollList.Initialize(apm, mpb.ed.nm.rankingTotalData.ranking_list);
				}
				dataPageArenaRankingGeneral.rankLabel.text = (rank < 1) ? "-" : rank.ToString();
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) { return (TransitMode.Arena_RankingGeneral == transitMode); }
	}
	/// <summary>
	/// Tab buttons on the ranking header; the third button is highlighted for Arena_RankingAround.
	/// </summary>
	[System.Serializable]
	public class DataPageArenaRankingHeader
	{
		public CommonButtonSetting totalRankingButtonButon;
		public CommonButtonSetting friendRankingButtonButon;
		public CommonButtonSetting recordRankingButtonButon;
	}
	/// <summary>
	/// Header shared by the three ranking tabs; it is on for any of their modes.
	/// </summary>
	[System.Serializable]
	public class PageArenaRankingHeader : PageBase
	{
		ArenaPageManager.DataPageArenaTop _dataPageArenaTop { get { return apm.dataPageArenaTop; } }
		ArenaPageManager.DataPageArenaRankingHeader _dataPageArenaRankingHeader { get { return apm.dataPageArenaRankingHeader; } }
		public PageArenaRankingHeader(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void End() { base.End(); }
		public override void Update()
		{
			// Reapplies the highlight from the manager's current mode each time the header turns
			// on; unlike the other pages, this runs before base.Update().
			if (isOnChanged && isOn)
			{
				SetSettingArenaRankingHeader(mpb.transitMode);
			}

			base.Update();
		}
		public override bool isOnTransitMode(TransitMode transitMode) { return (transitMode == TransitMode.Arena_RankingGeneral || transitMode == TransitMode.Arena_RankingFriend || TransitMode.Arena_RankingAround == transitMode); }

		/// <summary>
		/// The active tab's button gets Normal and true, every other button gets NormalRed and
		/// false. For Arena_RankingFriend, the friend button becomes Normal/true and the total and
		/// record buttons NormalRed/false.
		/// </summary>
		public void SetSettingArenaRankingHeader(TransitMode transitMode)
		{
			bool _isRankingGeneral = TransitMode.Arena_RankingGeneral == transitMode;
			bool _isRankingFriend = TransitMode.Arena_RankingFriend == transitMode;
			bool _isRankingAround = TransitMode.Arena_RankingAround == transitMode;

			_dataPageArenaRankingHeader.totalRankingButtonButon.SetButtonType(_isRankingGeneral ? CommonButtonSetting.ButtonType.Normal : CommonButtonSetting.ButtonType.NormalRed, _isRankingGeneral);
			_dataPageArenaRankingHeader.friendRankingButtonButon.SetButtonType(_isRankingFriend ? CommonButtonSetting.ButtonType.Normal : CommonButtonSetting.ButtonType.NormalRed, _isRankingFriend);
			_dataPageArenaRankingHeader.recordRankingButtonButon.SetButtonType(_isRankingAround ? CommonButtonSetting.ButtonType.Normal : CommonButtonSetting.ButtonType.NormalRed, _isRankingAround);
		}
	}
	/// <summary>
	/// Data for the single-record ranking page.
	/// </summary>
	[System.Serializable]
	public class DataPageArenaRankingRecord
	{
		public InfiniteScrollRankingGeneralList scrollList;
	}
	[System.Serializable]
	public class PageArenaRankingRecord : PageBase
	{
		ArenaPageManager.DataPageArenaRankingRecord dataPageArenaRankingRecord { get { return apm.dataPageArenaRankingRecord; } }
		public PageArenaRankingRecord(ManagerPageBase mpb, Transform root) : base(mpb, root){}
		public override void Start()
		{
			base.Start();
		}
		public override void End() { base.End(); }
		public override void Update()
		{
			base.Update();

			// Fills the list from the NetworkManager singleton's rankingLogData. This page is
			// reached after a successful RankingLog request in
			// OnClickArenaRecordList_RecordButton(int).
			if (isOnChanged && isOn)
			{
				dataPageArenaRankingRecord.scrollList.Initialize(apm, SingleObject<NetworkManager>.instance.rankingLogData.ranking_list);
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) { return (TransitMode.Arena_RankingRecord == transitMode); }
	}
	[System.Serializable]
	public class DataPageArenaRankingRecordList
	{
		public InfiniteScrollRecordListList scrollList;
	}
	/// <summary>
	/// Lists past arena sessions; selecting one calls back into the manager.
	/// </summary>
	[System.Serializable]
	public class PageArenaRankingRecordList : PageBase
	{
		ArenaPageManager.DataPageArenaRankingRecordList dataPageArenaRankingRecordList { get { return apm.dataPageArenaRankingRecordList; } }
		public PageArenaRankingRecordList(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void End() { base.End(); }
		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				// With no log data, or an empty m_pvp, a dialog opens and closing it goes back to
				// Arena_Top; the list is left uninitialized.
				if (mpb.ed.nm.rankingLogListData == null || mpb.ed.nm.rankingLogListData.m_pvp == null || mpb.ed.nm.rankingLogListData.m_pvp.Count < 1)
				{
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoLogListPvP,
						(System.Action closeDialog) =>
						{
							closeDialog.Invoke();
							mpb.TransitPage(TransitMode.Arena_Top);
						});
					return;
				}
				// Passes the manager's click handler as the per-item callback.
				dataPageArenaRankingRecordList.scrollList.Initialize(
					SingleObject<NetworkManager>.instance.rankingLogListData.m_pvp, apm.OnClickArenaRecordList_RecordButton);
			}
			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) { return (TransitMode.Arena_RankingRecordList == transitMode); }
	}

	/// <summary>
	/// Inspector data for the result screen: prefabs, labels, the floor gauge and the floor-up
	/// effect. StartWaitTime and EndWaitLimitTime are seconds that UpdateSync counts down.
	/// </summary>
	[System.Serializable]
	public class DataPageArenaResult
	{
		public GameObject UnitIconBasePrefab;
		public GameObject UnitIconTexturePrefab;
		public UISprite resultSprite;
		public UISprite resultBgSprite;
		public Transform unitRoot;
		public UIGrid gridUnitRoot;
		public UILabel resultFloorPointLabel;
		public UILabel totalFloorPointLabel;
		public UILabel NotificationRankUpFloorPointLabel;
		public UISlider FloorPointSlider;
		public GameObject FloorUpObject;
		public UILabel BeforeFloorLabel;
		public UILabel AfterFloorLabel;

		public float StartWaitTime;
		public float GetExpAnimTime;
		public float RankUpSliderAnimTime;
		public float RankUpSliderAnimIntervalTime;

		public GameObject PresentIconBasePrehab;
		public GameObject PresentIconObjectAnchor;
		public GameObject PresentUnitObjectAnchor;
		public UILabel RewardLabel;
		public UILabel RewardLimitLabel;

		public float EndWaitLimitTime;
	}
	/// <summary>
	/// Result screen: the win/lose banner, team icons, and a point gauge animated across each floor
	/// crossed, followed by floor-reward payment.
	/// </summary>
	[System.Serializable]
	public class PageArenaResult : PageBase
	{
		/// <summary>
		/// Set by OnClickArenaResult; UpdateSync checks it every frame to finish each animation at
		/// once and to jump over intermediate floors.
		/// </summary>
		public bool skip;
        /// <summary>
        /// Enumerator created in Open and stepped once per Update; null when no result sequence is
        /// running.
        /// </summary>
        IEnumerator updateEnumerator = null;
        /// <summary>
        /// Reward preview icons, created on the first Open and reused afterwards.
        /// </summary>
        PresentIconBase RewardPresentIcon = null;
        UnitIconBase RewardUnitIcon = null;

		/// <summary>
		/// Localized strings loaded in Open; calcStr is placed between a reward name and its
		/// amount.
		/// </summary>
		private string calcStr = string.Empty;
		private string jewellStr = string.Empty;
		private string coinStr = string.Empty;
		private string friendPointStr = string.Empty;

		public PageArenaResult(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		ArenaPageManager.DataPageArenaResult dataPageArenaResult { get { return apm.dataPageArenaResult; } }
		/// <summary>
		/// The system collider stays enabled while the result page is on and is disabled again in
		/// End.
		/// </summary>
		public override void Start() {
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}
		public override void End() {
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override bool isOnTransitMode(TransitMode transitMode) { return TransitMode.Arena_Result == transitMode; }

        /// <summary>
        /// Order matters. Strings and icons must exist before UpdateSync calls SetRewardItem. The
        /// first MoveNext runs the setup up to the first yield (labels, team icons, reward preview)
        /// before the grid is repositioned and the page is shown.
        /// </summary>
        public void Open()
		{
			calcStr = mpb.ed.GetLanguageData("common_name_463");
			jewellStr = mpb.ed.GetLanguageData("common_name_73");
			coinStr = mpb.ed.GetLanguageData("common_name_72");
			friendPointStr = mpb.ed.GetLanguageData("common_name_79");

			// Presumably sets the frame style used by present icons created or edited after this
			// point.
			mpb.ed.presentIconType = ExternalData.PresentIconType.Black_Frame;
            skip = false;

            if (RewardPresentIcon == null)
            {
                RewardPresentIcon = ResourceManager.CreateObject<PresentIconBase>(dataPageArenaResult.PresentIconBasePrehab, dataPageArenaResult.PresentIconObjectAnchor.transform);
                RewardPresentIcon.cachedGameObject.SetActive(false);
            }
            if (RewardUnitIcon == null)
            {
                RewardUnitIcon = ResourceManager.CreateObject<UnitIconBase>(dataPageArenaResult.UnitIconBasePrefab, dataPageArenaResult.PresentUnitObjectAnchor.transform);
                RewardUnitIcon.iconTexture = dataPageArenaResult.UnitIconTexturePrefab.Instantiate<UITexture>(RewardUnitIcon.cachedTransform);
                RewardUnitIcon.cachedGameObject.SetActive(false);
            }

            updateEnumerator = UpdateSync();
            updateEnumerator.MoveNext();

            dataPageArenaResult.gridUnitRoot.Reposition();
			mpb.sm.TransitTo(TransitMode.Arena_Result);
		}

		/// <summary>
		/// A frame-stepped sequence: set up, wait, animate each floor crossed, animate the leftover
		/// points, pay floor rewards, wait, return to Arena_Top. Every yield hands control back to
		/// Update until the next frame.
		/// </summary>
		IEnumerator UpdateSync()
        {
            // Reads the result the server returned: points gained, final total, team, and the
            // floor events that earned rewards.
            var result = mpb.ed.pvpResultData;
            var pointList = mpb.ed.getPvPPointDatas;

            var floorEventDatas = result.pvp_floor_event_dict;
            var userPvp = result.u_pvp;

			// Reuses the floor-up controller if present, else adds one.
			var fupControl = dataPageArenaResult.FloorUpObject.GetComponent<MixUXcontroller>();
			if (fupControl == null) fupControl = dataPageArenaResult.FloorUpObject.AddComponent<MixUXcontroller>();

			// Start total = final total minus gain; with 300 final and 200 gained the animation
			// starts from 100.
			int _addPt = (int)result.get_point;
            int _totalPt = (int)userPvp.pvp_point;
            int _prevTotalPt = _totalPt - _addPt;

			// Finds the floor holding the starting total. Floors missing from pointList are
			// skipped, and each floor's minimum is the previous present floor's maximum. With
			// thresholds 0:100, 1:250, 2:450 and a start of 100, floor 0 fails since 100 < 100 is
			// false, and floor 1 (min 100, max 250) is chosen. If no floor fits, the loop ends
			// with _currentFloor equal to _maxFloor.
			int _maxFloor = result.maxFloor;
            int _currentFloor = 0;

            int _currentFloorMinPt = 0, _currentFloorMaxPt = 0;
            for (; _currentFloor < _maxFloor; _currentFloor++)
            {
                if (!pointList.ContainsKey(_currentFloor)) continue;
                _currentFloorMinPt = _currentFloorMaxPt;
                _currentFloorMaxPt = pointList[_currentFloor];

                // 開始ポイントより最大値が大きいならそこが現在のフロア
                if (_prevTotalPt < _currentFloorMaxPt)
                {
                    break;
                }
            }
            // Point width of the current floor and the gauge step per point; a zero width gives a
            // step of 0 to avoid dividing by zero. Width 150 gives a step of 1/150.
            int _fBDataRange = _currentFloorMaxPt - _currentFloorMinPt;
            float _sliderPer = _fBDataRange == 0 ? 0 : 1 / (float)(_fBDataRange);

            // ptを1本化する
            int _spanedPt = _prevTotalPt - _currentFloorMinPt;
			// _spanedPt is the points already earned inside the current floor: 100 - 100 = 0 in
			// the example, so 150 remain and the gauge starts at 0. At or past the top floor the
			// label shows 0 and the gauge is full.
			dataPageArenaResult.NotificationRankUpFloorPointLabel.text = (_maxFloor <= _currentFloor) ? "0" : (_fBDataRange - _spanedPt).ToString();
			dataPageArenaResult.FloorPointSlider.value = (_maxFloor <= _currentFloor) ? 1 : _spanedPt * _sliderPer;

			// The gained-points label counts up from 0 and the total label from the starting
			// total.
			dataPageArenaResult.resultFloorPointLabel.text = "0";
			dataPageArenaResult.totalFloorPointLabel.text = _prevTotalPt.ToString();

			// Both floor labels start on the current floor; each floor-up moves the After value
			// into Before.
			dataPageArenaResult.BeforeFloorLabel.text = dataPageArenaResult.AfterFloorLabel.text = _currentFloor.ToString();
			// A result value of 1 selects the win sprites; any other value selects the lose
			// sprites.
			dataPageArenaResult.resultSprite.spriteName = result.result == 1 ? "08_win" : "08_lose";
            dataPageArenaResult.resultBgSprite.spriteName = result.result == 1 ? "08_winfude" : "08_losefude";

			// Disabled dafore StartUp
			fupControl.cachedGameObject.SetActive(false);
			fupControl.StartUp();

			// One icon per non-null team member under unitRoot; DestroyChildren clears them at the
			// end of the sequence.
			for (int i = 0; i < result.team.Count; ++i)
			{
				if (result.team[i] == null)	continue;

				var iconBase = dataPageArenaResult.UnitIconBasePrefab.Instantiate<UnitIconBase>(dataPageArenaResult.unitRoot);
				iconBase.iconTexture = dataPageArenaResult.UnitIconTexturePrefab.Instantiate<UITexture>(iconBase.transform);
				iconBase.SetUnitDetail(result.team[i]);
			}

            // Previews the reward of the floor above; past _maxFloor the preview shows the limit
            // label instead. From floor 1 the preview is floor 2.
            uint nextRewardFloor = (uint)(_currentFloor + 1);
            SetRewardItem((int)nextRewardFloor, _maxFloor < nextRewardFloor);

            // Open's first MoveNext stops here.
            yield return null;

            // Holds for StartWaitTime seconds; the do/while yields at least one frame even when
            // the time is 0.
            float _counterLimit = dataPageArenaResult.StartWaitTime;
            do
            {
                _counterLimit -= Time.deltaTime;
                yield return null;
            } while (0 < _counterLimit);

            yield return null;

            int _lastExp = 0;
            int _spanPt = 0;
            // One pass per floor crossed, repeated while below the top floor and the final total
            // reaches the current floor's maximum. In the example 250 <= 300, so floor 1 is
            // crossed once.
            while (_currentFloor < _maxFloor && _currentFloorMaxPt <= _totalPt)
            {
                // 今回処理フロア消化pt
                _spanPt = _fBDataRange - _spanedPt;

                // 結果数字等用ループ
				float _sliderCounter = _spanedPt * _sliderPer;
                // Gauge start and the amount it grows: _spanPt is what remains of this floor (150
                // - 0 = 150).
                float _sliderCounterFinal = _spanPt * _sliderPer;
                // Each fill lasts one second of frame time; skip zeroes the timer, so the labels
                // land on their final values in one frame.
                float _lpLimitTime = 1f;
                while (0f < _lpLimitTime)
                {
                    if (skip) _lpLimitTime = 0;
                    SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                    _lpLimitTime = Mathf.Max(0f, _lpLimitTime - Time.deltaTime);
                    float _lp = 1f - _lpLimitTime;
                    // Points shown so far this pass: halfway, floor(0.5 * 150) = 75, so 75 remain,
                    // the gained label reads 75 and the total reads 175.
                    int rpt = Mathf.FloorToInt(_lp * _spanPt);
                    dataPageArenaResult.NotificationRankUpFloorPointLabel.text = (_fBDataRange - rpt - _spanedPt).ToString();
                    dataPageArenaResult.FloorPointSlider.value = _sliderCounter + (_lp * _sliderCounterFinal);
                    dataPageArenaResult.resultFloorPointLabel.text = (_lastExp + rpt).ToString();
                    dataPageArenaResult.totalFloorPointLabel.text = (_prevTotalPt + rpt).ToString();
                    yield return null;
                }

                // フロア変動
                bool floorUpAnim = true;
                // Plays the floor-up sound and effect, then waits each frame until the effect's
                // callback clears floorUpAnim.
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_RANK_UP_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                fupControl.cachedGameObject.SetActive(true);
                fupControl.PlayFloorUpUX(() => { floorUpAnim = false; });
                
                while (floorUpAnim) yield return null;

                fupControl.cachedGameObject.SetActive(false);
				// The floor just crossed ends where the next one begins.
				_currentFloorMinPt = _currentFloorMaxPt;

				// Steps to the next floor present in pointList. Without skip it stops there; with
				// skip it keeps moving up past floors whose maximum is still below the final
				// total. From 250 with a final total of 300, it stops on floor 2 (max 450).
				_currentFloor++;
				for (; _currentFloor < _maxFloor; _currentFloor++)
				{
					if (!pointList.ContainsKey(_currentFloor)) continue;
					_currentFloorMaxPt = pointList[_currentFloor];
					if (!skip || _totalPt <= _currentFloorMaxPt) break;
					_currentFloorMinPt = _currentFloorMaxPt;
				}
				// The previous After value becomes Before: the labels read 1 then 2.
				dataPageArenaResult.BeforeFloorLabel.text = dataPageArenaResult.AfterFloorLabel.text;
				dataPageArenaResult.AfterFloorLabel.text = _currentFloor.ToString();

                // フロア変動処理
                if (skip)
                {
                    // Without skip the gained label accumulates each floor's span (0 + 150 = 150).
                    // With skip, intermediate passes did not run, so it is derived as gain minus
                    // the points above the new floor's start: 200 - (300 - 250) = 150.
                    _lastExp = _addPt - (_totalPt - _currentFloorMinPt); // スキップ時は計算結果使用
                }
                else _lastExp += _spanPt;

				// The leftover animation counts from the new floor's start, and the new floor's
				// width is used for the gauge: 450 - 250 = 200.
				_prevTotalPt = _currentFloorMinPt;
				_fBDataRange = _currentFloorMaxPt - _currentFloorMinPt;

                _sliderPer = _fBDataRange == 0 ? 0 : 1 / (float)(_fBDataRange); // 次フロアの1ptあたりを算出
                _spanedPt = 0; // 経過Pt排除(次フロア用)

                // Refreshes the reward preview for the floor above the new one.
                nextRewardFloor = (uint)(_currentFloor + 1);
                SetRewardItem((int)nextRewardFloor, _maxFloor < nextRewardFloor);
                // Reaching the top floor pins the remaining label at 0 and the gauge full.
                if (_maxFloor <= _currentFloor)
                {
                    dataPageArenaResult.NotificationRankUpFloorPointLabel.text = "0";
                    dataPageArenaResult.FloorPointSlider.value = 1;
                }
            }

            yield return null;

            // 最終処理
            if (_totalPt != _prevTotalPt)
            {
                // Animates points beyond the last floor start over one second, as above: 300 - 250
                // = 50 of a 200-wide floor moves the gauge from 0 to 0.25, the remaining label to
                // 150, the gained label to 200 and the total to 300.
                int _restPt = _totalPt - _prevTotalPt; // 残りPtを算出
                float _lastSliderValue = _spanedPt * _sliderPer;
                float _lastCounter = _restPt * _sliderPer;
                float _unitCounter = 1;

                while (0 < _unitCounter)
                {
                    if (skip) _unitCounter = 0;
                    SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                    _unitCounter = Mathf.Max(0f, _unitCounter - Time.deltaTime);
                    float _unit = 1f - _unitCounter;
                    int rpt = Mathf.FloorToInt(_unit * _restPt);

                    // At the top floor the gauge and remaining label are left at full and 0; only
                    // the counters move.
                    if (_currentFloor < _maxFloor)
                    {
                        dataPageArenaResult.NotificationRankUpFloorPointLabel.text = (_fBDataRange - rpt - _spanedPt).ToString();
                        dataPageArenaResult.FloorPointSlider.value = _lastSliderValue + (_unit * _lastCounter);
                    }
                    dataPageArenaResult.resultFloorPointLabel.text = (_lastExp + rpt).ToString();
                    dataPageArenaResult.totalFloorPointLabel.text = (_prevTotalPt + rpt).ToString();
                    yield return null;
                }
            }

            // フロア報酬
            if (floorEventDatas.Count != 0)
            {
                // Builds one payment entry per floor event. A reward with no jewel, coin or friend
                // points but a valid first unit has its count replaced by that unit's unitNum from
                // the master reward data.
                List<BoxData> rewardItems = new List<BoxData>();
                foreach (var i in floorEventDatas)
                {
                    var reward = SingleObject<ExternalData>.instance.GetPvPFloorReward((int)i.Key);
                    bool isItemReward = reward.jewel > 0 || reward.coin > 0 || reward.fp > 0;
                    if (!isItemReward && reward.units != null && 0 < reward.units.Length && 0 < reward.units[0].unitId)
                    {
                        i.Value.num = (uint)reward.units[0].unitNum;
                    }
                    rewardItems.Add(i.Value);
                }

                // The payment type is set before the dialog opens, and the sequence waits until
                // the dialog's close callback clears the flag.
                bool paymentFlag = true;
                SingleObject<ExternalData>.instance.paymentItemType = ExternalData.PaymentItemType.PvP_FloorUp;
                SingleObject<CommonManager>.instance.OpenPaymentDialog(rewardItems, () => { paymentFlag = false; });

                while (paymentFlag) yield return null;
            }

            yield return null;

            // Holds for EndWaitLimitTime seconds, at least one frame, before leaving.
            float endWaitTime = dataPageArenaResult.EndWaitLimitTime;
            do
            {
                endWaitTime -= Time.deltaTime;

                yield return null;
            } while (0 < endWaitTime);
            // The team icons are destroyed right after the transit call so the next result starts
            // with an empty grid.
            mpb.sm.TransitTo(TransitMode.Arena_Top);
            dataPageArenaResult.unitRoot.DestroyChildren();
        }
		/// <summary>
		/// Advances the sequence by one step per frame after the base update and drops it once it
		/// finishes, so it is not stepped again.
		/// </summary>
		public override void Update()
		{
			base.Update();

            if (updateEnumerator != null && !updateEnumerator.MoveNext())
            {
                updateEnumerator = null;
            }
		}

        /// <summary>
        /// With the top floor reached, hides both icons and shows the limit label. Otherwise it
        /// takes the first entry, in the collection's enumeration order, whose floor is at or above
        /// nextRewardFloor, and shows a jewel, coin, friend-point or unit reward in that priority.
        /// </summary>
        public void SetRewardItem(int nextRewardFloor, bool maxFloor)
        {
            if (maxFloor)
            {
                RewardPresentIcon.cachedGameObject.SetActive(false);
                RewardUnitIcon.cachedGameObject.SetActive(false);
                dataPageArenaResult.RewardLabel.enabled = false;
                dataPageArenaResult.RewardLimitLabel.enabled = true;
                return;
            }
            var nextPvpFloorReward = mpb.ed.getPvPFloorRewards;
            string rewardName = string.Empty;
            ArenaFloorReward nextFloorReward = null;
            // With floor entries 1, 3 and 5 in that order, nextRewardFloor 2 selects floor 3.
            foreach (var i in nextPvpFloorReward)
            {
                if (nextRewardFloor <= i.Value.floor)
                {
                    nextFloorReward = i.Value;
                    break;
                }
            }
            // When no entry qualifies, the label is set to an empty string and the icons keep
            // their previous state.
            if (nextFloorReward != null)
            {
                int amount = 0;
                if (0 < nextFloorReward.jewel)
                {
                    RewardPresentIcon.EditItemData(GameConfig.PresentItemType.Jewel, 0);
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                    rewardName = jewellStr;
                    amount = nextFloorReward.jewel;
                }
                else if (0 < nextFloorReward.coin)
                {
                    RewardPresentIcon.EditItemData(GameConfig.PresentItemType.Coin, 0);
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                    rewardName = coinStr;
                    amount = nextFloorReward.coin;
                }
                else if (0 < nextFloorReward.fp)
                {
                    RewardPresentIcon.EditItemData(GameConfig.PresentItemType.FriendPoint, 0);
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                    rewardName = friendPointStr;
                    amount = nextFloorReward.fp;
                }
                else if (nextFloorReward.units != null && 0 < nextFloorReward.units.Length &&
                    0 < nextFloorReward.units[0].unitId)
                {
                    // Builds a temporary character from the first unit's level, ability and bonus
                    // fields so EditUnitData can draw the icon and return its name.
                    CharaData tempChara = new CharaData();
                    tempChara.chara_id = nextFloorReward.units[0].unitId;
                    tempChara.chara_level = nextFloorReward.units[0].unitLv;
                    tempChara.ability_count = (uint)nextFloorReward.units[0].ability;
                    tempChara.plus_a = (uint)nextFloorReward.units[0].plus_a;
                    tempChara.plus_d = (uint)nextFloorReward.units[0].plus_d;
                    tempChara.plus_s = (uint)nextFloorReward.units[0].plus_s;
                    tempChara.luck = (uint)nextFloorReward.units[0].luck;
                    RewardPresentIcon.cachedGameObject.SetActive(false);
                    RewardUnitIcon.cachedGameObject.SetActive(true);
                    rewardName = RewardUnitIcon.EditUnitData(false, false, false, tempChara, false, true, InfiniteScrollItemBase.SortType.None, null, null).nameJP;
                    amount = nextFloorReward.units[0].unitNum;
                }
                else
                {
                    RewardPresentIcon.cachedGameObject.SetActive(false);
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                }
                // The label reads name, then calcStr, then the amount; a reward with none of the
                // four kinds still gets calcStr and 0.
                rewardName += calcStr + amount;
            }
            dataPageArenaResult.RewardLabel.text = rewardName;
            dataPageArenaResult.RewardLabel.enabled = true;
            dataPageArenaResult.RewardLimitLabel.enabled = false;
        }

        /// <summary>
        /// Same display rules, driven by a box's type and count instead of the floor table; a null
        /// box leaves an empty label and the icons as they were.
        /// </summary>
        public void SetRewardItem(BoxData _boxData, bool maxFloor)
        {
            if (maxFloor)
            {
                RewardPresentIcon.cachedGameObject.SetActive(false);
                RewardUnitIcon.cachedGameObject.SetActive(false);
                dataPageArenaResult.RewardLabel.enabled = false;
                dataPageArenaResult.RewardLimitLabel.enabled = true;
                return;
            }
			string rewardName = string.Empty;
			if(_boxData != null)
			{
                GameConfig.PresentItemType type = (GameConfig.PresentItemType)_boxData.type;
                switch (type)
                {
                    case GameConfig.PresentItemType.Charactor:
                        RewardPresentIcon.cachedGameObject.SetActive(false);
                        RewardUnitIcon.cachedGameObject.SetActive(true);
                        rewardName = RewardUnitIcon.EditUnitData(false, false, false, _boxData, false, true, InfiniteScrollItemBase.SortType.None).nameJP;
                        break;
                    case GameConfig.PresentItemType.Jewel:
                        RewardPresentIcon.EditItemData(type, 0);
                        RewardUnitIcon.cachedGameObject.SetActive(false);
                        rewardName = jewellStr;
                        break;
                    case GameConfig.PresentItemType.Coin:
                        RewardPresentIcon.EditItemData(type, 0);
                        RewardUnitIcon.cachedGameObject.SetActive(false);
                        rewardName = coinStr;
                        break;
                    case GameConfig.PresentItemType.FriendPoint:
                        RewardPresentIcon.EditItemData(type, 0);
                        RewardUnitIcon.cachedGameObject.SetActive(false);
                        rewardName = friendPointStr;
                        break;
                    // Unrecognized types hide both icons but still append calcStr and the count.
                    default:
                        RewardPresentIcon.cachedGameObject.SetActive(false);
                        RewardUnitIcon.cachedGameObject.SetActive(false);
                        break;
                }
                rewardName += calcStr + _boxData.num;
			}
            dataPageArenaResult.RewardLabel.text = rewardName;
            dataPageArenaResult.RewardLabel.enabled = true;
            dataPageArenaResult.RewardLimitLabel.enabled = false;
        }
	}

	/// <summary>
	/// 結果ページ中継用
	/// </summary>
	public class PageArenaResultPrepare : PageBase
	{
		/// <summary>
		/// Relay page for Arena_ResultPrepare. It keeps the system collider enabled, like the
		/// result page, while Open prepares the result.
		/// </summary>
		public PageArenaResultPrepare(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start() {
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}
		public override void End() {
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}
		public override void Update()
		{
			base.Update();

			// Activation hands off to the result page's Open, which builds the screen and transits
			// to Arena_Result.
			if (isOnChanged && isOn)
			{
				apm.pageArenaResult.Open();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (TransitMode.Arena_ResultPrepare == transitMode);
		}
	}
	/// <summary>
	/// Data for the floor reward list.
	/// </summary>
	[System.Serializable]
	public class DataPageArenaRewardFloor
	{
		public InfiniteScrollRewardFloorList scrollList;
	}
	[System.Serializable]
	public class PageArenaRewardFloor : PageBase
	{
		ArenaPageManager.DataPageArenaRewardFloor dataPageArenaRewardFloor { get { return apm.dataPageArenaRewardFloor; } }
		public PageArenaRewardFloor(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		/// <summary>
		/// Fills the list from the floor rewards and the per-floor point thresholds each time the
		/// page starts.
		/// </summary>
		public override void Start()
		{
			base.Start();
			dataPageArenaRewardFloor.scrollList.Initialize(mpb.ed.getPvPFloorRewards, mpb.ed.getPvPPointDatas);
		}
		public override void End() { base.End(); }
		public override void Update() { base.Update(); }
		public override bool isOnTransitMode(TransitMode transitMode) { return (TransitMode.Arena_RewardFloor == transitMode); }
	}
	[System.Serializable]
	public class DataPageArenaRewardHeader
	{
		public CommonButtonSetting floorRewardButon;
		public CommonButtonSetting RankingRewardButton;
	}
	/// <summary>
	/// Header shared by the two reward tabs; it is on for either mode.
	/// </summary>
	[System.Serializable]
	public class PageArenaRewardHeader : PageBase
	{
		ArenaPageManager.DataPageArenaRewardHeader _dataPageArenaRewardHeader { get { return apm.dataPageArenaRewardHeader; } }
		public PageArenaRewardHeader(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void End() { base.End(); }
		public override void Update() { base.Update(); }

		public override bool isOnTransitMode(TransitMode transitMode) { return (transitMode == TransitMode.Arena_RewardFloor || TransitMode.Arena_RewardRanking == transitMode) ? true : false; }

		/// <summary>
		/// The two buttons are always set to opposite states. For Arena_RewardRanking, the floor
		/// button becomes NormalRed/false and the ranking button Normal/true.
		/// </summary>
		public void SetSettingArenaRewardHeader(TransitMode transitMode)
		{
			bool _isRewardFloor = TransitMode.Arena_RewardFloor == transitMode;
			_dataPageArenaRewardHeader.floorRewardButon.SetButtonType(_isRewardFloor ? CommonButtonSetting.ButtonType.Normal : CommonButtonSetting.ButtonType.NormalRed, _isRewardFloor);
			_dataPageArenaRewardHeader.RankingRewardButton.SetButtonType(_isRewardFloor ? CommonButtonSetting.ButtonType.NormalRed : CommonButtonSetting.ButtonType.Normal, !_isRewardFloor);
		}
	}
	[System.Serializable]
	public class DataPageArenaRewardRanking
	{
		public UILabel rankingLabel;
		public InfiniteScrollRewardRankingList scrollList;
	}
	/// <summary>
	/// Ranking reward page: the player's current rank and the reward table.
	/// </summary>
	[System.Serializable]
	public class PageArenaRewardRanking : PageBase
	{
		ArenaPageManager.DataPageArenaRewardRanking dataPageArenaRewardRanking { get { return apm.dataPageArenaRewardRanking; } }
		public PageArenaRewardRanking(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
			// With no ranking rewards, Start returns before touching the label or list, so they
			// keep whatever they showed before.
			if (mpb.ed.getPvPRankingRewards == null || mpb.ed.getPvPRankingRewards.Count < 1)
			{
				return;
			}
			var _rank = mpb.ed.getPvPRanking;
			// A rank below 1 displays "-".
			dataPageArenaRewardRanking.rankingLabel.text = (_rank < 1) ? "-" : _rank.ToString();
			dataPageArenaRewardRanking.scrollList.Initialize(mpb.ed.getPvPRankingRewards);
		}
		public override void End() { base.End(); }
		public override void Update() { base.Update(); }
		public override bool isOnTransitMode(TransitMode transitMode) { return (TransitMode.Arena_RewardRanking == transitMode); }
	}
	#endregion struct define

	#region MonoBehaviour methodes
	public override void Awake()
	{
		base.Awake();

		// Creates the InputManager when no instance exists yet, then reads it back.
		im = InputManager.getInstance;
		if (im == null)
		{
			InputManager.Create();
			im = InputManager.getInstance;
		}

		SetParam(SceneList.SceneArena);

		// One location item and one confirm deck per PvP team, placed side by side at x = i *
		// itemSize. An itemSize of 600 with three teams gives x positions 0, 600 and 1200.
		for (int i = 0; i < ed.userInfo.playerData.u_chara_team_pvp.Count; i++)
		{
			// ListItem
			ArenaListItem ltemp = ResourceManager.CreateObject<ArenaListItem>(
				dataPageArenaLocation.arenalocationListItemPrefab,
				dataPageArenaLocation.arenalocationListContents,
				new Vector3(i * dataPageArenaLocation.rollListAdviser.itemSize, 0f),
				Vector3.one);
			// Every item is told the total team count.
			ltemp.arenaListMax = ed.userInfo.playerData.u_chara_team_pvp.Count;

			arenalocationListItems.Add(ltemp);

			// ArenaPlayerDeck
			ArenaPlayerDeck _temp = ResourceManager.CreateObject<ArenaPlayerDeck>(
				dataPageArenaConfirm.arenaConfirmListItemPrefab,
				dataPageArenaConfirm.arenaConfirmListContents,
				new Vector3(i * dataPageArenaConfirm.rollListAdviser.itemSize, 0f),
				Vector3.one);
			dataPageArenaConfirm.arenaPlayerDeck.Add(_temp);
		}
	}

	/// <summary>
	/// Runs as a coroutine so page construction waits for common scene initialization.
	/// </summary>
	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}

		// Registration order is the order the pages are added to the page list.
		pages.AddPage(new PageArenaTop(this, rootPageArenaTop));
		pages.AddPage(new PageArenaTopNavi(this, rootPageArenaTopNavi));

		pages.AddPage(pageArenaRewardHeader = new PageArenaRewardHeader(this, rootPageArenaRewardHeader));
		pages.AddPage(new PageArenaRewardFloor(this, rootPageArenaRewardFloor));
		pages.AddPage(new PageArenaRewardRanking(this, rootPageArenaRewardRanking));

		pages.AddPage(pageArenaRankingHeader = new PageArenaRankingHeader(this, rootPageArenaRankingHeader));
		pages.AddPage(new PageArenaRankingGeneral(this, rootPageArenaRankingGeneral));
		pages.AddPage(new PageArenaRankingFriend(this, rootPageArenaRankingFriend));
		pages.AddPage(new PageArenaRankingAround(this, rootPageArenaRankingAround));
		pages.AddPage(new PageArenaRankingRecordList(this, rootPageArenaRankingRecordList));
		pages.AddPage(new PageArenaRankingRecord(this, rootPageArenaRankingRecord));

		pages.AddPage(pageArenaConfirm = new PageArenaConfirm(this, rootPageArenaConfirm));
		pages.AddPage(new PageArenaConfirmRecoverArenaPoint(this, rootPageArenaConfirmRecoverArenaPoint));
		pages.AddPage(new PageArenaConfirmRecoverArenaPointtJewelError(this, rootPageArenaConfirmRecoverArenaPointtJewelError));
		pages.AddPage(new PageArenaResultPrepare(this, rootPageArenaResultPrepare));
		pages.AddPage(pageArenaResult = new PageArenaResult(this, rootPageArenaResult));

		pages.AddPage(new PageArenaLocation(this, rootPageArenaLocation));

		pages.AddPage(pageArenaOpponentTeamConfirm = new PageArenaOpponentTeamConfirm(this, rootPageArenaOpponentTeamConfirm));

		pages.AddPage(new PageArenaLocationTopChangePosition(this, rootPageArenaLocationTopChangePosition));

		pages.AddPage(new PageArenaTopHeader(this, rootPageArenaTopHeader));

		// Shuffled before the first transit, so the confirm page has a list from the start.
		ShaffleOpponentDatas();

		// The initial page is chosen from any transit parameter, with Arena_Top as the default,
		// once the fade completes; isReady is set only then.
		cm.SceneFadeOut(() =>
		{
			TransitPage(CheckStartTransitMode(TransitMode.Arena_Top, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// Repeats the input setup and the fade-in transit when the object is re-enabled after common
	/// initialization; before that point, the Start coroutine does this work.
	/// </summary>
	private void OnEnable()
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
				TransitPage(CheckStartTransitMode(TransitMode.Arena_Top, ed.transitParam));
				isReady = true;
			});
		}
	}

	override protected void Update()
	{
		base.Update();
		// Drags the first selected unit icon by the touch movement, with y inverted to match
		// screen and local axes, while the touch is neither Out nor End.
		if (ed.GetSelectUnitIconBases.Count > 0)
		{
			if (im.Action != InputManager.TouchAction.Out && im.Action != InputManager.TouchAction.End)
			{
				ed.GetSelectUnitIconBases[0].transform.localPosition += new Vector3(im.Move.x, -im.Move.y);
			}

			// In change-position mode, the dragged icon gets a Rigidbody without gravity, added
			// once because of the GetComponent check.
			if (transitMode == TransitMode.Arena_Location_Top_ChangePosition)
			{
				if (!ed.GetSelectUnitIconBases[0].GetComponent<Rigidbody>())
				{
					Rigidbody _rigidbody = ed.GetSelectUnitIconBases[0].gameObject.AddComponent<Rigidbody>();
					_rigidbody.useGravity = false;
				}
			}
		}
	}
	#endregion
	/// <summary>
	/// Enables or disables both dragging input paths of the location roll list: its collider and
	/// its UIScrollView.
	/// </summary>
	public void SetRollListEnable(bool _isEnable)
	{
		dataPageArenaLocation.rollListAdviserCollider.enabled = _isEnable;
		dataPageArenaLocation.rollListAdviser.scrollView.GetComponent<UIScrollView>().enabled = _isEnable;
	}

	/// <summary>
	/// Asks every location item to refresh its tab from the current tab type.
	/// </summary>
	public void SetTabsState()
	{
		for (int i = 0; i < arenalocationListItems.Count; i++)
			arenalocationListItems[i].UpdateTabType();
	}

	/// <summary>
	/// Item i shows team number i + 1.
	/// </summary>
	public void SetDeckMembers()
	{
		for (int i = 0; i < arenalocationListItems.Count; i++)
		{
			var _no = i + 1;
			arenalocationListItems[i].SetDeckMembers(_no);
		}
	}

	/// <summary>
	/// Refreshes only the current team's item: team 3 uses index 2. The team number must lie
	/// between 1 and the number of items.
	/// </summary>
	public void SetDeckMemberSingle()
	{
		var _no = ed.getCurrentPvPTeamNo;
		var _i = _no - 1;
		arenalocationListItems[_i].SetDeckMembers(_no);
	}

	#region OnClick methodes
	/// <summary>
	/// Without an open PvP session, only the dialog opens and no sound plays. Otherwise the header
	/// highlight is set before the transit.
	/// </summary>
	public void OnClickArenaTop_RewardButton()
	{
		if (!ed.isExsistOpenPvP)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoOpenPvP,
				(System.Action closeDialog) =>
			{
				closeDialog.Invoke();
			});
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		pageArenaRewardHeader.SetSettingArenaRewardHeader(TransitMode.Arena_RewardFloor);
		sm.TransitTo(TransitMode.Arena_RewardFloor);
	}
	/// <summary>
	/// The sound plays before the session check. An open id below 1 means no open session; the
	/// ranking page is entered only after RankingTotal returns an accepted status.
	/// </summary>
	public void OnClickArenaTop_RankingButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		uint openPvPId = ed.getOpenPvPId;
		if (openPvPId < 1)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoOpenPvP,
				(System.Action closeDialog) =>
			{
				closeDialog.Invoke();
			});
			return;
		}
		nm.RankingTotal(
			openPvPId,
			(Net.CommonData res)=>{
				if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
				{
					sm.TransitTo(TransitMode.Arena_RankingGeneral);
					pageArenaRankingHeader.SetSettingArenaRankingHeader(TransitMode.Arena_RankingGeneral);
				}
			}
		);
	}
	/// <summary>
	/// Opens the deck-location page directly, with no request.
	/// </summary>
	public void OnClickArenaTop_EditDeckButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		sm.TransitTo(TransitMode.Arena_Location);
	}
	/// <summary>
	/// When the network manager reports the opponent list as stale, a fresh list is fetched and
	/// reshuffled, and the confirm page opens only on an accepted status. Otherwise the cached list
	/// is reshuffled and the page opens at once.
	/// </summary>
	public void OnClickArenaTop_ConfirmButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		if (!ed.isExsistOpenPvP)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoOpenPvP,
				(System.Action closeDialog) =>
				{
					closeDialog.Invoke();
				});
			return;
		}
		if (nm.CheckUpdatePvPOpponentList())
		{
			// The reshuffle runs before the status check, so it happens even when the request
			// fails.
			nm.OpponentList((Net.CommonData res) => {
				ShaffleOpponentDatas();
				if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
				{
					sm.TransitTo(TransitMode.Arena_Confirm);
				}
			});
		}
		else
		{
			ShaffleOpponentDatas();
			sm.TransitTo(TransitMode.Arena_Confirm);
		}
	}


	/// <summary>
	/// Does nothing when the general tab is already showing; getPvPId shows the no-session dialog
	/// itself and returns 0.
	/// </summary>
	public void OnClickArenaRankingHeader_GeneralButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		if (TransitMode.Arena_RankingGeneral != transitMode)
		{
			var pvPId = getPvPId();
			if (pvPId != 0)
			{
				nm.RankingTotal(pvPId,
					(Net.CommonData res)=>
					{
						if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
						{
							sm.TransitTo(TransitMode.Arena_RankingGeneral);
							pageArenaRankingHeader.SetSettingArenaRankingHeader(TransitMode.Arena_RankingGeneral);
						}
					}
				);
			}
		}
	}
	/// <summary>
	/// Same flow as the general tab, but the open-id check is written inline and RankingFriend is
	/// requested.
	/// </summary>
	public void OnClickArenaRankingHeader_FriendButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		if (TransitMode.Arena_RankingFriend != transitMode)
		{
			uint openPvPId = ed.getOpenPvPId;
			if (openPvPId < 1)
			{
				cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoOpenPvP,
					(System.Action closeDialog) =>
				{
					closeDialog.Invoke();
				});
				return;
			}
			nm.RankingFriend(
				openPvPId,
				(Net.CommonData res) =>
				{
					if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
					{
						sm.TransitTo(TransitMode.Arena_RankingFriend);
						pageArenaRankingHeader.SetSettingArenaRankingHeader(TransitMode.Arena_RankingFriend);
					}
				}
			);
		}
	}
	/// <summary>
	/// Same flow as the general tab, requesting RankingAround.
	/// </summary>
	public void OnClickArenaRankingHeader_AroundButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		if (TransitMode.Arena_RankingAround != transitMode)
		{
			var pvPId = getPvPId();
			if (pvPId != 0)
			{
				nm.RankingAround(pvPId,
					(Net.CommonData res) =>
					{
						if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
						{
							sm.TransitTo(TransitMode.Arena_RankingAround);
							pageArenaRankingHeader.SetSettingArenaRankingHeader(TransitMode.Arena_RankingAround);
						}
					}
				);
			}
		}
	}

	/// <summary>
	/// Returns the open PvP id, or 0 after opening the no-session dialog; callers treat 0 as
	/// "stop".
	/// </summary>
	private uint getPvPId()
	{
		uint openPvPId = ed.getOpenPvPId;
		if (openPvPId < 1)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoOpenPvP,
				(System.Action closeDialog) =>
			{
				closeDialog.Invoke();
			});
			return 0;
		}
		return openPvPId;
	}

	/// <summary>
	/// Requests the log list and enters the record-list page only on an accepted status; the page
	/// itself handles an empty list.
	/// </summary>
	public void OnClickArenaRankingHeader_RecordListButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		if (TransitMode.Arena_RankingRecordList != transitMode)
		{
			nm.RankingLogList((Net.CommonData res) => {
				if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
				{
					sm.TransitTo(TransitMode.Arena_RankingRecordList);
				}
			});
		}
	}
	/// <summary>
	/// Switches to the floor reward tab unless it is already showing, setting the header highlight
	/// first.
	/// </summary>
	public void OnClickArenaRewardHeader_FloorButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		if (TransitMode.Arena_RewardFloor != transitMode)
		{
			pageArenaRewardHeader.SetSettingArenaRewardHeader(TransitMode.Arena_RewardFloor);
			sm.TransitTo(TransitMode.Arena_RewardFloor);
		}
	}
	/// <summary>
	/// Same for the ranking reward tab.
	/// </summary>
	public void OnClickArenaRewardHeader_RankingButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		if (TransitMode.Arena_RewardRanking != transitMode)
		{
			pageArenaRewardHeader.SetSettingArenaRewardHeader(TransitMode.Arena_RewardRanking);
			sm.TransitTo(TransitMode.Arena_RewardRanking);
		}
	}

	/// <summary>
	/// After RankingSelf succeeds, this overload transits to the general ranking page.
	/// </summary>
	public void OnClickArenaRecordList_RecordButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		uint openPvPId = ed.getOpenPvPId;
		if (openPvPId < 1)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoOpenPvP,
				(System.Action closeDialog) =>
			{
				closeDialog.Invoke();
			});
			return;
		}
		nm.RankingSelf(
			openPvPId,
			(Net.CommonData res) => {
				if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
				{
					sm.TransitTo(TransitMode.Arena_RankingGeneral);
				}
			}
		);
	}
	/// <summary>
	/// Per-item handler from the record list: requests that session's log and opens the
	/// single-record page on success. The id is cast to uint, so a negative value would wrap to a
	/// large number.
	/// </summary>
	public void OnClickArenaRecordList_RecordButton(int arenaId)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		nm.RankingLog((uint)arenaId, (Net.CommonData res) => {
			if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
			{
				sm.TransitTo(TransitMode.Arena_RankingRecord);
			}
		});
	}

	public void OnFinishedArenaConfirm_ChangePlayerDeck(GameObject go)
	{
		
	}
	/// <summary>
	/// Left and right buttons step the player deck roll list by -1 and +1; ChangePlayerDeck ignores
	/// steps past either end.
	/// </summary>
	public void OnClickArenaConfirm_ChangePlayerDeckLeftButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		pageArenaConfirm.ChangePlayerDeck(-1);
	}
	public void OnClickArenaConfirm_ChangePlayerDeckRightButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		pageArenaConfirm.ChangePlayerDeck(1);
	}
	/// <summary>
	/// Draws a new opponent order and refreshes the three enemy slots in place.
	/// </summary>
	public void OnClickArenaConfirm_ChangeOpponent()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		ShaffleOpponentDatas();
		pageArenaConfirm.SetEnemyDeck();
	}

	/// <summary>
	/// Rebuilds the working copy from ed.getOpponentDatas, then swaps each position i with a random
	/// index in [0, Count); Unity's int Random.Range excludes the upper bound. An empty source
	/// yields an empty copy, and the property above then falls back to the source.
	/// </summary>
	private void ShaffleOpponentDatas()
	{
		_shaffledOpponentDatas = new List<PvPOopponentData>(ed.getOpponentDatas);
		for (int i = 0; i < _shaffledOpponentDatas.Count; i++)
		{
			PvPOopponentData temp = _shaffledOpponentDatas[i];
			int n = Random.Range(0, _shaffledOpponentDatas.Count);
			_shaffledOpponentDatas[i] = _shaffledOpponentDatas[n];
			_shaffledOpponentDatas[n] = temp;
		}
	}

	/// <summary>
	/// Tapping the result screen sets skip; UpdateSync reads it on later frames to finish the
	/// remaining animations immediately.
	/// </summary>
	public void OnClickArenaResult()
	{
		pageArenaResult.skip = true;
	}

	public void OnFinishedFloorUpSpriteAnimation()
	{
	}

	/// <summary>
	/// 場児チーム移動ボタン
	/// </summary>
	public void OnClickUnitPositionChangeButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// Toggles between Arena_Location and change-position mode, setting roll-list scrolling in
		// the transit callback. In any other mode no transit happens, yet the current team's
		// members are still refreshed immediately, before either callback runs.
		switch (transitMode)
		{
			case TransitMode.Arena_Location_Top_ChangePosition:
				sm.TransitTo(TransitMode.Arena_Location, () =>
				{
					SetRollListEnable(true);
				});
				break;
			case TransitMode.Arena_Location:
				sm.TransitTo(TransitMode.Arena_Location_Top_ChangePosition, () =>
				{
					SetRollListEnable(false);
				});
				break;
		}
		SetDeckMemberSingle();
	}

	/// <summary>
	/// Hands off to the unit manager's all-member change for PvP teams.
	/// </summary>
	public void OnClickUnitMemberAllChageButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		um.OnClickUnitPvPMemberAllChangeButton();
	}

	/// <summary>
	/// Plays the select sound and opens the opponent team view with the given members.
	/// </summary>
	public void OpenOpponentTeamConfimation(Dictionary<string, PvPMemberCharaData> _teamCharas)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		pageArenaOpponentTeamConfirm.Open(_teamCharas);
	}
	#endregion
}
