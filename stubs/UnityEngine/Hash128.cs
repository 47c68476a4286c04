// Stand-in for Unity's UnityEngine.Hash128: a 128-bit version hash that reads and writes as 32 hex digits.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Hash128 : IEquatable<Hash128>
	{
		readonly ulong high, low;

		Hash128(ulong high, ulong low) { this.high = high; this.low = low; }

		/// <summary>All zero: not a real hash.</summary>
		public bool isValid { get { return high != 0 || low != 0; } }

		/// <summary>Reads up to 32 hex digits (missing ones are zero, a bad string gives the zero hash).</summary>
		public static Hash128 Parse(string hashString)
		{
			string hex = (hashString ?? "").Trim();
			if (hex.Length > 32) hex = hex.Substring(0, 32);
			hex = hex.PadRight(32, '0');
			ulong h, l;
			if (!ulong.TryParse(hex.Substring(0, 16), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out h)
				|| !ulong.TryParse(hex.Substring(16), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out l)) return new Hash128();
			return new Hash128(h, l);
		}

		public override string ToString() { return high.ToString("x16") + low.ToString("x16"); }

		public bool Equals(Hash128 other) { return high == other.high && low == other.low; }
		public override bool Equals(object obj) { return obj is Hash128 h && Equals(h); }
		public override int GetHashCode() { return (high ^ low).GetHashCode(); }
	}
}
