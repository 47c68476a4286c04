using System;

/// <summary>
/// 残り時間・経過時間の表示用計算
/// </summary>
public static class TimeUtility
{
	/// <summary>
	/// A month counts as 30 days here, whatever the calendar month.
	/// </summary>
	private const int DaysOfMonth = 30;

	/// <summary>
	/// フレンドの隠れ日時までの残りを表す単位 (0:月 1:日 2:時間 3:分)
	/// </summary>
	public static int FriendTimeType(DateTime _hiddenDate)
	{
		TimeSpan rest = Rest(_hiddenDate);
		if (rest.TotalDays >= DaysOfMonth) return (int)InfiniteScrollItemBase.FriendTimeType.Months;
		if (rest.TotalDays >= 1) return (int)InfiniteScrollItemBase.FriendTimeType.Days;
		if (rest.TotalHours >= 1) return (int)InfiniteScrollItemBase.FriendTimeType.Hours;
		return (int)InfiniteScrollItemBase.FriendTimeType.Minute;
	}

	/// <summary>
	/// フレンドの隠れ日時までの残り (FriendTimeType の単位で)
	/// </summary>
	public static int FriendTimeData(DateTime _hiddenDate)
	{
		TimeSpan rest = Rest(_hiddenDate);
		switch (FriendTimeType(_hiddenDate)) {
		// The cast comes before the division, so 75 days left gives 2 months and the remainder is
		// dropped.
		case (int)InfiniteScrollItemBase.FriendTimeType.Months: return (int)rest.TotalDays / DaysOfMonth;
		case (int)InfiniteScrollItemBase.FriendTimeType.Days: return (int)rest.TotalDays;
		case (int)InfiniteScrollItemBase.FriendTimeType.Hours: return (int)rest.TotalHours;
		default: return (int)rest.TotalMinutes;
		}
	}

	/// <summary>
	/// 指定日時までの残り時間の文言 (日・時間・分の書式を順に使う)
	/// </summary>
	public static string GetFixDate(DateTime _dateTime, string _dayFormat, string _hourFormat, string _minuteFormat)
	{
		TimeSpan rest = Rest(_dateTime);
		// Values are truncated, so 1 day 23 hours shows as 1 day.
		if (rest.TotalDays >= 1) return string.Format(_dayFormat, (int)rest.TotalDays);
		if (rest.TotalHours >= 1) return string.Format(_hourFormat, (int)rest.TotalHours);
		return string.Format(_minuteFormat, (int)rest.TotalMinutes);
	}

	/// <summary>
	/// 指定日時からの経過時間の文言 (日・時間・分前の書式、1分未満は最後の文言)
	/// </summary>
	public static string GetDifferenceDate(DateTime _dateTime, string _dayFormat, string _hourFormat, string _minuteFormat, string _justNow)
	{
		// A future _dateTime gives a negative span, which falls through to _justNow.
		TimeSpan past = DateTime.Now - _dateTime;
		if (past.TotalDays >= 1) return string.Format(_dayFormat, (int)past.TotalDays);
		if (past.TotalHours >= 1) return string.Format(_hourFormat, (int)past.TotalHours);
		if (past.TotalMinutes >= 1) return string.Format(_minuteFormat, (int)past.TotalMinutes);
		return _justNow;
	}

	private static TimeSpan Rest(DateTime _dateTime)
	{
		// Past dates count as zero left, so FriendTimeData and GetFixDate bottom out at 0 minutes.
		TimeSpan rest = _dateTime - DateTime.Now;
		return rest < TimeSpan.Zero ? TimeSpan.Zero : rest;
	}
}
