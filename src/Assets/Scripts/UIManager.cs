/*
 * Routes the game's menu buttons, footer tabs, unit selection, purchases and multiplayer lobby
 * events to scene changes and server requests. Most handlers read and write shared selection state
 * in ExternalData (ed), call a NetworkManager (nm) request, and in its callback either load a
 * scene through SceneManager (sm) or open a CommonManager (cm) dialog. Unit screens work in two
 * steps: OnClickSelectChara adds or removes entries in ed.selectCharaList, and the commit handlers
 * turn those entries into team slots and then clear the list. Multiplayer runs through callbacks
 * registered in ConnectMultiHost or ConnectMultiGuest. Those callbacks fill the add and remove ID
 * lists and the isChangePlayerList and isReceiveMissionData flags, which polling methods such as
 * TryTransitToGuestStandby and CheckReceiveMissionDataGuest later consume and reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.Serialization;
using ExitGames.Client.MultiplayCode;

using Net;

/// <summary>
/// UIManager
/// </summary>
public class UIManager : SingleObject<UIManager>
{
	//======================================================================
	// 定数
	//----------------------------------------------------------------------
	//  フッターの種類
	//======================================================================
	public enum FooterType
	{
		/// <summary>
		/// Order matters: OnClickFooter parses the first character of the footer object's name as
		/// an int and compares it with these values, so a name starting with 0 opens Home and one
		/// starting with 5 opens Other.
		/// </summary>
		Home,
		Unit,
		Gacha,
		Shop,
		Friend,
		Other,
	}
	//======================================================================
	// 定数
	//----------------------------------------------------------------------
	//  ミッションの種類
	//======================================================================
	public enum MissionType
	{
		StoryNormal,
		StoryHard,
		Event,
	}
	//======================================================================
	// 定数
	//----------------------------------------------------------------------
	//  ユニットメニューの種類
	//======================================================================
	public enum UnitMenuType
	{
		/// <summary>
		/// OnClickSelectUnitMenu casts its _menuId straight to this enum, so the values are
		/// positional: 0 is Location and 5 is Album.
		/// </summary>
		Location,
		Mix,
		Evolve,
		Sell,
		UnitList,
		Album,
	}
	//======================================================================
	// 定数
	//----------------------------------------------------------------------
	//  ショップメニューの種類
	//======================================================================
    public enum ShopMenuType
	{
		/// <summary>
		/// OnClickSelectShopMenu casts _menuId to this enum, so JewellPurchase is 0,
		/// RecoverArenaPoint is 2 and FriendListExtend is 4; reordering changes which button does
		/// what.
		/// </summary>
		JewellPurchase,
		RecoverStamina,
		RecoverArenaPoint,
		UnitListExtend,
		FriendListExtend,
	}
	//======================================================================
	// 定数
	//----------------------------------------------------------------------
	//  その他メニューの種類
	//======================================================================
	public enum OtherMenuType
	{
		/// <summary>
		/// OnClickSelectOtherMenu casts _menuId to this enum, so the values are positional from
		/// Setting as 0 to ConfirmSettlement as 17, and inserting a value shifts every later menu.
		/// </summary>
		Setting,
		Support,
		Help_Main,
		ConfirmJewellNum,
		ConfirmLogin,
		ChangePlayerName,
		DataTakeOver,
		Agreement_Top,
		PrivacyPolicy,
		CopyRight,
		RightsExpression,
		GoToTitle,
		Help_Sub,
		Help_Description,
		ConfirmAgreement,
		ConfirmBirthDay,
		ConfirmQuotient,
		ConfirmSettlement,
	}
	//======================================================================
	// 定数
	//----------------------------------------------------------------------
	//  フレンドメニューの種類
	//======================================================================
	public enum FriendMenuType
	{
		/// <summary>
		/// OnClickSelectFriendMenu casts _menuId to this enum, so FriendList is 0 and RequestList
		/// is 4.
		/// </summary>
		FriendList,
		SerchFriend,
		MailBox,
		AcceptList,
		RequestList,
	}

	//ゲッター
	public SceneManager sm				{ get { return SceneManager.instance; } }
	/// <summary>
	/// Each getter reads the singleton instance on every call, so nothing is cached here and the
	/// result is whatever instance the manager holds at that moment.
	/// </summary>
	public NetworkManager nm			{ get { return NetworkManager.instance; } }
	public ExternalData ed				{ get { return ExternalData.instance; } }
	public CommonManager cm				{ get { return CommonManager.instance; } }
    public PurchaseManager pm           { get { return PurchaseManager.instance; } }

	/// <summary>
	/// The multiplayer failure paths in FailedConnectMulti and FailedCreateRoom set this back to
	/// false; it is hidden from the Inspector but stays public for other code to set.
	/// </summary>
	[HideInInspector]
	public bool isClickStandbyOk = false;

	/// <summary>
	/// Scratch lists that ListupChangeGuest fills with guest IDs that joined or left compared with
	/// MultiplayManager.playerIdList. UpdateMultiGuestData applies them and clears them, so the two
	/// must run in that order or IDs pile up across callbacks.
	/// </summary>
	readonly List<string> addPlayerIDs = new List<string>();
	readonly List<string> removePlayerIDs = new List<string>();
	/// <summary>
	/// Number of empty room list checks left before CheckRoomList gives up; ConnectMultiGuest sets
	/// it to 3, and closing the failure dialog resets it to 3.
	/// </summary>
	public int retryRoomListCount;
	/// <summary>
	/// Reset to false each time a guest connection starts.
	/// </summary>
	public bool isInitializedPageFriendMulti = false;
	/// <summary>
	/// Set when the host's guest list changes or when a guest receives a new player list;
	/// TryTransitToGuestStandby consumes it.
	/// </summary>
	public bool isChangePlayerList = false;
	/// <summary>
	/// Set by the guest callback once this player's entry arrives in the host's guest info list;
	/// CheckReceiveMissionDataGuest consumes it.
	/// </summary>
	public bool isReceiveMissionData = false;

	/// <summary>
	/// フッターが押された時に動作する関数
	/// </summary>
	public void OnPressFooter(CommonFooterObject _footerObject)
	{
		//現在のシーンに対応したフッターなら動作カット
		if(SceneManager.isInstance)
		{
			// The flash is skipped when the footer's scene list contains the current scene, unless
			// isForceFlash is set. With no SceneManager instance or no current scene, the check is
			// skipped and the flash turns on.
			TransitParam nowPram = sm.nowScene;
			if(nowPram != null)
			{
				for(int i = 0; i < _footerObject.scene.Length; i++)
				{
					if(nowPram.scene == _footerObject.scene[i].ToString() && _footerObject.isForceFlash == false)
					{
						return;
					}
				}
			}
		}
		
		_footerObject.SetFlashOn();
	}
	/// <summary>
	/// フッターが押された（離された）時に動作する関数
	/// </summary>
	public void OnReleaseFooter(CommonFooterObject _footerObject)
	{
		//現在のシーンに対応したフッターなら動作カット
		if(SceneManager.isInstance)
		{
			// Uses the same current-scene test as OnPressFooter, so a footer that did not flash on
			// press is also left alone on release.
			TransitParam nowPram = sm.nowScene;
			if(nowPram != null)
			{
				for(int i = 0; i < _footerObject.scene.Length; i++)
				{
					if(nowPram.scene == _footerObject.scene[i].ToString() && _footerObject.isForceFlash == false)
					{
						return;
					}
				}
			}
		}
		
		_footerObject.SetFlashOff();
	}
	/// <summary>
	/// フッターがクリックされた時に動作する関数
	/// </summary>
	public void OnClickFooter(GameObject _gameObject)
	{
		// The tab number comes from the first character of the object name. For example, a button
		// named "2Gacha" gives "2", which parses to 2 and matches FooterType.Gacha; a name that
		// does not start with a digit makes int.Parse throw.
		string charFooterType = _gameObject.name.Substring(0, 1);
		int footerType = int.Parse(charFooterType);

		//マルチと単であるかの判定
		bool isMulti = MultiplayManager.instance.CurrentRoom != null;

		// Outside a room the multiplayer connection is dropped before the tab changes; inside a
		// room it stays up, and isMulti is passed to every LoadScene call below.
		if(!isMulti)
		{
			//単ならマルチプレイ切断
			sm.DisconnectMultiPlay();
		}
	
		//選択音
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );
	
		// A digit with no matching FooterType, such as 7, plays the select sound and then loads
		// nothing.
		switch(footerType)
		{
		case (int)FooterType.Home		:
			sm.LoadScene(
				SceneList.SceneHome,
				TransitMode.Home_Home,
				false,
				isMulti);
			break;
		case (int)FooterType.Unit		:
			sm.LoadScene(
				SceneList.SceneUnitMenu,
				TransitMode.UnitMenu_Top,
				false,
				isMulti);
			break;
		case (int)FooterType.Gacha		:
			sm.LoadScene(
				SceneList.SceneGacha,
				TransitMode.Gasha_Top,
				false,
				isMulti);
			break;
		case (int)FooterType.Shop		:
			sm.LoadScene(
				SceneList.SceneShop,
				TransitMode.Shop_MenuTop,
				false,
				isMulti);
			break;
		case (int)FooterType.Friend		:
			sm.LoadScene(
				SceneList.SceneFriendMenu,
				TransitMode.Friend_Menu_Top,
				false,
				isMulti);
			break;
		case (int)FooterType.Other		:
			sm.LoadScene(
				SceneList.SceneOtherMenu,
				TransitMode.OtherMenu_Top,
				false,
				isMulti);
			break;
		}
	}
	/// <summary>
	/// 戻るボタンをクリックした時に動作
	/// </summary>
	public void OnClickBackButton()
	{
		//選択音
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, ExternalData.instance.getSEVolume );

		// LoadScene with no arguments serves as the back step; the cancel sound plays first
		// wherever it leads.
		sm.LoadScene();
	}
	/// <summary>
	/// ミッション開始ボタン（ソロ）がクリックされた時に動作する関数
	/// </summary>
	public void OnClickSelectMissionStageSolo()
	{
		// The start button on the cached location page is disabled before the request so it cannot
		// be pressed again while the request is pending; if the page is not cached, nothing is
		// disabled or re-enabled.
		ManagerPageBase pageBase = sm.GetSceneCache(SceneList.SceneLocation);
		if(pageBase != null)
		{
			pageBase.locationPageManager.SetMissionStartButtonActive(false);
		}
		// Solo reads ed.userInfo.missionId, which the mission select handlers further down set.
		uint missionId = ed.userInfo.missionId;
		MissionInfo missionInfo = ed.GetMissionInfo(missionId);
		// Sub-mission tracking is rebuilt from this mission's sub-mission list before the battle
		// starts.
		ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(missionInfo.subMission);
		// Sends the mission ID, an empty ushort array and the chosen support player's character
		// details from ed.userInfo.friendData. The luck value is sent one higher than the stored
		// value, and 50u is passed as a fixed argument.
		nm.StartSolo(
			missionId,
			new ushort[0],
			ed.userInfo.friendData.player_id,
			ed.userInfo.friendData.chara_id,
			ed.userInfo.friendData.chara_level,
			ed.userInfo.friendData.skill_level,
			ed.userInfo.friendData.ability_count,
			ed.userInfo.friendData.luck + 1u,
			50u,
			(res) =>
			{
				// Any status other than 200 turns the start button back on so the player can try
				// again.
				if(res.status_code != 200 && pageBase != null)
				{
					pageBase.locationPageManager.SetMissionStartButtonActive(true);
				}
				if(NetworkManager.IsMissionResponseOk((StatusCode)res.status_code))
				{
					// The transit mask goes on before the header stamina update, and the battle
					// loader scene loads only when HeaderStaminaInfoUpdate calls back.
					cm.SetTransitMaskCollider(true);
					ed.userInfo.DeleteNewMission(ed.userInfo.missionId);
					cm.HeaderStaminaInfoUpdate(
						missionInfo.stamina,
						() => {
							sm.LoadScene(SceneList.SceneBattleLoader, TransitMode.BattleLoader_PageTop);
						});
				}
			});
	}
	/// <summary>
	/// ミッション開始ボタン（マルチ・ホスト）がクリックされた時に動作する関数
	/// </summary>
	public void OnClickSelectMissionStageMultiHost()
	{
		// ゲストがいない場合は開始できない
		if(MultiplayManager.instance.PlayerCountInRoom < 2)
		{
			// With fewer than 2 players, that is only the host, a dialog is shown and nothing else
			// changes; its close action is passed back and simply invoked.
			cm.OpenConfirmDialog(
				CommonManager.ConfirmDialogType.MultiNoMember,
				(closeDialogOK) =>
				{
					closeDialogOK();
				});
			return;
		}
		ManagerPageBase pageBase = sm.GetSceneCache(SceneList.SceneLocation);
		if(pageBase != null)
		{
			pageBase.locationPageManager.SetMissionStartButtonActive(false);
		}
		// The transit mask stays on until the StartMultiHost response arrives. The success
		// callback always turns it off; the failure callback does so only for statuses that
		// IsMissionResponseOk rejects.
		cm.SetTransitMaskCollider(true);
		// The host's mission ID comes from selectMissionData, not from ed.userInfo.missionId as on
		// the solo path.
		uint missionId = (uint)ed.userInfo.selectMissionData.mission_id;
		MissionInfo missionInfo = ed.GetMissionInfo(missionId);
		ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(missionInfo.subMission);
		cm.HeaderStaminaInfoUpdate(
			missionInfo.stamina,
			() => {
				// The room is hidden and StandbyToBattle is sent before the server request, so the
				// room is no longer listed while the battle starts.
				MultiplayManager.instance.CurrentRoom.IsVisible = false;
				MultiplayManager.instance.StandbyToBattle();

				// ゲストのプレイヤーＩＤを集める
				int guestCount = ed.multi_player_list.multi_guest.Count;
				ulong[] guestPlayerIds = new ulong[guestCount];
				int index = 0;
				foreach(MultiJoinPlayerData guest in ed.multi_player_list.multi_guest.Values)
				{
					if(guest != null)
					{
						guestPlayerIds[index++] = guest.player_id;
					}
				}

				nm.StartMultiHost(
					missionId,
					new List<ushort>().ToArray(),
					guestPlayerIds,
					(res) =>
					{
						cm.SetTransitMaskCollider(false);
						if(NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
						{
							// ゲストごとのミッション情報を作成して送信する
							Dictionary<string, GuestPlayerinfoData> guestInfoList = nm.startMultiHostData.guest_player_info_list;
							// Each guest gets its own ResStartSolo. u_status, hash and enemy_sets
							// are copied from the host's start data, while drop_units and
							// drop_gems come from that guest's entry. Keys are player IDs as
							// strings, which MultiplayCallbackGuest matches against ed.getPlayerId
							// converted the same way.
							Dictionary<string, NetworkManager.ResStartSolo> sendGuestInfo = new Dictionary<string, NetworkManager.ResStartSolo>();
							foreach(GuestPlayerinfoData guestInfo in guestInfoList.Values)
							{
								string playerId = guestInfo.player_id.ToString();
								// Dictionary.Add throws if two guest entries share a player ID.
								sendGuestInfo.Add(playerId, new NetworkManager.ResStartSolo());
								sendGuestInfo[playerId].u_status = nm.startMultiHostData.u_status;
								sendGuestInfo[playerId].hash = nm.startMultiHostData.hash;
								sendGuestInfo[playerId].enemy_sets = nm.startMultiHostData.enemy_sets;
								sendGuestInfo[playerId].drop_units = guestInfo.drop_units;
								sendGuestInfo[playerId].drop_gems = guestInfo.drop_gems;
							}
							string guestInfoJson = StringUtil.Serialize(sendGuestInfo, true);
							// The JSON is sent to the room with the current TickCount as the
							// second argument; guests read it in MultiplayCallbackGuest under the
							// GuestInfoList kind.
							MultiplayManager.instance.SendGuestInfoList(guestInfoJson, (uint)System.Environment.TickCount);
							// The host loads the battle scene right after sending and only then
							// clears the new-mission mark.
							sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
							ed.userInfo.DeleteNewMission(ed.userInfo.missionId);
						}
					},
					(failedRes) =>
					{
						// Only statuses that IsMissionResponseOk rejects restore the start button
						// and lift the mask.
						if(NetworkManager.IsMissionResponseOk((StatusCode)failedRes.status_code) == false)
						{
							if(pageBase != null)
							{
								pageBase.locationPageManager.SetMissionStartButtonActive(true);
							}
							cm.SetTransitMaskCollider(false);
						}
					});
			});
	}
	/// <summary>
	/// ミッション開始（マルチ・ゲスト）
	/// </summary>
	public void OnClickSelectMissionStageMultiGuest()
	{
		// If the host is still in the room, the guest goes straight to battle, using the mission
		// data MultiplayCallbackGuest stored earlier.
		if(MultiplayManager.instance.IsHostPlayerExist)
		{
			ed.userInfo.DeleteNewMission(ed.userInfo.missionId);
			MultiplayManager.instance.StandbyToBattle();
			sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
		}
		else
		{
			// ホストがいない場合はルーム解散
			cm.OpenConfirmDialog(
				CommonManager.ConfirmDialogType.MultiGuestRoomBreakUp,
				(dialogYes) =>
				{
					dialogYes();
					// Confirming the dialog stops the multiplayer connection and returns to the
					// guest mission setting screen.
					MultiplayManager.instance.ConnectStop();
					sm.TransitTo(TransitMode.Location_Top_mission_Guest_Setting);
				});
		}
	}
	/// <summary>
	/// ユニットメニューがクリックされた時に動作する関数
	/// </summary>
	public void OnClickSelectUnitMenu(int _menuId)
	{
		// Both the multi-select list and the single selection are cleared, so the unit screen that
		// opens starts with nothing selected.
		ed.ClearAllSelectCharaData();
		ed.ClearSelectCharaData();
		
		//選択音
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );

		// _menuId is cast straight to UnitMenuType, so an unknown number plays the sound and does
		// nothing else.
		switch((UnitMenuType)_menuId)
		{
		case UnitMenuType.Location		:
			sm.LoadScene(
				SceneList.SceneLocation,
				TransitMode.Location_Top);
			break;
		case UnitMenuType.Mix			:
			sm.LoadScene(
				new TransitParam(
					SceneList.SceneUnit,
					TransitMode.Unit_MixSelect));
			break;
		case UnitMenuType.Evolve		:
			sm.LoadScene(
				new TransitParam(
					SceneList.SceneUnit,
					TransitMode.Unit_EvolveSelect));
			break;
		case UnitMenuType.Sell			:
			sm.LoadScene(
				new TransitParam(
					SceneList.SceneUnit,
					TransitMode.Unit_SellAddMulti));
			break;
		case UnitMenuType.UnitList		:
			sm.LoadScene(
				SceneList.SceneUnit,
				TransitMode.Unit_Top);
			break;
		case UnitMenuType.Album			:
			sm.LoadScene(
				new TransitParam(
					SceneList.SceneUnit,
					TransitMode.Unit_Album_Top));
			break;
		}
	}
	/// <summary>
	/// ショップメニューがクリックされた時に動作する関数
	/// </summary>
	public void OnClickSelectShopMenu(int _menuId)
	{
		// Returns before the sound plays if the shop page is not cached, so the button is silent
		// outside the shop scene.
		ManagerPageBase pageBase = sm.GetSceneCache(SceneList.SceneShop);
		if(pageBase == null)
		{
			return;
		}
		
		//選択音
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );
		
		switch((ShopMenuType)_menuId)
		{
		// Jewel purchase goes through ToJewelPurchase, where the birthday and age checks decide
		// which shop screen opens.
		case ShopMenuType.JewellPurchase	:
			ToJewelPurchase();
			break;
		case ShopMenuType.RecoverStamina	:
			sm.LoadScene(
				SceneList.SceneShop,
				TransitMode.Shop_StaminaRecovery);
			break;
		case ShopMenuType.UnitListExtend	:
			sm.LoadScene(
				SceneList.SceneShop,
				TransitMode.Shop_UnitListExtend);
			break;
		case ShopMenuType.FriendListExtend	:
			sm.LoadScene(
				SceneList.SceneShop,
				TransitMode.Shop_FriendListExtend);
			break;
		case ShopMenuType.RecoverArenaPoint	:
			sm.LoadScene(
				SceneList.SceneShop,
				TransitMode.Shop_RecoverArenaPoint);
			break;
		}
	}
	/// <summary>
	/// その他メニューがクリックされた時に動作する関数
	/// </summary>
	public void OnClickSelectOtherMenu(int _menuId)
	{
		// Same guard as the shop menu: without a cached other-menu page, the click is ignored and
		// no sound plays.
		ManagerPageBase pageBase = sm.GetSceneCache(SceneList.SceneOtherMenu);
		if(pageBase == null)
		{
			return;
		}
		
		//選択音
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );
		
		switch((OtherMenuType)_menuId)
		{
		case OtherMenuType.Setting		:
			// The settings page opens in place, and its close action returns to the other menu
			// top.
			pageBase.otherMenuPageManager.pageOtherMenuSetting.Open(
				false,
				() => {
					sm.TransitTo(TransitMode.OtherMenu_Top);
				});
			break;
		case OtherMenuType.Support		:
			Application.OpenURL(ed.getSupportURL);
			break;
		case OtherMenuType.Help_Main	:
			// A connecting overlay covers the screen while all help textures load in a coroutine
			// started on the page object; the overlay closes only after the help screen transition
			// is requested.
			cm.ConnectOpen();
			pageBase.StartCoroutine(AssetBundleResource.ABRManager.instance.LoadAllHelpTextures(
				() => {
					sm.TransitTo(TransitMode.OtherMenu_HelpMain);
					cm.ConnectClose();
				}));
			break;
		case OtherMenuType.ConfirmJewellNum		:
			// The jewel confirm screen opens only when the Date request returns OK; any other
			// status leaves the player on the current screen.
			pageBase.nm.Date(
				(res) => {
            		var status = (StatusCode)res.status_code;
			        switch (status)
    				{
			            case StatusCode.OK:
							sm.TransitTo(TransitMode.OtherMenu_JewelConfirm);
							break;
						default:
							break;
					}
				});
			break;
		case OtherMenuType.ConfirmLogin	:
			sm.TransitTo(TransitMode.OtherMenu_LoginConfirm);
			break;
		case OtherMenuType.ChangePlayerName			:
			sm.TransitTo(TransitMode.OtherMenu_Rename);
			break;
		case OtherMenuType.DataTakeOver	:
			sm.TransitTo(TransitMode.OtherMenu_Inherit_Top);
			break;
		case OtherMenuType.CopyRight	:
			sm.TransitTo(TransitMode.OtherMenu_CopyRight);
			break;
		case OtherMenuType.Agreement_Top:
			// On the Japan build the agreement is shown in the app; other builds open
			// ed.agreementURL in the external browser. Privacy policy below follows the same rule.
			if(SystemConfig.isJapanRom)
			{
				sm.TransitTo(TransitMode.OtherMenu_Agreement_Top);
			}
			else
			{
				Application.OpenURL(ed.agreementURL);
			}
			break;
		case OtherMenuType.PrivacyPolicy:
			if(SystemConfig.isJapanRom)
			{
				sm.TransitTo(TransitMode.OtherMenu_PrivacyPolicy);
			}
			else
			{
				Application.OpenURL(ed.privacyPolicyURL);
			}
			break;
		case OtherMenuType.RightsExpression:
			sm.TransitTo(TransitMode.OtherMenu_RightsExpression);
			break;
		case OtherMenuType.GoToTitle:
			CheckTitleMoveDialog();
			break;
		case OtherMenuType.Help_Sub		:
			sm.TransitTo(TransitMode.OtherMenu_HelpSub);
			break;
		case OtherMenuType.Help_Description:
			sm.TransitTo(TransitMode.OtherMenu_HelpDescription);
			break;
		case OtherMenuType.ConfirmAgreement	:
			// The agreement, quotient and settlement texts share one popup; only the data passed
			// in differs, and the close action just closes the popup.
			cm.AgreementOpen(
				ed.GetAgreementData(),
				() => {
					cm.AgreementClose();
				});
			break;
		case OtherMenuType.ConfirmBirthDay:
			sm.TransitTo(TransitMode.OtherMenu_BithDayConfirm);
			break;
		case OtherMenuType.ConfirmQuotient:
			cm.AgreementOpen(
				ed.GetQuotientData(),
				() => {
					cm.AgreementClose();
				});
			break;
		case OtherMenuType.ConfirmSettlement:
			cm.AgreementOpen(
				ed.GetSettlementData(),
				() => {
					cm.AgreementClose();
				});
			break;
		}
	}
	/// <summary>
	/// ユニットメンバー全員変更ボタンがクリックされた時に動作する関数
	/// </summary>
	public void OnClickUnitMemberAllChangeButton()
	{
		// ユニットをロケーション画面のメンバーに変更
		ed.SetUnitAddMultiDeckMembers();

		// The play mode picks the multi-select variant, so OnClickSelectChara and
		// OnClickAddMultiCommit can later return to the matching location screen.
		switch( ed.GetMissionPlayMode() )
		{
			case ExternalData.MissionPlayMode.Solo:
				sm.LoadScene(
					SceneList.SceneUnit,
					TransitMode.Unit_LocationAddMulti_Mission_Solo);
				break;
			case ExternalData.MissionPlayMode.MultiHost:
				sm.LoadScene(
					SceneList.SceneUnit,
					TransitMode.Unit_LocationAddMulti_Mission_Host);
				break;
			case ExternalData.MissionPlayMode.MultiGuest:
				sm.LoadScene(
					SceneList.SceneUnit,
					TransitMode.Unit_LocationAddMulti_Mission_Guest);
				break;
			default:
				sm.LoadScene(
					SceneList.SceneUnit,
					TransitMode.Unit_LocationAddMulti);
				break;
		}

	}
	/// <summary>
	/// ユニットメンバー全員変更ボタンがクリックされた時に動作する関数（ＰｖＰ用）
	/// </summary>
	public void OnClickUnitPvPMemberAllChangeButton()
	{
		// ユニットをロケーション画面のメンバーに変更
		ed.SetUnitPvPAddMultiDeckMembers();

		// PvP has a single variant; OnClickPvPAddMultiCommit returns to the arena location screen.
		sm.LoadScene(
			SceneList.SceneUnit,
			TransitMode.Unit_PvPAddMulti);

	}
	/// <summary>
	/// 各ユニットリストにリロード命令を送信
	/// </summary>
	public void RefreshUnitList(SceneList _scene)
	{
		ManagerPageBase pageBase = sm.GetSceneCache(_scene);
		if(pageBase != null)
		{
			// SendMessage calls the method named in the string on the page's GameObject, and Unity
			// logs an error if no component there has it. The three methods below differ only in
			// that name.
			pageBase.gameObject.SendMessage("UpdateUnitAddMulti");
		}
	}
	/// <summary>
	/// ユニットPvPリストにリロード命令を送信
	/// </summary>
	public void RefreshUnitPvPList(SceneList _scene)
	{
		ManagerPageBase pageBase = sm.GetSceneCache(_scene);
		if(pageBase != null)
		{
			pageBase.gameObject.SendMessage("UpdateUnitPvPAddMulti");
		}
	}
	/// <summary>
	/// 合成ユニットリストにリロード命令を送信
	/// </summary>
	public void RefreshMixUnitList(SceneList _scene)
	{
		ManagerPageBase pageBase = sm.GetSceneCache(_scene);
		if(pageBase != null)
		{
			pageBase.gameObject.SendMessage("UpdateUnitMixAddMulti");
		}
	}
	/// <summary>
	/// 売却ユニットリストにリロード命令を送信
	/// </summary>
	public void RefreshSellUnitList(SceneList _scene)
	{
		ManagerPageBase pageBase = sm.GetSceneCache(_scene);
		if(pageBase != null)
		{
			pageBase.gameObject.SendMessage("UpdateUnitSellMulti");
		}
	}
	/// <summary>
	/// 合成決定ボタンがクリックされた時に動作する関数
	/// </summary>
	public void OnClickMixAddMultiCommit()
	{
		//ベースキャラは素材選択から外す
		if( ed.IsExistSelectChara( ed.selectCharaData.chara_no ) )
		{
			ed.RemoveSelectChara( ed.selectCharaData.chara_no );
		}
	
		// No selection check is made here, so the mix screen opens even when no material is left
		// selected.
		sm.LoadScene(
			SceneList.SceneMix,
			TransitMode.Mix_Top);
	}
	/// <summary>
	/// 追加複選択決定ボタンがクリックされた時に動作する関数
	/// </summary>
	public void OnClickAddMultiCommit()
	{
		// Without a character in slot 1, the no-leader dialog is shown and the team is left
		// unchanged.
		if (CanAddMultiCommit() == false)
		{
			return;
		}

		// The current mission team is emptied before the loop, so slots with no selection end up
		// empty instead of keeping their old member.
		ed.RemoveAllCurrentTeamCharaNos();
		// Slots 1 to 5 are read from the selection by location_id; characters that
		// ed.IsExsistCharaData does not find are left out.
		for(int i = 0; i < 5; i++)
		{
			if (ed.selectCharaList.Exists (p => (p.location_id) == (i + 1)))
			{
				ExternalData.SelectCharaData charaData = ed.selectCharaList.Find (p => (p.location_id) == (i + 1));
				if(ed.IsExsistCharaData(charaData.chara_no))
				{
					ulong charaNo = charaData.chara_no;
					int location = i + 1;
					// Selection slot 5 is stored as team location 6. For example, a character
					// picked into slot 5 is passed to SetMissionTeamLocation with 6, while slots 1
					// to 4 keep their numbers.
					if (location == 5)
					{
						ed.SetMissionTeamLocation(charaNo, 6);
					}
					else
					{
						ed.SetMissionTeamLocation(charaNo, location);
					}
				}
			}
		}
		// isMemberChange marks the team as modified; OnClickArenaConfirm_StartBattleButton clears
		// it once a PvP team upload succeeds.
		ed.isMemberChange = true;
		ed.ClearAllSelectCharaData();
		// The play mode picks the location screen to return to, matching the variants chosen in
		// OnClickUnitMemberAllChangeButton.
		switch( ed.GetMissionPlayMode() )
		{
			case ExternalData.MissionPlayMode.Solo:
				sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting);
				break;
			case ExternalData.MissionPlayMode.MultiHost:
				sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting);
				break;
			case ExternalData.MissionPlayMode.MultiGuest:
				sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting);
				break;
			default:
				sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top);
				break;
		}
	}

	/// <summary>
	/// PvP version of OnClickAddMultiCommit: it requires a slot 1 character, maps selection slots 1
	/// to 3 to PvP team locations with the same numbers, then loads the arena location screen.
	/// </summary>
	public void OnClickPvPAddMultiCommit()
	{
		if (CanAddMultiCommit() == false)
		{
			return;
		}

		ed.RemoveAllCurrentPvPTeamCharaNos();
		for(int i = 0; i < 3; i++)
		{
			if(ed.selectCharaList.Exists(p => (p.location_id) == (i + 1)))
			{
				ExternalData.SelectCharaData charaData = ed.selectCharaList.Find(p => (p.location_id) == (i + 1));
				if(ed.IsExsistCharaData(charaData.chara_no))
				{
					ulong charaNo = charaData.chara_no;
					int location = i + 1;
					ed.SetPvPTeamLocation(charaNo, location);
				}
			}
		}
		ed.isMemberChange = true;
		ed.ClearAllSelectCharaData();
		sm.LoadScene(SceneList.SceneArena, TransitMode.Arena_Location);

	}
	/// <summary>
	/// 複選択売却決定ボタンがクリックされた時に動作する関数
	/// </summary>
	public void OnClickSellAddMultiCommit()
	{
        // The same 3 is passed here and formatted into the warning text in ShowRareConfirmDialog.
        // When GetSelectRareCharas returns any character, the rare warning is shown before the
        // sell confirmation.
        List<ulong> rareCharas = ed.GetSelectRareCharas(3);
		if( 0 < rareCharas.Count)
		{
			ShowRareConfirmDialog(rareCharas);
		}
		else
		{
			ShowSellConfirmDialog();
		}
	}

	/// <summary>
	/// 複選択決定が行えるかどうかチェック
	/// </summary>
	private bool CanAddMultiCommit()
	{
		// Returns true as soon as any selected entry sits in location 1; an empty list, or one
		// without slot 1, falls through to the no-leader dialog and returns false.
		if (ed.selectCharaList.Count > 0)
		{
			foreach (ExternalData.SelectCharaData data in ed.selectCharaList)
			{
				if (data.location_id == 1)
				{
					return true;
				}
			}
		}
		
		cm.OpenConfirmDialog(
			CommonManager.ConfirmDialogType.LocationMultiNoLeader,
			(closeDialog) =>
			{
				closeDialog();
	        });

		return false;
	}


	/// <summary>
	/// レア警告ダイアログ表示
	/// </summary>
	/// <param name="_charas">該当キャラ配列</param>
	public void ShowRareConfirmDialog(List<ulong> _charas)
	{
		// Nothing is shown if the unit page is not cached.
		ManagerPageBase pageBase = sm.GetSceneCache(SceneList.SceneUnit);
		if(pageBase == null)
		{
			return;
		}
		string title = ed.GetLanguageData("common_name_248");
		string comment = string.Format(ed.GetLanguageData("system_1"), 3);
		// Confirming goes on to the normal sell confirmation; cancelling closes a page and returns
		// to the multi-sell screen.
		pageBase.unitPageManager.pageSellRareConfirm.Open(
			_charas, title, comment,
			() => {
				ShowSellConfirmDialog();
			},
			() => {
				cm.pageManager.pageMixRareConfirm.Close();
				sm.TransitTo(TransitMode.Unit_SellAddMulti);
			});
	}
	/// <summary>
	/// 売却確認ダイアログ表示
	/// </summary>
	public void ShowSellConfirmDialog()
	{
		ManagerPageBase pageBase = sm.GetSceneCache(SceneList.SceneUnit);
		if(pageBase == null)
		{
			return;
		}
		// The list is taken when the dialog opens, and that same list is sent when the player
		// confirms.
		List<ulong> sellUnits = ed.selectCharaNoList;
		string title = ed.GetLanguageData("system_526");
		string comment = ed.GetLanguageData("system_86");
		pageBase.unitPageManager.pageSellConfirm.Open(
			sellUnits, title, comment,
			() => {
				// ed.getSellCoin is read when the player confirms and is sent along with the
				// character numbers.
				nm.Sale(sellUnits.ToArray(), ed.getSellCoin,
					(res) =>
					{
						// On success the selection is cleared and the sell list refreshed before
						// the sell screen reloads; other statuses change nothing here.
						if(NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
						{
							OnClickSellAddMultiUnitsClear(
								() => {
									cm.pageManager.pageCharaListConfirm.Close();
									sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_SellAddMulti);
								});
						   }
						});
								
			},
			() => {
				cm.pageManager.pageCharaListConfirm.Close();
				sm.TransitTo(TransitMode.Unit_SellAddMulti);
			});
	}
	/// <summary>
	/// Each of these four clear helpers empties the whole selection, asks the cached unit page to
	/// reload its list through the matching Refresh method, then runs callback, which must not be
	/// null.
	/// </summary>
	public void OnClickAddMultiUnitsClear(System.Action callback)
	{
		ed.ClearAllSelectCharaData();
		RefreshUnitList(SceneList.SceneUnit);
		callback();
	}
	public void OnClickAddMultiPvPUnitsClear(System.Action callback)
	{
		ed.ClearAllSelectCharaData();
		RefreshUnitPvPList(SceneList.SceneUnit);
		callback();
	}
	public void OnClickMixAddMultiUnitsClear(System.Action callback)
	{
		ed.ClearAllSelectCharaData();
		RefreshMixUnitList(SceneList.SceneUnit);
		callback();
	}
	public void OnClickSellAddMultiUnitsClear(System.Action callback)
	{
		ed.ClearAllSelectCharaData();
		RefreshSellUnitList(SceneList.SceneUnit);
		callback();
	}

	/// <summary>
	/// 合成素材選択ボタンが押された時に動作する関数
	/// </summary>
	public void SelectMixMaterial()
	{
		// Opens the unit list in mix multi-select mode, where OnClickSelectChara toggles materials
		// under Unit_MixAddMulti.
		sm.LoadScene(
			SceneList.SceneUnit,
			TransitMode.Unit_MixAddMulti);
	}
	/// <summary>
	/// ストーリーステージを選択した時に動作する関数
	/// </summary>
	public void OnClickSelectStoryStage(InfiniteScrollStageListItem _item, System.Action _callback)
	{
		// ステージカテゴリをストーリーにする
		ed.userInfo.stageTypeIndex = (int)GameConfig.StageCategory.Story;
		// 選択したステージインデックスを設定する
		ed.userInfo.stageIndex = _item.stage.index;
		// ステージＩＤを設定する
		ed.userInfo.stageId = _item.stage.stageData.id;
		// ステージ表示ＩＤを設定する
		ed.userInfo.stagePublicId = _item.stage.stageData.publicID;
		// ミッション画面に表示するデータを設定する
		ed.userInfo.selectMissionData.SetStageData(_item.stage.stageData.id, _item.stage.stageData.publicID, ed.GetLanguageData("STAGE") + _item.stage.stageData.publicID, ed.GetLanguageData(_item.stage.stageData.langStageNameId), GameConfig.StageCategory.Story);
		// ユーザーデータを保存
		ed.userInfo.Save();

		// コールバック
		_callback();
	}
	/// <summary>
	/// ハードステージを選択した時に動作する関数
	/// </summary>
	public void OnClickSelectHardStage(InfiniteScrollStageListItem _item, System.Action _callback)
	{
		// ステージカテゴリをハードにする
		ed.userInfo.stageTypeIndex = (int)GameConfig.StageCategory.Hard;
		// 選択したステージインデックスを設定する
		ed.userInfo.stageIndex = _item.stage.index;
		// ステージＩＤを設定する
		ed.userInfo.stageId = _item.stage.stageData.id;
		// ステージ表示ＩＤを設定する
		ed.userInfo.stagePublicId = _item.stage.stageData.publicID;
		// ミッション画面に表示するデータを設定する
		ed.userInfo.selectMissionData.SetStageData(_item.stage.stageData.id, _item.stage.stageData.publicID, ed.GetLanguageData("STAGE") + _item.stage.stageData.publicID, ed.GetLanguageData(_item.stage.stageData.langStageNameId), GameConfig.StageCategory.Hard);
		// ユーザーデータを保存
		ed.userInfo.Save();

		// コールバック
		_callback();
	}
	/// <summary>
	/// イベントステージを選択した時に動作する関数
	/// </summary>
	public void OnClickSelectEventStage(InfiniteScrollStageListItem _item, System.Action _callback)
	{
		// ステージカテゴリをイベントにする
		ed.userInfo.stageTypeIndex = (int)GameConfig.StageCategory.Event;
		// 選択したステージインデックスを設定する
		ed.userInfo.stageIndex = _item.stage.index;
		// ステージＩＤを設定する
		ed.userInfo.stageId = _item.stage.stageData.id;
		// ステージ表示ＩＤを設定する
		ed.userInfo.stagePublicId = _item.stage.stageData.publicID;
		// ミッション画面に表示するデータを設定する
		ed.userInfo.selectMissionData.SetStageData(_item.stage.stageData.id, _item.stage.stageData.publicID, ed.GetLanguageData("STAGE") + _item.stage.stageData.publicID, ed.GetLanguageData(_item.stage.stageData.langStageNameId), GameConfig.StageCategory.Event);
		// ユーザーデータを保存
		ed.userInfo.Save();

		// コールバック
		_callback();
	}


	/// <summary>
	/// 体力チェック
	/// </summary>
	void CheckPlayerStamina(int _useStamina, System.Action _callback)
	{
		// 残り体力を取得
		int rest = (int)(ed.getStamina - _useStamina);
		// A negative rest means there is not enough stamina. For example, with 10 stamina, a
		// mission costing 15 and a max of 100, the recovery screen opens; a cost of 120 can never
		// be paid, so the low stamina dialog shows instead. _callback runs only when rest is zero
		// or more.
		if(rest < 0)
		{
			if(_useStamina > ed.getMaxStamina)
			{
				cm.OpenConfirmDialog(
					CommonManager.ConfirmDialogType.StaminaLow,
					(closeDialog) =>
					{
						closeDialog();
			        });
			}
			else
			{
				// リカバリー画面へ
				sm.TransitTo(TransitMode.Mission_StaminaRecovery);
			}
		}
		else
		{
			_callback();
		}
	}
	/// <summary>
	/// ミッションを選択した時に動作する関数
	/// </summary>
	public void OnClickSelectStoryMission(InfiniteScrollMissionListItem _item, System.Action _callback)
	{
		// 選択したミッションＩＤを設定する
		ed.userInfo.missionId = _item.mission.missionId;
		// ミッション情報取得
		MissionInfo missionInfo = ed.GetMissionInfo(_item.mission.missionId);
		// ミッション画面に表示するデータを設定する
		ed.userInfo.selectMissionData.SetMissionData(
			(int)_item.mission.missionId,
			ed.IsMissionClear(_item.mission.missionId),
			_item.mission.missionInfo.publicID,
			ed.GetLanguageData(missionInfo.langMissionTitleId),
			ed.GetSubMissionProgress(_item.mission.missionId));
		// ユーザーデータを保存
		ed.userInfo.Save();
		// 体力チェック
		CheckPlayerStamina(missionInfo.stamina, _callback);
	}
	/// <summary>
	/// ハードミッションを選択した時に動作する関数
	/// </summary>
	public void OnClickSelectHardMission(InfiniteScrollMissionListItem _item, System.Action _callback)
	{
		// 選択したミッションＩＤを設定する
		ed.userInfo.missionId = _item.mission.missionId;
		// ミッション情報取得
		MissionInfo missionInfo = ed.GetMissionInfo(_item.mission.missionId);
		// ミッション画面に表示するデータを設定する
		ed.userInfo.selectMissionData.SetMissionData(
			(int)_item.mission.missionId,
			ed.IsMissionClear(_item.mission.missionId),
			_item.mission.missionInfo.publicID,
			ed.GetLanguageData(missionInfo.langMissionTitleId),
			ed.GetSubMissionProgress(_item.mission.missionId));
		// ユーザーデータを保存
		ed.userInfo.Save();
		// 体力チェック
		CheckPlayerStamina(missionInfo.stamina, _callback);
	}
	/// <summary>
	/// イベントミッションを選択した時に動作する関数
	/// </summary>
	public void OnClickSelectEventMission(InfiniteScrollEventMissionListItem _item, System.Action _callback)
	{
		// 選択したミッションＩＤを設定する
		ed.userInfo.missionId = _item.mission.missionId;
		// ミッション情報取得
		MissionInfo missionInfo = ed.GetMissionInfo(_item.mission.missionId);
		// ミッション画面に表示するデータを設定する
		ed.userInfo.selectMissionData.SetMissionData(
			(int)_item.mission.missionId,
			ed.IsMissionClear(_item.mission.missionId),
			_item.mission.missionInfo.publicID,
			ed.GetLanguageData(missionInfo.langMissionTitleId),
			ed.GetSubMissionProgress(_item.mission.missionId));
		// ユーザーデータを保存
		ed.userInfo.Save();
		// 体力チェック
		CheckPlayerStamina(missionInfo.stamina, _callback);
	}
	/// <summary>
	/// ソロモードを選択した時に動作する関数
	/// </summary>
	public void OnClickSoloMode()
	{
		//マルチから抜けてくる時にサポートデータ更新
		if(nm.CheckUpdateSupportList())
		{
			// The support list is refreshed first only when nm.CheckUpdateSupportList asks for it,
			// and the solo flow continues only if that request passes IsConflictResponseOk.
			nm.SupportList(
				(res) =>
				{
					if(NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
					{
						ToSoloMode();
					}
				});
		}
		else
		{
			// 単独ミッション
			ToSoloMode();
		}
	
	}
	/// <summary>
	/// Sets normal battle mode, solo play mode and the support-select friend list type before
	/// opening the friend scene.
	/// </summary>
	private void ToSoloMode()
	{
		ed.battleMode = GameConfig.BattleMode.Normal;
		ed.SetMissionPlayMode( ExternalData.MissionPlayMode.Solo );
		ed.friendListType = ExternalData.FriendListType.FriendSelect;
		sm.LoadScene(
			SceneList.SceneFriend,
			TransitMode.Friend_Top_Support);
	}
	/// <summary>
	/// マルチモードを選択した時に動作する関数
	/// </summary>
	public void OnClickMultiMode()
	{
		// マルチミッションに切り替える
		ed.battleMode = GameConfig.BattleMode.Multi;
		// マルチプレイ：ホストモードに変更
		ed.SetMissionPlayMode( ExternalData.MissionPlayMode.MultiHost );
		// ミッションセッティング画面へ飛ぶ
		sm.LoadScene(
			SceneList.SceneLocation,
			TransitMode.Location_Top_mission_Host_Setting);
	}
	/// <summary>
	/// ホームバナーをクリックした時に動作する関数
	/// </summary>
	public void OnClickHomeBanner(BannerData _data)
	{
		// A banner with a URL opens that URL; the scene field is used only when the URL is empty.
		// A banner with neither does nothing.
		if(_data != null)
		{
			if(string.IsNullOrEmpty(_data.url) == false)
			{
				// On the title screen, or when no scene is current, the URL goes to the external
				// browser; elsewhere it opens in the in-game webview along with the player ID.
				if(sm.nowScene == null || sm.nowScene.scene == SceneList.SceneTitle.ToString())
				{
					Application.OpenURL(_data.url);
				}
				else
				{
					cm.pageManager.pageWebview.Open(
						_data.url,
						ed.getPlayerId,
						750f,
						1334f,
						1);
				}
			}
			else if(string.IsNullOrEmpty(_data.scene) == false)
			{
				// シーン情報がある場合はシーン遷移情報を作って遷移する
				TransitParam transitParam = TransitParam.GetSceneJumpParam(_data.scene);
				// A scene string that TransitParam does not know yields null, and the click is
				// ignored.
				if(transitParam == null)
				{
					return;
				}
				// 引き先がイベント以外なら設定できない
				StageData stageData = ed.GetStageData(GameConfig.StageCategory.Event, (int)transitParam.data);
				// ステージカテゴリをイベントにする
				ed.userInfo.stageTypeIndex = (int)GameConfig.StageCategory.Event;
				// ステージＩＤを設定する
				ed.userInfo.stageId = stageData.id;
				// ステージ表示ＩＤを設定する
				ed.userInfo.stagePublicId = stageData.publicID;
				// ミッション画面に表示するデータを設定する
				ed.userInfo.selectMissionData.SetStageData(stageData.id, stageData.publicID, ed.GetLanguageData("STAGE") + stageData.publicID, ed.GetLanguageData(stageData.langStageNameId), GameConfig.StageCategory.Event);
				
				// The event stage named by transitParam.data is stored in ed.userInfo before the
				// jump, so the target scene finds it selected; unlike the stage select handlers,
				// this is not saved here.
				sm.LoadScene( transitParam );
			}
		}
	}
	/// <summary>
	/// フレンドメニューがクリックされた時に動作する関数
	/// </summary>
	public void OnClickSelectFriendMenu(int _menuId)
	{
		ManagerPageBase pageBase = sm.GetSceneCache(SceneList.SceneFriendMenu);
		if(pageBase == null)
		{
			return;
		}
		
		//選択音
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );
		
		switch((FriendMenuType)_menuId)
		{
		// Every case except friend search sets friendListType before loading the friend scene, so
		// search keeps whichever list type was set last.
		case FriendMenuType.FriendList	:
			ed.friendListType = ExternalData.FriendListType.List;
			sm.LoadScene(
				SceneList.SceneFriend,
				TransitMode.Friend_Top);
			break;
		case FriendMenuType.SerchFriend	:
			sm.LoadScene(
				SceneList.SceneFriend,
				TransitMode.Friend_SearchFriend);
			break;
		case FriendMenuType.MailBox		:
			ed.friendListType = ExternalData.FriendListType.MailBox;
			sm.LoadScene(
				SceneList.SceneFriend,
				TransitMode.Friend_Top_MailBox);
			break;
		case FriendMenuType.AcceptList	:
			ed.friendListType = ExternalData.FriendListType.Accept;
			sm.LoadScene(
				SceneList.SceneFriend,
				TransitMode.Friend_Top_Accept);
			break;
		case FriendMenuType.RequestList	:
			ed.friendListType = ExternalData.FriendListType.Request;
			sm.LoadScene(
				SceneList.SceneFriend,
				TransitMode.Friend_Top_Request);
			break;
		}
	}
	
	

	/// <summary>
	/// プレゼント箱のアイテムをタッチした時に動作する関数
	/// </summary>
	public void OnClickSelectPresent(InfiniteScrollPresentBoxListItem _item, System.Action _callback)
	{
		// Runs the callback and does nothing else.
		_callback();

	}
	/// <summary>
	/// 購入ボタンがより選択された時に動作する関数
	/// </summary>
	public void OnClickSelectPurchase(string _productId)
	{
		// The defaults assume the purchase starts in the shop. If the shop page is not cached, the
		// battle page is tried, and both error and success then return to the battle continue
		// confirmation.
		SceneList errorScene = SceneList.SceneShop;
		TransitMode errorTransit = TransitMode.Shop_MenuTop;
		TransitMode successTransit = TransitMode.Shop_JewellPurchase;

		ManagerPageBase page = sm.GetSceneCache(SceneList.SceneShop);
		if(page == null)
		{
			//ショップ以外からも対応
			errorScene = SceneList.SceneBattle;
			errorTransit = TransitMode.Battle_ContinueConfirm;
			successTransit = TransitMode.Battle_ContinueConfirm;
			page = sm.GetSceneCache(SceneList.SceneBattle);
		}
		
		//選択音
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );
		
		//ページがない時は即終了
		if(page == null)
		{
			// With neither page cached, no purchase is attempted; closing the error dialog loads
			// errorScene, which by now is the battle scene.
			cm.OpenConfirmDialog(
				CommonManager.ConfirmDialogType.ShopPurchaseError,
				(closeDialog) =>
				{
					closeDialog();
					sm.LoadScene(errorScene, errorTransit);
				});
			return;
		}
	
		// Three steps run in order: nm.AndroidCheck asks the server with the product ID and a
		// limit ID derived from the player's age, the store purchase runs with the token from
		// nm.androidCheckData, and AndroidVerify sends the store receipt back. Each failing status
		// opens its own dialog, and closing it returns to errorScene and errorTransit.
		nm.AndroidCheck(_productId, nm.GetProductLimitId((ushort)ed.getPlayerAge), (res) =>
		{
			var status = (StatusCode)res.status_code;
			switch (status)
			{
				case StatusCode.OK:
					// PurchaseNonConsumable takes two callbacks: the first handles the store
					// result and server verification, and the second reports the consumable result
					// that decides whether the success dialog appears.
					this.pm.productManager.PurchaseNonConsumable(_productId, this.nm.androidCheckData.token, (purchaseStatus, purchase) =>
					{
						switch (purchaseStatus)
						{
							case Prime31.IAP.PurchaseStatus.Success:
								this.nm.AndroidVerify(purchase.originalJson, purchase.signature, (verifyRes) =>
								{
									var verifyStatus = (StatusCode)verifyRes.status_code;
									switch (verifyStatus)
									{
										case StatusCode.OK:
											// After verification returns OK, the pending store
											// transaction is finished; the success dialog comes
											// from the second callback, not from here.
											this.pm.productManager.FinishPendingTransaction(purchase.productId);
											break;
										case StatusCode.ServiceUnavailableShopPurchase:
											cm.OpenConfirmDialog(
												CommonManager.ConfirmDialogType.Maintenance,
												(closeDialog) =>
												{
													closeDialog();
													sm.LoadScene(errorScene, errorTransit);
												});
											break;
										case StatusCode.ExceedPurchaseLimit:
											cm.OpenConfirmDialog(
												CommonManager.ConfirmDialogType.ExceedPurchaseLimit,
												(closeDialog) =>
												{
													closeDialog();
													sm.LoadScene(errorScene, errorTransit);
												});
											break;
										case StatusCode.ExceedStoneLimit:
											cm.OpenConfirmDialog(
												CommonManager.ConfirmDialogType.ExceedStoneLimit,
												(closeDialog) =>
												{
													closeDialog();
													sm.LoadScene(errorScene, errorTransit);
												});
											break;
										case StatusCode.ClosedJewelShopItem:
											cm.OpenConfirmDialog(
												CommonManager.ConfirmDialogType.ClosedJewelShopItem,
												(closeDialog) =>
												{
													closeDialog();
													sm.LoadScene(errorScene, errorTransit);
												});
											break;
										default:
											cm.OpenConfirmDialog(
												CommonManager.ConfirmDialogType.ShopPurchaseError,
												(closeDialog) =>
												{
													closeDialog();
													sm.LoadScene(errorScene, errorTransit);
												});
											break;
									}
								});
								break;
							// Cancel and every other non-success status share the cancel dialog.
							case Prime31.IAP.PurchaseStatus.Cancel:
							default:
								cm.OpenConfirmDialog(
									CommonManager.ConfirmDialogType.ShopPurchaseCancel,
									(closeDialog) =>
									{
										closeDialog();
										sm.LoadScene(errorScene, errorTransit);
									});
								break;
						}
					}, (consumableStatus, consumablePurchase) =>
					{
						switch (consumableStatus)
						{
							case Prime31.IAP.PurchaseStatus.Success:
								var product = nm.GetStoreProductData(_productId);
								// Reports the purchase through AdjustManager with the store
								// product's micros price and currency code before the success
								// dialog opens.
								AdjustManager.PurchaseEvent(ExternalData.instance.playerParamInfo.GetTrackEventToken("purchase"), product.productId, product.priceAmountMicros, product.currencyCode);
								cm.OpenConfirmDialog(
									CommonManager.ConfirmDialogType.ShopPurchaseSuccess,
									(closeDialog) =>
									{
										closeDialog();
										// The jewel purchase list is refreshed before returning
										// with successTransit, which in the battle case is the
										// continue confirmation.
										pm.ppm.dataPageJewellPurchase.UpdateItems();
										sm.LoadScene(errorScene, successTransit);
									});
								break;
							default:
								cm.OpenConfirmDialog(
									CommonManager.ConfirmDialogType.ShopPurchaseError,
									(closeDialog) =>
									{
										closeDialog();
										sm.LoadScene(errorScene, errorTransit);
									});
								break;
						}
					});
					break;
				// Conflict sends the player back to the boot scene, starting that load before the
				// dialog closes.
				case StatusCode.Conflict:
					cm.OpenConfirmDialog(
						CommonManager.ConfirmDialogType.GameDataUpdate,
						(closeDialogOK) =>
						{
							sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
							closeDialogOK();
						});
					break;
				case StatusCode.ExceedPurchaseLimit:
					cm.OpenConfirmDialog(
						CommonManager.ConfirmDialogType.ExceedPurchaseLimit,
						(closeDialog) =>
						{
							closeDialog();
							sm.LoadScene(errorScene, errorTransit);
						});
					break;
				case StatusCode.ExceedStoneLimit:
					cm.OpenConfirmDialog(
						CommonManager.ConfirmDialogType.ExceedStoneLimit,
						(closeDialog) =>
						{
							closeDialog();
							sm.LoadScene(errorScene, errorTransit);
						});
					break;
				case StatusCode.ClosedJewelShopItem:
					cm.OpenConfirmDialog(
						CommonManager.ConfirmDialogType.ClosedJewelShopItem,
						(closeDialog) =>
						{
							closeDialog();
							sm.LoadScene(errorScene, errorTransit);
						});
					break;
				case StatusCode.ServiceUnavailableShopPurchase:
					cm.OpenConfirmDialog(
						CommonManager.ConfirmDialogType.Maintenance,
						(closeDialog) =>
						{
							closeDialog();
							sm.LoadScene(errorScene, errorTransit);
						});
					break;
				default:
					cm.OpenConfirmDialog(
						CommonManager.ConfirmDialogType.ShopPurchaseError,
						(closeDialog) =>
						{
							closeDialog();
							sm.LoadScene(errorScene, errorTransit);
						});
					break;
			}
		});
	}
	/// <summary>
	/// キャラがクリックされた時に動作する関数
	/// </summary>
	public bool OnClickSelectChara(UnitIconBase _unitIconBase, int _locationId)
	{
		// result tells the caller whether the click selected or opened something. It is false when
		// a selection was removed, a slot was deleted, the opponent team is only being viewed, or
		// the mode is not handled. The mode comes from ed.transitParam.to, so the same icon click
		// means different things on each screen.
		bool result = true;
		switch( (TransitMode)(int)ed.transitParam.to )
		{
		case TransitMode.Unit_Top :
		case TransitMode.Evolve_Top:
			ed.SetLongPressCharaDataDetail(_unitIconBase.charaData);
			ed.userInfo.DeleteNewChara(_unitIconBase.charaData);
			sm.LoadScene(
				SceneList.SceneUnitDetail,
				TransitMode.UnitDetail_Status);
			break;
		// From a location screen, one character is selected with its slot and the single-select
		// unit screen opens; the next click there lands in the Unit_LocationSelectOne cases.
		case TransitMode.Location_Top :
			ed.ClearAllSelectCharaData();
			ed.AddSelectCharaData(_unitIconBase.charaNo, _locationId);
			sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_LocationSelectOne );
			break;
		case TransitMode.Arena_Location:
			ed.ClearAllSelectCharaData();
			ed.AddSelectCharaData(_unitIconBase.charaNo, _locationId);
			sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_PvPSelectOne);
			break;
		case TransitMode.Location_Top_mission_Solo_Setting:
			ed.ClearAllSelectCharaData();
			ed.AddSelectCharaData(_unitIconBase.charaNo, _locationId);
			sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_LocationSelectOne_Mission_Solo );
			break;
		case TransitMode.Location_Top_mission_Host_Setting:
			ed.ClearAllSelectCharaData();
			ed.AddSelectCharaData(_unitIconBase.charaNo, _locationId);
			sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_LocationSelectOne_Mission_Host );
			break;
		case TransitMode.Location_Top_mission_Guest_Setting:
			ed.ClearAllSelectCharaData();
			ed.AddSelectCharaData(_unitIconBase.charaNo, _locationId);
			sm.LoadScene( SceneList.SceneUnit, TransitMode.Unit_LocationSelectOne_Mission_Guest );
			break;
		// Unlike Arena_Location, the selection is not cleared first.
		case TransitMode.Arena_Top:
			ed.AddSelectCharaData(_unitIconBase.charaNo, _locationId);
			sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_PvPSelectOne);
			break;
		case TransitMode.Arena_OpponentTeamConfirm:
			result = false;
			break;
		case TransitMode.Unit_LocationSelectOne :
		case TransitMode.Unit_LocationSelectOne_Mission_Solo:
		case TransitMode.Unit_LocationSelectOne_Mission_Host:
		case TransitMode.Unit_LocationSelectOne_Mission_Guest:
			// A normal icon adds the character for this slot and applies it to the team; the
			// delete icon empties the slot instead and returns false. In both cases the selection
			// is cleared afterwards.
			if (_unitIconBase.isDelete == false)
			{
				ed.AddSelectCharaData(_unitIconBase.charaNo, _locationId);
				ed.ChangeMissionTeamLocation();
			}
			else
			{
				ed.DeleteMissionTeamLocation();
				result = false;
			}
			ed.ClearAllSelectCharaData();
			//メンバーが変わったのでフラグを立てる
			ed.isMemberChange = true;
			// The return screen mirrors the entry mode. For example,
			// Unit_LocationSelectOne_Mission_Host returns to Location_Top_mission_Host_Setting,
			// and the plain mode returns to Location_Top.
			var backTransitMode = TransitMode.Location_Top;
			switch((TransitMode)(int)ed.transitParam.to)
			{
				case TransitMode.Unit_LocationSelectOne:
					backTransitMode = TransitMode.Location_Top;
					break;
				case TransitMode.Unit_LocationSelectOne_Mission_Solo:
					backTransitMode = TransitMode.Location_Top_mission_Solo_Setting;
					break;
				case TransitMode.Unit_LocationSelectOne_Mission_Host:
					backTransitMode = TransitMode.Location_Top_mission_Host_Setting;
					break;
				case TransitMode.Unit_LocationSelectOne_Mission_Guest:
					backTransitMode = TransitMode.Location_Top_mission_Guest_Setting;
					break;
			}
			
			sm.LoadScene(
				new TransitParam(
					SceneList.SceneLocation,
					backTransitMode));
			break;
		case TransitMode.Unit_PvPSelectOne:
			if(_unitIconBase.isDelete == false)
			{
				ed.AddSelectCharaData(_unitIconBase.charaNo, _locationId);
				ed.ChangePvPTeamLocation();
			}
			else
			{
				ed.DeletePvPTeamLocation();
				result = false;
			}
			ed.ClearAllSelectCharaData();
			//メンバーが変わったのでフラグを立てる
			ed.isMemberChange = true;
			sm.LoadScene(new TransitParam(SceneList.SceneArena,TransitMode.Arena_Location));
			break;
		case TransitMode.Unit_LocationAddMulti :
		case TransitMode.Unit_LocationAddMulti_Mission_Solo :
		case TransitMode.Unit_LocationAddMulti_Mission_Host :
		case TransitMode.Unit_LocationAddMulti_Mission_Guest :
			// A click toggles the character: if it is already selected it is removed and false is
			// returned; otherwise it goes into the first free slot.
			if( ed.IsExistSelectChara( _unitIconBase.charaNo ) == false )
			{
				// 選択したユニットを選択データに設定する（遷移先が複数なので、ここで選択情報を更新）
				for(int i = 0;i < 5;i++)
				{
					if( ed.selectCharaList.Exists (p => (p.location_id) == (i + 1)) == false )
					{
						// The first location_id from 1 to 5 not used in the selection is taken;
						// for example, with slots 1, 2 and 4 filled, the character gets 3. When
						// all five are taken, the _locationId passed in is kept.
						_locationId = i + 1;
						break;
					}
				}

				ed.AddSelectCharaData(_unitIconBase.charaNo, _locationId);
			}
			else
			{
				ed.RemoveSelectChara( _unitIconBase.charaNo );
				result = false;
			}
			RefreshUnitList(SceneList.SceneUnit);
			break;

		// Same toggle and free-slot search from 1 to 5 as the location multi-select, followed by a
		// refresh of the PvP list.
		case TransitMode.Unit_PvPAddMulti:
			if(ed.IsExistSelectChara(_unitIconBase.charaNo) == false)
			{
				// 選択したユニットを選択データに設定する（遷移先が複数なので、ここで選択情報を更新）
				for(int i = 0; i < 5; i++)
				{
					if(ed.selectCharaList.Exists(p => (p.location_id) == (i + 1)) == false)
					{
						_locationId = i + 1;
						break;
					}
				}
				ed.AddSelectCharaData(_unitIconBase.charaNo, _locationId);
			}
			else
			{
				ed.RemoveSelectChara(_unitIconBase.charaNo);
				result = false;
			}
			RefreshUnitPvPList(SceneList.SceneUnit);
			break;
		// Position swapping needs no action here and returns true.
		case TransitMode.Location_Top_ChangePosition :
		case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
			break;//入れ替え
		case TransitMode.Arena_Location_Top_ChangePosition:
			break;//入れ替え
		case TransitMode.Mix_Top :
			// The cached page is cast through object to MixPageManager, which throws if the cached
			// page is of another type; a null cache is skipped.
			MixPageManager pageManager = (MixPageManager)(System.Object)sm.GetSceneCache(SceneList.SceneMix);
			if(pageManager != null)
			{
				pageManager.OnClickSelectMaterialCharas();
			}
			break;
		// Any existing multi-select entry for this character is dropped. The single selection is
		// then set from charaNo if the player's character data is found, and otherwise from the
		// icon's id.
		case TransitMode.Unit_MixSelect :
			if( ed.IsExistSelectChara( _unitIconBase.charaNo ) )
			{
				ed.RemoveSelectChara( _unitIconBase.charaNo );
			}
			
			//player_chara_idが有効な値（0以上）の時はplayer_chara_id情報を設定する
			if(ed.GetPlayerCharaData(_unitIconBase.charaNo) != null)
			{
				ed.SetSelectCharaData(_unitIconBase.charaNo);
			}
			else
			{
				// 選択したユニットを選択データに設定する
				ed.SetSelectCharaData(_unitIconBase.id);
			}
			
			sm.LoadScene(
				SceneList.SceneMix,
				TransitMode.Mix_Top);
			break;
		case TransitMode.Unit_MixAddMulti :
			// Mix and sell multi-select toggle the character using the _locationId passed in,
			// without a free-slot search.
			if( ed.IsExistSelectChara(_unitIconBase.charaNo) == false )
			{
				ed.AddSelectCharaData(_unitIconBase.charaNo, _locationId);
			}
			else
			{
				ed.RemoveSelectChara( _unitIconBase.charaNo );
				result = false;
			}
			RefreshMixUnitList(SceneList.SceneUnit);
			break;
		case TransitMode.Unit_EvolveSelect:
			//player_chara_idが有効な値（0以上）の時はplayer_chara_id情報を設定する
			if(ed.GetPlayerCharaData(_unitIconBase.charaNo) != null)
			{
				ed.SetSelectCharaData(_unitIconBase.charaNo);
			}
			else
			{
				// 選択したユニットを選択データに設定する
				ed.SetSelectCharaData(_unitIconBase.id);
			}
			
			// 進化画面へ
			sm.LoadScene(
				SceneList.SceneEvolve,
				TransitMode.Evolve_Top);
			break;
		case TransitMode.Unit_SellAddMulti :
			if( ed.IsExistSelectChara( _unitIconBase.charaNo ) == false )
			{
				ed.AddSelectCharaData(_unitIconBase.charaNo, _locationId);
			}
			else
			{
				ed.RemoveSelectChara( _unitIconBase.charaNo );
				result = false;
			}
			RefreshSellUnitList(SceneList.SceneUnit);
			break;
		case TransitMode.Unit_Album_Top:
			//player_chara_idが有効な値（0以上）の時はplayer_chara_id情報を設定する
			if(ed.GetPlayerCharaData(_unitIconBase.charaNo) != null)
			{
				ed.SetSelectCharaData(_unitIconBase.charaNo);
			}
			else
			{
				// 選択したユニットを選択データに設定する
				ed.SetSelectCharaData(_unitIconBase.id);
			}
			
			// Viewing an album entry clears its new mark, keyed by the icon's id.
			ed.userInfo.DeleteNewAlbum(_unitIconBase.id);
			
			sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status);
			
			break;
		case TransitMode.Arena_RewardRanking:
			//player_chara_idが有効な値（0以上）の時はplayer_chara_id情報を設定する
			if(ed.GetPlayerCharaData(_unitIconBase.charaNo) != null)
			{
				ed.SetSelectCharaData(_unitIconBase.charaNo);
			}
			else
			{
				// 選択したユニットを選択データに設定する
				ed.SetSelectCharaData(_unitIconBase.id);
			}
			
			sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status);
			
			break;
		// Friend screens set the selection from the icon's full chara data rather than from a
		// number.
		case TransitMode.Friend_Top:
		case TransitMode.Friend_Top_Support:
		case TransitMode.Friend_Top_FriendInviteMailList:
		case TransitMode.Friend_Top_FirstMeeting:
			ed.SetSelectCharaData(_unitIconBase.charaData);
			sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status);
			break;
		default :
			// Unhandled modes do nothing and return false.
			result = false;
			break;
		}
		return result;
	}
	/// <summary>
	/// ガシャを選択した時に動作する関数
	/// </summary>
	public void OnClickSelectRareGasha(GashaRareData _gashaData)
	{
		//選択音
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );

		// The rare gasha data is not read; the confirm screen opens only if the gasha page is
		// cached.
		ManagerPageBase pageBase = sm.GetSceneCache(SceneList.SceneGacha);
		if(pageBase == null)
		{
			return;
		}
		pageBase.sm.TransitTo(TransitMode.Gasha_RareGashaConfirm);
	}

	public void OnClickFriendGasha()
	{
		//選択音
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume );
		
		//友情ガシャは１個しかないので判定必要無し
		ManagerPageBase pageBase = sm.GetSceneCache(SceneList.SceneGacha);
		if(pageBase == null)
		{
			return;
		}
		pageBase.sm.TransitTo(TransitMode.Gasha_FriendGashaConfirm);
	}

	/// <summary>
	/// アリーナ　対戦相手の確認画面におけるスタートボタンを押したときに動作する処理
	/// </summary>
	/// <param name="_opponentData">相手プレイヤーの情報</param>
	public void OnClickArenaConfirm_StartBattleButton(Net.PvPOopponentData _opponentData)
	{
		//選択音
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, ExternalData.instance.getSEVolume);
		
		// The confirm screen shows first; the team upload, arena point check and battle start all
		// follow in callbacks.
		sm.TransitTo(TransitMode.Arena_Confirm);

		nm.TeamPvP(
			ed.userInfo.playerData.u_chara_team_pvp,
			(resTeamPvP) =>
			{
				// A failed team upload does not stop the flow. The arena point check and battle
				// start still run; only the cache, save and isMemberChange reset are skipped.
				if(NetworkManager.IsConflictResponseOk((StatusCode)resTeamPvP.status_code))
				{
					//送信データをキャッシュ
					ed.CacheCharaTeamPvPData();
					ed.userInfo.Save();
					
					//送信できた時フラグを回収しておく
					ed.isMemberChange = false;
				}
				
				//アリーナポイント確認
				if(ed.getPvPStamina < 1)
				{
					//所持アリーナポイントがなくなった
					sm.TransitTo(TransitMode.Arena_ConfirmRecoverArenaPoint);
				}
				else
				{
					// The opponent is stored before the open-arena check, so it is kept even when
					// no arena is open.
					ed.PvPOopponentData = _opponentData;

					
					uint pvpId = ed.getOpenPvPId;
					
					// An ID below 1, that is 0, means no arena is open.
					if(pvpId < 1)
					{
						//対戦できない場合
						//「現在開催中のアリーナがありません」
						cm.OpenConfirmDialog(
							CommonManager.ConfirmDialogType.NoOpenPvP,
							(closeDialog) =>
							{
								closeDialog();
							});
						return;
					}
					
					ManagerPageBase pageBase = sm.GetSceneCache(SceneList.SceneArena);
					if(pageBase == null)
					{
						return;
					}
					
		    		//アリーナバトル
		    		//ミッションIDは１固定
		    		ed.missionId = 1;
		    		
		    		nm.PvPStart(
		    			pvpId,
		    			_opponentData.player_id,
		    			new List<uint>().ToArray(),
		    			(resPvPStart) =>
		    			{
							// The battle scene loads only on a status that passes IsPvPResponseOk;
							// other statuses change nothing here.
							if(NetworkManager.IsPvPResponseOk((StatusCode)resPvPStart.status_code))
							{
								//バトル開始
								sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
							}
		    			});
    			}
			},
			(str) =>
			{
				
			});
	}
	
	

	/// <summary>
	/// 購入ページへ
	/// </summary>
    public void ToJewelPurchase()
	{
        // The shop screen depends on the stored birthday and age. No birthday opens age entry, an
        // age under 20 (for example 17) opens the parental consent screen, and 20 or more goes
        // straight to the purchase list.
        TransitMode nextScene;

        if (ed.userInfo.isBirthDay == false)
        // 生年月日未入力
        {
            nextScene = TransitMode.Shop_AgeConfirm;
        }
        else
        {
            if (ed.getPlayerAge < 20)
            // 未成年
            {
                nextScene = TransitMode.Shop_ParentAgreePaymentConfirm;
            }
            else
            // 成人
            {
                nextScene = TransitMode.Shop_JewellPurchase;
            }
        }

        sm.LoadScene(SceneList.SceneShop, nextScene);
	}
	/// <summary>
	/// 不足ページへ
	/// </summary>
    public void ToJewelShortage()
	{
	}
	/// <summary>
	/// 購入ダイアログチェック
	/// </summary>
	public void CheckJewellPurchaseDialog(CommonManager.CommonDialogType Type, System.Action _callback)
	{
		// The first dialog always offers jewel purchase, and Type only selects the second dialog;
		// answering yes goes to ToJewelPurchase.
		cm.OpenCommonDialog(
			CommonManager.CommonDialogType.JewelPurchase,
			(closeDialogYes) =>
			{
				closeDialogYes();
				ToJewelPurchase();
			},
			(closeDialogNo) =>
			{
				closeDialogNo();
				cm.OpenCustumDialog(
					Type,
					(closeDialog) =>
					{
						// With no jewels, for example 0 giving 0 - 1 = -1, the purchase offer is
						// shown again with a callback that returns to the shop top; otherwise a
						// stamina recovery request is sent.
						if(((int)ed.getPlayerJewel) - 1 < 0)
						{
						    CheckJewellPurchaseDialog(Type, 
						()=>{
							sm.TransitTo(TransitMode.Shop_MenuTop);
						});
							
						}
						else
						{
							nm.Stamina((res) =>
							{
								var status = (StatusCode)res.status_code;
								switch (status)
								{
						            case StatusCode.OK:
										cm.OpenConfirmDialog(
											CommonManager.ConfirmDialogType.StaminaRecoveryComplete,
											(closeDialogOK) =>
											{
												closeDialogOK();
											});
										break;
						            case StatusCode.FullStamina:
										cm.OpenConfirmDialog(
											CommonManager.ConfirmDialogType.StaminaRecoveryFull,
											(closeDialogOK) =>
											{
												closeDialogOK();
											});
										break;
						            // Conflict sends the player to the boot scene; statuses
						            // without a case show nothing.
						            case StatusCode.Conflict:
										cm.OpenConfirmDialog(
											CommonManager.ConfirmDialogType.GameDataUpdate,
											(closeDialogOK) =>
											{
												sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
												closeDialogOK();
											});
										return;
								}
							});
						}
					},
					(closeDialog) =>
					{
						closeDialog();
						if(_callback != null)
						{
							_callback();
						}
					});
			});
	}
	/// <summary>
	/// タイトル移動の確認ダイアログ
	/// </summary>
	public void CheckTitleMoveDialog()
	{
		// Yes restarts from the boot scene; no returns to the other menu top.
		cm.OpenCommonDialog(
			CommonManager.CommonDialogType.TitleConfirmationMove,
			(closeDialogYes) =>
			{
				closeDialogYes();
				sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
			},
			(closeDialogNo) =>
			{
				closeDialogNo();
				sm.TransitTo(TransitMode.OtherMenu_Top);
			});
	}
	/// <summary>
	/// マルチプーレイ・ロビー接続開始（ホスト）
	/// </summary>
	public bool ConnectMultiHost()
	{
		// The connecting overlay opens only if it is not already showing; CheckRoomList,
		// TryTransitToGuestStandby or a failure handler closes it. A room ID is passed only when
		// roomSetting.isRoom is set, and an empty string otherwise.
		if(cm.pageManager.pageConnecting.isOn == false)
		{
			cm.pageManager.pageConnecting.Open();
		}
	
		// ルームＩＤが空じゃない場合はルームに接続
		string _roomId = ed.userInfo.roomSetting.isRoom == true ? ed.userInfo.roomSetting.roomId : string.Empty;
				
		// ロビー接続開始
		bool result = MultiplayManager.instance.ConnectStart(_roomId);
		// When ConnectStart fails, the failure dialog is shown, false is returned and no update
		// callback is registered.
		if (!result)
		{
			FailedConnectMulti();
			return result;
		}

		// From here on, MultiplayCallbackHost runs on each multiplayer update.
		MultiplayManager.instance.SetUpdateCallback(MultiplayCallbackHost);
		return result;
	}
	/// <summary>
	/// マルチプーレイ・ロビー接続開始（ゲスト）
	/// </summary>
	public bool ConnectMultiGuest(string lobbyId)
	{
		if(cm.pageManager.pageConnecting.isOn == false)
		{
			cm.pageManager.pageConnecting.Open();
		}

		// Guest state is reset before connecting, so flags from an earlier session cannot trigger
		// the standby or mission handlers; the guest's own data goes with the join so the host can
		// read it from the player's params.
		isInitializedPageFriendMulti = false;
		isReceiveMissionData = false;
		retryRoomListCount = 3;

		//部屋に入室する時、ホストに送るゲスト情報を取得
		string  _guestMessage = ed.SerializeMultiJoinGuestData;

		// ロビー接続開始	
		bool result = MultiplayManager.instance.ConnectStart(lobbyId, _guestMessage);
		if (!result)
		{
			FailedConnectMulti();
			return result;
		}

		MultiplayManager.instance.SetUpdateCallback(MultiplayCallbackGuest);
		return result;
	}
	private void MultiplayCallbackHost(MultiplayClient client, object obj)
	{
		// Runs only in host mode. When players have joined or left, the guest data is updated, the
		// new player list is sent to the room and the room player list is updated.
		if ((ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiHost) && ListupChangeGuest())
		{
			isChangePlayerList = true;
			UpdateMultiGuestData();
			MultiplayManager.instance.SendDataJson(MultiplayManager.JsonDataKind.MultiPlayerList, ed.SerializeMultiPlayerList());
			MultiplayManager.instance.UpdatePlayerListInRoom();
		}
	}

	private void MultiplayCallbackGuest(MultiplayClient client, object obj)
	{
		// Runs only in guest mode and handles the single message that GetDataJsonFromHost returns
		// on each call.
		if ((ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiGuest))
		{
			MultiplayManager.JsonDataKind jsonDataKind;
			string jsonData = MultiplayManager.instance.GetDataJsonFromHost(out jsonDataKind);
			if (jsonData != null)
			{
				switch (jsonDataKind)
				{
				case MultiplayManager.JsonDataKind.MultiPlayerList:
					// The whole player list is replaced by the host's copy, which lets the standby
					// transition go ahead.
					ed.multi_player_list = ed.DeserializeMultiPlayerList(jsonData);
					isChangePlayerList = true;
					break;
				case MultiplayManager.JsonDataKind.GuestInfoList:
						// The host keys entries by player ID as a string, so this player's ID is
						// converted the same way. A message without this player's entry is
						// ignored, and isReceiveMissionData stays unset.
						string userId = ed.getPlayerId.ToString();
					Dictionary<string, NetworkManager.ResStartSolo> repGuestInfo =
						StringUtil.Deserialize<Dictionary<string, NetworkManager.ResStartSolo>>(jsonData, true);	
					//ユーザーＩＤで取得する
					if (repGuestInfo.ContainsKey(userId))
					{
						ed.userInfo.hash = repGuestInfo[userId].hash;
						ed.userInfo.enemySets = repGuestInfo[userId].enemy_sets;
						// The drop data is copied into new lists rather than keeping the
						// deserialized arrays.
						ed.userInfo.dropUnitsData = new List<DropUnitData>(repGuestInfo[userId].drop_units);
						ed.userInfo.dropGemsData = new List<DropGemData>(repGuestInfo[userId].drop_gems);
	    				ed.battleMode = GameConfig.BattleMode.Multi;
						isReceiveMissionData = true;
					}

					break;
				default:
					break;
				}

				// Support characters are reset from the multiplayer team after every message,
				// whatever its kind.
				ed.userInfo.SetSupportCharas(ed.getMultiTeamCharaData);
			}
		}
	}

	private bool ListupChangeGuest()
	{

		// Returns false without touching the ID lists when there is no room, no player table or no
		// previous ID list.
		if (MultiplayManager.instance.CurrentRoom == null)
		{
			return false;
		}
		
		if (MultiplayManager.instance.CurrentRoom.Players == null)
		{
			return false;
		}
		if (MultiplayManager.instance.playerIdList == null)
		{
			return false;
		}
		
		var membersInRoom = MultiplayManager.instance.CurrentRoom.Players;
		bool Found;
		bool hasChanged = false;
		// 消えたIDをリストアップする
		foreach (string oldID in MultiplayManager.instance.playerIdList)
		{
			// An old ID missing from the current room goes into removePlayerIDs; null IDs are
			// skipped.
			Found = false;
			if (oldID == null)
			{
				continue;
			}
			foreach (var kvp in membersInRoom)
			{
				if (oldID == ((MultiplayPlayer)kvp.Value).UserId)
				{
					Found = true;
					break;
				}
			}
			if (!Found)
			{
				removePlayerIDs.Add(oldID);
				hasChanged = true;
			}
		}
		// 新規追加IDをリストアップする。
		foreach (MultiplayPlayer p in membersInRoom.Values)
		{
			// A current player who is not in the old list goes into addPlayerIDs unless it is the
			// master client. For example, with old IDs A and B and a room holding A as master plus
			// C, B is removed, C is added and true is returned.
			Found = false;
			foreach (string oldID in MultiplayManager.instance.playerIdList)
			{
				if (oldID == null)
				{
					continue;
				}
				if (p.UserId == oldID)
				{
					Found = true;
					break;
				}
			}
			if (!Found && !p.IsMasterClient)
			{
				addPlayerIDs.Add(p.UserId);
				hasChanged = true;
			}
		}
		return hasChanged;
	}


	private void UpdateMultiGuestData()
	{
		// ルームから消えたプレイヤーの登録を削除
		foreach (string oldID in removePlayerIDs)
		{
			// Removals are applied before additions, and both lists are cleared afterwards, so
			// each change is handled once.
			ed.RemoveMultiGuestData(oldID);
		}
		removePlayerIDs.Clear();
		// MasterClientからゲストプレイヤーの情報を受け取り、クエストに登録
		foreach (string newID in addPlayerIDs)
		{
			// A joined player is added only when the room still has them and their params JSON is
			// present; otherwise the ID is dropped by the clear below and is not retried.
			string guestMessage = null;

			//プレイヤーが見つからない可能性もあるので、見つかったら格納する
			var newPlayer = MultiplayManager.instance.GetPlayerByUserId(newID);
			if (newPlayer != null)
			{
				guestMessage = newPlayer.ParamsJson;
			}

			//ゲストメッセージが見つからなかったら登録しない
			if (guestMessage != null)
			{
				ed.AddMultiGuestData(guestMessage);
			}
		}
		addPlayerIDs.Clear();
	}

	public bool CheckRoomList(System.Action callback = null)
	{
		//Lobby参加後かどうかを判定する
		var client = MultiplayManager.instance.Client;
		// Room lists are checked only after the client has joined the lobby and holds a room list
		// object; otherwise false is returned and nothing changes, including the overlay.
		if (client.State != ExitGames.Client.Photon.LoadBalancing.ClientState.JoinedLobby)
		{
			return false;
		}
		var multiplayRoomList = client.RoomInfoList;
		if (multiplayRoomList == null)
		{
			return false;
		}

		// The connecting overlay closes once a list exists, even if that list is empty.
		cm.pageManager.pageConnecting.Close();

		//ルームが０個だった場合
		if( multiplayRoomList.Count == 0)
		{
			// ルームリストを受信していなければチェックしない
			if (!client.gotRoomList)
			{
				// An empty list before any room list has arrived does not count as a retry.
				return false;
			}

			// Starting from 3, the third empty list received brings the count to 0 and opens the
			// dialog with isFailed set; closing it restores 3 and runs the optional callback.
			retryRoomListCount--;
			if(retryRoomListCount <= 0)
			{
				MultiplayManager.instance.isFailed = true;
				cm.OpenConfirmDialog(
					CommonManager.ConfirmDialogType.NoSearchMultiRoomList,
					(closeDialogOK) => 
					{
						closeDialogOK();
						retryRoomListCount = 3;

						if(callback != null)
						{
							callback();
						}
					});
			}
			return false;
		}

		return true;
	}

	public bool TryTransitToGuestStandby()
	{
		// Guest standby opens only after this player has entered the room and a player list change
		// has been seen; the connect caller is reset and the flag cleared, so the transition
		// happens once.
		if(MultiplayManager.instance.CurrentPlayerState != MultiplayPlayer.ActionStateCode.Entered)
		{
			return false;
		}
		if(isChangePlayerList == false)
		{
			return false;
		}
		MultiplayManager.instance.connectCaller = MultiplayManager.CallerType.Default;
		isChangePlayerList = false;
		
		if (cm.pageManager.pageConnecting.isOn)
		{
			cm.pageManager.pageConnecting.Close();
		}
		
		sm.LoadScene(
			SceneList.SceneLocation,
			TransitMode.Location_Top_mission_Guest_standby);
		return true;
	}

	/// <summary>
	/// マルチ接続時の失敗確認（Connect（）を使用していない場合）
	/// </summary>
	public bool CheckConnectMulti()
	{
        // クライアントの生存確認
        if (MultiplayManager.instance.Client.IsUpdateThreadActive == false)
		{
			// 最後の状態変化から8秒以上経過していたら失敗とする
	        if (((System.Environment.TickCount - MultiplayManager.instance.LocalPlayer.lastStateChange) > 8000))
            {
				// Called while polling. When the client's update thread is not running and the
				// local player's state has not changed within the limit below, the connection
				// counts as failed.
				FailedConnectMulti();
                return false;
            }
		}

		switch (MultiplayManager.instance.CurrentPlayerState)
		{
			case MultiplayPlayer.ActionStateCode.Disconnect:
				// A disconnect counts as a failure only when this player did not cause it and the
				// client has retried more than 5 times.
				if ((MultiplayManager.instance.LastLeaveCause != MultiplayClient.LeaveCause.MySelf) && (MultiplayManager.instance.Client.RetryCount > 5))
				{
					FailedConnectMulti();
					return false;
				}
				break;
			case MultiplayPlayer.ActionStateCode.Connecting:
			case MultiplayPlayer.ActionStateCode.Entering:
				// Staying in Connecting or Entering for too long stops the connection before
				// reporting the failure; all other states pass, and true is returned.
				if ((System.Environment.TickCount - MultiplayManager.instance.LocalPlayer.lastStateChange) > 8000)
				{
					MultiplayManager.instance.ConnectStop();
					FailedConnectMulti();
					return false;
				}
				break;
			default:
				break;
		}
		return true;
	}

	public void FailedConnectMulti(System.Action callback)
	{
		// isFailed stops a second dialog from opening while one is already up.
		if (MultiplayManager.instance.isFailed)
		{
			return;
		}
		MultiplayManager.instance.ConnectStop();
		if (cm.pageManager.pageConnecting.isOn)
		{
			cm.pageManager.pageConnecting.Close();
		}

		//マルチプレーに失敗したらエラーダイアログ
		MultiplayManager.instance.isFailed = true;
		// Closing the dialog clears isFailed before running callback, so the callback can set it
		// again.
		cm.OpenConfirmDialog(
			CommonManager.ConfirmDialogType.MultiConnectError,
			(closeDialogOk) =>
			{
				closeDialogOk();
				MultiplayManager.instance.isFailed = false;
				callback();
			});
	}

	public void FailedConnectMulti()
	{
		FailedConnectMulti(
			() =>
			{
				MultiplayManager.instance.isFailed = true;
				isClickStandbyOk = false;
				// Returns to the screen held in ed.transitParam.to and clears isClickStandbyOk.
				sm.TransitTo((TransitMode)(int)ed.transitParam.to);
			});
	}

	public void FailedConnectMultiToHome()
	{
		FailedConnectMulti(
			() =>
			{
				sm.LoadScene(
					SceneList.SceneHome,
					TransitMode.Home_Home);
			});
	}

	public void FailedJoinRoom(MultiplayClient.LeaveCause cause, System.Action callBack = null)
	{
		if( cm.pageManager.pageConnecting.isOn )
		{
			cm.pageManager.pageConnecting.Close();
		}

		MultiplayManager.instance.isFailed = true;
		// Causes with no case keep the room-not-exist dialog. The optional callback runs after the
		// dialog closes, and isFailed is cleared last.
		CommonManager.ConfirmDialogType errbase = CommonManager.ConfirmDialogType.MultiRoomNotExist;
		switch (cause)
		{
		case MultiplayClient.LeaveCause.Deleted :
			errbase = CommonManager.ConfirmDialogType.MultiGuestRoomBreakUp;
			break;
		case MultiplayClient.LeaveCause.Full :
			errbase = CommonManager.ConfirmDialogType.MultiRoomFull;
			break;
		case MultiplayClient.LeaveCause.WrongPass :
			errbase = CommonManager.ConfirmDialogType.MultiNotMatchPassword;
			break;
		case MultiplayClient.LeaveCause.NotExist :	//指定ルームが存在しない場合、ダイアログを表示
			errbase = CommonManager.ConfirmDialogType.MultiRoomNotExist;
			break;
		}

		cm.OpenConfirmDialog(
			errbase,
			(closeDialogOk) =>
			{
				closeDialogOk();

				if( callBack != null )
				{
					callBack( );
				}
				MultiplayManager.instance.isFailed = false;
			}
		);
		return;

	}

	public void FailedCreateRoom()
	{
		MultiplayManager.instance.ConnectStop();
		if (cm.pageManager.pageConnecting.isOn)
		{
			cm.pageManager.pageConnecting.Close();
		}
		MultiplayManager.instance.isFailed = true;
		// If this player ended the room creation, the previous scene reloads with no dialog and
		// isFailed stays set. Any other cause shows the error dialog, whose close clears isFailed
		// and isClickStandbyOk.
		if( MultiplayManager.instance.LastLeaveCause != MultiplayClient.LeaveCause.MySelf )
		{
			cm.OpenConfirmDialog(
				CommonManager.ConfirmDialogType.MultiRoomCreateError,
				(closeDialogOK) =>
				{
					closeDialogOK();
					MultiplayManager.instance.isFailed = false;
					isClickStandbyOk = false;
				});
		}
		else
		{
			sm.LoadScene();
		}
	}

	public bool CheckReceiveMissionDataGuest()
	{
		// The flag is consumed on the first true result, so the stage and mission are read once
		// for each message received.
		if (!isReceiveMissionData)
		{
			return false;
		}
		isReceiveMissionData = false;
		if (cm.pageManager.pageConnecting.isOn == false)
		{
			cm.pageManager.pageConnecting.Open();
		}

		//ゲストの時　ルームネームに含まれるステージＩＤとミッションＩＤは
		//ステージの選択やミッションの選択をしてないので取得する
		MultiplayManager.RoomInfoData roomInfo = new MultiplayManager.RoomInfoData();
		// A guest never chose a stage or mission, so both IDs are parsed from the current room's
		// name and saved.
		MultiplayManager.GetRoomInfoDataFromName(MultiplayManager.instance.CurrentRoom.Name, roomInfo);
		ed.stageId = roomInfo.stageId;
		ed.missionId = roomInfo.missionId;
		ed.userInfo.Save();
		return true;
	}
}
