/*
 * Load reads the version once and caches it. It parses the VersionInfo text resource; if that is
 * missing, yields null or has an empty Version, it uses the first three parts of this assembly's
 * version.
 */
using System;
using UnityEngine;

/// <summary>
/// アプリのバージョン情報 (Resources/VersionInfo の JSON {"Version":"x.y.z"}、無ければアセンブリのバージョン)
/// </summary>
[Serializable]
public class VersionInfo
{
	public const string ResourcePath = "VersionInfo";

	public string Version;

	private static VersionInfo cache;

	public static VersionInfo Load()
	{
		if (cache != null)
		{
			return cache;
		}

		VersionInfo info = null;
		TextAsset text = Resources.Load<TextAsset>(ResourcePath);
		if (text != null)
		{
			info = StringUtil.Deserialize<VersionInfo>(text.text, true);
		}
		if (info == null || string.IsNullOrEmpty(info.Version))
		{
			info = new VersionInfo();
			info.Version = typeof(VersionInfo).Assembly.GetName().Version.ToString(3);
		}
		cache = info;
		return cache;
	}
}
