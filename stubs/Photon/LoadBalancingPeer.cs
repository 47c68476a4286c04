// Stand-in for Photon's LoadBalancingPeer (a PhotonPeer): queues operations out to the in-process LocalPhotonServer and the server's answers back in, and hands them to its client.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
	public class LoadBalancingPeer
	{
		private enum CommandKind { Connect, Encrypt, Operation }

		private class Command
		{
			public CommandKind Kind;
			public string Address;
			public byte Code;
			public Dictionary<byte, object> Parameters;
		}

		private readonly LoadBalancingClient client;
		private readonly Queue<Command> outgoing = new Queue<Command>();
		private readonly Queue<object> incoming = new Queue<object>();
		private LocalPhotonServer server;
		private int lastSendTick;

		// Milliseconds from sending the last operation to handing out its response.
		public int RoundTripTime { get; private set; }

		// The address this peer is connected or connecting to; null when disconnected.
		internal string ServerAddress { get; private set; }

		internal LoadBalancingPeer(LoadBalancingClient client, ConnectionProtocol protocol)
		{
			this.client = client;
		}

		// Starts connecting to the one in-process server (every address reaches it); answered by StatusCode.Connect.
		internal bool Connect(string address)
		{
			lock (outgoing)
			{
				if (ServerAddress != null)
				{
					return false;
				}
				lock (incoming)
				{
					incoming.Clear();
				}
				outgoing.Clear();
				ServerAddress = address ?? string.Empty;
				server = LocalPhotonServer.Instance;
				outgoing.Enqueue(new Command { Kind = CommandKind.Connect, Address = ServerAddress });
				return true;
			}
		}

		// Leaves the server at once; StatusCode.Disconnect follows on the next dispatch.
		internal void Disconnect()
		{
			LocalPhotonServer current;
			lock (outgoing)
			{
				if (ServerAddress == null)
				{
					return;
				}
				outgoing.Clear();
				ServerAddress = null;
				current = server;
				server = null;
			}
			current.Drop(this);
			Enqueue(StatusCode.Disconnect);
		}

		internal void EstablishEncryption()
		{
			lock (outgoing)
			{
				if (ServerAddress != null)
				{
					outgoing.Enqueue(new Command { Kind = CommandKind.Encrypt });
				}
			}
		}

		// Queues one operation; its parameters are copied as the wire would (enums become their numbers).
		internal bool SendOperation(byte operationCode, Dictionary<byte, object> parameters)
		{
			lock (outgoing)
			{
				if (ServerAddress == null)
				{
					return false;
				}
				Dictionary<byte, object> copy = new Dictionary<byte, object>();
				foreach (KeyValuePair<byte, object> entry in parameters)
				{
					copy[entry.Key] = WireCopy(entry.Value);
				}
				outgoing.Enqueue(new Command { Kind = CommandKind.Operation, Code = operationCode, Parameters = copy });
				return true;
			}
		}

		// Sends an event with the content to the room's other players (or the receivers the options name). Reliable or not, it arrives.
		public bool OpRaiseEvent(byte eventCode, object customEventContent, bool sendReliable, RaiseEventOptions raiseEventOptions)
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			parameters[ParameterCode.Code] = eventCode;
			parameters[ParameterCode.Data] = customEventContent;
			parameters[ParameterCode.ReceiverGroup] = raiseEventOptions != null ? raiseEventOptions.Receivers : ReceiverGroup.Others;
			return SendOperation(OperationCode.RaiseEvent, parameters);
		}

		// Sets properties of the room (actorNr 0) or of one player.
		internal bool OpSetProperties(int actorNr, Hashtable properties)
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			parameters[ParameterCode.Properties] = properties;
			if (actorNr > 0)
			{
				parameters[ParameterCode.ActorNr] = actorNr;
			}
			return SendOperation(OperationCode.SetProperties, parameters);
		}

		// Hands everything queued to the server; false when nothing was queued.
		public bool SendOutgoingCommands()
		{
			List<Command> commands;
			LocalPhotonServer target;
			lock (outgoing)
			{
				if (outgoing.Count == 0 || server == null)
				{
					return false;
				}
				commands = new List<Command>(outgoing);
				outgoing.Clear();
				target = server;
				lastSendTick = Environment.TickCount;
			}
			foreach (Command command in commands)
			{
				switch (command.Kind)
				{
					case CommandKind.Connect: target.Accept(this, command.Address); break;
					case CommandKind.Encrypt: Enqueue(StatusCode.EncryptionEstablished); break;
					case CommandKind.Operation: target.Receive(this, command.Code, command.Parameters); break;
				}
			}
			return true;
		}

		// Hands one queued message to the client's callback; true while more are waiting.
		public bool DispatchIncomingCommands()
		{
			object message;
			lock (incoming)
			{
				if (incoming.Count == 0)
				{
					return false;
				}
				message = incoming.Dequeue();
			}
			if (message is StatusCode)
			{
				client.OnStatusChanged((StatusCode)message);
			}
			else if (message is OperationResponse)
			{
				RoundTripTime = Environment.TickCount - lastSendTick;
				client.OnOperationResponse((OperationResponse)message);
			}
			else
			{
				client.OnEvent((EventData)message);
			}
			lock (incoming)
			{
				return incoming.Count > 0;
			}
		}

		// Called by the server: a status, an operation response or an event for this peer.
		internal void Enqueue(object message)
		{
			lock (incoming)
			{
				incoming.Enqueue(message);
			}
		}

		// What serialising and reading back does to a value: tables and arrays are copied, enums become their underlying number.
		internal static object WireCopy(object value)
		{
			if (value == null)
			{
				return null;
			}
			if (value is Enum)
			{
				return Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
			}
			if (value is Hashtable)
			{
				Hashtable copy = new Hashtable();
				foreach (KeyValuePair<object, object> entry in (Hashtable)value)
				{
					copy[WireCopy(entry.Key)] = WireCopy(entry.Value);
				}
				return copy;
			}
			Array array = value as Array;
			if (array != null)
			{
				Type elementType = array.GetType().GetElementType();
				if (elementType.IsEnum)
				{
					elementType = Enum.GetUnderlyingType(elementType);
				}
				Array copy = Array.CreateInstance(elementType, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(WireCopy(array.GetValue(i)), i);
				}
				return copy;
			}
			return value;
		}
	}
}
