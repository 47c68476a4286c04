/*
 * Renders one deck entry of the location screen's rolling list. SetItem looks up the LocationDeck
 * by index in the page manager, fetches its characters from ExternalData according to the deck
 * type, then fills six unit slots and shows either the solo layout (team name, HP and cost) or the
 * multiplayer standby layout (kick buttons and player names). Start and Update count two frames
 * down before isRendered turns true. The click handlers play a select sound and then forward to
 * the rolling list, the tab state, the multiplayer kick, or a scene load.
 */
using System.Collections.Generic;
using UnityEngine;
using Net;
using ExitGames.Client.MultiplayCode;

public class LocationListItem : LanguageUtil 
{
	#region external parameter
	public ManagerPageBase					_mpb{ get; set; }
	public LocationListItemUnit[]			itemUnits		= new LocationListItemUnit[5];
	public UILabel							deckNo;
	public GameObject						TeamNumberAnchor;
	public GameObject						UnitListObjectAnchor;
	public GameObject						KickButtonsAnchor;
	public GameObject[]						KickButtons;
	public UILabel[]						PlayerNameValue;
	public GameObject						TeamInfo;
	public UILabel							teamTotalCost;
	public UILabel							teamMaxCost;
	public UILabel							teamTotalHp;
	public GameObject						normalWindow;
	public GameObject						multiWindow;
	public UIGrid							buddyGrid;
	public GameObject						LeftButton;
	public GameObject						RightButton;
	public UISprite							BG_R;
	public UISprite							BG_G;
	public UISprite							BG_B;
	#endregion

	#region internal parameter
	/// <summary>
	/// These runtime fields are public but excluded from Unity serialization, so they start at
	/// their defaults on every load.
	/// </summary>
	[System.NonSerialized]
	public int itemIndex;
	
	[System.NonSerialized]
	public int deckIndex;

	[System.NonSerialized]
	public int updateCount;
	#endregion

	#region property
	/// <summary>
	/// 初期描画済みならtrue
	/// </summary>
	public bool isRendered { get { return updateCount == 0; } }
	#endregion

	#region MonoBehaviour function
	void Start(){
		// Update decrements this once per frame, so isRendered becomes true on the second Update
		// after Start.
		updateCount = 2;
	}

	void Update () {
		// 描画遅延
		if(updateCount > 0) {
			updateCount--;
		}
	}
	#endregion

	//--------------------------------------------------

	// リストアイテム配置
	public void SetItem(int deckIndex) {
		this.deckIndex	= deckIndex;
		// deckIndex must be a valid index into the page manager's locationDecks list.
		var locationDeck	= _mpb.locationPageManager.locationDecks[deckIndex];

		// Solo decks of both friend variants share one layout; a MultiStandby deck gets the
		// multiplayer layout with player names.
		switch(locationDeck.deckType) {
		case LocationDeck.DeckType.DeckMembersWithFriend:
		case LocationDeck.DeckType.DeckMembersWithoutFriend:
			SetTeamCharas(locationDeck.teamNo, GetCharaDatas(locationDeck), locationDeck.isChangePosition);
			break;
		case LocationDeck.DeckType.MultiStandby:
			SetMultiTeamCharas(locationDeck.teamNo, GetCharaDatas(locationDeck), locationDeck.playerNames);
			break;
		}
	}

	private List<CharaData> GetCharaDatas(LocationDeck locationDeck) {
		// If the deck type matches no case, the empty list is returned.
		var teamCharas  = new List<CharaData>();
		switch(locationDeck.deckType) {
		case LocationDeck.DeckType.DeckMembersWithFriend:
			// The WithFriend type passes true and the WithoutFriend type passes false; both look
			// data up by the one-based team number.
			teamCharas		= ed.GetTeamCharaDatas((uint)locationDeck.teamNo, true);
			break;
		case LocationDeck.DeckType.DeckMembersWithoutFriend:
			teamCharas		= ed.GetTeamCharaDatas((uint)locationDeck.teamNo, false);
			break;
		case LocationDeck.DeckType.MultiStandby:
			// Standby decks ignore teamNo and use the shared multiplayer team data.
			teamCharas		= ed.getMultiTeamCharaData;
			break;
		}
		return teamCharas;
	}

