/*
 * Holds a serializable record of an asset's path, name and integer mtime, reset to empty defaults,
 * with text formatting for one record or a list.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>asset data</summary>
	[Serializable]
	public class AssetData
	{
		public string path;
		public string name;
		public int mtime;

		public AssetData()
		{
			Initialize();
		}

		public override string ToString()
		{
			return string.Format(
					"path={0}, name={1}, mtime={2}",
					path,
					name,
					mtime
					);
		}

		/// <summary>
		/// Each record becomes a four-space-indented line ending in a newline; an empty list
		/// returns an empty string.
		/// </summary>
		public static string ToStringList( List<AssetData> assets )
		{
			string tmp = string.Empty;
			foreach (AssetData a in assets)
			{
				tmp += "    " + a.ToString() + "\n";
			}
			return tmp;
		}

		public void Initialize()
		{
			path = string.Empty;
			name = string.Empty;
			mtime = 0;
		}

	}

}
