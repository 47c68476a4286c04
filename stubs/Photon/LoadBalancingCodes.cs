// Stand-in for the codes of Photon's LoadBalancing API: client states, disconnect causes and the operation, parameter, event and error codes on the wire.
namespace ExitGames.Client.Photon.LoadBalancing
{
	// The client's states, in the order Photon declares them (only those this stand-in passes through).
	public enum ClientState
	{
		Uninitialized,
		JoinedLobby,
		Joining,
		Joined,
		Leaving,
		ConnectingToMasterserver,
		Disconnecting,
		Disconnected,
		ConnectedToMaster,
		ConnectingToNameServer,
		ConnectedToNameServer,
		DisconnectingFromNameServer,
	}

	public enum DisconnectCause
	{
		None,
		ExceptionOnConnect,
		DisconnectByServer,
		InvalidRegion,
	}

	public enum LobbyType : byte
	{
		Default = 0,
	}

	// Who gets an event raised with OpRaiseEvent.
	public enum ReceiverGroup : byte
	{
		Others = 0,
		All = 1,
		MasterClient = 2,
	}

	// Operation codes (only byte constants: callers list them by reflection).
	public class OperationCode
	{
		public const byte GetRegions = 220;
		public const byte JoinGame = 226;
		public const byte CreateGame = 227;
		public const byte JoinLobby = 229;
		public const byte Authenticate = 230;
		public const byte SetProperties = 252;
		public const byte RaiseEvent = 253;
		public const byte Leave = 254;
	}

	// Parameter codes of operations and events (only byte constants).
	public class ParameterCode
	{
		public const byte MasterClientId = 203;
		public const byte Region = 210;
		public const byte LobbyType = 212;
		public const byte LobbyName = 213;
		public const byte GameList = 222;
		public const byte MasterPeerCount = 227;
		public const byte Address = 230;
		public const byte Code = 244;
		public const byte Data = 245;
		public const byte ReceiverGroup = 246;
		public const byte GameProperties = 248;
		public const byte PlayerProperties = 249;
		public const byte Properties = 251;
		public const byte ActorList = 252;
		public const byte TargetActorNr = 253;
		public const byte ActorNr = 254;
		public const byte RoomName = 255;
	}

	// Event codes sent by the server (only byte constants; the game's own events use small codes).
	public class EventCode
	{
		public const byte GameList = 230;
		public const byte PropertiesChanged = 253;
		public const byte Leave = 254;
		public const byte Join = 255;
	}

	// Return codes of operations (only int constants).
	public class ErrorCode
	{
		public const int Ok = 0;
		public const int InvalidOperation = -2;
		public const int JoinFailedFoundActiveJoiner = 32746;
		public const int InvalidRegion = 32756;
		public const int GameDoesNotExist = 32758;
		public const int GameClosed = 32764;
		public const int GameFull = 32765;
		public const int GameIdAlreadyExists = 32766;
	}

	// Byte keys of a room's well-known properties.
	public class GamePropertyKey
	{
		public const byte PropsListedInLobby = 250;
		public const byte PlayerCount = 252;
		public const byte IsOpen = 253;
		public const byte IsVisible = 254;
		public const byte MaxPlayers = 255;
	}

	// Byte keys of a player's well-known properties.
	public class ActorProperties
	{
		public const byte PlayerName = 255;
	}
}
