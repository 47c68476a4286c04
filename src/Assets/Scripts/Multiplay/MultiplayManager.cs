/*
 * Wraps one MultiplayClient in a scene singleton that connects to a lobby, creates, joins and
 * leaves rooms, and relays per-turn battle data and sync keys between players. CreateClient keeps
 * its arguments in static fields so ReConnect can later build an identical client. ConnectStart
 * starts the client's update thread, and for cloud clients it first needs a region that Update
 * picks through a ping pass. Room attributes such as creator id, rank, character and stage are
 * packed into the room name as underscore-delimited tagged fields and parsed back by
 * GetRoomInfoValue. Outgoing battle values are mirrored onto the local player, and incoming ones
 * reach the game through the callbacks installed by SetReceiveInfoCallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.MultiplayCode
{
	/// <summary>
	/// Instance access goes through SingleObject&lt;MultiplayManager&gt;; Create returns an
	/// existing component or instantiates the prefab.
	/// </summary>
	public class MultiplayManager : SingleObject<MultiplayManager> {

		/// <summary>
		/// RequestLeave is reused as ExEvent.EventKick below, so renumbering it also moves the kick
		/// event.
		/// </summary>
		public enum MultiPlayEventCode : byte
		{
			SendParameters = 0,
			RequestLeave = 1,
			RequestSync = 2,
			StartOfTurn = 3,
			SymbolChat = 4,
			SendInfo = 5,
			SendNext = 6,
			SendGiveup = 7,
			SendContinue = 8,
			SendGameOver = 9,
            SendGameExit = 10
		}

		/// <summary>
		/// Values start at 8, which keeps them apart from PlayerDataKey's data keys 0 to 7 when
		/// both are cast to byte in one table, as SendGuestInfoList does.
		/// </summary>
		public enum MultiPlayEventKey:byte
		{
			TargetID =	8,
			InfoType =		9,
			PosX =				10,
			PosY =				11,
			TargetState = 12,
			OtherState = 13,
			RandomSeed = 14,
			OrderList = 15,
			TurnSecond = 16,
			TurnCount = 17,
		}

		/// <summary>
		/// Numbered implicitly from 0, so DataJson is 7 and EndKey is 8; inserting a member shifts
		/// every later byte key.
		/// </summary>
		public enum PlayerDataKey:byte
		{
			multiId	= 0,
			turn				,
			position			,
			isChange			,
			action				,
			SyncKey				,
			ChatSymbol			,
			DataJson			,
			EndKey
		}

		public enum CallerType:byte
		{
			Default = 0,
			Mail,
		}

		/// <summary>
		/// Stored as the InfoType value in outgoing tables and cast back in the OnReceiveInfo
		/// delegate; ActionInfo carries turn, position, action and change, and NextInfo carries
		/// only the turn.
		/// </summary>
		public enum BattleInfoType
		{
			ActionInfo = 0,
			NextInfo,
		}

		public enum ChatSymbol:byte
		{
			SymbolNull = 0,
			Symbol01,
			Symbol02,
			Symbol03,
			Symbol04,
		}

		// キック要求のイベントコード
		public enum ExEvent : byte
		{
			/// <summary>
			/// Aliases RequestLeave, so a kick travels under the same byte code as a leave request.
			/// </summary>
			EventKick = (byte)MultiPlayEventCode.RequestLeave,
		}

		// キック要求のパラメータキー
		public enum ExStatus : byte
		{
			/// <summary>
			/// Aliases TargetID, so the kick target uses key 8.
			/// </summary>
			TargetPlayerID = (byte)MultiPlayEventKey.TargetID,
		}

        
		/// <summary>
		/// Keys passed to the client's sync requests; OnReceiveSync switches on these same strings,
		/// so all players must use matching values.
		/// </summary>
		public class SyncKeyString
		{
			public const string BattleStart = "Bst";
			public const string Continue = "Ctn";
			public const string GiveUp = "Gvu";
			public const string GameOver = "Gov";
            public const string GameExit = "Gex";
        }

		/// <summary>
		/// The first two are passed to MultiPing.SendStart in SendPing as the per-server ping count
		/// and timeout.
		/// </summary>
		public const int PING_SEND_COUNT = 3;
		public const int PING_TIMEOUT_INTERVAL = 10000;
		public const int ALIVE_SYNC_INTERVAL = 500;
		public const int MISSING_INTERVAL = 8000;
		public const int SYNC_TIMEOUT_INTERVAL = 6000;
		public const int RETRY_COUNT_MAX = 5;
		public const int RETRY_GET_ROOM_LIST_COUNT_MAX = 3;
		public const string DEFAULT_LOBBY_PREFIX = "_";

		/// <summary>
		/// Arguments of the last CreateClient call, kept static so ReConnect can build a new client
		/// with the same settings; ReConnect(string) replaces only the server URL.
		/// </summary>
		static string argAppId;
		static string argVersion;
		static string argServerUrl;
		static string argUserId;
		static string argPlayerName;
		static System.Action<MultiplayClient, object> argOnUpdate;
		static int argUpdateInterval;
		static bool argIsCloud;

		/// <summary>
		/// Null until SendPing creates it once the client knows its region servers; ConnectStart
		/// sets it back to null to force a new ping pass.
		/// </summary>
		MultiPing pings;


		/// <summary>
		/// Slot-indexed user ids, sized to maxPlayers by CreateRoom and refreshed by
		/// UpdatePlayerListInRoom; ConnectStart resets it to null.
		/// </summary>
		public string[] playerIdList
		{
			get;
			private set;
		}

		public CallerType connectCaller
		{
			get;
			set;
		}

		public RoomInfo toEntryRoom
		{
			get;
			set;
		}


		/// <summary>
		/// Stays empty until a finished ping pass that did not time out finds a region containing
		/// "jp". While it is empty, ConnectStart on a cloud client reconnects to the name server
		/// and returns false.
		/// </summary>
		string _regionCode = string.Empty;
		public string regionCode
		{
			get{ return _regionCode; }
			private set{ _regionCode = value; }
		}

		public string[] availableRegions
		{
			get{ return Client.AvailableRegions; }
			private set{}
		}

		/// <summary>
		/// Setting true also clears the client's player info; setting false only stores the flag.
		/// </summary>
		public bool isFailed
		{
			get
			{
				return _isFailed;
			}
			set
			{
				if (value)
				{
					Client.CleanPlayerInfo();
				}
				_isFailed = value;
			}
		}
		bool _isFailed = false;


		public MultiplayClient Client
		{
			get;
			private set;
		}

		/// <summary>
		/// Three-slot array created by CreateClient, filled by StandbyToBattle and cleared by
		/// ConnectStart.
		/// </summary>
		public MultiplayPlayer[] OrderedPlayersLocal
		{
			get;
			private set;
		}

		public MultiplayPlayer LocalPlayer
		{
			get
			{
				return Client != null ? (MultiplayPlayer)Client.LocalPlayer : null;
			}
		}

		public string LobbyId
		{
			get
			{
				return Client.CurrentLobby != null ? Client.CurrentLobby.Name : string.Empty;
			}
		}

		public Room CurrentRoom
		{
			get
			{
				return Client != null ? Client.CurrentRoom : null;
			}
		}

		public MultiplayPlayer MasterPlayer
		{
			get
			{
				// Looks the master up by MasterClientId; it is null outside a room.
				return Client.CurrentRoom != null ? (MultiplayPlayer)CurrentRoom.GetPlayer(CurrentRoom.MasterClientId) : null;
			}
		}

		/// <summary>
		/// Parsed from the room name's "_u" field, which both CreateRoom overloads fill with the
		/// creator's user id.
		/// </summary>
		public string RoomCreatePlayerID
		{
			get
			{
				if (LocalPlayer == null || CurrentRoom == null)
				{
					return null;
				}
				return GetRoomInfoValue(CurrentRoom.Name , "_u");
			}
		}

		public bool IsHost
		{
			get;
			private set;
		}

		/// <summary>
		/// True while a player whose UserId matches the creator id in the room name is still in the
		/// room.
		/// </summary>
		public bool IsHostPlayerExist
		{
			get
			{
				if (CurrentRoom == null)
				{
					return false;
				}
				string roomCreatePlayerID = RoomCreatePlayerID;
				foreach (MultiplayPlayer player in CurrentRoom.Players.Values)
				{
					if (player.UserId == roomCreatePlayerID)
					{
						return true;
					}
				}
				return false;
			}
		}

		public string RoomPassword
		{
			get
			{
				var room = CurrentRoom;
				// Password from the room's "ps" custom property, or empty when the key is absent
				// or there is no room.
				return room != null && room.CustomProperties.ContainsKey("ps") ? (string)CurrentRoom.CustomProperties["ps"] : string.Empty;
			}
		}


		/// <summary>
		/// With an ordered id list, this counts entries other than "0" and caps the count at the
		/// room's player count. For example, ids {"12","0","34"} with three players in the room
		/// give 2. Without the list it gives the room's player count, and 0 outside a room.
		/// </summary>
		public int PlayerCountInRoom
		{
			get
			{
				if (CurrentRoom != null)
				{
					if (Client.OrderedIds == null)
						return Client.CurrentRoom.Players.Count;
		
					int conut = 0;
					for (int i = 0; i < Client.OrderedIds.Length; ++i)
						if (Client.OrderedIds[i] != "0")
							conut += 1;
		
					return (conut < Client.CurrentRoom.Players.Count) ? conut : Client.CurrentRoom.Players.Count;
				}

				return 0;
			}
		}


		/// <summary>
		/// Counts the ordered player array fixed for the battle, not the players still connected.
		/// </summary>
		public int PlayerCountOnStart
		{
			get
			{
                if (CurrentRoom != null && Client.OrderedPlayers != null)
                {
                    return Client.OrderedPlayers.Length;
                }
                return 0;
			}
		}

		/// <summary>
		/// Builds the three-slot ordered id list on first access; SendGuestInfoList sends this
		/// array as the order list.
		/// </summary>
		public string[] MultiList
		{
			get
			{
                if (Client.OrderedIds == null)
                {
                    Client.SetOrderedIdsList(3);
                }
                return Client.OrderedIds;
			}
		}

		public MultiplayPlayer[] MultiPlayerList
		{
			get{ return OrderedPlayersLocal; }
		}


		public int LeftPlayerCount
		{
			get{ return Client.leftIdsCount; }
		}

		public uint randomSeed
		{
			get
			{
				return 	Client != null ? Client.randomSeed : 0;
			}
		}

		public ClientState CurrentClientState
		{
			get
			{
				return Client != null ? Client.State : ClientState.Uninitialized;
			}
		}

		/// <summary>
		/// The local player's SyncKey, which ClearSync empties.
		/// </summary>
		public string LastSyancKey
		{
			get
			{
				return Client.LocalPlayer != null ? ((MultiplayPlayer)Client.LocalPlayer).SyncKey : string.Empty;
			}
		}

		/// <summary>
		/// True only for a non-master local player whose action state is Ready, the state
		/// SendBattleReadySync passes to its sync request.
		/// </summary>
		public bool IsBattleStartSyncReady
		{
			get
			{
				if (Client.LocalPlayer != null)
					if (!this.LocalPlayer.IsMasterClient)
						if (this.LocalPlayer.ActionState == MultiplayPlayer.ActionStateCode.Ready)
							return true;
				return false;
			}
		}

		/// <summary>
		/// This and PrevCurrentPlayerState report Disconnect when there is no local player.
		/// </summary>
		public MultiplayPlayer.ActionStateCode CurrentPlayerState
		{
			get
			{
				return 	Client.LocalPlayer != null ? ((MultiplayPlayer)Client.LocalPlayer).ActionState : MultiplayPlayer.ActionStateCode.Disconnect;
			}
		}

		public MultiplayPlayer.ActionStateCode PrevCurrentPlayerState
		{
			get
			{
				return 	Client.LocalPlayer != null ? ((MultiplayPlayer)Client.LocalPlayer).ActionStatePrev : MultiplayPlayer.ActionStateCode.Disconnect;
			}
		}

		/// <summary>
		/// Read from a static member of MultiplayClient, so it works even while Client is null or
		/// after ReConnect has replaced it.
		/// </summary>
		public DisconnectCause LastDisconnectedCause
		{
			get
			{
				return MultiplayClient.LastDisconnectedCause;
			}
		}
		public MultiplayClient.LeaveCause LastLeaveCause
		{
			get
			{
				return Client.LastLeaveCause;
			}
		}


		public short? CreateRoomResponse
		{
			get
			{
				return Client.CreateRoomResponse;
			}
		}

		/// <summary>
		/// Reads false and ignores writes while no client exists.
		/// </summary>
		public bool DoCheckGameThread
		{
			get
			{
				return Client != null ? Client.DoCheckGameThread : false;
			}
			set
			{
				if (Client != null)
					Client.DoCheckGameThread = value;
			}
		}


		public int RoundTripTime
		{
			get
			{
				return Client.loadBalancingPeer.RoundTripTime;
			}
		}

		protected void Awake ()
		{
		}

		void Start ()
		{
		}

		/// <summary>
		/// Each frame, a cloud client first advances the region ping. While the client's update
		/// thread is active, the alive check runs. If the thread has stopped while the client is
		/// still joined to a room or lobby, the client is marked as leaving and disconnected.
		/// </summary>
		void Update()
		{
			if (Client != null)
			{
				// クラウドの場合
				if (Client.isCloud)
					SendPing();

				if (Client.IsUpdateThreadActive)
				{
					Client.ReceiveAliveGame();
				}
				else
				if (Client.State == ClientState.Joined || Client.State == ClientState.JoinedLobby)
				{
					Client.SetLeaveRoom(true);
					Client.ExecuteDisconnect();
				}
			}
		}

		/// <summary>
		/// Works in three phases, one call per frame. Once the client knows its region servers, the
		/// first call stops the connection and starts pinging their hosts. Later calls advance the
		/// pings until all are done, then pick a region and return true from then on. Update
		/// ignores the result.
		/// </summary>
		bool SendPing()
		{
			// NameServerに切断された場合
			// 接続完了したのでPING実行
			if (pings == null)
			{
				if (this.Client.AvailableRegionsServers != null)
				{
					// ゲームスレッド停止
					this.ConnectStop();
					pings = new MultiPing();
					// ServerIpを解析してサーバーリストを作成
					string[] serverIPs = new string[this.Client.AvailableRegionsServers.Length];
					for (int i =0; i < this.Client.AvailableRegionsServers.Length; ++i)
						serverIPs[i] = this.Client.AvailableRegionsServers[i].Substring(0, this.Client.AvailableRegionsServers[i].IndexOf(":")); 
					// サーバーに対してPING送信を行う
					pings.SendStart(serverIPs, PING_SEND_COUNT, PING_TIMEOUT_INTERVAL);
				}
			}
			// PINGが終了した場合
			else if(pings.isDoneAll)
			{
				// PING結果でサーバーを絞込み
				if (string.IsNullOrEmpty(regionCode) && pings.isTimeOut == false)
				{
					regionCode = string.Empty;
					foreach(string available in this.Client.AvailableRegions)
					{
						if (available.IndexOf("jp") > -1)
						{
							regionCode = available; break;
						}
					}
				}
				// 結果を返す
				return true;
			}
			else
			{
				// PINGが終了するまで実行
				pings.Update();
			}
			return false;
		}


		/// <summary>
		/// On pause, the connection is torn down unless the purchase screen reports open; nothing
		/// here reconnects on resume.
		/// </summary>
		void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus)
				if (SingleObject<PurchaseManager>.instance.IsPurchaseOpen == false)
					this.ConnectStop();
		}




		/// <summary>
		/// Returns an existing component if one is in the scene. Otherwise it instantiates the
		/// prefab from Resources, resets its transform and returns SingleObject's instance rather
		/// than the component it just fetched.
		/// </summary>
		public static MultiplayManager Create()
		{
			var instance = FindObjectOfType<MultiplayManager>();

			if (instance)	return instance;

			GameObject mamangerObj = Instantiate(Resources.Load("Prefabs/Manager/MultiplayManager")) as GameObject;
			mamangerObj.name = "MultiplayManager";

			Transform objectTransform = mamangerObj.transform;
			objectTransform.localScale = Vector3.one;
			objectTransform.localPosition = Vector3.zero;

			instance = objectTransform.GetComponent<MultiplayManager>();


			return SingleObject<MultiplayManager>.instance;
		}

		/// <summary>
		/// Replaces Client without calling ConnectStop on the old one. A cloud client with no
		/// region yet gets its update thread and name-server connection started at once; other
		/// clients wait for ConnectStart.
		/// </summary>
		public MultiplayClient CreateClient(string appId, string version , string serverUrl , string userId , string playerName, System.Action<MultiplayClient, object> onUpdate, int updateInterval, bool isCloud = false)
		{
			argAppId = appId;
			argVersion = version;
			argServerUrl = serverUrl;
			argUserId = userId;
			argPlayerName = playerName;
			argOnUpdate = onUpdate;
			argUpdateInterval = updateInterval;
			argIsCloud = isCloud;

			// Three slots, matching SetOrderedIdsList(3) in MultiList and StandbyToBattle.
			this.OrderedPlayersLocal = new MultiplayPlayer[3];
			this.Client = new MultiplayClient(appId, version , serverUrl , userId , playerName, onUpdate, updateInterval, isCloud);


			if (isCloud)
			if (this.Client != null)
			if (string.IsNullOrEmpty(regionCode))
			{
				this.Client.StartThread(this.Client.OnUpdate);
				this.Client.ConnectToNameServer();
			}

			return this.Client;
		}

		public MultiplayClient ReConnect(string serverUrl)
		{
			argServerUrl = serverUrl;
			return ReConnect();
		}

		/// <summary>
		/// Remembers the current lobby name and tears down the old client with ConnectStop. It then
		/// builds a new client from the stored arguments and reconnects to that lobby. The
		/// ConnectStart result is discarded, so the returned client may not be connected yet, for
		/// example while a cloud region is still missing.
		/// </summary>
		public MultiplayClient ReConnect()
		{
			string lobbyID = string.Empty;

			if (this.Client != null)
			{
				lobbyID = this.LobbyId;

				this.ConnectStop();
			}

			this.Client = new MultiplayClient(argAppId, argVersion, argServerUrl, argUserId, argPlayerName, argOnUpdate, argUpdateInterval, argIsCloud);
			this.ConnectStart(lobbyID);

			return this.Client;
		}


		// Lobbyへの接続時、従来同じように接続処理を行うが、
		// NameServerとの接続を優先処理する
		// ゲーム起動時にNameServerから全リージョンのPING結果を取得し、
		// 問題なければジャパンPINGを使用してMaterに接続する
		public bool ConnectStart (string lobbyID)
		{
			return ConnectStart(lobbyID, string.Empty);
		}
		/// <summary>
		/// Returns false whenever the connection cannot proceed yet, so callers call it again. On a
		/// cloud client that happens while the name server connection is busy, while pings run, or
		/// when no region is chosen yet; the last case also restarts the name server connection.
		/// After a successful lobby connect, it publishes the user id and paramsJson as player
		/// properties and resets host, failure, slot and ordered-player state.
		/// </summary>
		public bool ConnectStart (string lobbyID, string paramsJson)
		{
			// メインスレッドを起動
			if (this.Client.StartThread(this.Client.OnUpdate) == false)
			{
				this.Client.StopThread();

				if (this.Client.StartThread(this.Client.OnUpdate) == false)
					return false;
			}

			if (this.Client.isCloud)
			{
				// このフラグが成立している場合、nameServer接続中 || 切断中の為待つ
				if (this.Client.State == ClientState.ConnectedToNameServer ||
					this.Client.State == ClientState.ConnectingToNameServer ||
					this.Client.State == ClientState.DisconnectingFromNameServer)
				{
					return false;
				}

				// (!) サーバー間で比較PING中はreturn
				if (pings != null)
				if (pings.isDoneAll == false)
				{
					return false;
				}

				// (!) サーバー情報が初期化されていない場合に実行
				if (string.IsNullOrEmpty(this.regionCode))
				{
					// ※NameServer接続完了からメインスレッド接続まで、
					//	UpdateCallbackが通知されません
					//	通知を受けないとUpdateConnectingFlagの更新を行えないので、
					//	リージョン情報が空の場合この関数の再実行で対処します。

					// NameServerでPING実行を行う
					// 接続してメインスレッドから自動でDisconnectしている
					// 自動でPING処理を行わなくなったので、リージョン情報が空のフラグ
					// での実行になった。
					pings = null;
					// Clearing pings above lets SendPing start a fresh ping pass once this
					// connection supplies region servers.
					this.Client.ConnectToNameServer();

                    // 先に進ませるとロビーの一覧表示でエラーが発生するため止める
                    return false;
				}
				else
				{
					// 通信先を更新
					this.Client.regionCode = this.regionCode;
				}
			}


			// Lobby count comes from the loaded player parameters and defaults to 1 when they are
			// absent.
			int lobbyCount = SingleObject<ExternalData>.instance.playerParamInfo != null ? SingleObject<ExternalData>.instance.playerParamInfo.BNElobbyCount : 1;
			if (this.Client.ExcuteConnect(lobbyID, lobbyCount) == false)
			{
				this.Client.StopThread();
				return false;
			}



			// Keys are enum names as strings, unlike the byte keys used by the battle tables.
			var u_props = new ExitGames.Client.Photon.Hashtable {
				{ MultiplayPlayer.CustomPropertiesKey.UserId.ToString(), this.Client.UserId},
				{ MultiplayPlayer.CustomPropertiesKey.ParamsJson.ToString(), paramsJson},
			};
			this.LocalPlayer.SetCustomProperties(u_props);



			this.IsHost = false;
			this.isFailed = false;
			this.playerIdList = null;
			System.Array.Clear(this.OrderedPlayersLocal, 0, this.OrderedPlayersLocal.Length);
			this.Client.CleanPlayerInfo();

			return true;
		}

		/// <summary>
		/// Leaves the room, stops the update thread and disconnects, in that order; does nothing
		/// without a client.
		/// </summary>
		public void ConnectStop()
		{
			if (this.Client != null)
			{
				this.LeaveRoom();
				this.Client.StopThread();
				this.Client.ExecuteDisconnect();
			}
		}

		public bool IsConnectLobby(string lobbyId)
		{
			if (this.Client.State == ClientState.JoinedLobby)
			if (this.Client.CurrentLobby != null)
			if (this.Client.CurrentLobby.Name == lobbyId)
				return true;

			return false;
		}

		public Dictionary<string, RoomInfo> GetRoomInfoList()
		{
			return this.Client.RoomInfoList;
		}

		/// <summary>
		/// Acts only in JoinedLobby. The name encodes just the user id as "Rm_u&lt;id&gt;_", and
		/// the trailing underscore ends the "_u" field for GetRoomInfoValue. Unlike the other
		/// overload, a wrong state returns false without setting isFailed.
		/// </summary>
		public bool CreateRoom(int maxPlayers, string roomPass, string comment)
		{
			if (Client.State == ClientState.JoinedLobby)
			{
				this.playerIdList = new string[maxPlayers];

				for (int i =0; i < maxPlayers; ++i)
				{
					this.playerIdList[i] = null;
				}

				var roomName = "Rm_u" + Client.UserId + "_";

				// RoomInfoはServervからの通知で受け取る
				Client.SetCreateRoom(roomName, maxPlayers, roomPass, comment);

				IsHost = true;
				isFailed = false;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Encodes rank, character, level, stage, stage type and mission after tags that
		/// GetRoomInfoDataFromName reads back. For example, user 42, rank 5, character 3, level 10,
		/// stage 2, type 1 and mission 7 give "Rm_u42_r5_c3_l10_s2_t1_m7_" followed by the suffix.
		/// </summary>
		public bool CreateRoom(uint rank, uint charaID, uint charaLevel, int maxPlayers, string roomPass, string comment, int stageId, int stagetype, uint missionId)
		{
			if (Client.State == ClientState.JoinedLobby)
			{
				this.playerIdList = new string[maxPlayers];
				System.Array.Clear(this.playerIdList, 0, maxPlayers);

				var roomName = "Rm_u" + Client.UserId 
					+ "_r" + rank 
					+ "_c" + charaID 
					+ "_l" + charaLevel
					+ "_s" + stageId
					+ "_t" + stagetype
					+ "_m" + missionId
					+ "_";
				// The suffix is TickCount modulo 100, which ranges from -99 to 99 because
				// TickCount turns negative after it wraps.
				roomName += (System.Environment.TickCount % 100).ToString();

				// RoomInfoはServervからの通知で受け取る
				Client.SetCreateRoom(roomName, maxPlayers, roomPass, comment);
				IsHost = true;
				isFailed = false;

				return true;
			}
			else
			{
				isFailed = true;
				return false;
			}


		}



		/// <summary>
		/// Succeeds only in JoinedLobby and only when the client accepts the join; IsHost is
		/// cleared, but isFailed and playerIdList are left as they are.
		/// </summary>
		public bool JoinRoom(RoomInfo targetRoom, string inputPass)
		{
			if (Client.State == ClientState.JoinedLobby)
			if (Client.SetJoinRoom(targetRoom, inputPass))
			{
				this.IsHost = false;
				return true;
			}

			return false;
		}


		public void LeaveRoom()
		{
			if (this.Client != null)
			{
				// Passes false, whereas Update's disconnect path passes true.
				this.Client.SetLeaveRoom(false);
			}
		}


		/// <summary>
		/// Copies each slot's user id into playerIdList and reports whether any occupied slot
		/// changed. For example, old {A, C, null} and new {A, null, B} give true, because slot 2
		/// changed; emptying slot 1 alone would not count. Returns false whenever slot 0 is empty.
		/// Requires playerIdList from CreateRoom with at least MaxPlayers entries.
		/// </summary>
		public bool UpdatePlayerListInRoom()
		{
			int maxPlayers = this.CurrentRoom.MaxPlayers;

			bool isChanged = false;
			MultiplayPlayer player;

			for (int i =0; i < maxPlayers; ++i)
			{
				player = this.GetPlayerByIndex(i);

				if (player != null)
				{
					if (player.UserId != this.playerIdList[i])
					{
						this.playerIdList[i] = player.UserId;
						isChanged = true;
					}
				}
				else
				{
					this.playerIdList[i] = null;
				}
			}

			if (this.playerIdList[0] == null)
			{
                return false;
			}

			return isChanged;
		}

		/// <summary>
		/// Null when the client is not Joined, has no indexed player list, or the index is out of
		/// range.
		/// </summary>
		public MultiplayPlayer GetPlayerByIndex(int index)
		{
			if (Client.State != ClientState.Joined)
				return null;
			if (this.Client.IndexedPlayers == null)
				return null;
			if (index < 0 || index >= this.Client.IndexedPlayers.Length)
				return null;

			return this.Client.IndexedPlayers[index];
		}

		public MultiplayPlayer GetPlayerByUserId(string targetID)
		{
			if (this.Client.State != ClientState.Joined) return null;
			if (this.Client.CurrentRoom == null) return null;

			foreach(MultiplayPlayer player in this.Client.CurrentRoom.Players.Values)
			{
				if (player.UserId == targetID)
					return player;
			}

			return null;
		}

		/// <summary>
		/// Matches on the byte multiId instead of UserId.
		/// </summary>
		public MultiplayPlayer GetPlayerByMultiId(byte targetID)
		{
			if (this.Client.State != ClientState.Joined) return null;
			if (this.Client.CurrentRoom == null) return null;

			foreach(MultiplayPlayer player in this.Client.CurrentRoom.Players.Values)
			{
				if (player.multiId == targetID)
					return player;
			}

			return null;
		}


		public string PullLeftPlayerId()
		{
			return this.Client.PullLeftPlayerId();
		}

		/// <summary>
		/// Takes an id from Client.PullLeftPlayerId and looks it up in OrderedPlayersLocal, the
		/// copy made by StandbyToBattle, so a player who left before that copy gives null.
		/// </summary>
		public string PullLeftPlayerName()
		{
			string leftNumber = this.Client.PullLeftPlayerId();

			for (int i=0; i<OrderedPlayersLocal.Length; ++i)
				if (OrderedPlayersLocal[i] != null)
					if (OrderedPlayersLocal[i].UserId == leftNumber)
						return OrderedPlayersLocal[i].Name;
			
			return null;
		}


		/// <summary>
		/// All three kick forms end in SetRequestKick with a player ID; only the index form returns
		/// the result, and it gives false for an empty slot.
		/// </summary>
		public void KickPlayer(int targetPlayerID)
		{
			Client.SetRequestKick(targetPlayerID);
		}

		public void KickPlayer(MultiplayPlayer targetPlayer)
		{
			Client.SetRequestKick(targetPlayer.ID);
		}

		public bool KickPlayerByIndex(int index)
		{
			var player = GetPlayerByIndex(index);
			return player != null ? Client.SetRequestKick(player.ID) : false;
		}


		public void DeleteRoom()
		{
			this.Client.SetDeleteRoom();
		}



		public void ClearSync()
		{
			if (Client.LocalPlayer != null)
				((MultiplayPlayer)Client.LocalPlayer).SyncKey = string.Empty;
		}

		public MultiplayClient.LeaveCause GetAndResetLeaveCause()
		{
			return Client != null ? Client.GetAndResetLeaveCause() : MultiplayClient.LeaveCause.None;
		}


		/// <summary>
		/// Replaces both client delegates on each call. Info values come from the sender player's
		/// fields, not from paramTable, and only InfoType is read from the table; tables without it
		/// are ignored. Sync keys other than the four handled ones, including BattleStart, are
		/// ignored here.
		/// </summary>
		public void SetReceiveInfoCallback(System.Action<BattleInfoConnecter.ConnectInfo> receiveInfo, System.Action<BattleInfoConnecter.NextInfo> receiveNext, System.Action gameGiveup = null, System.Action gameContinue = null, System.Action gameOver = null, System.Action gameExit = null)
		{
			this.Client.OnReceiveInfo = delegate(MultiplayPlayer senderPlayer, Hashtable paramTable)
				{
					if (paramTable.ContainsKey((byte)MultiPlayEventKey.InfoType))
					{
						switch((BattleInfoType)paramTable[(byte)MultiPlayEventKey.InfoType])
						{
						case BattleInfoType.ActionInfo:
							if (receiveInfo != null)
							{
								BattleInfoConnecter.ConnectInfo info = new BattleInfoConnecter.ConnectInfo();
								info.userId = senderPlayer.UserId;
								info.turn = senderPlayer.turn;
								// Positions travel as float and are truncated back to int here.
								info.px = (int)senderPlayer.posX;
								info.py = (int)senderPlayer.posY;
								info.action = senderPlayer.action;
								info.change = senderPlayer.isChange;
								receiveInfo(info);
							}
							break;
						case BattleInfoType.NextInfo:
							if (receiveNext != null)
							{
								BattleInfoConnecter.NextInfo info = new BattleInfoConnecter.NextInfo();
								info.userId = senderPlayer.UserId;
								info.turn = senderPlayer.turn;
								receiveNext(info);
							}
							break;
						}
					}
				};

			this.Client.OnReceiveSync = delegate(string key)
			{
				switch(key)
				{
				case SyncKeyString.GiveUp:	if (gameGiveup != null) gameGiveup(); break;
				case SyncKeyString.Continue:  if (gameContinue != null) gameContinue(); break;
				case SyncKeyString.GameOver:  if (gameOver != null) gameOver(); break;
                case SyncKeyString.GameExit: if (gameExit != null) gameExit(); break;
                }
            };
		}

		/// <summary>
		/// Mirrors each value onto the local player before sending, so the local player holds what
		/// peers receive. Keys here are boxed enum values rather than bytes. SetInfoData gets
		/// EndAction and Playing, whereas SendNext passes Waiting for both.
		/// </summary>
		public void SendInfo(BattleInfoConnecter.ConnectInfo info)
		{
			var sendParams = new Hashtable
			{
				{ MultiPlayEventKey.InfoType, BattleInfoType.ActionInfo },
				{ PlayerDataKey.turn, info.turn }
			};

			this.LocalPlayer.turn = info.turn;


			sendParams.Add(MultiPlayEventKey.PosX, (float)info.px);
			this.LocalPlayer.posX = info.px;

			sendParams.Add(MultiPlayEventKey.PosY, (float)info.py);
			this.LocalPlayer.posY = info.py;

			sendParams.Add(PlayerDataKey.action, info.action);
			this.LocalPlayer.action = info.action;

			sendParams.Add(PlayerDataKey.isChange, info.change);
			this.LocalPlayer.isChange = info.change;

			Client.SetInfoData(sendParams, MultiplayPlayer.ActionStateCode.EndAction, MultiplayPlayer.ActionStateCode.Playing);
		}

		/// <summary>
		/// The turn is included only when it differs from the local player's. A NextInfo for an
		/// unchanged turn carries InfoType alone, and receivers then read the sender's stored turn.
		/// </summary>
		public void SendNext(BattleInfoConnecter.NextInfo info)
		{
			var sendParams = new Hashtable
			{
				{ MultiPlayEventKey.InfoType, BattleInfoType.NextInfo },
			};

			if (info.turn != this.LocalPlayer.turn)
			{
				sendParams.Add(PlayerDataKey.turn, info.turn);
				this.LocalPlayer.turn = info.turn;
			}
				
			Client.SetInfoData(sendParams, MultiplayPlayer.ActionStateCode.Waiting, MultiplayPlayer.ActionStateCode.Waiting);
		}



		/// <summary>
		/// The only sync request that takes a completion callback; the single-sided sends below use
		/// SetRequestSyncSingle without one.
		/// </summary>
		public bool SendBattleReadySync(System.Action syncCallback)
		{
			return Client.SetRequestSync(
				SyncKeyString.BattleStart,
				syncCallback,
				MultiplayPlayer.ActionStateCode.Ready,
				null);
		}

		public bool SendGiveup()
		{
			return Client.SetRequestSyncSingle(SyncKeyString.GiveUp,  MultiplayPlayer.ActionStateCode.GiveUp);
		}

		public bool SendContinue()
		{
			return Client.SetRequestSyncSingle(SyncKeyString.Continue, MultiplayPlayer.ActionStateCode.Continue);
		}

		public bool SendGameOver()
		{
            return Client.SetRequestSyncSingle(SyncKeyString.GameOver, MultiplayPlayer.ActionStateCode.GameOver);
		}
        /// <summary>
        /// Uses the GameOver state code with the GameExit key; receivers tell the two apart by the
        /// key in OnReceiveSync.
        /// </summary>
        public bool SendGameExit()
        {
            return Client.SetRequestSyncSingle(SyncKeyString.GameExit, MultiplayPlayer.ActionStateCode.GameOver);
        }

        /// <summary>
        /// Each Key must be a boxed byte or a byte-based enum such as PlayerDataKey, because an int
        /// key fails the unboxing cast and a duplicate key makes Hashtable.Add throw. The table is
        /// applied to the player locally and then sent.
        /// </summary>
        public void SetPlayerPrameters(MultiplayPlayer targetPlayer, params DictionaryEntry[] dataSet)
		{
			Hashtable dataTable = new Hashtable();

			foreach(var pair in dataSet)
			{
				dataTable.Add((byte)pair.Key, pair.Value);
			}

			targetPlayer.SetParameters(dataTable);

			Client.SendPlayerParameters(targetPlayer, dataTable, true);
		}

		public void SetPlayerPosition(MultiplayPlayer targetPlayer, int px, int py)
		{
			targetPlayer.posX = px;
			targetPlayer.posY = py;

			Client.SendPlayerPosition(targetPlayer, true);
		}

		/// <summary>
		/// SetParameters receives the table with the plain JSON, the seed as a decimal string and
		/// the order list. The JSON entry is then rewritten with a "GuestInfoList" prefix before
		/// sending, so peers get "GuestInfoList{...}", which GetDataJsonFromHost splits back apart.
		/// Client.randomSeed keeps the seed as a uint.
		/// </summary>
		public void SendGuestInfoList(string dataJson, uint seed)
		{
			var dataTable = new Hashtable {
				{ (byte)PlayerDataKey.DataJson, dataJson },
				{ (byte)MultiPlayEventKey.RandomSeed, seed.ToString() },
				{ (byte)MultiPlayEventKey.OrderList, this.MultiList },
			};

			LocalPlayer.SetParameters(dataTable);

			Client.randomSeed = seed;

			dataTable[(byte)PlayerDataKey.DataJson] = JsonDataKind.GuestInfoList.ToString() + dataJson;

			Client.SendPlayerParameters(LocalPlayer, dataTable, true);
		}

		public void SendDataJson(JsonDataKind kind, string dataJson)
		{
			var dataTable = new Hashtable {
				{ (byte)PlayerDataKey.DataJson, dataJson },
			};

			LocalPlayer.SetParameters(dataTable);

			dataTable[(byte)PlayerDataKey.DataJson] = kind.ToString() + dataJson;

			Client.SendPlayerParameters(LocalPlayer, dataTable, true);
		}

		/// <summary>
		/// Takes the master player's DataJson and clears it, so the next call returns null until
		/// new data arrives; an empty string also gives null. Text before the first "{" is matched
		/// against JsonDataKind names: "GuestInfoList{...}" gives kind GuestInfoList and "{...}". A
		/// prefix matching no name leaves kind NoData but is still stripped. Text starting with "{"
		/// or containing none is returned whole.
		/// </summary>
		public string GetDataJsonFromHost(out JsonDataKind kind)
		{
			kind = JsonDataKind.NoData;

			var hostPlayer = MasterPlayer;
			if (hostPlayer == null) return null;

			var json = hostPlayer.DataJson;
			hostPlayer.DataJson = null;

			if (json == string.Empty) json = null;

			var dataJson = json;
			if (json != null)
			{
				int i = json.IndexOf("{");
				if (i > 0)
				{
					var jsonKind = json.Substring(0, i);

					// Casting j works because JsonDataKind values run 0, 1, 2 without gaps.
					for (int j = 0; j < System.Enum.GetNames(typeof(JsonDataKind)).Length; ++j)
					{
						if (((JsonDataKind)j).ToString() == jsonKind)
						{
							kind = (JsonDataKind)j;
							break;
						}
					}
				}
				else
				{
					i = 0;
				}
				dataJson = json.Substring(i);
			}

			return dataJson;
		}

		/// <summary>
		/// Same take-and-clear as above, but returns the raw text with any kind prefix left on.
		/// </summary>
		public string GetDataJsonFromHost()
		{
			var hostPlayer = MasterPlayer;
			if (hostPlayer == null) return null;

			var json = hostPlayer.DataJson;
			hostPlayer.DataJson = null;

			if (json == string.Empty) json = null;

			return json;
		}

		public enum JsonDataKind
		{
			NoData = 0,
			MultiPlayerList,
			GuestInfoList,
		}

		/// <summary>
		/// Clears the update callback and rebuilds the three-slot ordered id list before copying.
		/// CopyTo throws if OrderedPlayers is null or holds more than three entries.
		/// </summary>
		public void StandbyToBattle()
		{
			// プレイやーが全員揃った時にコールバック削除
			SetUpdateCallback(null);
			Client.SetOrderedIdsList(3);
			Client.OrderedPlayers.CopyTo(OrderedPlayersLocal, 0);		//< OrderedPlayerの中身を上書きしないようにする為のコピー
		}

		public void SetChatSymbol(ChatSymbol symbol)
		{
			Client.SendChatSymbol(symbol);
		}

		public void ResetCreateRoomResponse()
		{
			Client.ResetCreateRoomResponse();
		}

		/// <summary>
		/// Filled by GetRoomInfoData from the room name fields and custom properties; ToDataString
		/// leaves out stage, mission and counts.
		/// </summary>
		public class RoomInfoData
		{
			public ulong player_id;
			public string player_name;
			public uint player_rank;
			public uint chara_id;
			public uint chara_level;
			public string comment;
			public string password;
			public int stageId;
			public int stageType;
			public uint missionId;
			public int maxPlayers;
			public int playerCount;

			public string ToDataString()
			{
				return "player_id : " + player_id
					+ ", player_name : " + player_name
					+ ", player_rank : " + player_rank
					+ ", chara_id : " + chara_id
					+ ", chara_level : " + chara_level
					+ ", comment : " + comment
					+ ", password : " + password;
			}
		}

		/// <summary>
		/// Returns null when a rank or level filter excludes the room. Each filter applies only
		/// when both of its bounds are above zero, and bounds are inclusive, so rank 5 passes 1 to
		/// 5 but level 12 fails 1 to 10. Missing "pn", "cm" or "ps" properties fall back to
		/// defaults, and a non-string value gives null.
		/// </summary>
		public static RoomInfoData GetRoomInfoData(RoomInfo info, uint rankMin = 0, uint rankMax = 0, uint levelMin = 0, uint levelMax = 0)
		{
			RoomInfoData roomData = new RoomInfoData();

			roomData.playerCount  = info.PlayerCount;
			roomData.maxPlayers = info.MaxPlayers;

			GetRoomInfoDataFromName(info.Name , roomData);

			if (rankMin > 0 && rankMax > 0)
				if (roomData.player_rank < rankMin || roomData.player_rank > rankMax)
					return null;

			if (levelMin > 0 && levelMax > 0)
				if (roomData.chara_level < levelMin || roomData.chara_level > levelMax)
					return null;

			System.Func<RoomInfo, string, string, string> func = delegate(RoomInfo target, string key, string defaultStr) {
				return target.CustomProperties.ContainsKey(key) ? target.CustomProperties[key] as string : defaultStr;
			};

			roomData.player_name = func(info, "pn", "NoName");
			roomData.comment = func(info, "cm", string.Empty);
			roomData.password = func(info, "ps", string.Empty);

			return roomData;
		}

		/// <summary>
		/// Fields that fail to parse fall back to 0 for id, stage, type and mission, and to 1 for
		/// rank, character and level. A name from the short CreateRoom overload, "Rm_u42_", gives
		/// "m" for "_r", so rank becomes 1.
		/// </summary>
		public static void GetRoomInfoDataFromName(string roomName, RoomInfoData infoData)
		{
			if ( !ulong.TryParse(GetRoomInfoValue(roomName , "_u"), out infoData.player_id) ) infoData.player_id = 0;
			if ( !uint.TryParse(GetRoomInfoValue(roomName , "_r"), out infoData.player_rank) ) infoData.player_rank = 1;
			if ( !uint.TryParse(GetRoomInfoValue(roomName , "_c"), out infoData.chara_id) ) infoData.chara_id = 1;
			if ( !uint.TryParse(GetRoomInfoValue(roomName , "_l"), out infoData.chara_level) ) infoData.chara_level = 1;
			if ( !int.TryParse(GetRoomInfoValue(roomName , "_s"), out infoData.stageId) ) infoData.stageId = 0;
			if ( !int.TryParse(GetRoomInfoValue(roomName , "_t"), out infoData.stageType) ) infoData.stageType = 0;
			if ( !uint.TryParse(GetRoomInfoValue(roomName , "_m"), out infoData.missionId) ) infoData.missionId = 0;
		}

		/// <summary>
		/// StandbyToBattle passes null here to stop update notifications.
		/// </summary>
		public void SetUpdateCallback(System.Action<MultiplayClient, object> callback)
		{
			Client.OnUpdate = callback;
		}

		/// <summary>
		/// Returns the text between the first occurrence of key and the next underscore;
		/// "Rm_u42_r5_" with "_r" gives "5". A missing key makes IndexOf return -1, so reading
		/// starts at key.Length - 1, and "Rm_u42_" with "_r" gives "m". If no underscore follows
		/// that start, the negative length makes Substring throw.
		/// </summary>
		public static string GetRoomInfoValue(string name, string key)
		{
			int keyFirstIndex = name.IndexOf(key) + key.Length;
			int indexCount = name.IndexOf("_", keyFirstIndex) - keyFirstIndex;

			return name.Substring(keyFirstIndex, indexCount);
		}

	}
}
