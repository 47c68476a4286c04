// Stand-in for Photon's cloud (name server, master and game servers): one plain in-process server that every LoadBalancingPeer reaches, keeping lobbies, rooms and players and passing events between them.
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
	/// <summary>
	/// Keeps every session and room in two tables, all guarded by a lock on the instance: Accept
	/// opens a session (counted as on the name server only when the address equals
	/// NameServerAddress), Receive answers the operations of peers that have a session by enqueuing
	/// a response and any events on the peers involved, and Drop takes the peer out of its room
	/// before forgetting its session. Every join and leave ends by resending the game list to the
	/// sessions in that room's lobby. Unlike Photon's cloud, it lists only the region "jp" and
	/// checks no application id when authenticating.
	/// </summary>
	public class LocalPhotonServer
	{
		public const string NameServerAddress = "nameserver:5058";

		private class Session
		{
			public bool OnNameServer;
			public string Lobby;
			public ServerRoom Room;
			public int ActorNr;
		}

		private class ServerRoom
		{
			public string Name;
			public string Lobby;
			public byte MaxPlayers;
			public bool IsOpen = true;
			public bool IsVisible = true;
			public string[] LobbyKeys = new string[0];
			public readonly Hashtable Custom = new Hashtable();
			public readonly SortedDictionary<int, LoadBalancingPeer> Actors = new SortedDictionary<int, LoadBalancingPeer>();
			public readonly Dictionary<int, Hashtable> ActorProperties = new Dictionary<int, Hashtable>();
			public int NextActorNr = 1;
			public int MasterClientId;
		}

		private readonly Dictionary<LoadBalancingPeer, Session> sessions = new Dictionary<LoadBalancingPeer, Session>();
		private readonly Dictionary<string, ServerRoom> rooms = new Dictionary<string, ServerRoom>();

		// The server every peer connects to from now on; Reset() starts an empty one.
		public static LocalPhotonServer Instance { get; private set; } = new LocalPhotonServer();

		public static LocalPhotonServer Reset()
		{
			Instance = new LocalPhotonServer();
			return Instance;
		}

		// Regions the name server lists, each with its master server's address.
		public Dictionary<string, string> Regions { get; private set; }

		public LocalPhotonServer()
		{
			Regions = new Dictionary<string, string> { { "jp", "jp-master:5055" } };
		}

		public int RoomCount
		{
			get { lock (this) { return rooms.Count; } }
		}

		internal void Accept(LoadBalancingPeer peer, string address)
		{
			lock (this)
			{
				sessions[peer] = new Session { OnNameServer = address == NameServerAddress };
				peer.Enqueue(StatusCode.Connect);
			}
		}

		// The peer went away: it leaves its room.
		internal void Drop(LoadBalancingPeer peer)
		{
			lock (this)
			{
				Session session;
				if (sessions.TryGetValue(peer, out session))
				{
					LeaveRoom(session);
					sessions.Remove(peer);
				}
			}
		}

		internal void Receive(LoadBalancingPeer peer, byte operationCode, Dictionary<byte, object> parameters)
		{
			lock (this)
			{
				Session session;
				if (!sessions.TryGetValue(peer, out session))
				{
					return;
				}
				OperationResponse response = new OperationResponse { OperationCode = operationCode };
				switch (operationCode)
				{
					case OperationCode.GetRegions:
						response[ParameterCode.Region] = new List<string>(Regions.Keys).ToArray();
						response[ParameterCode.Address] = new List<string>(Regions.Values).ToArray();
						break;
					case OperationCode.Authenticate:
						string address;
						if (Regions.TryGetValue((string)parameters[ParameterCode.Region] ?? string.Empty, out address))
						{
							response[ParameterCode.Address] = address;
						}
						else
						{
							Fail(response, ErrorCode.InvalidRegion, "no such region");
						}
						break;
					case OperationCode.JoinLobby:
						object lobby;
						session.Lobby = parameters.TryGetValue(ParameterCode.LobbyName, out lobby) ? (string)lobby : string.Empty;
						peer.Enqueue(response);
						SendGameList(peer, session.Lobby);
						return;
					case OperationCode.CreateGame:
						CreateGame(peer, session, parameters, response);
						return;
					case OperationCode.JoinGame:
						JoinGame(peer, session, parameters, response);
						return;
					case OperationCode.Leave:
						LeaveRoom(session);
						break;
					case OperationCode.RaiseEvent:
						RaiseEvent(session, parameters);
						return;
					case OperationCode.SetProperties:
						SetProperties(peer, session, parameters);
						return;
					default:
						Fail(response, ErrorCode.InvalidOperation, "unknown operation");
						break;
				}
				peer.Enqueue(response);
			}
		}

		private static void Fail(OperationResponse response, int errorCode, string message)
		{
			response.ReturnCode = (short)errorCode;
			response.DebugMessage = message;
		}

		private void CreateGame(LoadBalancingPeer peer, Session session, Dictionary<byte, object> parameters, OperationResponse response)
		{
			string name = (string)parameters[ParameterCode.RoomName];
			if (session.OnNameServer || session.Room != null)
			{
				Fail(response, ErrorCode.InvalidOperation, "not on a master server");
			}
			else if (rooms.ContainsKey(name))
			{
				Fail(response, ErrorCode.GameIdAlreadyExists, "room exists");
			}
			if (response.ReturnCode != ErrorCode.Ok)
			{
				peer.Enqueue(response);
				return;
			}
			object lobby;
			ServerRoom room = new ServerRoom { Name = name, Lobby = parameters.TryGetValue(ParameterCode.LobbyName, out lobby) ? (string)lobby : session.Lobby ?? string.Empty };
			SetRoomProperties(room, (Hashtable)parameters[ParameterCode.GameProperties]);
			rooms[name] = room;
			AddActor(peer, session, room, room.NextActorNr, (Hashtable)parameters[ParameterCode.PlayerProperties], response);
		}

		private void JoinGame(LoadBalancingPeer peer, Session session, Dictionary<byte, object> parameters, OperationResponse response)
		{
			string name = (string)parameters[ParameterCode.RoomName];
			object rejoin;
			int actorNr = parameters.TryGetValue(ParameterCode.ActorNr, out rejoin) ? (int)rejoin : 0;
			ServerRoom room;
			rooms.TryGetValue(name, out room);
			if (session.OnNameServer || session.Room != null)
			{
				Fail(response, ErrorCode.InvalidOperation, "not on a master server");
			}
			else if (room == null && actorNr == 0)
			{
				Fail(response, ErrorCode.GameDoesNotExist, "no such room");
			}
			else if (room != null && actorNr == 0 && !room.IsOpen)
			{
				Fail(response, ErrorCode.GameClosed, "room closed");
			}
			else if (room != null && room.Actors.ContainsKey(actorNr))
			{
				Fail(response, ErrorCode.JoinFailedFoundActiveJoiner, "actor is in the room");
			}
			else if (room != null && room.MaxPlayers > 0 && room.Actors.Count >= room.MaxPlayers)
			{
				Fail(response, ErrorCode.GameFull, "room full");
			}
			if (response.ReturnCode != ErrorCode.Ok)
			{
				peer.Enqueue(response);
				return;
			}
			if (room == null)
			{
				// Coming back into a room that is gone makes it anew, without properties.
				room = new ServerRoom { Name = name, Lobby = session.Lobby ?? string.Empty, NextActorNr = actorNr + 1 };
				rooms[name] = room;
			}
			AddActor(peer, session, room, actorNr > 0 ? actorNr : room.NextActorNr, (Hashtable)parameters[ParameterCode.PlayerProperties], response);
		}

		// Puts the player in the room: answers it with the room, then tells everyone in it (the newcomer too) with a Join event.
		private void AddActor(LoadBalancingPeer peer, Session session, ServerRoom room, int actorNr, Hashtable properties, OperationResponse response)
		{
			if (actorNr >= room.NextActorNr)
			{
				room.NextActorNr = actorNr + 1;
			}
			room.Actors[actorNr] = peer;
			room.ActorProperties[actorNr] = properties ?? new Hashtable();
			if (room.MasterClientId == 0 || !room.Actors.ContainsKey(room.MasterClientId))
			{
				room.MasterClientId = LowestActor(room);
			}
			session.Room = room;
			session.ActorNr = actorNr;
			session.Lobby = null;

			Hashtable actors = new Hashtable();
			foreach (KeyValuePair<int, Hashtable> entry in room.ActorProperties)
			{
				actors[entry.Key] = entry.Value;
			}
			response[ParameterCode.RoomName] = room.Name;
			response[ParameterCode.ActorNr] = actorNr;
			response[ParameterCode.GameProperties] = LoadBalancingPeer.WireCopy(RoomProperties(room, false));
			response[ParameterCode.PlayerProperties] = LoadBalancingPeer.WireCopy(actors);
			response[ParameterCode.MasterClientId] = room.MasterClientId;
			peer.Enqueue(response);

			int[] actorList = new List<int>(room.Actors.Keys).ToArray();
			foreach (LoadBalancingPeer member in room.Actors.Values)
			{
				EventData join = new EventData { Code = EventCode.Join };
				join[ParameterCode.ActorNr] = actorNr;
				join[ParameterCode.PlayerProperties] = LoadBalancingPeer.WireCopy(room.ActorProperties[actorNr]);
				join[ParameterCode.ActorList] = actorList.Clone();
				member.Enqueue(join);
			}
			UpdateLobby(room.Lobby);
		}

		// Takes the player out of its room; the others get a Leave event (with the new master client when it changed). An empty room is removed.
		private void LeaveRoom(Session session)
		{
			ServerRoom room = session.Room;
			if (room == null)
			{
				return;
			}
			room.Actors.Remove(session.ActorNr);
			room.ActorProperties.Remove(session.ActorNr);
			session.Room = null;
			bool masterChanged = room.MasterClientId == session.ActorNr;
			if (room.Actors.Count == 0)
			{
				rooms.Remove(room.Name);
			}
			else
			{
				if (masterChanged)
				{
					room.MasterClientId = LowestActor(room);
				}
				foreach (LoadBalancingPeer member in room.Actors.Values)
				{
					EventData leave = new EventData { Code = EventCode.Leave };
					leave[ParameterCode.ActorNr] = session.ActorNr;
					if (masterChanged)
					{
						leave[ParameterCode.MasterClientId] = room.MasterClientId;
					}
					member.Enqueue(leave);
				}
			}
			session.ActorNr = 0;
			UpdateLobby(room.Lobby);
		}

		private static int LowestActor(ServerRoom room)
		{
			foreach (int actorNr in room.Actors.Keys)
			{
				return actorNr;
			}
			return 0;
		}

		// Passes the event's content, as the wire would copy it, to the receivers with the sender's actor number.
		private void RaiseEvent(Session session, Dictionary<byte, object> parameters)
		{
			ServerRoom room = session.Room;
			if (room == null)
			{
				return;
			}
			object group;
			ReceiverGroup receivers = parameters.TryGetValue(ParameterCode.ReceiverGroup, out group) ? (ReceiverGroup)(byte)group : ReceiverGroup.Others;
			foreach (KeyValuePair<int, LoadBalancingPeer> member in room.Actors)
			{
				bool send = receivers == ReceiverGroup.All
					|| (receivers == ReceiverGroup.Others && member.Key != session.ActorNr)
					|| (receivers == ReceiverGroup.MasterClient && member.Key == room.MasterClientId);
				if (send)
				{
					EventData data = new EventData { Code = (byte)parameters[ParameterCode.Code] };
					data[ParameterCode.Data] = LoadBalancingPeer.WireCopy(parameters[ParameterCode.Data]);
					data[ParameterCode.ActorNr] = session.ActorNr;
					member.Value.Enqueue(data);
				}
			}
		}

		// Sets a player's (ActorNr given) or the room's properties and tells the others in the room.
		private void SetProperties(LoadBalancingPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			ServerRoom room = session.Room;
			if (room == null)
			{
				return;
			}
			Hashtable properties = (Hashtable)parameters[ParameterCode.Properties];
			object target;
			bool forActor = parameters.TryGetValue(ParameterCode.ActorNr, out target);
			if (forActor)
			{
				Hashtable actorProperties;
				if (!room.ActorProperties.TryGetValue((int)target, out actorProperties))
				{
					return;
				}
				Merge(actorProperties, properties);
			}
			else
			{
				SetRoomProperties(room, properties);
				UpdateLobby(room.Lobby);
			}
			foreach (KeyValuePair<int, LoadBalancingPeer> member in room.Actors)
			{
				if (member.Value != peer)
				{
					EventData changed = new EventData { Code = EventCode.PropertiesChanged };
					changed[ParameterCode.Properties] = LoadBalancingPeer.WireCopy(properties);
					if (forActor)
					{
						changed[ParameterCode.TargetActorNr] = (int)target;
					}
					member.Value.Enqueue(changed);
				}
			}
		}

		private static void SetRoomProperties(ServerRoom room, Hashtable properties)
		{
			foreach (KeyValuePair<object, object> entry in properties)
			{
				if (!(entry.Key is byte))
				{
					continue;
				}
				switch ((byte)entry.Key)
				{
					case GamePropertyKey.MaxPlayers: room.MaxPlayers = (byte)entry.Value; break;
					case GamePropertyKey.IsOpen: room.IsOpen = (bool)entry.Value; break;
					case GamePropertyKey.IsVisible: room.IsVisible = (bool)entry.Value; break;
					case GamePropertyKey.PropsListedInLobby: room.LobbyKeys = (string[])entry.Value; break;
				}
			}
			Merge(room.Custom, properties);
		}

		// Merges the string keys; a null value removes the key.
		private static void Merge(Hashtable target, Hashtable properties)
		{
			foreach (KeyValuePair<object, object> entry in properties)
			{
				if (!(entry.Key is string))
				{
					continue;
				}
				if (entry.Value == null)
				{
					target.Remove(entry.Key);
				}
				else
				{
					target[entry.Key] = entry.Value;
				}
			}
		}

		// The room's properties: all of them for its players, only those listed for the lobby in the room list.
		private static Hashtable RoomProperties(ServerRoom room, bool forLobby)
		{
			Hashtable props = new Hashtable();
			foreach (KeyValuePair<object, object> entry in room.Custom)
			{
				if (!forLobby || System.Array.IndexOf(room.LobbyKeys, entry.Key) >= 0)
				{
					props[entry.Key] = entry.Value;
				}
			}
			props[GamePropertyKey.MaxPlayers] = room.MaxPlayers;
			props[GamePropertyKey.IsOpen] = room.IsOpen;
			props[GamePropertyKey.IsVisible] = room.IsVisible;
			props[GamePropertyKey.PlayerCount] = room.Actors.Count;
			return props;
		}

		private void UpdateLobby(string lobby)
		{
			foreach (KeyValuePair<LoadBalancingPeer, Session> entry in sessions)
			{
				if (entry.Value.Lobby != null && entry.Value.Lobby == lobby)
				{
					SendGameList(entry.Key, lobby);
				}
			}
		}

		// The lobby's visible rooms, and how many players are on the master server outside rooms.
		private void SendGameList(LoadBalancingPeer peer, string lobby)
		{
			Hashtable list = new Hashtable();
			foreach (ServerRoom room in rooms.Values)
			{
				if (room.Lobby == lobby && room.IsVisible)
				{
					list[room.Name] = LoadBalancingPeer.WireCopy(RoomProperties(room, true));
				}
			}
			int onMaster = 0;
			foreach (Session session in sessions.Values)
			{
				if (!session.OnNameServer && session.Room == null)
				{
					onMaster++;
				}
			}
			EventData gameList = new EventData { Code = EventCode.GameList };
			gameList[ParameterCode.GameList] = list;
			gameList[ParameterCode.MasterPeerCount] = onMaster;
			peer.Enqueue(gameList);
		}
	}
}
