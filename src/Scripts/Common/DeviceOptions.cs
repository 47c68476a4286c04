using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 端末情報
/// </summary>
public static class DeviceOptions
{
	public enum DriveType
	{
		Internal,	// 本体
		External,	// SDカードなど
	}

	// root化端末に置かれる su の場所
	private static readonly string[] suPaths = {
		"/system/bin/su",
		"/system/xbin/su",
		"/sbin/su",
		"/system/app/Superuser.apk",
	};

	private static string deviceId;

	/// <summary>
	/// ソフトウェアキーボードが開いているか
	/// </summary>
	public static bool isSoftwareKeyboardOpen { get; set; }

	/// <summary>
	/// 配信先ストア (BackEnd.PLATFORM の値)
	/// </summary>
	public static int GetDeviceType()
	{
		switch (Application.platform) {
		case RuntimePlatform.IPhonePlayer:
			return (int)BackEnd.PLATFORM.APP_STORE;
		case RuntimePlatform.Android:
			return (int)BackEnd.PLATFORM.GOOGLE_PLAY;
		default:
			return (int)BackEnd.PLATFORM.NONE;
		}
	}

	/// <summary>
	/// アセットバンドルのプラットフォーム別フォルダ名
	/// </summary>
	public static string GetPlatformDir()
	{
		// Every platform other than iPhone, including the editor and desktop, uses the Android
		// folder.
		return Application.platform == RuntimePlatform.IPhonePlayer ? "iOS" : "Android";
	}

	/// <summary>
	/// SIM情報 (SIMが無ければ空)
	/// </summary>
	public static string GetSimInfo()
	{
		// This is always empty, so callers get the no-SIM value on every device.
		return string.Empty;
	}

	/// <summary>
	/// 端末のタイムゾーン (UTCからのずれ "+09:00" 形式)
	/// </summary>
	public static string GetTimeZoneData()
	{
		TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
		// A custom TimeSpan format drops the sign, so it is added here. For example, an offset of
		// -5:30 gives "-05:30".
		return (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString(@"hh\:mm");
	}

	/// <summary>
	/// ソフトウェアキーボードを閉じる
	/// </summary>
	public static void closeSoftwareKeyboard()
	{
		isSoftwareKeyboardOpen = false;
	}

	/// <summary>
	/// 端末固有ID (端末名とユーザー名から作るハッシュ)
	/// </summary>
	public static string getDeviceID()
	{
		// The ID is cached after the first call. The same machine and user name always give the
		// same 40-hex-digit SHA-1 string.
		if (string.IsNullOrEmpty(deviceId)) {
			using (SHA1 sha1 = SHA1.Create()) {
				byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				StringBuilder builder = new StringBuilder();
				foreach (byte b in hash) {
					builder.Append(b.ToString("x2"));
				}
				deviceId = builder.ToString();
			}
		}
		return deviceId;
	}

	/// <summary>
	/// ドライブの空き容量 (バイト)
	/// </summary>
	public static long getDiskSize(DriveType _type)
	{
		try {
			// Any failure, such as an unknown drive, gives 0 instead of throwing.
			string root = Path.GetPathRoot(Path.GetFullPath(Application.dataPath));
			return new DriveInfo(root).AvailableFreeSpace;
		} catch (Exception) {
			return 0;
		}
	}

	/// <summary>
	/// root化された端末か
	/// </summary>
	public static bool isRootDevice()
	{
		// Returns true as soon as any one of the su paths exists.
		foreach (string path in suPaths) {
			if (File.Exists(path)) {
				return true;
			}
		}
		return false;
	}
}
