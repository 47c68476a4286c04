/*
 * A Unity immediate-mode GUI test screen for a Photon load-balancing client that is driven through
 * the MultiplayManager singleton. Start creates the client, hands Refresh to CreateClient and
 * starts connecting. Refresh copies lobby and room data into fields (PlayerID, RoomList,
 * PlayerCount, PlayerPlace), and OnGUI reads those fields each frame. PlayerID selects the lobby
 * panel (below 1) or the room panel, and only a PlayerID of 1 or more shows the player and chat
 * windows. The button handlers forward requests to the manager and reset the per-room fields
 * PlayerWinRect and BattleReady. A battle start sets up the player windows, sends their positions
 * and waits for a ready sync.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon.LoadBalancing;

public class TestPhotonUI : SingleObject<TestPhotonUI>
{
	public const int TURN_INTERVAL = 8000;
	public const int MAX_PLAYERS = 4;
	/// <summary>
	/// Initial master server address; ServerUrl starts from it and can then be edited in the lobby
	/// panel.
	/// </summary>
	public const string SERVER_URL = "mp-server01.example:5055";
	public const double TURN_COUNT_MAX = 10;
	public const string APP_VERSION = "1.0";
	public const string SYNC_KEY = "BattleStartSync";

	public const int SPACER_SIZE = 8;
	public const int DEFAULT_PX = 8;
	/// <summary>
	/// Top edge of the player windows, below the main panel: 8 + 16*16 + 8 = 272.
	/// </summary>
	public const int DEFAULT_PY = DEFAULT_PX + 16 * 16 + SPACER_SIZE;
	public const int PLAYER_WIN_SIZE = 80;

	private MultiplayClient    ClientInstance;
	private MultiplayPlayer    ClientPlayer;
	/// <summary>
	/// Virtual resolution that OnGUI scales to fit the real screen; a 960x1280 screen gives a scale
	/// factor of 2 on both axes.
	/// </summary>
	private Vector2 GuiScreenSize = new Vector2(480, 640);

	// Robby
	private int            RoomCount;
	private Dictionary<string,RoomInfo>
				           RoomList;
	private string         LobbyID;
	private string ServerUrl = SERVER_URL;
	private string         RoomPass;
	
	// Lobby
	private int            ActivePlayer;

	// Room
	private int            LobbyIDNum;
	private int            PlayerCount;
	/// <summary>
	/// Copied from the local player's ID in Refresh; -1 until then. Any value below 1 is treated as
	/// "not in a room" throughout the GUI.
	/// </summary>
	private int            PlayerID;
	private string         PlayerPlace;
	private Vector2        ScrollPos;
	private Vector2        DbgInfoScPos;
	/// <summary>
	/// One rectangle per room player, indexed in the order the room's Players dictionary enumerates
	/// its keys.
	/// </summary>
	private List<Rect>     PlayerWinRect;

	/// <summary>
	/// Set only by RecieveReady and cleared whenever a room is created or entered; while it is set,
	/// Start is hidden and Turn Start is shown.
	/// </summary>
	private bool           BattleReady;

	// Use this for initialization
	void Start()
	{
		System.Random rng = new System.Random();
		// A value from 0 to 9999, used both as the fourth CreateClient argument (as a string) and
		// as the suffix of the user ID, e.g. 42 gives "Player_42".
		int randNum = rng.Next(0, 10000);
		string userId = "Player_" + randNum;
		
		// Refresh is passed here as a method group, together with the other connection settings.
		ClientInstance = SingleObject<MultiplayManager>.instance.CreateClient(
			string.Empty,
			APP_VERSION,
			ServerUrl,
			randNum.ToString(),
			userId,
			Refresh,
			500,
			false);
		// OnGUI re-reads both the client and the local player every frame, so these values only
		// cover the time before the first GUI pass.
		ClientPlayer   = SingleObject<MultiplayManager>.instance.LocalPlayer;
		
		SingleObject<MultiplayManager>.instance.ConnectStart(string.Empty);

		RoomCount      = 0;
		RoomList       = null;
		LobbyID        = string.Empty;
		RoomPass       = string.Empty;
		PlayerCount    = 0;
		PlayerID       = -1;
		PlayerPlace    = string.Empty;
		PlayerWinRect  = new List<Rect>();
		ScrollPos      = Vector2.zero;
		DbgInfoScPos   = Vector2.zero;
		BattleReady    = false;

	}

	// Update is called once per frame
	void Update()
	{

	}
	void OnApplicationQuit()
	{
		SingleObject<MultiplayManager>.instance.ConnectStop();
	}

	protected void OnGUI()
	{
		// Scales all later GUI drawing so that layout coordinates refer to the 480x640 virtual
		// screen.
		GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / GuiScreenSize.x, Screen.height / GuiScreenSize.y), Vector2.zero);
		
		// When either value is null, OnGUI returns before drawing anything, including the debug
		// panel.
		ClientInstance = SingleObject<MultiplayManager>.instance.Client;
		if (ClientInstance == null) { return; }

		ClientPlayer = SingleObject<MultiplayManager>.instance.LocalPlayer; 
		if (ClientPlayer == null) { return; }
		
		GUI.Box(new Rect(DEFAULT_PX, DEFAULT_PX, 360, 420), "PhotonLoadBalncingClient Test");
		GUILayout.BeginArea(new Rect(DEFAULT_PX + 4, DEFAULT_PX + 8, 360 - 12, 404));

		if ((ClientInstance != null) && (ClientPlayer != null))
		{
			GUILayout.Space(SPACER_SIZE * 2);
			// State装飾箇所
			if (PlayerID < 1)
			{
				// PlayerID below 1, including the initial -1, means the player is outside a room,
				// so the name and server fields stay editable.
				CommonGUI(false);
				RobbyGUI();
			}
			else
			{
				CommonGUI(true);
				RoomGUI();
			}
		}

		GUILayout.EndArea();
		PlayerWindow();
		ChatWindow();
		DebugInfo();
	}

	private void CommonGUI(bool inRoom)
	{
		GUILayout.Space(SPACER_SIZE);
		GUILayout.BeginHorizontal();
		// トグルスイッチ オンラインステータス接続
		int state = 0;
		// Maps the client state to a toolbar index: the connected states give 0 (Online),
		// Uninitialized and Disconnected give 1 (Offline), and any transitional state gives 2,
		// which matches neither button.
		switch (SingleObject<MultiplayManager>.instance.CurrentClientState)
		{
		case ClientState.ConnectedToMaster:
		case ClientState.JoinedLobby:
		case ClientState.Joined:
			state = 0;
			break;
		case ClientState.Uninitialized:
		case ClientState.Disconnected:
			state = 1;
			break;
		default:
			state = 2;
			break;
		}
		int selState = GUILayout.Toolbar(state, new string[] { "Online", "Offline" });
		// Acts only when the user clicks a button other than the current one. From the
		// transitional value 2, either click counts as a change.
		if (state != selState)
		{
			switch (selState)
			{
			case 0:
				// Connects using the lobby ID currently typed in the lobby panel.
				SingleObject <MultiplayManager>.instance.ConnectStart(LobbyID);
				break;
			case 1:
				SingleObject<MultiplayManager>.instance.ConnectStop();
				break;
			}
		}

		GUILayout.FlexibleSpace();
		// Server address
		GUILayout.Label("Server : ");
		if (inRoom)
		{
			GUILayout.Label(ClientInstance.MasterServerAddress);
		}
		else
		{
			GUI.SetNextControlName("inputUrl");
			ServerUrl = GUILayout.TextField(ServerUrl);
			// An edited address is committed only once the field loses focus, by clicking
			// elsewhere or by pressing Return (which clears focus below), and only if it differs
			// from the client's master address.
			if (GUI.GetNameOfFocusedControl() != "inputUrl")
			{
				if (ServerUrl != ClientInstance.MasterServerAddress)
				{
					SingleObject<MultiplayManager>.instance.ReConnect(ServerUrl);
				}
			}
			else
			{
				if (Event.current.keyCode == KeyCode.Return)
				{
					GUI.FocusControl(string.Empty);
				}
			}
		}
		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		// Player Place(インフォーメーション未接続以外表示)
		GUILayout.Label(PlayerPlace);

		GUILayout.FlexibleSpace();
		// State status
		GUILayout.Label("ClientState : " + SingleObject<MultiplayManager>.instance.CurrentClientState);

		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("DisconnectCause : " + SingleObject<MultiplayManager>.instance.LastDisconnectedCause);
		GUILayout.EndHorizontal();
		// Player ID
		GUILayout.Space(SPACER_SIZE * 1);
		GUILayout.BeginHorizontal();
		GUILayout.Label("user ID : " + ClientInstance.UserId);
		GUILayout.FlexibleSpace();
		// Player name
		GUILayout.Label("user name : ");
		if (inRoom)
		{
			GUILayout.Label(ClientPlayer.Name);
		}
		else if (ClientPlayer != null && ClientPlayer.Name != null)
		{
			// The name can be edited only outside a room and is capped at 16 characters.
			ClientPlayer.Name = GUILayout.TextField(ClientPlayer.Name, 16);

		}

		GUILayout.EndHorizontal();
	}

	private void RobbyGUI()
	{
		// lobby ID(入力欄)
		GUILayout.Space(SPACER_SIZE * 1);
		GUILayout.BeginHorizontal();
		GUILayout.Label("Lobby ID : ");
		// The lobby ID is limited to 5 characters and the room password to 8. The password is used
		// both when creating a room and when joining one.
		LobbyID = GUILayout.TextField(LobbyID, 5);
		GUILayout.Space(80);
		// room password(入力欄)
		GUILayout.Label("Room Pass : ");
		RoomPass = GUILayout.TextField(RoomPass, 8);

		GUILayout.EndHorizontal();
		GUILayout.Space(SPACER_SIZE * 1);
		GUILayout.BeginHorizontal();
		// room count
		GUILayout.Label("Rooms : " + RoomCount);
		GUILayout.FlexibleSpace();
		// room create(入力文字を含んでルーム作成)
		if (GUILayout.Button("Create Room", GUILayout.ExpandWidth(false)))
		{
			OnCreateRoom(RoomPass);
		}

		GUILayout.EndHorizontal();
		GUILayout.Space(SPACER_SIZE * 1);
		GUILayout.BeginHorizontal();
		// RoomList stays null until Refresh sees the client in the JoinedLobby state, so the list
		// area is left out before then.
		if (RoomList != null)
		{
			// RoomInfo list
			ScrollPos = GUILayout.BeginScrollView(ScrollPos, GUI.skin.box);
			GUILayout.BeginHorizontal();
			string str = string.Empty;
			if (RoomList.Count > 0)
			{
				GUILayout.BeginVertical();
				int i = 0;
				// Both loops walk RoomList.Values in the same order, so the text index [n] matches
				// the "Enter [n]" button, e.g. the third room is [2] in both.
				foreach (RoomInfo info in RoomList.Values)
				{
					str += "[" + i++ + "] : " + info + "\n";
				}
				GUILayout.TextArea(str);
				GUILayout.EndVertical();
				// room enter(RoomListのボタン処理に内包 ボタン処理で Answer.startが走ってないとだめ)
				GUILayout.BeginVertical();
				i = 0;
				foreach (RoomInfo info in RoomList.Values)
				{
					if (GUILayout.Button("Enter [" + i++ + "]"))
					{
						OnEnterRoom(info);
					}
				}
				GUILayout.EndVertical();
			}
			else
			{
				GUILayout.Label(str);
			}
			GUILayout.EndHorizontal();
			GUILayout.EndScrollView();
		}

		GUILayout.EndHorizontal();
	}

	private void RoomGUI()
	{
		// battle start(SyncProperty開始1)
		GUILayout.Space(SPACER_SIZE * 1);
		GUILayout.BeginHorizontal();
		// A player in the TempMaster state sees only this label, with no Start or turn buttons.
		if (ClientPlayer.ActionState == MultiplayPlayer.ActionStateCode.TempMaster)
		{
			GUILayout.Label("Temp Master");
		}
		else
		{
			// Only the master client can start the battle, and only until the ready sync has come
			// back.
			if (!BattleReady && ClientPlayer.IsMasterClient)
			{
				if (GUILayout.Button("Start", GUILayout.ExpandWidth(false)))
				{
					OnBattleStart();
				}
			}
			if (BattleReady)
			{
				// turn start
				if ((ClientPlayer.ActionState == MultiplayPlayer.ActionStateCode.Waiting) ||
					(ClientPlayer.ActionState == MultiplayPlayer.ActionStateCode.Ready))
				{
					// Turn Start is offered only after BattleReady is set and while the player is
					// Waiting or Ready.
					if (GUILayout.Button("Turn Start", GUILayout.ExpandWidth(false)))
					{
						OnTurnStart();
					}
				}
			}
			if (ClientPlayer.ActionState == MultiplayPlayer.ActionStateCode.InAction)
			{
				if (GUILayout.Button("Turn End", GUILayout.ExpandWidth(false)))
				{
					OnTurnEnd();
				}
			}
		}
		GUILayout.FlexibleSpace();
		// room leave(退出 リロボタンとか作るかも)
		if (GUILayout.Button("Leave", GUILayout.ExpandWidth(false)))
		{
			OnLeave();
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		// chat symbol
		if (GUILayout.Button("Chat:01", GUILayout.ExpandWidth(false)))
		{
			// The four buttons differ only in the chat symbol they pass to the manager.
			SingleObject <MultiplayManager>.instance.SetChatSymbol(MultiplayManager.ChatSymbol.Symbol01);
		}
		if (GUILayout.Button("Chat:02", GUILayout.ExpandWidth(false)))
		{
			SingleObject <MultiplayManager>.instance.SetChatSymbol(MultiplayManager.ChatSymbol.Symbol02);
		}
		if (GUILayout.Button("Chat:03", GUILayout.ExpandWidth(false)))
		{
			SingleObject <MultiplayManager>.instance.SetChatSymbol(MultiplayManager.ChatSymbol.Symbol03);
		}
		if (GUILayout.Button("Chat:04", GUILayout.ExpandWidth(false)))
		{
			SingleObject <MultiplayManager>.instance.SetChatSymbol(MultiplayManager.ChatSymbol.Symbol04);
		}

		GUILayout.EndHorizontal();
		GUILayout.Space(SPACER_SIZE * 1);
		GUILayout.BeginHorizontal();
		// player ID
		GUILayout.Label("MyID : " + ClientPlayer.ID);
		// player count
		GUILayout.Label("Playes : " + PlayerCount);
		// player turn(SyncProperty 更新1)
		GUILayout.Label("Turn : " + ClientInstance.TurnCount);
		GUILayout.EndHorizontal();
		// player list
		GUILayout.Space(SPACER_SIZE * 1);
		GUILayout.BeginHorizontal();
		// room room data
		if (ClientInstance.CurrentRoom != null)
		{
			ScrollPos = GUILayout.BeginScrollView(ScrollPos, GUI.skin.box);
			if (ClientInstance.CurrentRoom.Players.Count > 0)
			{
				GUILayout.BeginHorizontal();
				// "nothing" is replaced on the first iteration, since this block runs only when
				// the room has players.
				string str = "nothing";
				GUILayout.BeginVertical();
				int i = 0;
				foreach (int key in ClientInstance.CurrentRoom.Players.Keys)
				{
					if (i == 0)
					{
						str = string.Empty;
					}
					str += "[" + i++ + "]" + ClientInstance.CurrentRoom.Players[key] + "\n";
				}
				GUILayout.TextArea(str);
				i = 0;
				int ownerID = ClientInstance.CurrentRoom.MasterClientId;
				// kick player list
				GUILayout.BeginHorizontal();
				foreach (int key in ClientInstance.CurrentRoom.Players.Keys)
				{
					// Only the room owner gets kick buttons, and the owner's own entry is skipped.
					// The index i still counts the owner, so the kick labels match the indices in
					// the text list above.
					if (ClientPlayer.ID == ownerID)
					{
						int id = ClientInstance.CurrentRoom.Players[key].ID;
						if (id != ownerID && GUILayout.Button("Kick [" + i + "] " + ((MultiplayPlayer)ClientInstance.CurrentRoom.Players[key]).UserId))
						{
							OnKickPlayer(id);
						}
						i++;
					}
				}
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();
			}
			GUILayout.EndScrollView();
		}
		GUILayout.EndHorizontal();
	}

	private void PlayerWindow()
	{
		// The player windows appear only in a room and only once the turn count is above zero.
		if ((ClientInstance.CurrentRoom != null) && (PlayerID >= 1))
		{
			int count = 0;

			if (ClientInstance.TurnCount > 0)
			{
				// 初期化
				if (PlayerWinRect.Count < ClientInstance.CurrentRoom.Players.Count)
				{
					// Grows PlayerWinRect so there is a rectangle for every current player; it is
					// not shrunk here.
					int playerCnt = ClientInstance.CurrentRoom.Players.Count;
					count = PlayerWinRect.Count;
					for (; count < playerCnt; count++)
					{
						PlayerWinRect.Add(new Rect(DEFAULT_PX, DEFAULT_PY, PLAYER_WIN_SIZE, PLAYER_WIN_SIZE));
					}
				}
				count = 0;
				MultiplayPlayer player;
				// Each frame, a window's rectangle is rebuilt from the player's synced posX/posY,
				// and GUI.Window returns it after any drag. Only the local player's position is
				// written back, and count still advances past null players so indices stay aligned
				// with key order.
				foreach (int key in ClientInstance.CurrentRoom.Players.Keys)
				{
					player = (MultiplayPlayer)ClientInstance.CurrentRoom.Players[key];
					if (player != null)
					{
						// 保存した座標に
						PlayerWinRect[count] = new Rect((int)player.posX, (int)player.posY, PLAYER_WIN_SIZE, PLAYER_WIN_SIZE);
						
						// ウィンドウ表示
						PlayerWinRect[count] = GUI.Window(key, PlayerWinRect[count], GuiWindowFunc, player.Name);
						
						if (player.ID == ClientPlayer.ID)
						{
							// 自プレイヤー情報更新(ローカル情報のため)
							player.posX = PlayerWinRect[count].x;
							player.posY = PlayerWinRect[count].y;
						}
					}
					count++;
				}
			}
		}
	}

	/// <summary>
	/// The window ID is the player's dictionary key (set in PlayerWindow), so the key finds the
	/// player. Only the local player's own window is draggable, and only while it is InAction.
	/// </summary>
	private void GuiWindowFunc(int key)
	{
		MultiplayPlayer player = (MultiplayPlayer)ClientInstance.CurrentRoom.Players[key];
		if (player != null)
		{
			// プレイヤー情報表示
			string str = "id:" + player.ID + "\n" + "x:" + player.posX + " y:" + player.posY;
			
			GUILayout.Label(str);
			if (ClientPlayer.ID == player.ID)
			{
				if (ClientPlayer.ActionState == MultiplayPlayer.ActionStateCode.InAction)
				{
					GUI.DragWindow();
				}
			}
		}
	}

	private void ChatWindow()
	{
		if (PlayerID >= 1)
		{
			// The chat panel sits to the right of the main box, at x = 8 + 360 = 368.
			GUI.Box(new Rect(368, 8, 112, 420), "Chat Log");
			GUILayout.BeginArea(new Rect(368 + 8, 16, 96, 404));
			string str = string.Empty;

			if (ClientInstance.ChatLogs != null)
			{
				foreach(MultiplayClient.ChatData chatData in ClientInstance.ChatLogs)
				{
					// Concatenates each log entry's ToDataString output in the order ChatLogs
					// enumerates them.
					str += chatData.ToDataString();
				}
			}
			GUI.TextArea(new Rect(4, 16, 96 - 8, 404 - 16), str);
			GUILayout.EndArea();
		}
	}

	private void DebugInfo()
	{
		if (ClientInstance != null)
		{
			// The debug panel sits just below the main box, at y = 8 + 420 = 428.
			GUI.Box(new Rect(8, 428, 360, 120), string.Empty);
			GUILayout.BeginArea(new Rect(16, 428 + 8, 344, 104));
			DbgInfoScPos = GUILayout.BeginScrollView(DbgInfoScPos, GUI.skin.box);
			string str = string.Empty;
			str += "IsConnected : " + ClientInstance.IsConnected.ToString() + "\n";
			str += "IsConnectedAndReady : " + ClientInstance.IsConnectedAndReady.ToString() + "\n";
			if (ClientInstance != null)
			{
				// コネクションステータス
				if (ClientPlayer != null)
				{
					str += "Status : " + ClientPlayer.ActionState + " / StatusPrev : " + ClientPlayer.ActionStatePrev + "\n";
					str += "CrrentID : " + MultiplayClient.CurrentIdInRoom + " / CurrentRoom : " + MultiplayClient.CurrentRoomName + "\n";
				}
				str += "LastLeavCause : " + ClientInstance.LastLeaveCause + "\n";
				if (ClientInstance.CurrentLobby != null)
				{
					str += "Lobby Name : " + ClientInstance.CurrentLobby.Name + "\n";
				}
			}
			GUILayout.TextArea(str);
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
	}

	public void Refresh(MultiplayClient client, object obj)
	{
		// PlayerID below 1 means outside a room, and the lobby state then decides between clearing
		// the lobby data and loading the room list. Otherwise the room fields are updated only
		// while CurrentRoom is set.
		PlayerID = ClientInstance.LocalPlayer.ID;
		if (PlayerID < 1)
		{
			// ルームアウト
			if (ClientInstance.State != ClientState.JoinedLobby)
			{
				RoomCount = 0;
				RoomList = null;
				PlayerCount = 0;
				PlayerPlace = "Disconnect";
			}
			else
			{
				// 繋がってるし、ロビーにも入ってる
				RoomList = SingleObject <MultiplayManager>.instance.GetRoomInfoList();
				// RoomCount is a copy of the list size, shown in the lobby panel.
				RoomCount = RoomList.Count;
				PlayerCount = 0;
				// PlayersOnMasterCount is shown in brackets, e.g. "In Robby : (5)".
				PlayerPlace = "In Robby : (" + ClientInstance.PlayersOnMasterCount + ")";
			}
		}
		else
		{
			// ルーム情報はここ
			if (ClientInstance.CurrentRoom != null)
			{
				// ルーム入場済み
				PlayerCount = ClientInstance.CurrentRoom.Players.Count;
				PlayerPlace = "In Room : " + ClientInstance.CurrentRoom.Name;
			}
		}
	}

	#region RoomButtonProcess
	/// <summary>
	/// ルーム生成処理 インスタンス化したクラスで実行する ルーム番号は未採用
	/// </summary>
	private void OnCreateRoom(string inputPass)
	{
		// params[0] == arg1
		// params[1] == arg2
		// params[2] == arg3
		// params[3] == roomNum( 0 - 255 の間でないと不可 )
		//          openness :: 入室許可(0:可 1:不可)
		//          visibility :: 公開   (0:可 1:不可)
		//          joinding :: 入力可不可(0:可 1:不可)
		// params[4] == roomPass ( 8バイトまで無いとだめ )
		// params[5] == roomComment ( >> じゃ 512 文字がいっぱいで 口には 256文字てなってたけど ユニコードがぁ?? )
		// params[6] == maxPlayers ( 2 で作ってどうしても 4 人入ろうとすると 3 人になる とか )
		// params[7] == MaxLobbyPlayers ( そんなパラメーターあったのね )
		// params[8] == customLobbyId ( そんなパラメーターあったのね )

		//arg1 == Create Room?
		//arg2 == ?
		//arg3 == Turnの最終値
		//arg4 == 人数
		//inputPass == パスワード
		//Comment == ???
		//0 == ?
		//0 == ?
		//0 == Lobby指定
		SingleObject <MultiplayManager>.instance.CreateRoom(1, 2, 3, 4, inputPass, "Comment", 0, 0, 0);
		// 未解決ながらもプロパティウィンドウ消去
		PlayerWinRect.Clear();

		// Battle Ready も解除
		BattleReady = false;
	}

	/// <summary>
	/// ルーム入室
	/// </summary>
	/// <param name="selectRoomInfo"></param>
	private void OnEnterRoom(RoomInfo selectRoomInfo)
	{
		// A null room is ignored. Otherwise the player joins with the password currently typed,
		// and the windows and readiness left from any earlier room are cleared.
		if (selectRoomInfo == null) { return; }

		// params[0] == name
		// params[1] == roompass
		// params[2] == CreateOptions
		// params[3] == useDefaultLB
		// params[4] == customLobby
		SingleObject <MultiplayManager>.instance.JoinRoom(selectRoomInfo,   RoomPass);
		
		// プロパティウィンドウ消去動作
		PlayerWinRect.Clear();
		
		// Battle Ready も解除
		BattleReady = false;
	}

	/// <summary>
	/// ルーム退出
	/// </summary>
	private void OnLeave()
	{
		// マスターだったらルーム削除
		if (ClientPlayer.IsMasterClient)
		{
			// The master client deletes the room when leaving; any other player just leaves it.
			SingleObject <MultiplayManager>.instance.DeleteRoom();
		}
		else
		{
			SingleObject <MultiplayManager>.instance.LeaveRoom();
		}
	}

	/// <summary>
	/// Kickボタンの処理
	/// </summary>
	private void OnKickPlayer(int targetID)
	{
		SingleObject <MultiplayManager>.instance.KickPlayer(targetID);
	}

	private void OnTurnStart()
	{
		// Moves through the players in turn and wraps at PlayerCount, e.g. with 3 players: 0, 1,
		// 2, 0. With PlayerCount 0 it stays at 0.
		ActivePlayer++;
		if (ActivePlayer >= PlayerCount)
		{
			ActivePlayer = 0;
		}
	}

	private void OnTurnEnd()
	{

	}

	/// <summary>
	/// ルーム全員の同期を取って戦闘切り替え SyncProperty 更新1
	/// </summary>
	private void OnBattleStart()
	{
		int i;
		int count = ClientInstance.CurrentRoom.Players.Count;
		// Requires at least two players. Windows are laid out in a row, with player i at x = 8 +
		// 80*i and y = 272, e.g. the third player at x = 168.
		if (count > 1)
		{
			// 初期化
			PlayerWinRect.Clear();
			for (i = 0; i < count; i++)
			{
				PlayerWinRect.Add(new Rect(DEFAULT_PX + i * PLAYER_WIN_SIZE, DEFAULT_PY, PLAYER_WIN_SIZE, PLAYER_WIN_SIZE));
			}

			// ルーム情報初期化同期
			i = 0;
			foreach (MultiplayPlayer player in ClientInstance.CurrentRoom.Players.Values)
			{
				// Sends each player's starting position, using the rectangle with the same
				// enumeration index as the player.
				SingleObject<MultiplayManager>.instance.SetPlayerPosition(player, (int)PlayerWinRect[i].x, (int)PlayerWinRect[i].y);
				i++;
			}

			// 順番初期化
			ActivePlayer = 0;

			// 準備完了のSync処理
			SingleObject <MultiplayManager>.instance.SendBattleReadySync(RecieveReady);
		}
	}

	private void RecieveReady()
	{
		// Callback passed to SendBattleReadySync. Setting the flag hides Start and enables Turn
		// Start in the room panel.
		BattleReady = true;
	}
	#endregion // RoomButtonProcess

}
