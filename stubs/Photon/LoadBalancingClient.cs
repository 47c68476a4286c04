// Stand-in for Photon's LoadBalancingClient: connects (through the name server or straight to a master), joins the lobby, creates, joins and leaves rooms, and keeps State, LocalPlayer, CurrentRoom and the room list from what the server answers.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

// The game's scripts override and call the members Photon keeps internal to its library.
[assembly: InternalsVisibleTo("Assembly-CSharp")]

namespace ExitGames.Client.Photon.LoadBalancing
{
	public class LoadBalancingClient
	{
		private string cloudRegion;

		public LoadBalancingPeer loadBalancingPeer { get; private set; }
		public string AppId { get; set; }
		public string AppVersion { get; set; }
		public string UserId { get; set; }
		public string MasterServerAddress { get; set; }
		public ClientState State { get; protected set; }
		public DisconnectCause DisconnectedCause { get; protected set; }
		public TypedLobby CurrentLobby { get; set; }
		public Player LocalPlayer { get; private set; }
		public Room CurrentRoom { get; private set; }
		public Dictionary<string, RoomInfo> RoomInfoList { get; private set; }
		public int PlayersOnMasterCount { get; private set; }
		public string[] AvailableRegions { get; private set; }
		public string[] AvailableRegionsServers { get; private set; }

		public string PlayerName
		{
			get { return LocalPlayer.Name; }
			set { LocalPlayer.Name = value; }
		}

		public bool IsConnected
		{
			get { return loadBalancingPeer.ServerAddress != null; }
		}

		public bool IsConnectedAndReady
		{
			get
			{
				return IsConnected && (State == ClientState.ConnectedToNameServer || State == ClientState.ConnectedToMaster
					|| State == ClientState.JoinedLobby || State == ClientState.Joined);
			}
		}

		public LoadBalancingClient(ConnectionProtocol protocol)
		{
			loadBalancingPeer = new LoadBalancingPeer(this, protocol);
			RoomInfoList = new Dictionary<string, RoomInfo>();
			LocalPlayer = CreatePlayer(string.Empty, -1, true, null);
			State = ClientState.Uninitialized;
		}

		protected internal virtual Player CreatePlayer(string actorName, int actorNumber, bool isLocal, Hashtable actorProperties)
		{
			return new Player(actorName, actorNumber, isLocal, actorProperties);
		}

		// Connects to the master server at MasterServerAddress; once there the client joins CurrentLobby.
		public bool Connect(string appId)
		{
			if (!string.IsNullOrEmpty(appId))
			{
				AppId = appId;
			}
			cloudRegion = null;
			return ConnectTo(MasterServerAddress, ClientState.ConnectingToMasterserver);
		}

		// Connects to the name server, which lists the regions (OpGetRegions).
		public bool ConnectToNameServer()
		{
			cloudRegion = null;
			return ConnectTo(LocalPhotonServer.NameServerAddress, ClientState.ConnectingToNameServer);
		}

		// Connects to the name server, asks it for the region's master server, then moves there.
		public bool ConnectToRegionMaster(string region)
		{
			if (!ConnectTo(LocalPhotonServer.NameServerAddress, ClientState.ConnectingToNameServer))
			{
				return false;
			}
			cloudRegion = region;
			return true;
		}

		private bool ConnectTo(string address, ClientState connectingState)
		{
			if (!loadBalancingPeer.Connect(address))
			{
				return false;
			}
			DisconnectedCause = DisconnectCause.None;
			State = connectingState;
			return true;
		}

		public void Disconnect()
		{
			if (State == ClientState.Uninitialized || State == ClientState.Disconnected)
			{
				return;
			}
			State = ClientState.Disconnecting;
			cloudRegion = null;
			loadBalancingPeer.Disconnect();
		}

		public bool OpGetRegions()
		{
			if (State != ClientState.ConnectedToNameServer)
			{
				return false;
			}
			return loadBalancingPeer.SendOperation(OperationCode.GetRegions, new Dictionary<byte, object>());
		}

		private bool OpJoinLobby(TypedLobby lobby)
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			if (lobby != null)
			{
				parameters[ParameterCode.LobbyName] = lobby.Name;
				parameters[ParameterCode.LobbyType] = lobby.Type;
			}
			return loadBalancingPeer.SendOperation(OperationCode.JoinLobby, parameters);
		}

