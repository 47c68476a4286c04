using System;

/// <summary>
/// UNIX時間 (1970/01/01 00:00:00 からの秒数) の計算
/// </summary>
public static class TimeUtil
{
	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);

	// この年数より先に終わるイベントは常設とみなす
	private const int StandingEventYears = 10;

	/// <summary>
	/// 現在のUNIX時間 (UTC)
	/// </summary>
	public static int GetNowTime()
	{
		return GetUnixTime(DateTime.UtcNow);
	}

	/// <summary>
	/// 日時をUNIX時間に変換 (日時はそのままの時刻として数える)
	/// </summary>
	public static int GetUnixTime(DateTime _dateTime)
	{
		// Kind is not looked at, so a local time is counted as if it were UTC. Pass a UTC time, as
		// GetNowTime does.
		return (int)(_dateTime - UnixEpoch).TotalSeconds;
	}

	/// <summary>
	/// 常設イベントか (終了日時が無い、または遠い先)
	/// </summary>
	public static bool IsStandingEvent(DateTime _endDate)
	{
		// default(DateTime) stands for no end date.
		return _endDate == default(DateTime) || _endDate > DateTime.Now.AddYears(StandingEventYears);
	}
}