	//Teamデータの挿入
    private void SetTeamCharas(int _team_no, List<CharaData> teamCharas, bool _isChangePosition = false) {
		// 編成数の取得
		int deck_nums = ed.userInfo.playerData.u_chara_team_mission.Count ;
		// Shows the team name and the total number of mission teams, e.g. "name/4" when the player
		// has four teams.
		deckNo.text = ed.GetMissionTeamName(_team_no) + "/" + deck_nums.ToString();

        // Any index the list cannot supply is caught and leaves charaData null, so a team of four
        // leaves slots 4 and 5 empty.
        for(int i = 0; i < 6; i++) {
			CharaData charaData = null;
			try {
				charaData = teamCharas[i];
			}
			catch(System.Exception) {
			}

			// A slot counts as the leader only when its locaionId is 5.
			bool isLeader = itemUnits[i].locaionId == 5;
			itemUnits[i].SetState(i, charaData, _isChangePosition, isLeader, ed);
		}

		//cost設定
		teamTotalHp.text	= ed.GetMissionTeamHP((uint)_team_no).ToString();
		teamTotalCost.text	= ed.GetMissionTeamCost((uint)_team_no).ToString();
		teamMaxCost.text	= ed.getMaxTeamCost.ToString();
		
		SetLocationActiveAnchor();
		SetBuddyMode();

		// The three background tints are fixed values and are reapplied on every solo render.
		BG_R.color	= new Color(0.8509804f, 0.17254902f, 0.25490198f);
		BG_G.color	= new Color(0.3019608f, 0.5411765f, 0.23921569f);
		BG_B.color	= new Color(0.15686275f, 0.49019608f, 0.8f);

		TeamInfo.SetActive(true);
    }

	private void SetMultiTeamCharas(int _team_no, List<CharaData> teamCharas, List<string> playerNames) {

		for(int i = 0; i < 6; i++) {
			CharaData charaData = null;
			// Missing positions get a fresh empty CharaData instead of null, e.g. with two
			// characters, slots 2 to 5 receive blanks.
			if(teamCharas.Count < (i + 1)) {
				charaData = new CharaData();
			}
			else {
				charaData		= teamCharas[i];
			}
			// In standby, every slot is passed with repositioning off and the leader flag set.
			itemUnits[i].SetState(i, charaData, false, true, ed);
		}
		SetLocationActiveAnchor();
		SetBuddyMode(true) ;

		// Kick button i-1 belongs to player i (second or third) and is shown only while the room
		// holds more than i players, e.g. two players show just the first button.
		for(int i=1; i<3; i++) {
			if(i < MultiplayManager.instance.PlayerCountInRoom) {
				KickButtons[i-1].SetActive(true);
			}	else {
				KickButtons[i-1].SetActive(false);
			}
		}

		// playerNames must hold at least as many entries as there are labels; the LocationDeck
		// constructor supplies three.
		for(int i=0; i<PlayerNameValue.Length; i++) {
			PlayerNameValue[i].text = playerNames[i];
		}

		TeamInfo.SetActive(false);
	}

	public void SetBuddyMode(bool _isMultiMode = false)
	{
		normalWindow.SetActive(!_isMultiMode);
		multiWindow.SetActive(_isMultiMode);

		// Multiplayer spaces the buddy cells 8 apart and anchors the grid at x -36; the normal
		// layout uses spacing 0 and x -38.
		buddyGrid.cellWidth = _isMultiMode ? (int)8 : (int)0;
		buddyGrid.enabled = true ;

		var pos		= new Vector3((_isMultiMode ? -36 : -38), -31) ;
		buddyGrid.transform.localPosition	= pos ;

	}

