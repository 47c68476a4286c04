/*
 * SystemConfig is a static holder for screen sizes, texture atlas folder lists, timing and item
 * limits, and the build's ROM region. The two screen conversion rates are computed on first read
 * from the 640x1136 convert size over the 750x1334 base size and cached in private fields. The ROM
 * getters return fixed values, so getRomId returns ROM_ID_JAPAN.
 */
using UnityEngine;

public class SystemConfig
{
	public const int MASTER_DATA_UNIT_VERSION = 1;
	// 画面サイズ
	// 再定義用
	public static float virtualScreenWidth = 750;
	public static float virtualScreenHeight = 1334;
	public static float virtualScreenHeader = 0;


	public static readonly string[] atlasBootFolder = {
		"Assets/Textures/Title",
		"Assets/Textures/Notes",
		"Assets/Textures/PvP",
		"Assets/Textures/TutorialNavi",
	};


	public static readonly string[] atlasDownloadFolder = {
		"Assets/Textures/Battle",
		"Assets/Textures/Gasha",
		"Assets/Textures/Home",
		"Assets/Textures/Mission",
		"Assets/Textures/Story",
	};


	public static readonly string atlasCopyBootFolder = "Assets/ImportAssets/CommonTextures/boot";
	public static readonly string atlasCopyDownloadFolder = "Assets/ImportAssets/CommonTextures/download";

	// 画面サイズ計算用の定義
	public const float BASE_SCREEN_WIDTH = 750;								// 開発時の基準画面サイズ横
	public const float BASE_SCREEN_HEIGHT = 1334;							// 開発時の基準画面サイズ縦
	public const float BASE_SCREEN_HEADER = 0.0f;							// 開発時の基準画面サイズのヘッダー


	public const float UNIVERSAL_SCREEN_WIDTH = 1000;						// 基準画面サイズ横
	public const float UNIVERSAL_SCREEN_HEIGHT = 1334;						// 基準画面サイズ縦
	public const float UNIVERSAL_SCREEN_HEADER = 0.0f;						// 基準画面サイズのヘッダー


	public const float CONVERT_SCREEN_WIDTH = 640;
	public const float CONVERT_SCREEN_HEIGHT = 1136;
	public const long DISK_SPACE_MEGABYTES = 1000;							// 空き容量

	/// <summary>
	/// A value of -1 means the rate is not computed yet, and any value at or below -1 makes the
	/// getter compute it again.
	/// </summary>
	private static float screenWidthRate = -1.0f;
	private static float screenHeightRate = -1.0f;

	public static float getConvertWidthRate
	{
		get {
			if(screenWidthRate <= -1.0f)
			{
				// For example, 640 / 750 gives about 0.8533, and later reads return the cached
				// value.
				screenWidthRate = ((float)SystemConfig.CONVERT_SCREEN_WIDTH / (float)SystemConfig.BASE_SCREEN_WIDTH);
			}
			return screenWidthRate;
			}
	}

	public static float getConvertHEIGHTRate
	{
		get {
			if(screenHeightRate <= -1.0f)
			{
				// For example, 1136 / 1334 gives about 0.8516.
				screenHeightRate = ((float)SystemConfig.CONVERT_SCREEN_HEIGHT / (float)SystemConfig.BASE_SCREEN_HEIGHT);
			}
			return screenHeightRate;
		}
	}

	/// <summary>
	/// These copy the UNIVERSAL constants at compile time, giving 1000 by 1334.
	/// </summary>
	public const float virtualUniversalScreenWidth = UNIVERSAL_SCREEN_WIDTH;				// 使用予定のサイズ横
	public const float virtualUniversalScreenHeight = UNIVERSAL_SCREEN_HEIGHT;				// 使用予定のサイズ縦
	public const float virtualUniversalScreenHeader = 0.0f;									// 使用予定のサイズヘッダー

	/// <summary>
	/// 900 seconds is 15 minutes.
	/// </summary>
	public const float APP_REAUTH_TIME = 900.0f;	// 再認証までの秒数

	// ROMの定義
	public static readonly int ROM_ID_JAPAN			= 1;				// 日本用ROM
	public static readonly int ROM_ID_EUROPE		= 2;				// 欧州用ROM
	public static readonly int ROM_ID_NORTHAMERICA	= 3;				// 米国用ROM
	public static readonly int ROM_ID_OPEN_BETA		= 99;				// オープンベータ用ROM

	/// 所持可能なアイテム数の最大数
	public const uint APP_ITEM_MAX_LENGTH = 99999999;

	/// <summary>
	/// 日本ROMかどうかを判定します
	/// </summary>
	public static bool isJapanRom {
		get {
			return true;
		}
	}

	/// <summary>
	/// 欧州ROMかどうかを判定します
	/// </summary>
	public static bool isEuropeRom {
		get {
			return false;
		}
	}

	/// <summary>
	/// 米国ROMかどうかを判定します
	/// </summary>
	public static bool isNorthAmericaRom {
		get {
			return false;
		}
	}

	/// <summary>
	/// オープンベータROMかどうかを判定します
	/// </summary>
	public static bool isOpenBetaRom {
		get {
			return false;
		}
	}

	/// <summary>
	/// ROMの種別を取得する
	/// </summary>
	/// <returns>The rom identifier.</returns>
	public static int getRomId
	{
		get{
			// The flags are checked in order and the first true one wins, so Japan outranks the
			// others. If all four were false, the result would fall through to open beta (99).
			if (SystemConfig.isJapanRom == true) {
				return SystemConfig.ROM_ID_JAPAN;
			}
			if (SystemConfig.isEuropeRom == true) {
				return SystemConfig.ROM_ID_EUROPE;
			}
			if (SystemConfig.isNorthAmericaRom == true) {
				return SystemConfig.ROM_ID_NORTHAMERICA;
			}
			return SystemConfig.ROM_ID_OPEN_BETA;
		}
	}
}
