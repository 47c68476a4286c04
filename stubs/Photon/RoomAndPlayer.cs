// Stand-in for Photon LoadBalancing's rooms and players: TypedLobby, RoomOptions, RaiseEventOptions, RoomInfo, Room and Player.
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
	public class TypedLobby
	{
		public string Name;
		public LobbyType Type;

		public TypedLobby(string name, LobbyType type)
		{
			Name = name;
			Type = type;
		}

		public override string ToString()
		{
			return "lobby '" + Name + "'[" + Type + "]";
		}
	}

	public class RoomOptions
	{
		public bool IsVisible = true;
		public bool IsOpen = true;
		public byte MaxPlayers;
		public Hashtable CustomRoomProperties;
		public string[] CustomRoomPropertiesForLobby;

		// The room's properties as they go to the server: well-known byte keys plus the custom string keys.
		internal Hashtable ToProperties()
		{
			Hashtable props = new Hashtable();
			if (CustomRoomProperties != null)
			{
				foreach (KeyValuePair<object, object> entry in CustomRoomProperties)
				{
					if (entry.Key is string)
					{
						props[entry.Key] = entry.Value;
					}
				}
			}
			props[GamePropertyKey.MaxPlayers] = MaxPlayers;
			props[GamePropertyKey.IsOpen] = IsOpen;
			props[GamePropertyKey.IsVisible] = IsVisible;
			props[GamePropertyKey.PropsListedInLobby] = CustomRoomPropertiesForLobby ?? new string[0];
			return props;
		}
	}

	public class RaiseEventOptions
	{
		public ReceiverGroup Receivers;
	}

	// A room as the lobby lists it: name, counts and the custom properties listed in the lobby.
	public class RoomInfo
	{
		private readonly Hashtable customProperties = new Hashtable();

		public string Name { get; private set; }
		public int PlayerCount { get; protected set; }
		public byte MaxPlayers { get; protected set; }
		public bool IsOpen { get; protected set; }
		public bool IsVisible { get; protected set; }
		public Hashtable CustomProperties { get { return customProperties; } }

		protected internal RoomInfo(string roomName, Hashtable properties)
		{
			Name = roomName;
			IsOpen = true;
			IsVisible = true;
			CacheProperties(properties);
		}

		// Takes well-known byte keys into the fields and merges string keys (a null value removes the key).
		internal void CacheProperties(Hashtable properties)
		{
			if (properties == null)
			{
				return;
			}
			foreach (KeyValuePair<object, object> entry in properties)
			{
				if (entry.Key is string)
				{
					if (entry.Value == null)
					{
						customProperties.Remove(entry.Key);
					}
					else
					{
						customProperties[entry.Key] = entry.Value;
					}
				}
				else if (entry.Key is byte)
				{
					switch ((byte)entry.Key)
					{
						case GamePropertyKey.MaxPlayers: MaxPlayers = (byte)entry.Value; break;
						case GamePropertyKey.IsOpen: IsOpen = (bool)entry.Value; break;
						case GamePropertyKey.IsVisible: IsVisible = (bool)entry.Value; break;
						case GamePropertyKey.PlayerCount: PlayerCount = (int)entry.Value; break;
					}
				}
			}
		}

		public override string ToString()
		{
			return string.Format("Room: '{0}' {1},{2} {3}/{4} players. customProps: {5}", Name, IsVisible ? "visible" : "hidden", IsOpen ? "open" : "closed", PlayerCount, MaxPlayers, CustomProperties);
		}
	}

	// The room the client is in: its players by actor number and the master client.
	public class Room : RoomInfo
	{
		internal readonly LoadBalancingClient Client;

		public Dictionary<int, Player> Players { get; private set; }
		public int MasterClientId { get; internal set; }

		internal Room(LoadBalancingClient client, string roomName, Hashtable properties) : base(roomName, properties)
		{
			Client = client;
			Players = new Dictionary<int, Player>();
		}

		// Setting it tells the server, which hides the room from (or shows it in) the lobby's list.
		public new bool IsVisible
		{
			get { return base.IsVisible; }
			set
			{
				if (base.IsVisible == value)
				{
					return;
				}
				base.IsVisible = value;
				Client.loadBalancingPeer.OpSetProperties(0, new Hashtable { { GamePropertyKey.IsVisible, value } });
			}
		}

		public Player GetPlayer(int id)
		{
			Player player;
			return Players.TryGetValue(id, out player) ? player : null;
		}

		internal void StorePlayer(Player player)
		{
			Players[player.ID] = player;
			player.RoomReference = this;
			PlayerCount = Players.Count;
		}

		internal void RemovePlayer(int id)
		{
			Player player = GetPlayer(id);
			if (player != null)
			{
				Players.Remove(id);
				player.RoomReference = null;
			}
			PlayerCount = Players.Count;
		}
	}

	// One actor: number in the room, name and custom properties.
	public class Player
	{
		private string name;
		private readonly Hashtable customProperties = new Hashtable();

		public int ID { get; internal set; }
		public bool IsLocal { get; private set; }
		public Hashtable CustomProperties { get { return customProperties; } }
		protected internal Room RoomReference { get; set; }

		public bool IsMasterClient
		{
			get { return RoomReference != null && RoomReference.MasterClientId == ID; }
		}

		// Renaming a player in a room tells the others.
		public string Name
		{
			get { return name; }
			set
			{
				if (name == value)
				{
					return;
				}
				name = value;
				SendProperties(new Hashtable { { ActorProperties.PlayerName, value } });
			}
		}

		protected internal Player(string name, int actorID, bool isLocal, Hashtable actorProperties)
		{
			this.name = name;
			ID = actorID;
			IsLocal = isLocal;
			CacheProperties(actorProperties);
		}

		// Merges the string keys into CustomProperties (a null value removes the key); in a room the server passes them to the others.
		public void SetCustomProperties(Hashtable propertiesToSet)
		{
			if (propertiesToSet == null)
			{
				return;
			}
			Hashtable custom = new Hashtable();
			foreach (KeyValuePair<object, object> entry in propertiesToSet)
			{
				if (entry.Key is string)
				{
					custom[entry.Key] = entry.Value;
				}
			}
			CacheProperties(custom);
			SendProperties(custom);
		}

		internal void CacheProperties(Hashtable properties)
		{
			if (properties == null)
			{
				return;
			}
			foreach (KeyValuePair<object, object> entry in properties)
			{
				if (entry.Key is string)
				{
					if (entry.Value == null)
					{
						customProperties.Remove(entry.Key);
					}
					else
					{
						customProperties[entry.Key] = entry.Value;
					}
				}
				else if (entry.Key is byte && (byte)entry.Key == ActorProperties.PlayerName)
				{
					name = (string)entry.Value;
				}
			}
		}

		// All properties as they go to the server with a join: the name and the custom properties.
		internal Hashtable AllProperties()
		{
			Hashtable props = new Hashtable();
			foreach (KeyValuePair<object, object> entry in customProperties)
			{
				props[entry.Key] = entry.Value;
			}
			props[ActorProperties.PlayerName] = name;
			return props;
		}

		private void SendProperties(Hashtable properties)
		{
			if (RoomReference != null && ID > 0 && RoomReference.Players.ContainsKey(ID))
			{
				RoomReference.Client.loadBalancingPeer.OpSetProperties(ID, properties);
			}
		}

		public override string ToString()
		{
			return "#" + ID + " '" + Name + "'" + (IsMasterClient ? "(master)" : string.Empty);
		}
	}
}
