/*
 * One row of the multi-room list. Awake clones menuPrefab under this row and keeps its
 * MultiListItem, which SetData fills from the row's friend data. A click records the friend's
 * player id and plays a sound. A host then goes to the standby location scene. A guest in the
 * lobby looks for that friend's room and joins it, directly or after a password window, or gets a
 * room-missing dialog that reloads the list. Other play modes do nothing further.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon.LoadBalancing;

/// <summary>
/// マルチルームリストの項目
/// </summary>
public class InfiniteScrollMultiRoomListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140.0f;
	private Transform	m_transform		= null;
	public InfiniteScrollMultiRoomList	scrollList		= null;
	public GameObject	menuPrefab		= null;
	public MultiRoomList multiRoomList	= null;

	public MultiListItem item			= null;
	
	#region UnityFunction

	// 初期化
	public override void Awake()
	{
		base.Awake();
		
		m_transform = this.transform;
		GameObject obj = Instantiate( menuPrefab ) as GameObject;
		Transform trans = obj.transform;
		trans.parent = m_transform;
		trans.localScale = Vector3.one;
		trans.localPosition = Vector3.zero;
		// Only the clone's root is searched, so MultiListItem must be on the prefab's top object.
		item = obj.GetComponent<MultiListItem>();
	}

	public void SetData()
	{
		item.SetData( multiRoomList.friendData );
	}

	// 更新
	public override void Update()
	{
		base.Update();
	}
	#endregion

	#region Function
	/// <summary>
	/// マルチルーム選択
	/// </summary>
	void OnClickMultiRoom()
	{
		ed.selectPlayerId = multiRoomList.friendData.player_id;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		switch (ed.GetMissionPlayMode())
		{
		case ExternalData.MissionPlayMode.MultiHost:
			sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_standby, false, false);
			break;
		case ExternalData.MissionPlayMode.MultiGuest:
			// ルーム一覧からルームに参加しようとする場合のみ以下の処理を行う。 
			// ロビー内にいない時に同ページにアクセスすると以下の処理を行わない。
			if(SingleObject<MultiplayManager>.instance.CurrentPlayerState != MultiplayPlayer.ActionStateCode.InLobby)
			{
				return;
			}
			// userIdで探す
			string userId = multiRoomList.friendData.player_id.ToString();
			Dictionary<string, RoomInfo> roomInfoList = SingleObject<MultiplayManager>.instance.GetRoomInfoList();
			bool exist = false;
			foreach(RoomInfo info in roomInfoList.Values)
			{
				// A room matches when its name contains the player id after the first character:
				// id "12" matches "R12" (index 1) but not "12R" (index 0). Only the first match is
				// used because of the break below.
				if(info.Name.IndexOf(userId) > 0)
				{
					exist = true;
					// Kept on MultiplayManager so the password callback, which runs later, joins
					// the room chosen here.
					SingleObject<MultiplayManager>.instance.toEntryRoom = info;
					// 入室制限有りの場合はパスワード入力ウィンドウを開く
					MultiplayManager.RoomInfoData roomInfoData = MultiplayManager.GetRoomInfoData(info);
					if(roomInfoData.password != string.Empty)
					{
						cm.pageManager.pageRoomPasswordInputWindow.Open( delegate(Action closeWindow){
							// ウィンドウを閉じる
							closeWindow.Invoke();
							// ルームへ入室
							JoinMultiRoom(SingleObject<MultiplayManager>.instance.toEntryRoom, cm.pageManager.dataPageRoomPasswordInputWindow.getInputPassword);
						} );
					}
					else
					{
						//ルームに入室
						JoinMultiRoom(SingleObject<MultiplayManager>.instance.toEntryRoom, string.Empty);
					}
					break;
				}
			}
			if(!exist)
			{
				SingleObject<CommonManager>.instance.OpenConfirmDialog( CommonManager.ConfirmDialogType.MultiRoomNotExist, delegate(Action closeDialog){
					// ダイアログを閉じる
					closeDialog.Invoke();
					// 他のプレイヤーを再読込します
					FriendPageManager pm = (FriendPageManager)sm.GetNowSceneCache();
					pm.OpenReloadRoom();
				} );
			}
			break;
		}
	}

	/// <summary>
	/// Joins the room with the given password, an empty string when the room has none, then calls
	/// ConnectOpen on CommonManager.
	/// </summary>
	public static void JoinMultiRoom(RoomInfo info, string pass)
	{
		SingleObject<MultiplayManager>.instance.JoinRoom(info, pass);
		SingleObject<CommonManager>.instance.ConnectOpen();
	}
	#endregion

	#region Class
	[Serializable]
	public class MultiRoomList
	{
		public int listNo;
		/// <summary>
		/// The list sets menuId equal to listNo, the friend's enumeration index.
		/// </summary>
		public int menuId;
		public Net.FriendData friendData;
		
		/// <summary>
		/// フレンドデータから作る用
		/// </summary>
		/// <param name="_listNo"></param>
		/// <param name="_menuId"></param>
		/// <param name="_friendData"></param>
		public MultiRoomList(int _listNo, int _menuId, Net.FriendData _friendData)
		{
			listNo = _listNo;
			menuId = _menuId;
			
			friendData = _friendData;
		}
		
	}
	#endregion
}