	// 状況に合わせてActiveの状態変更する
	private void SetLocationActiveAnchor() {

		// The target transition mode picks which anchors are visible; any mode not listed leaves
		// both anchors unchanged.
		switch ((TransitMode)ed.transitParam.to) {
		case TransitMode.Location_Top:
		case TransitMode.Location_Top_mission_Solo_Setting:
		case TransitMode.Location_Top_mission_Host_Setting:
		case TransitMode.Location_Top_mission_Guest_Setting:
		case TransitMode.Location_Top_ChangePosition:
		case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
			TeamNumberAnchor.SetActive(true);
			KickButtonsAnchor.SetActive(false);
			break;
		case TransitMode.Location_Top_mission_Host_standby:
			TeamNumberAnchor.SetActive(false);
			KickButtonsAnchor.SetActive(true);
			break;
		case TransitMode.Location_Top_mission_Guest_standby:
			TeamNumberAnchor.SetActive(false);
			KickButtonsAnchor.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// NameList may not be longer than PlayerNameValue, because each name is written to the label
	/// at the same index.
	/// </summary>
	public void SetPlayerNameList(List<string> NameList) {
		for(int i=0; i<NameList.Count; i++) {
			PlayerNameValue[i].text = NameList[i];
		}
	} 

	public void UpdateTabType() {
		// The position-change button is usable only on the parameter tab and greyed out on both
		// skill tabs; any other tab value changes nothing.
		switch(ed.tabItemTypeLocation) {
		case ExternalData.TabItemTypeLocation.Parameter:
			_mpb.locationPageManager.dataPageLocationTop.CbsUnitPositionChangeButton.ChangeGrayOutMode(false);
			break;
		case ExternalData.TabItemTypeLocation.BadySkill:
		case ExternalData.TabItemTypeLocation.FieldSkill:
			_mpb.locationPageManager.dataPageLocationTop.CbsUnitPositionChangeButton.ChangeGrayOutMode(true);
			break;
		}
	}

	#region OnClkEvents
	/// <summary> 左ボタン押下時の処理 </summary>
	public void OnClickDeckLeftButton() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume, false);
		// Moves the list centre one item left; range handling is left to rollListAdviser.
		var idx = _mpb.locationPageManager.dataPageLocationTop.rollListAdviser.GetCenterItemIndex() ;
		_mpb.locationPageManager.dataPageLocationTop.rollListAdviser.SetCenterChild( idx - 1 ) ;
	}

	/// <summary> 右ボタン押下時の処理 </summary>
	public void OnClickDeckRightButton() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume, false);
		var idx = _mpb.locationPageManager.dataPageLocationTop.rollListAdviser.GetCenterItemIndex() ;
		_mpb.locationPageManager.dataPageLocationTop.rollListAdviser.SetCenterChild( idx + 1 ) ;
	}

	public void OnClick2ndKickButton() {
		// Player index 1 matches the first kick button shown in SetMultiTeamCharas, and index 2
		// the second.
		MultiplayManager.instance.KickPlayerByIndex(1);
	}

	public void OnClick3rdKickButton() {
		MultiplayManager.instance.KickPlayerByIndex(2);
	}

	/// <summary> パラメータタブ選択時の処理 </summary>
	public void OnClickParameterTab() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume, false);
		// The tab choice is stored in ExternalData first, then the page manager refreshes its
		// tabs.
		ed.tabItemTypeLocation = ExternalData.TabItemTypeLocation.Parameter;
		_mpb.locationPageManager.SetTabsState();
	}
	/// <summary> スキルタブ選択時の処理 </summary>
	public void OnClickBadySkillTab() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume, false);
		ed.tabItemTypeLocation = ExternalData.TabItemTypeLocation.BadySkill;
		_mpb.locationPageManager.SetTabsState();
	}
	/// <summary> リーダースキルタブ選択時の処理 </summary>
	public void OnClickFieldSkillTab() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume, false);
		ed.tabItemTypeLocation = ExternalData.TabItemTypeLocation.FieldSkill;
		_mpb.locationPageManager.SetTabsState();
	}

	// ストーリー選択
	public void OnClickMissionStart()
	{
		// ゲーム開始前(ストーリー)処理
		var mst_mission_data = ed.GetMissionInfo(ed.missionId) ;

		// A prologue id below 1 means no prologue, so the flow goes straight to solo stage
		// selection; otherwise the story player scene loads first.
		if( mst_mission_data.prologueEventId < 1 )
		{
			um.OnClickSelectMissionStageSolo();
			return ;
		}

		sm.LoadScene( SceneList.SceneStoryPlayer, TransitMode.StoryPlayer_Top );
	}
	#endregion

}
