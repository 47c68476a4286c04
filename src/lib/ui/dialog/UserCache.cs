/*
 * Keeps a serializable record of each cached asset bundle: its URL, its Hash128 stored as text and
 * its CRC stored as eight-digit uppercase hex. The stored text is compared with a fresh hash and
 * CRC to tell whether a bundle must be fetched again. AssetBundleCaches groups the entries with a
 * bundle version, and AssetBundleCacheParam holds a single utc integer.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Globalization;
using TinyJSON;

using UnityEngine;

namespace UserCaching
{
	[Serializable]
	public class AssetBundleCache
	{
		[SerializeField]
		public string url;

		[SerializeField]
		public string hash;

		[SerializeField]
		public string crc;

		public AssetBundleCache ()
		{
			url = string.Empty;
			hash = string.Empty;
			crc = string.Empty;
		}

		public AssetBundleCache (string url, Hash128 hash, uint crc)
		{
			this.url = url;
			this.hash = hash.ToString();
			// Formatting with X8 pads to eight digits, so 255 becomes "000000FF"; IsBroken formats
			// the same way so that the strings can match.
			this.crc  = crc.ToString("X8");
		}

		public string		URL		{get { return url;}}
		public Hash128	Hash	{get { return Hash128.Parse(hash);}}
		public uint 		CRC		{get { return ParseUint(crc);}}

		public string		Line	{get {return url + "\t" + hash + "\t" + crc + "\n";}}	// TEXT形式

		/// <summary>
		/// Returns 0 when the text is not valid hex, so an empty default entry reads back as CRC 0.
		/// </summary>
		public static uint ParseUint (string text)
		{
			uint num;
			if(uint.TryParse(text, NumberStyles.HexNumber,  NumberFormatInfo.CurrentInfo, out num)) {
				return num;
			}
			return 0;
		}

		public bool IsChanged (Hash128 hash, uint crc)
		{
			return IsUpdated(hash) || IsBroken(crc);
		}

		public bool IsUpdated(Hash128 hash)
		{
			return this.hash != hash.ToString();
		}
		public bool IsBroken(uint crc)
		{
			return this.crc != crc.ToString("X8");
		}
	}

	[Serializable]
	public class AssetBundleCaches 
	{
		[SerializeField]
		public int bundleVersion;

		[SerializeField]
		public List<AssetBundleCache> assetBundleCache;
	}




}

[Serializable]
public class AssetBundleCacheParam
{
	[SerializeField]
	public int utc;
}
