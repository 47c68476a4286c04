// Stand-in for Photon's core client library (ExitGames.Client.Photon): Hashtable, status codes and the message types a peer hands to its listener.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
	// Photon's Hashtable: a dictionary of any keys whose indexer answers null for a missing key.
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				object value;
				return key != null && TryGetValue(key, out value) ? value : null;
			}
			set { base[key] = value; }
		}

		public override string ToString()
		{
			return SupportClass.DictionaryToString(this);
		}
	}

	public static class SupportClass
	{
		public static string DictionaryToString(IDictionary dictionary)
		{
			if (dictionary == null)
			{
				return "null";
			}
			StringBuilder sb = new StringBuilder("{");
			foreach (DictionaryEntry entry in dictionary)
			{
				if (sb.Length > 1)
				{
					sb.Append(", ");
				}
				sb.Append(ValueToString(entry.Key)).Append('=').Append(ValueToString(entry.Value));
			}
			return sb.Append('}').ToString();
		}

		private static string ValueToString(object value)
		{
			if (value == null)
			{
				return "null";
			}
			if (value is IDictionary)
			{
				return DictionaryToString((IDictionary)value);
			}
			if (value is string || !(value is IEnumerable))
			{
				return "(" + value.GetType().Name + ")" + value;
			}
			List<string> items = new List<string>();
			foreach (object item in (IEnumerable)value)
			{
				items.Add(ValueToString(item));
			}
			return "[" + string.Join(", ", items) + "]";
		}
	}

	public enum ConnectionProtocol : byte
	{
		Udp = 0,
	}

	// What a peer reports about its connection; only Connect, Disconnect and EncryptionEstablished are raised
	// (Connect by LocalPhotonServer, the other two by LoadBalancingPeer itself).
	public enum StatusCode
	{
		/// <summary>
		/// These members count up from 0, unlike Photon's StatusCode, where Connect is 1024, so
		/// numeric status values differ from the library's.
		/// </summary>
		Connect,
		Disconnect,
		Exception,
		ExceptionOnConnect,
		ExceptionOnReceive,
		TimeoutDisconnect,
		DisconnectByServer,
		EncryptionEstablished,
	}

	// The server's answer to one operation.
	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public string DebugMessage;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte parameterCode]
		{
			get
			{
				object value;
				return Parameters.TryGetValue(parameterCode, out value) ? value : null;
			}
			set { Parameters[parameterCode] = value; }
		}

		public override string ToString()
		{
			return "OperationResponse " + OperationCode + ": ReturnCode: " + ReturnCode + " (" + DebugMessage + ")";
		}
	}

	// An event sent by the server or raised by another player.
	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte parameterCode]
		{
			get
			{
				object value;
				return Parameters.TryGetValue(parameterCode, out value) ? value : null;
			}
			set { Parameters[parameterCode] = value; }
		}

		public override string ToString()
		{
			return "Event " + Code + ".";
		}
	}
}
