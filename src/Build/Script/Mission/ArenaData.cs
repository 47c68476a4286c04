/*
 * Holds one arena entry's settings and its tokkouList, and derives Unix open and close times from
 * the stored date strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;

//********************************************
// 闘技場データ管理用
// TSV(TLSV)から自働生成しています。
//********************************************

[Serializable]
public class ArenaData
{
	public string name = string.Empty;
	public string langId = string.Empty;
	public string openDate = string.Empty;
	public string closeDate = string.Empty;
	public int PvPId = 0;
	public int PvPPoint = 1;
	public int floorMax = 1;
	public string navigatorMessage = string.Empty;
	public string navigatorLangId = string.Empty;
	public string pointAssetName = string.Empty;
	public string rewardFloorAssetName = string.Empty;
	public string rankingRewardAssetName = string.Empty;
	public string subjectAssetName = string.Empty;
	public bool extra = false;				// Net用
	public bool locked = false;				// Net用
	public bool isEnable;

	public List<TokkouInfo> tokkouList = new List<TokkouInfo>();
	/// <summary>
	/// Linear search that returns the first entry whose charaID equals id, or null when none
	/// matches.
	/// </summary>
	public TokkouInfo GetTokkouInfo(int id)
	{
		foreach (TokkouInfo item in tokkouList)
		{
			if (id == item.charaID) return item;
		}
		return null;
	}

	// ローカル時間用
	public int localOpenTime
	{
		// DateTime.Parse throws when openDate cannot be parsed; the universal properties below
		// fall back to a default instead.
		get {
			DateTime dateTime = DateTime.Parse(this.openDate);
			return TimeUtil.GetUnixTime(dateTime);
		}
	}
	public int localCloseTime
	{
		get {
			DateTime dateTime = DateTime.Parse(this.closeDate);
			return TimeUtil.GetUnixTime(dateTime);
		}
	}
	
	// UTC時間用
	public int universalOpenTime
	{
		get {
			DateTime dateTime;
			// 無効な値の対策
			if (!DateTime.TryParse(this.openDate, out dateTime))
			{
				// An unparseable date falls back to the epoch string, which is parsed as local
				// time and then converted to UTC.
				dateTime = DateTime.Parse("1970/01/01 00:00:00");
			}
			return TimeUtil.GetUnixTime(dateTime.ToUniversalTime());
		}
	}
	public int universalCloseTime
	{
		get {
			DateTime dateTime;
			// 無効な値の対策
			if (!DateTime.TryParse(this.closeDate, out dateTime))
			{
				dateTime = DateTime.Parse("1970/01/01 00:00:00");
			}
			return TimeUtil.GetUnixTime(dateTime.ToUniversalTime());
		}
	}

	public string[] splittedMessageLangId
	{
		get {
			// Splits on commas; an empty navigatorLangId yields one empty element.
			return this.navigatorLangId.Split(new char[] { ',' });
		}
	}

	public ArenaData Clone()
	{
		// Shallow copy: tokkouList gets a new list, but the TokkouInfo items in it are shared with
		// the source.
		ArenaData data = (ArenaData)this.MemberwiseClone();
		data.tokkouList = new List<TokkouInfo>(tokkouList);
		return data;
	}
}