		public bool OpCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			parameters[ParameterCode.RoomName] = roomName;
			parameters[ParameterCode.GameProperties] = (roomOptions ?? new RoomOptions()).ToProperties();
			parameters[ParameterCode.PlayerProperties] = LocalPlayer.AllProperties();
			if (typedLobby != null)
			{
				parameters[ParameterCode.LobbyName] = typedLobby.Name;
			}
			return SendJoining(OperationCode.CreateGame, parameters);
		}

		// Joins a room by name; with the actor number it had, a player comes back into a room it lost.
		public bool OpJoinRoom(string roomName, int actorNumber = 0)
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			parameters[ParameterCode.RoomName] = roomName;
			parameters[ParameterCode.PlayerProperties] = LocalPlayer.AllProperties();
			if (actorNumber > 0)
			{
				parameters[ParameterCode.ActorNr] = actorNumber;
			}
			return SendJoining(OperationCode.JoinGame, parameters);
		}

		private bool SendJoining(byte operationCode, Dictionary<byte, object> parameters)
		{
			if (State != ClientState.JoinedLobby && State != ClientState.ConnectedToMaster)
			{
				return false;
			}
			if (!loadBalancingPeer.SendOperation(operationCode, parameters))
			{
				return false;
			}
			State = ClientState.Joining;
			return true;
		}

		public bool OpLeaveRoom()
		{
			if (CurrentRoom == null || State != ClientState.Joined)
			{
				return false;
			}
			if (!loadBalancingPeer.SendOperation(OperationCode.Leave, new Dictionary<byte, object>()))
			{
				return false;
			}
			State = ClientState.Leaving;
			return true;
		}

		public virtual void OnStatusChanged(StatusCode statusCode)
		{
			switch (statusCode)
			{
				case StatusCode.Connect:
					if (State == ClientState.ConnectingToNameServer)
					{
						State = ClientState.ConnectedToNameServer;
						loadBalancingPeer.EstablishEncryption();
					}
					else if (State == ClientState.ConnectingToMasterserver)
					{
						// Photon authenticates on the master with AppId, AppVersion and UserId
						// before it reports ConnectedToMaster. This stub skips that step, so none
						// of those values reach the server, and the state changes as soon as the
						// connection is made.
						State = ClientState.ConnectedToMaster;
						OpJoinLobby(CurrentLobby);
					}
					break;
				case StatusCode.EncryptionEstablished:
					if (State == ClientState.ConnectedToNameServer && cloudRegion != null)
					{
						Dictionary<byte, object> parameters = new Dictionary<byte, object>();
						parameters[ParameterCode.Region] = cloudRegion;
						loadBalancingPeer.SendOperation(OperationCode.Authenticate, parameters);
					}
					break;
				case StatusCode.ExceptionOnConnect:
					DisconnectedCause = DisconnectCause.ExceptionOnConnect;
					break;
				case StatusCode.DisconnectByServer:
					DisconnectedCause = DisconnectCause.DisconnectByServer;
					break;
				case StatusCode.Disconnect:
					LeftRoom();
					if (State == ClientState.DisconnectingFromNameServer && cloudRegion != null)
					{
						cloudRegion = null;
						ConnectTo(MasterServerAddress, ClientState.ConnectingToMasterserver);
					}
					else
					{
						State = ClientState.Disconnected;
					}
					break;
			}
		}

		public virtual void OnOperationResponse(OperationResponse operationResponse)
		{
			switch (operationResponse.OperationCode)
			{
				case OperationCode.Authenticate:
					if (operationResponse.ReturnCode == ErrorCode.Ok)
					{
						MasterServerAddress = (string)operationResponse[ParameterCode.Address];
						State = ClientState.DisconnectingFromNameServer;
						loadBalancingPeer.Disconnect();
					}
					else
					{
						DisconnectedCause = DisconnectCause.InvalidRegion;
						Disconnect();
					}
					break;
				case OperationCode.GetRegions:
					if (operationResponse.ReturnCode == ErrorCode.Ok)
					{
						AvailableRegions = (string[])operationResponse[ParameterCode.Region];
						AvailableRegionsServers = (string[])operationResponse[ParameterCode.Address];
					}
					break;
				case OperationCode.JoinLobby:
					if (operationResponse.ReturnCode == ErrorCode.Ok)
					{
						State = ClientState.JoinedLobby;
					}
					break;
				case OperationCode.CreateGame:
				case OperationCode.JoinGame:
					if (operationResponse.ReturnCode != ErrorCode.Ok)
					{
						State = ClientState.JoinedLobby;
					}
					else
					{
						// Photon answers a create or join on the master with a game server
						// address, and the client reconnects there before it counts as Joined.
						// This stub enters the room over the master connection itself, so no
						// disconnect or reconnect happens between Joining and Joined.
						EnterRoom(operationResponse);
					}
					break;
				case OperationCode.Leave:
					LeftRoom();
					// The stub goes straight back to ConnectedToMaster on the same connection.
					// Photon would first leave the game server and reconnect to the master.
					State = ClientState.ConnectedToMaster;
					OpJoinLobby(CurrentLobby);
					break;
			}
		}

		public virtual void OnEvent(EventData photonEvent)
		{
			switch (photonEvent.Code)
			{
				case EventCode.GameList:
					Dictionary<string, RoomInfo> rooms = new Dictionary<string, RoomInfo>();
					foreach (KeyValuePair<object, object> entry in (Hashtable)photonEvent[ParameterCode.GameList])
					{
						rooms[(string)entry.Key] = new RoomInfo((string)entry.Key, (Hashtable)entry.Value);
					}
					RoomInfoList = rooms;
					PlayersOnMasterCount = (int)photonEvent[ParameterCode.MasterPeerCount];
					break;
				case EventCode.Join:
					int joined = (int)photonEvent[ParameterCode.ActorNr];
					if (CurrentRoom != null && joined != LocalPlayer.ID)
					{
						CurrentRoom.StorePlayer(CreatePlayer(null, joined, false, (Hashtable)photonEvent[ParameterCode.PlayerProperties]));
					}
					break;
				case EventCode.Leave:
					if (CurrentRoom != null)
					{
						CurrentRoom.RemovePlayer((int)photonEvent[ParameterCode.ActorNr]);
						if (photonEvent.Parameters.ContainsKey(ParameterCode.MasterClientId))
						{
							CurrentRoom.MasterClientId = (int)photonEvent[ParameterCode.MasterClientId];
						}
					}
					break;
				case EventCode.PropertiesChanged:
					if (CurrentRoom != null)
					{
						Hashtable properties = (Hashtable)photonEvent[ParameterCode.Properties];
						if (photonEvent.Parameters.ContainsKey(ParameterCode.TargetActorNr))
						{
							Player target = CurrentRoom.GetPlayer((int)photonEvent[ParameterCode.TargetActorNr]);
							if (target != null)
							{
								target.CacheProperties(properties);
							}
						}
						else
						{
							CurrentRoom.CacheProperties(properties);
						}
					}
					break;
			}
		}

		// The join or create answer: the room with its properties, this player's number, the others and the master client.
		private void EnterRoom(OperationResponse response)
		{
			CurrentRoom = new Room(this, (string)response[ParameterCode.RoomName], (Hashtable)response[ParameterCode.GameProperties]);
			CurrentRoom.MasterClientId = (int)response[ParameterCode.MasterClientId];
			LocalPlayer.ID = (int)response[ParameterCode.ActorNr];
			CurrentRoom.StorePlayer(LocalPlayer);
			foreach (KeyValuePair<object, object> entry in (Hashtable)response[ParameterCode.PlayerProperties])
			{
				int actorNr = (int)entry.Key;
				if (actorNr != LocalPlayer.ID)
				{
					CurrentRoom.StorePlayer(CreatePlayer(null, actorNr, false, (Hashtable)entry.Value));
				}
			}
			State = ClientState.Joined;
		}

		private void LeftRoom()
		{
			if (CurrentRoom != null)
			{
				CurrentRoom.RemovePlayer(LocalPlayer.ID);
				CurrentRoom = null;
			}
			LocalPlayer.ID = -1;
		}
	}
}
