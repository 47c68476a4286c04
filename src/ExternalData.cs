/*
 * Reads and updates the player's cached state in userInfo and the server start-up and list data in
 * nm. When a piece isn't loaded yet, it returns fallbacks such as 0, 1, 20, an empty string, null
 * or an empty dictionary. The present-box helpers decide which boxes can be claimed in one go and
 * build the confirmation text for them. The PvP helpers all start from getOpenPvPId, which scans
 * the start-up PvP schedule for the first event that is open now. The per-event tables those
 * helpers read are filled by SetPvPListData from an asset, so it must run before any floor, reward
 * or ranking lookup. The team helpers edit the three member slots of whichever PvP team is flagged
 * as main, and 0 marks an empty slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

///<summary>
/// データ類全般の処理を管理するクラス
///</summary>
public partial class ExternalData : SingleObject<ExternalData>
{
	/// <summary>
	/// Returns 0 when the status isn't loaded. The catch only handles UnityException, so any other
	/// exception thrown here reaches the caller.
	/// </summary>
	public uint getFriendPoint
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
					return userInfo.playerData.u_status.friend_point;
				else
					return 0;
			}
			catch (UnityEngine.UnityException)
			{
			}
			return 0;
		}
	}

	/// <summary>
	/// Sums the passive support counts from friends and guests, for example 3 + 2 gives 5. Returns
	/// 0 when dateData is missing.
	/// </summary>
	public uint getSupportCount
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.dateData != null)
					return (userInfo.dateData.support_passive_friend_count + userInfo.dateData.support_passive_guest_count);
				else
					return 0;
			}
			catch (UnityEngine.UnityException)
			{
			}
			return 0;
		}
	}

	public uint getSupportPassiveFriendPoint
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.dateData != null)
					return userInfo.dateData.support_passive_friend_point;
				else
					return 0;
			}
			catch (UnityEngine.UnityException)
			{
			}
			return 0;
		}
	}

	/// <summary>
	/// Falls back to 1 rather than 0 when the status is missing. getCharaListAddLimit subtracts
	/// this value, so with no status it yields the cap minus 1.
	/// </summary>
	public uint getCharaListMax
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
					return userInfo.playerData.u_status.chara_list_max;
				else
					return 1;
			}
			catch (UnityEngine.UnityException)
			{
			}
			return 1;
		}
	}

	/// <summary>
	/// Reads the cap from the start-up data and falls back to 20 when that data hasn't arrived.
	/// </summary>
	public uint getCharaListLimit
	{
		get
		{
			try
			{
				if (nm.startUpData != null)
					return nm.startUpData.chara_list_max_cap;
				else
					return 20;
			}
			catch (UnityEngine.UnityException)
			{
			}
			return 20;
		}
	}

	/// <summary>
	/// Gives the room left to raise the character list, as cap minus the current maximum. For
	/// example, a cap of 300 and a maximum of 100 gives 200; with no start-up data it gives 20.
	/// </summary>
	public uint getCharaListAddLimit
	{
		get
		{
			try
			{
				if (nm.startUpData != null)
					return nm.startUpData.chara_list_max_cap - getCharaListMax;
				else
					return 20;
			}
			catch (UnityEngine.UnityException)
			{
			}
			return 20;
		}
	}

	public uint getFriendListMax
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
					return userInfo.playerData.u_status.friend_list_max;
				else
					return 1;
			}
			catch (UnityEngine.UnityException)
			{
			}
			return 1;
		}
	}

	/// <summary>
	/// Works the same way as getCharaListAddLimit but with the friend list cap and
	/// getFriendListMax.
	/// </summary>
	public uint getFriendListAddLimit
	{
		get
		{
			try
			{
				if (nm.startUpData != null)
					return nm.startUpData.friend_list_max_cap - getFriendListMax;
				else
					return 20;
			}
			catch (UnityEngine.UnityException)
			{
			}
			return 20;
		}
	}

	#region UserData関連
	/// <summary>
	/// Unlike the getters above, these user getters use no try/catch and only guard the objects
	/// they check.
	/// </summary>
	public ulong getPlayerId
	{
		get
		{
			if (userInfo != null && userInfo.authData != null)
				return userInfo.authData.player_id;
			else
				return 0;
		}
	}

	public ulong getPublicId
	{
		get
		{
			if (userInfo != null && userInfo.playerData != null)
				return userInfo.playerData.public_id;
			else
				return 0;
		}
	}

	public string getPlayerName
	{
		get
		{
			if (userInfo != null && userInfo.playerData != null)
				return userInfo.playerData.player_name;
			else
				return string.Empty;
		}
	}

	public string getSecretCode
	{
		get
		{
			if (userInfo != null && userInfo.publishData != null)
				return userInfo.publishData.transfer_code;
			else
				return string.Empty;
		}
	}

	/// <summary>
	/// Only userInfo and playerData are null-checked, so u_chara_book must be non-null whenever
	/// playerData exists.
	/// </summary>
	public int getPlayerAlbumCount
	{
		get
		{
			if (userInfo != null && userInfo.playerData != null)
				return userInfo.playerData.u_chara_book.Count;
			else
				return 0;
		}
	}

	/// <summary>
	/// Casts the player's rank to int, looks it up in the rank table and returns that row's cost as
	/// the team cost.
	/// </summary>
	public int getPlayerTeamCost
	{
		get
		{
			if (userInfo != null && userInfo.playerData != null)
				return (int)SingleObject<ExternalData>.instance.GetRankTable((int)getPlayerRank).cost;
			else
				return 0;
		}
	}
	public string getSSId
	{
		get
		{
			if (userInfo != null && userInfo.authData != null)
				return userInfo.authData.ssid;
			else
				return string.Empty;
		}
	}

	/// <summary>
	/// Does nothing unless a status is already loaded. In that case it replaces u_status wholesale
	/// with the server's copy, merges the new characters and their album entries, prunes the listed
	/// characters, and persists everything with one Save at the end.
	/// </summary>
	public void SavePlayerData(Net.ItemSaveInfoData _item_save_info)
	{
		if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
		{
			userInfo.playerData.u_status = _item_save_info.u_status;
			userInfo.AddCharaData(_item_save_info.u_chara);
			userInfo.AddCharaBookData(_item_save_info.u_chara_book, _item_save_info.u_chara);

			//加入したキャラ最大数を超えないようにキャラを削除する処理
			userInfo.DeleteCharaData(_item_save_info.delete_chara_no_list);

			userInfo.Save();
		}
		else
		{
		}
	}
	#endregion

	#region User通知関連
	public int getNewCharaCount
	{
		get
		{
			if (userInfo != null && userInfo.newCharas != null)
				return userInfo.newCharas.Count;
			else
				return 0;
		}
	}
	#endregion

	#region Friend通知関連
	/// <summary>
	/// Checks the auth data only as a sign that the user is logged in; the count itself comes from
	/// nm.
	/// </summary>
	public ulong getFriendRequestCount
	{
		get
		{
			if (userInfo != null && userInfo.authData != null)
				return nm.friend_request_count;
			else
				return 0;
		}
	}

	public ulong getFriendNewCount
	{
		get
		{
			if (userInfo != null && userInfo.authData != null)
				return nm.friend_new_count;
			else
				return 0;
		}
	}

	/// <summary>
	/// These two counts come straight from nm with no guard, so nm must be set before they are
	/// read.
	/// </summary>
	public int getAcceptListCount
	{
		get
		{
			return (int)nm.friend_accept_count;
		}
	}

	public int getRequestListCount
	{
		get
		{
			return (int)nm.friend_request_count;
		}
	}

	public int getFriendListCount
	{
		get
		{
			if (nm.friendListData != null)
				return nm.friendListData.friend_list.Count;
			else
				return 0;
		}
	}
	#endregion


	#region プレゼント関連
	/// <summary>
	/// The u_box keys are box numbers stored as strings, so each ulong is converted with ToString
	/// before lookup. Numbers that aren't in the box are skipped.
	/// </summary>
	public void RemovePresent(List<ulong> _items)
	{
		if (userInfo != null && userInfo.boxListData != null)
		{
			List<ulong> box_nos = new List<ulong>();
			foreach (string str in userInfo.boxListData.u_box.Keys)
			{
				ulong o = 0;
				if (ulong.TryParse(str, out o) == true)
				{
					if (box_nos.Contains(o) == false)
					{
						box_nos.Add(o);
					}
				}
			}

			// Removes each requested box from the cached box list. Duplicate numbers in _items are
			// harmless because only the first one finds a key.
			foreach (ulong value in _items)
			{
				if (userInfo.boxListData.u_box.ContainsKey(value.ToString()))
				{
					userInfo.boxListData.u_box.Remove(value.ToString());
				}
			}
		}
		else
		{
		}
	}

    /// <summary>
    /// Returns the server-reported box total, which can differ from the number of entries cached in
    /// u_box.
    /// </summary>
    public uint getPresentBoxCount
    {
        get
		{
        	if (nm != null)
			{
				return nm.box_count;
			}
			
			return 0;
        }
    }
    ///<summary>
    ///プレゼント受け取り後、フレンドポイントが超過するか判定する
    /// </summary>
    /// <returns>true:判定ＯＫ,false:判定NG</returns>
    /// <param name="_data">判定するプレゼント情報Data</param>
    /// <param name="_friendPoint">判定元のフレンドポイント</param>
    public bool isGetPresentFriendPoint(Net.BoxData _data, uint _friendPoint)
    {
        //フレンドポイント以外は判定必要なし
        if (_data.type != (int)ePresentType.FRIEND_POINT) return true;
        //プレゼント受け取り後のポイントが最大値を超える場合、false
        if (_friendPoint + _data.num > playerParamInfo.maxFriendPoint) return false;
        // Equality with the maximum is accepted. For example, 990 + 10 against a max of 1000
        // passes, while 990 + 20 fails.
        return true;
    }
    ///<summary>
    ///プレゼント受け取り後、コインが超過するか判定する
    ///</summary>
    ///<returns>true:判定ＯＫ,false:判定NG</returns>
    public bool isGetPresentCoin(Net.BoxData _data, uint _coin)
    {
        //コイン以外は判定必要なし
        if (_data.type != (int)ePresentType.COIN) return true;

		// Every path returns true, so no present is ever held back by this check.
		return true;
	}
	

    ///<summary>
    ///プレゼント受け取り後、ジュエルが超過するか判定する
    /// </summary>
    /// <returns>true:判定ＯＫ,false:判定NG</returns>
    public bool isGetPresentJewel(Net.BoxData _data, uint _jewel)
    {
        //ジュエル以外は判定必要なし
        if (_data.type != (int)ePresentType.JEWEL) return true;

		// Like isGetPresentCoin, every path returns true.
		return true;
	}

    /// <summary>
    /// Simulates claiming every cached present and returns the box numbers to claim, whether any
    /// are claimable, and the display text, built from a snapshot of current friend points, coins
    /// and jewels.
    /// </summary>
    public GetAllPresentBoxData getAllPresentBoxList
    {
        get
        {
            // Friend points are counted up as boxes are accepted, so each later box is judged
            // against the total including earlier ones.
            uint friendpoint = this.getFriendPoint;
            uint coinpoint = this.getPlayerCoin;
            uint jewelpoint = this.getPlayerJewel;

            // Maps chara_id to how many character presents carry it, so duplicates of a character
            // show as one line with a count.
            Dictionary<uint, uint> containSameType = new Dictionary<uint, uint>();
            // Maps each non-character present type to the summed amount, for example two 100-coin
            // boxes become a single coin entry of 200.
            Dictionary<uint, uint> normalBoxs = new Dictionary<uint, uint>();
            List<ulong> boxNos = new List<ulong>();

            uint normalFriendPoint = 0;
            uint normalCoin = 0;
            uint normalJewel = 0;
            uint limitFriendPoint = 0;
            uint limitCoin = 0;
            uint limitJewel = 0;
            bool isGetAblePresent = false;

            string boxDataStr = string.Empty;
            string boxDataLimitStr = string.Empty;

            if (userInfo != null && userInfo.boxListData != null)
            {
                foreach (Net.BoxData data in userInfo.boxListData.u_box.Values)
                {
					// Stops once 80 distinct boxes are selected, so at most 80 box numbers are
					// returned per call.
					if (boxNos.Count >= 80)
					{
						break;
					}

                    // Skips a box number already taken, so it is neither counted nor summed twice.
                    if (boxNos.Contains(data.box_no))
                    {
                        continue;
                    }

                    switch ((ePresentType)data.type)
                    {
                        case ePresentType.CHARA:
                            if (!containSameType.ContainsKey(data.chara_id))
                            {
                                containSameType.Add(data.chara_id, 1);
                            }
                            else
                            {
                                containSameType[data.chara_id]++;
                            }
                            break;


                        // Example with 900 points held and a max of 1000, taking boxes in
                        // enumeration order: 50 gives 950 and is accepted, 80 would give 1030 and
                        // is rejected, 30 gives 980 and is accepted.
                        case ePresentType.FRIEND_POINT:
                            if (!isGetPresentFriendPoint(data, friendpoint))
                            {
                                ++limitFriendPoint;
                                // The continue here skips both the normalBoxs sum and boxNos.Add,
                                // so a rejected friend-point box stays out of the claim list and
                                // the summary.
                                continue;
                            }
                            friendpoint += data.num;
                            ++normalFriendPoint;
                            break;

                        case ePresentType.COIN:
                            coinpoint += data.num;
                            ++normalCoin;
                            break;

                        case ePresentType.JEWEL:
                            jewelpoint += data.num;
                            ++normalJewel;
                            break;
                    }

                    // Every type other than CHARA is summed by type here, including types the
                    // switch doesn't list.
                    if (data.type != (int)ePresentType.CHARA)
                    {
                        if (!normalBoxs.ContainsKey(data.type))
                        {
                            normalBoxs.Add(data.type, data.num);
                        }
                        else
                        {
                            normalBoxs[data.type] += data.num;
                        }
                    }

                    boxNos.Add(data.box_no);
                }
            }

            // Claimable means at least one accepted non-character or character present.
            if (normalBoxs.Count > 0 || containSameType.Count > 0)
            {
                isGetAblePresent = true;
            }

            // Each summary line is the item or unit name, a localized separator, then the amount,
            // ending in a newline.
            string multiLanguage = "{0} " + GetLanguageData("common_name_463") + " {1}\n";
            foreach (KeyValuePair<uint, uint> key in normalBoxs)
            {
                boxDataStr += string.Format(multiLanguage, GetItemLanguage(key.Key), key.Value);
            }
            foreach (KeyValuePair<uint, uint> key in containSameType)
            {
                boxDataStr += string.Format(multiLanguage, GetUnitNameLanguageData(key.Key), key.Value);
            }

            // Some friend-point boxes were accepted and some held back, so the system_274 and
            // system_275 messages are used.
            if (normalFriendPoint > 0 && limitFriendPoint > 0)
            {
                boxDataLimitStr += string.Format("\n" + GetLanguageData("system_274") + "\n", GetItemLanguage((uint)ePresentType.FRIEND_POINT));
                boxDataLimitStr += string.Format(GetLanguageData("system_275") + "\n", GetItemLanguage((uint)ePresentType.FRIEND_POINT));
            }
            else if (normalFriendPoint == 0 && limitFriendPoint > 0)
            {
                boxDataLimitStr += string.Format("\n" + GetLanguageData("system_276") + "\n", GetItemLanguage((uint)ePresentType.FRIEND_POINT));
                boxDataLimitStr += string.Format(GetLanguageData("system_277") + "\n", GetItemLanguage((uint)ePresentType.FRIEND_POINT));
            }
            else
            {
            }

            if (normalCoin > 0 && limitCoin > 0)
            {
                boxDataLimitStr += string.Format("\n" + GetLanguageData("system_274") + "\n", GetItemLanguage((uint)ePresentType.COIN));
                boxDataLimitStr += string.Format(GetLanguageData("system_275") + "\n", GetItemLanguage((uint)ePresentType.COIN));
            }
            else if (normalCoin == 0 && limitCoin > 0)
            {
                boxDataLimitStr += string.Format("\n" + GetLanguageData("system_276") + "\n", GetItemLanguage((uint)ePresentType.COIN));
                boxDataLimitStr += string.Format(GetLanguageData("system_277") + "\n", GetItemLanguage((uint)ePresentType.COIN));
            }
            else
            {
            }

            if (normalJewel > 0 && limitJewel > 0)
            {
                boxDataLimitStr += string.Format("\n" + GetLanguageData("system_274") + "\n", GetItemLanguage((uint)ePresentType.JEWEL));
                boxDataLimitStr += string.Format(GetLanguageData("system_275") + "\n", GetItemLanguage((uint)ePresentType.JEWEL));
            }
            else if (normalJewel == 0 && limitJewel > 0)
            {
                boxDataLimitStr += string.Format("\n" + GetLanguageData("system_276") + "\n", GetItemLanguage((uint)ePresentType.JEWEL));
                boxDataLimitStr += string.Format(GetLanguageData("system_277") + "\n", GetItemLanguage((uint)ePresentType.JEWEL));
            }
            else
            {
            }

            // The limit text is appended to the full summary and is also returned on its own.
            boxDataStr += boxDataLimitStr;

            return new GetAllPresentBoxData(isGetAblePresent, boxNos, boxDataStr, boxDataLimitStr);
        }
    }
	#endregion


	/// <summary>
	/// //生年月日チェック
	/// </summary>
	public bool checkBirthday(string inputDate)
	{
		// Expects eight digits in yyyyMMdd form. All checks must pass, and the first failing one
		// returns false.
		int num;

		//8桁チェック
		if (inputDate.Length != 8)
			return false;

		//数値チェック
		if (!int.TryParse(inputDate, out num))
			return false;

		//月の日数チェック
		int month = int.Parse(inputDate.Substring(4, 2));
		// The month is parsed from characters 4–5, for example 07 gives 7.
		if (month < 1 || month > 12)
			return false;

		//日の日数チェック
		int day = int.Parse(inputDate.Substring(6, 2));
		// lastDays is indexed directly by month 1–12, so it needs at least 13 entries. For 29
		// February to reach the leap-year check below, lastDays[2] must allow 29.
		if (day < 1 || day > lastDays[month])
			return false;

		//現在年月日比較チェック
		int nowDate = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
		// Subtracting 1000000 from a yyyyMMdd integer lowers only the year by 100. Dates later
		// than today, or more than 100 years before it, are therefore rejected.
		if (num < nowDate - 1000000 || num > nowDate)
			return false;

		//うるう年チェック
		int year = int.Parse(inputDate.Substring(0, 4));
		// Only 29 February needs the year. It is accepted only when DateTime.IsLeapYear says the
		// parsed year is a leap year.
		if (month == 2 && day == 29)
		{
			if (DateTime.IsLeapYear(year))
				return true;
			else
				return false;
		}

		return true;
	}

	/// <summary>
	/// 所持数を返す
	/// </summary>
	/// <returns>The unit quantity.</returns>
	/// <param name="_charaId">Chara identifier.</param>
	/// <param name="favorite">所持しているか否か：　くり返し抵抗チケットに使用する。どちらもデフォルトでは→true　</param>
	public int GetUnitQuantity(uint _charaId, bool favorite = true)
	{
		int number = 0;

		foreach (KeyValuePair<string, Net.CharaData> unit in userCharas)
		{
			//IDが違う時スルー
			if (unit.Value.chara_id != _charaId)
				continue;

			//どっちもOKなら通す
			if (unit.Value.favorite_flag == 0 || favorite)
				number++;
		}

		return number;
	}

	/// <summary>
	/// レアガシャ天井カウント取得
	/// </summary>
	public uint GetRareGashaCounterEach(int _rare_gasha_id)
	{
		// The per-gasha counters are keyed by the gasha ID as a string. A missing map or key gives
		// 0.
		if (userInfo != null && userInfo.playerData != null
				&& userInfo.playerData.u_gasha_rare_counter_each != null
				&& userInfo.playerData.u_gasha_rare_counter_each.ContainsKey(_rare_gasha_id.ToString()))
		{
			uint count = userInfo.playerData.u_gasha_rare_counter_each[_rare_gasha_id.ToString()].counter_all;
			return count;
		}

		return 0;
	}

	/// <summary>
	/// レアガシャ天井カウント追加
	/// </summary>
	public void AddRareGashaCounterEach(Dictionary<string, Net.GashaRareCounterEachData> _u_gasha_rare_counter_each)
	{
		foreach (KeyValuePair<string, Net.GashaRareCounterEachData> each_data in _u_gasha_rare_counter_each)
		{
			if (!userInfo.playerData.u_gasha_rare_counter_each.ContainsKey(each_data.Key))
			{
				userInfo.playerData.u_gasha_rare_counter_each.Add(each_data.Key, each_data.Value);
			}
			else
			{
				userInfo.playerData.u_gasha_rare_counter_each[each_data.Key] = each_data.Value;
			}
		}
	}

	/// <summary>
	/// PvP
	/// </summary>
	#region プロパティ
	public ArenaParamData PvPParamData
	{
		get;
		private set;
	}
  #endregion

	/// <summary>
	/// Rebuilds every PvP table from the asset. Later Add calls on the four dictionaries are
	/// guarded only by PvPListDatas, so those dictionaries must be empty before the loop or a
	/// repeated PvP ID would throw.
	/// </summary>
	public void SetPvPListData(UnityEngine.Object asset)
	{
		List<ArenaList> saveDatas = rm.LoadPvPListData(asset);

		PvPListDatas.Clear();
		CYSAREX.Utility.ClearDictionary<uint, int, int>(ref PvPPointDatas);
		CYSAREX.Utility.ClearDictionary<uint, int, ArenaFloorReward>(ref PvPFloorRewards);
		CYSAREX.Utility.ClearDictionary<uint, int, ArenaRankingReward>(ref PvPRankingRewards);
		CYSAREX.Utility.ClearDictionary<uint, int, RankingTableData>(ref PvPRankingTable);

		foreach (ArenaList data in saveDatas)
		{
			uint PvPId = (uint)data.arenaData.PvPId;

			// If the asset repeats a PvP ID, the first entry wins and later ones are ignored
			// entirely.
			if (!PvPListDatas.ContainsKey(PvPId))
			{
				/// PvP情報格納
				PvPListDatas.Add(PvPId, data);

				/// PvP階段別ポイント情報格納
				PvPPointDatas.Add(PvPId, new Dictionary<int, int>());
				// Maps each floor to its point value (apt), keeping the first value for a repeated
				// floor. getPlayerPvPFloorCount relies on these entries being in floor order.
				foreach (ArenaPoint point in data.arenaPoints)
				{
					if (!PvPPointDatas[PvPId].ContainsKey(point.floor))
					{
						PvPPointDatas[PvPId].Add(point.floor, point.apt);
					}
				}

				/// PvP階段別報酬情報格納
				PvPFloorRewards.Add(PvPId, new Dictionary<int, ArenaFloorReward>());
				foreach (ArenaFloorReward reward in data.arenaFloorRewards)
				{
					if (!PvPFloorRewards[PvPId].ContainsKey(reward.floor))
					{
						PvPFloorRewards[PvPId].Add(reward.floor, reward);
					}
				}

				/// PvPランキング報酬情報格納
				int num = 0;
				PvPRankingRewards.Add(PvPId, new Dictionary<int, ArenaRankingReward>());
				PvPRankingTable.Add(PvPId, new Dictionary<int, RankingTableData>());
				foreach (ArenaRankingReward rankreward in data.arenaRankingRewards)
				{
					PvPRankingRewards[PvPId].Add(num, rankreward);
					PvPRankingTable[PvPId].Add(num, new RankingTableData(rankreward.rankingStart, rankreward.rankingEnd));
					num += 1;
				}
			}
		}
	}

	/// <summary>
	/// Returns the key of the first bracket whose start–end range contains the rank. For example,
	/// brackets [1–1], [2–10] and [11–100] give 1 for rank 5. A result of 0 means either the first
	/// bracket or no match.
	/// </summary>
	public int GetRankingTableIndex(uint _ranking)
	{
		uint PvPId = getOpenPvPId;
		if (PvPRankingTable.ContainsKey(PvPId))
		{
			if (PvPRankingTable[PvPId].Count < 1) return 0;

			foreach (KeyValuePair<int, RankingTableData> pair in PvPRankingTable[PvPId])
			{
				if (pair.Value.start <= (long)_ranking && (long)_ranking <= pair.Value.end)
				{
					return pair.Key;
				}
			}
		}
		return 0;
	}

	public ArenaData GetPvPData(uint _pvpId)
	{
		if (PvPListDatas.ContainsKey(_pvpId))
		{
			return PvPListDatas[_pvpId].arenaData;
		}
		return null;
	}

	public ArenaList GetPvPListData(uint _pvpId)
	{
		if (PvPListDatas.ContainsKey(_pvpId))
		{
			return PvPListDatas[_pvpId];
		}
		return null;
	}

	/// <summary>
	/// When the table is non-empty, _floor must be a key, or the Dictionary indexer throws
	/// KeyNotFoundException.
	/// </summary>
	public ArenaFloorReward GetPvPFloorReward(int _floor)
	{
		if (this.getPvPFloorRewards.Count > 0)
		{
			return this.getPvPFloorRewards[_floor];
		}
		return null;
	}

	/// <summary>
	/// Returns the stored dictionary itself, so changes made by a caller change the table. With no
	/// open PvP, it returns a new empty one.
	/// </summary>
	public Dictionary<int, ArenaFloorReward> getPvPFloorRewards
	{
		get
		{
			uint PvPId = getOpenPvPId;
			if (PvPFloorRewards.ContainsKey(PvPId))
			{
				return PvPFloorRewards[PvPId];
			}
			return new Dictionary<int, ArenaFloorReward>();
		}
	}

	/// <summary>
	/// _floor is used as a bracket key from SetPvPListData, such as the result of
	/// GetRankingTableIndex. A missing key throws when the table is non-empty.
	/// </summary>
	public ArenaRankingReward GetPvPRankingReward(int _floor)
	{
		if (this.getPvPRankingRewards.Count > 0)
		{
			return this.getPvPRankingRewards[_floor];
		}
		return null;
	}

	public Dictionary<int, ArenaRankingReward> getPvPRankingRewards
	{
		get
		{
			uint PvPId = getOpenPvPId;
			if (PvPRankingRewards.ContainsKey(PvPId))
			{
				return PvPRankingRewards[PvPId];
			}
			return new Dictionary<int, ArenaRankingReward>();
		}
	}

	public Dictionary<int, int> getPvPPointDatas
	{
		get
		{
			uint PvPId = getOpenPvPId;
			if (PvPPointDatas.ContainsKey(PvPId))
			{
				return PvPPointDatas[PvPId];
			}
			return new Dictionary<int, int>();
		}
	}

	public void SetPvPParamData(UnityEngine.Object asset)
	{
		PvPParamData = rm.LoadPvPParamData(asset);
	}

	/// <summary>
	/// 開催中のPvPがあるかどうか
	/// </summary>
	public bool isExsistOpenPvP
	{
		// Assumes nm.startUpData and m_pvp are loaded; neither is null-checked here.
		get
		{
			foreach (Net.PvPData data in nm.startUpData.m_pvp.Values)
			{
				if (this.IsOpenDateTime(data.op_date, data.ed_date))
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// 開催中のPvPのID！
	/// </summary>
	public uint getOpenPvPId
	{
		// Returns the pvp_id of the first event IsOpenDateTime accepts, in dictionary enumeration
		// order, or 0 when none is open. Callers treat an ID below 1 as no open event.
		get
		{
			foreach (Net.PvPData data in nm.startUpData.m_pvp.Values)
			{
				if (this.IsOpenDateTime(data.op_date, data.ed_date))
				{
					return data.pvp_id;
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// 開催中のPvPに関する情報
	/// </summary>
	public Net.PvPData getOpenPvPData
	{
		get
		{
			// Assumes m_pvp is keyed by the PvP ID as a string. The open ID is computed again for
			// each use, and each time the schedule is rescanned.
			if (nm.startUpData != null && nm.startUpData.m_pvp != null)
			{
				if (nm.startUpData.m_pvp.ContainsKey(this.getOpenPvPId.ToString()))
				{
					return nm.startUpData.m_pvp[this.getOpenPvPId.ToString()];
				}
			}
			return null;
		}
	}

	/// <summary>
	/// 自分が到達した階段
	/// </summary>
	public uint getPlayerPvPFloorCount
	{
		// Returns the first floor whose point value is above the player's points. With values
		// {1:100, 2:300, 3:600}, 250 points give floor 2 and 700 points give floorMax. Returns 1
		// when there is no open event or no record.
		get
		{
			uint PvPId = getOpenPvPId;
			if (PvPId < 1) return 1;	// 1未満は有り得ないので階段を1に

			if (this.userInfo != null && userInfo.playerData != null && userInfo.playerData.u_pvp != null
					&& userInfo.playerData.u_pvp.ContainsKey(PvPId.ToString()))
			{
				int prevPoint = 0;
				// Correct only if the point table enumerates floors in ascending order, as they
				// were added in SetPvPListData.
				foreach (KeyValuePair<int, int> point in this.getPvPPointDatas)
				{
					if (point.Value > this.getPlayerPvPPoint)
					{
						return (uint)point.Key;
					}
					prevPoint = point.Value;
				}

				//MAX値との比較
				if (this.getPlayerPvPPoint >= prevPoint)
				{
					return this.getPvPFloorMaxCount;
				}

				return this.getPvPFloorMaxCount;
			}

			return 1;
		}
	}

	/// <summary>
	/// 自分が獲得したポイント
	/// </summary>
	public uint getPlayerPvPPoint
	{
		get
		{
			uint PvPId = getOpenPvPId;
			if (PvPId < 1) return 0;	// 1未満は有り得ないので 0 返却へ

			if (this.userInfo != null && userInfo.playerData != null && userInfo.playerData.u_pvp != null
					&& userInfo.playerData.u_pvp.ContainsKey(PvPId.ToString()))
			{
				return userInfo.playerData.u_pvp[PvPId.ToString()].pvp_point;
			}
			return 0;
		}
	}

	/// <summary>
	/// 自分の順位
	/// </summary>
	public int getPvPRanking
	{
		// The rank is what UpdatePvPPlayerData last stored through SavePvPRanking, not a value
		// read from u_pvp.
		get
		{
			uint PvPId = getOpenPvPId;
			if (PvPId < 1) return 0;	// 1未満は有り得ないので 0 返却へ

			if (this.userInfo != null)
			{
				return this.userInfo.pvpRanking;
			}
			return 0;
		}
	}

	/// <summary>
	/// PvPスタミナ
	/// </summary>
	/// <param name="u_status"></param>
	public void UpdatePvPStaminaData(Net.PlayerStatusData u_status)
	{
		// Copies only the four PvP stamina fields into the existing u_status and then persists.
		// u_status itself is not null-checked.
		if (userInfo != null && userInfo.playerData != null)
		{
			userInfo.playerData.u_status.pvp_energy = u_status.pvp_energy;
			userInfo.playerData.u_status.pvp_energy_next_recovery_time = u_status.pvp_energy_next_recovery_time;
			userInfo.playerData.u_status.pvp_energy_over = u_status.pvp_energy_over;
			userInfo.playerData.u_status.pvp_energy_recovery_time = u_status.pvp_energy_recovery_time;
			userInfo.Save();
		}
	}

	/// <summary>
	/// Pvpデータ更新
	/// </summary>
	/// <param name="_u_pvp"></param>
	public void UpdatePvPPlayerData(Dictionary<string, Net.PlayerPvPData> _u_pvp, int _ranking)
	{
		// Does nothing when no event is open. Otherwise it replaces the whole u_pvp map, stores
		// the rank cast to uint and saves.
		uint PvPId = getOpenPvPId;
		if (PvPId < 1) return;

		if (this.userInfo != null && userInfo.playerData != null)
		{
			this.userInfo.playerData.u_pvp = _u_pvp;
			this.userInfo.SavePvPRanking((uint)_ranking);
			userInfo.Save();
		}
	}

	/// <summary>
	/// PvPなび画像取得
	/// </summary>
	/// <returns></returns>
	public Texture2D GetPvPNaviCharaTexture()
	{
		uint PvPId = getOpenPvPId;
		if (PvPId < 1) return null;

		if (rm.pvpNabiCharas.Count < 1)
		{
			return null;
		}
		// The int overload of Random.Range excludes its upper bound, so seed is 0–255. With three
		// textures, a seed of 200 picks index 200 % 3 = 2.
		int seed = UnityEngine.Random.Range(0, 256);
		int slideIndex = seed % rm.pvpNabiCharas.Count;
		return rm.pvpNabiCharas[slideIndex];
	}

	public string GetPvPNaviCharaMessage()
	{
		uint PvPId = getOpenPvPId;
		ArenaData pvpData = this.GetPvPData(PvPId);
		Net.PvPData openData = this.getOpenPvPData;

		// Falls back to the system_550 text when the open event has no list data or schedule.
		if (pvpData == null || openData == null)
		{
			return GetLanguageData("system_550"); //エラー表示
		}
		// The chosen message is used as a format string whose {0} receives the end date as "
		// yyyy/MM/dd", a line break, then "HH:mm".
		string[] messages = pvpData.splittedMessageLangId;

		int seed = UnityEngine.Random.Range(0, 256);
		int slideIndex = seed % messages.Length;

		//メッセージ取得
		return string.Format(GetLanguageData(messages[slideIndex]), openData.ed_date.ToString(" yyyy/MM/dd\nHH:mm"));
	}

	/// <summary>
	/// Returns the point value stored for the floor in the open event's point table, or 0 when the
	/// floor is absent.
	/// </summary>
	public uint GetFloorMaxPoint(uint _floor)
	{
		uint PvPId = getOpenPvPId;
		if (PvPId < 1) return 0;	// 1未満は有り得ないので 0 返却へ

		if (getPvPPointDatas.ContainsKey((int)_floor))
		{
			return (uint)getPvPPointDatas[(int)_floor];
		}
		return 0;
	}

	/// <summary>
	/// 自分が勝利した回数
	/// </summary>
	public uint getPvPWinCount
	{
		get
		{
			uint PvPId = getOpenPvPId;
			if (PvPId < 1) return 0;	// 1未満は有り得ないので 0 返却へ

			if (this.userInfo != null && userInfo.playerData != null && userInfo.playerData.u_pvp != null
					&& userInfo.playerData.u_pvp.ContainsKey(PvPId.ToString()))
			{
				return userInfo.playerData.u_pvp[PvPId.ToString()].win_count;
			}
			return 0;
		}
	}

	/// <summary>
	/// 自分が負けた回数
	/// </summary>
	public uint getPvPLoseCount
	{
		get
		{
			uint PvPId = getOpenPvPId;
			if (PvPId < 1) return 0;	// 1未満は有り得ないので 0 返却へ

			if (this.userInfo != null && userInfo.playerData != null && userInfo.playerData.u_pvp != null
					&& userInfo.playerData.u_pvp.ContainsKey(PvPId.ToString()))
			{
				return userInfo.playerData.u_pvp[PvPId.ToString()].lose_count;
			}
			return 0;
		}
	}

	/// <summary>
	/// PvP階層最大数
	/// </summary>
	public uint getPvPFloorMaxCount
	{
		get
		{
			// Falls back to 1 floor when no event is open, no list data exists, or its PvPId is
			// not positive.
			uint PvPId = getOpenPvPId;
			if (PvPId < 1) return 1;

			ArenaList pvpData = GetPvPListData(PvPId);
			if (pvpData != null && pvpData.arenaData != null)
			{
				if (pvpData.arenaData.PvPId > 0)
				{
					return (uint)pvpData.arenaData.floorMax;
				}
			}
			return 1;
		}
	}

	/// <summary>
	/// Pvpに関するTIPSをローカライズデータから抽選して返す
	/// </summary>
	public string getPvPTips
	{
		get
		{
			uint PvPId = getOpenPvPId;
			if (PvPId < 1) return string.Empty;

			ArenaList pvpData = GetPvPListData(PvPId);
			if (pvpData != null)
			{
				// The navigator entry is a comma-separated list of language IDs, and one of them
				// is drawn uniformly at random.
				string[] msgContents = pvpData.arenaData.navigatorLangId.Split(',');
				if (msgContents.Length < 1) return string.Empty;

				try
				{
					Net.PvPData data = getOpenPvPData;
					if (data != null)
					{
						int getIndex = UnityEngine.Random.Range(0, msgContents.Length);
						DateTime closeDate = data.ed_date;
						// The date parts are written without zero padding, so a minute of 5 prints
						// as 5.
						string closeDateStr = string.Format("{0}/{1}/{2} {3}:{4}", closeDate.Year, closeDate.Month, closeDate.Day, closeDate.Hour, closeDate.Minute);
						return string.Format(GetLanguageData(msgContents[getIndex]), closeDateStr);
					}
				}
				catch (System.Exception)
				{
				}
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// 開催中のPvPが閉鎖するまでの残り時間
	/// </summary>
	public long getPvPCloseDay
	{
		get
		{
			uint PvPId = getOpenPvPId;
			if (PvPId < 1) return 0;	// 1未満は有り得ないので 0 返却へ

			if (nm.startUpData != null && nm.startUpData.m_pvp != null && nm.startUpData.m_pvp.ContainsKey(PvPId.ToString()))
			{
				// A DateTime tick is 100 ns, so 864000000000 ticks make one day. The division
				// truncates, so 1.5 days left gives 1, and a past end date is clamped to 0.
				long closeTicks = nm.startUpData.m_pvp[PvPId.ToString()].ed_date.Ticks - DateTime.Now.Ticks;
				long closeTimes = closeTicks / 864000000000;

				return System.Math.Max(closeTimes, 0);
			}
			return 0;
		}
	}

	/// <summary>
	/// 開催中のPvPが閉鎖するまでの残り時間 (Hour)
	/// </summary>
	public long getPvPCloseHour
	{
		get
		{
			uint PvPId = getOpenPvPId;
			if (PvPId < 1) return 0;	// 1未満は有り得ないので 0 返却へ

			if (nm.startUpData != null && nm.startUpData.m_pvp != null && nm.startUpData.m_pvp.ContainsKey(PvPId.ToString()))
			{
				long closeTicks = nm.startUpData.m_pvp[PvPId.ToString()].ed_date.Ticks - DateTime.Now.Ticks;
				// Here the clamp happens before the division. Dividing by 36000000000 ticks (one
				// hour) gives whole hours, so 90 minutes gives 1.
				closeTicks = System.Math.Max(closeTicks, 0);

				long closeTimes = closeTicks / 36000000000;
				return closeTimes;
			}
			return 0;
		}
	}

	/// <summary>
	/// 開催中のPvPが閉鎖するまでの残り時間 (second)
	/// </summary>
	public long getPvPCloseSecond
	{
		get
		{
			uint PvPId = getOpenPvPId;
			if (PvPId < 1) return 0;	// 1未満は有り得ないので 0 返却へ

			if (nm.startUpData != null && nm.startUpData.m_pvp != null && nm.startUpData.m_pvp.ContainsKey(PvPId.ToString()))
			{
				long closeTicks = nm.startUpData.m_pvp[PvPId.ToString()].ed_date.Ticks - DateTime.Now.Ticks;
				closeTicks = System.Math.Max(closeTicks, 0);

				// 10000000 ticks make one second.
				long closeTimes = closeTicks / 10000000;
				return closeTimes;
			}
			return 0;
		}
	}

	public bool isPvPClosed
	{
		get
		{
			uint PvPId = getOpenPvPId;
			if (PvPId < 1) return false;
			// Unlike the getters above, this one uses the indexer without ContainsKey, so the open
			// ID must exist as a key in m_pvp.
			long closeTicks = nm.startUpData.m_pvp[PvPId.ToString()].ed_date.Ticks;
			return closeTicks < DateTime.Now.Ticks;
		}
	}

	/// <summary>
	/// 対戦相手情報リスト
	/// </summary>
	public List<Net.PvPOopponentData> getOpponentDatas
	{
		get
		{
			// Copies the non-null opponents into a new list. When no list is loaded, the result is
			// empty rather than null.
			List<Net.PvPOopponentData> opponentDatas = new List<Net.PvPOopponentData>();

			if (nm.opponentListData != null && nm.opponentListData.opponent_list != null)
			{
				foreach (Net.PvPOopponentData data in nm.opponentListData.opponent_list.Values)
				{
					if (data != null)
					{
						opponentDatas.Add(data);
					}
				}
				return opponentDatas;
			}

			return opponentDatas;
		}
	}

	/// <summary>
	/// 対戦するときのみ利用される対戦相手Data(マッチング通信をしないので...)
	/// </summary>
	public Net.PvPOopponentData PvPOopponentData { get; set; }
	/// <summary>
	/// 対戦オーダー位置決め(1or2or3)
	/// </summary>
	/// <param name="_chara_no"></param>
	/// <returns></returns>
	public int GetCharaNoPvPLocationId(ulong _chara_no)
	{
		// Maps array slots 0–2 to positions 1–3 and returns 0 when the character isn't in the
		// team. Only UnityException is caught.
		try
		{
			for (int i = 0; i < 3; i++)
			{
				if (this.getCurrentPvPTeamCharaNos[i] == _chara_no)
				{
					return (i + 1);
				}
			}
			return 0;
		}
		catch (UnityEngine.UnityException)
		{
			return 0;
		}
	}

	#region 現在PvPチーム番号変更
	/// <summary>
	/// Moves the main flag from the current team to the requested one, so a single team stays
	/// flagged, and marks the members as changed. The team number is clamped by GetPvPTeamName, so
	/// out-of-range numbers pick the first or last team.
	/// </summary>
	public void SetCurrentPvPTeam(int _team_no)
	{
		if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_chara_team_pvp != null)
		{
			if (this.getCurrentPvPTeamName != GetPvPTeamName(_team_no))
			{
				userInfo.playerData.u_chara_team_pvp[this.getCurrentPvPTeamName].main_team_flag = 0;
				userInfo.playerData.u_chara_team_pvp[this.GetPvPTeamName(_team_no)].main_team_flag = (byte)eMainPvPTeamFlag.MAIN_FLAG_ON;

				isMemberChange = true;
			}
		}
		else
		{
		}
	}
	#endregion

	#region 現在PvPチームのキャラクタ数変更
	/// <summary>
	/// Clears only the first slot holding the character. Character number 0 marks an empty slot, so
	/// it is ignored.
	/// </summary>
	public void DeletePvPTeamCharaData(ulong _charaNo)
	{
		if (_charaNo < 1)
		{
			return;
		}

		string teamName = this.getCurrentPvPTeamName;

		if (_charaNo == userInfo.playerData.u_chara_team_pvp[teamName].member1_chara_no)
		{
			userInfo.playerData.u_chara_team_pvp[teamName].member1_chara_no = 0;
		}
		else if (_charaNo == userInfo.playerData.u_chara_team_pvp[teamName].member2_chara_no)
		{
			userInfo.playerData.u_chara_team_pvp[teamName].member2_chara_no = 0;
		}
		else if (_charaNo == userInfo.playerData.u_chara_team_pvp[teamName].member3_chara_no)
		{
			userInfo.playerData.u_chara_team_pvp[teamName].member3_chara_no = 0;
		}
		else
		{
		}
	}

	/// <summary>
	/// Writes the character into position 1, 2 or 3 and ignores any other position. It does not
	/// clear the character's old slot, so callers remove it first.
	/// </summary>
	public void SetPvPTeamLocation(ulong _chara_no, int _location_id)
	{
		string teamName = this.getCurrentPvPTeamName;

		switch (_location_id)
		{
			case 1:
				userInfo.playerData.u_chara_team_pvp[teamName].member1_chara_no = _chara_no;
				break;
			case 2:
				userInfo.playerData.u_chara_team_pvp[teamName].member2_chara_no = _chara_no;
				break;
			case 3:
				userInfo.playerData.u_chara_team_pvp[teamName].member3_chara_no = _chara_no;
				break;
		}
	}

	/// <summary>
	/// Swaps the two selected characters and acts only when exactly two are selected. For example,
	/// A in slot 1 and B in slot 3 end with A in 3 and B in 1. If B is not in the team, its
	/// location becomes 0: A is removed and B takes slot 1.
	/// </summary>
	public void ChangePvPTeamLocation()
	{
		if (this.selectCharaList.Count == 2)
		{
			SelectCharaData selectchara1 = this.selectCharaList[0];
			SelectCharaData selectchara2 = this.selectCharaList[1];

			//設置場所の変更
			selectchara2.location_id = GetCharaNoPvPLocationId(selectchara2.chara_no);
			//新しい設置場所のデータ
			SelectCharaData savedata1 = new SelectCharaData(selectchara2.chara_no, selectchara1.location_id);
			SelectCharaData savedata2 = new SelectCharaData(selectchara1.chara_no, selectchara2.location_id);

			//重複を防ぐため、全消し
			DeletePvPTeamCharaData(selectchara1.chara_no);
			DeletePvPTeamCharaData(selectchara2.chara_no);

			//送信情報
			SetPvPTeamLocation(savedata1.chara_no, savedata1.location_id);
			SetPvPTeamLocation(savedata2.chara_no, savedata2.location_id);
		}
	}

	public void DeletePvPTeamLocation()
	{
		// Removes only the first selected character from the current PvP team.
		if (this.selectCharaList.Count > 0)
		{
			SelectCharaData selectchara = this.selectCharaList[0];

			//配置場所の最消去
			DeletePvPTeamCharaData(selectchara.chara_no);
		}
	}
	#endregion

	#region 現在PvPチーム名取得
	//現在メインになっているPvPチームを取り出すメソッド
	public string getCurrentPvPTeamName
	{
		// Returns the key of the first team whose flag is not OFF, or null when none is. userInfo
		// and playerData are not null-checked.
		get
		{
			foreach (KeyValuePair<string, Net.CharaTeamPvPData> pair in this.userInfo.playerData.u_chara_team_pvp)
			{
				if (pair.Value.main_team_flag != (uint)eMainPvPTeamFlag.MAIN_FLAG_OFF)
				{
					return pair.Key;
				}
			}
			return null;
		}
	}
	#endregion



	public Net.CharaData getCurrentPvPTeamLeaderData
	{
		get
		{
			try
			{
				// The first element can be null when slot 1 is empty. The array is empty only if
				// reading the team threw before any slot was added.
				List<Net.CharaData> charaDatas = new List<Net.CharaData>(getCurrentPvPTeamCharaDatas);

				if (charaDatas.Count < 1)
				{
					return new Net.CharaData();
				}

				return charaDatas[0];
			}
			catch (UnityEngine.UnityException)
			{
			}

			return new Net.CharaData();
		}
	}

	public string GetPvPTeamName(int _team_no)
	{
		return this.GetPvPTeamName((uint)_team_no);
	}

	/// <summary>
	/// Clamps into 1–getPvPTeamCount and returns the string key used in u_chara_team_pvp. A
	/// negative int becomes a huge uint through the cast and clamps to the last team.
	/// </summary>
	public string GetPvPTeamName(uint _team_no)
	{
		return UnityEngine.Mathf.Clamp(_team_no, 1, getPvPTeamCount).ToString();
	}

	#region 現在PvPチーム取得
	public Net.CharaData[] getCurrentPvPTeamCharaDatas
	{
		get
		{
			// Gives three entries in member order, with null for a slot whose number isn't a key
			// of userCharas. If the team lookup throws, the slots collected so far are returned.
			List<Net.CharaData> CharaDatas = new List<Net.CharaData>();

			try
			{
				Net.CharaTeamPvPData charaTeamData = userInfo.playerData.u_chara_team_pvp[this.getCurrentPvPTeamName];

				if (this.userCharas.ContainsKey(charaTeamData.member1_chara_no.ToString()) == true)
				{
					CharaDatas.Add(this.userCharas[charaTeamData.member1_chara_no.ToString()]);
				}
				else
				{
					CharaDatas.Add(null);
				}

				if (this.userCharas.ContainsKey(charaTeamData.member2_chara_no.ToString()) == true)
				{
					CharaDatas.Add(this.userCharas[charaTeamData.member2_chara_no.ToString()]);
				}
				else
				{
					CharaDatas.Add(null);
				}

				if (this.userCharas.ContainsKey(charaTeamData.member3_chara_no.ToString()) == true)
				{
					CharaDatas.Add(this.userCharas[charaTeamData.member3_chara_no.ToString()]);
				}
				else
				{
					CharaDatas.Add(null);
				}
			}
			catch (System.Exception)
			{
			}

			//0=MEMBER1_CHAR_NO
			//1=MEMBER2_CHAR_NO
			//2=MEMBER3_CHAR_NO

			return CharaDatas.ToArray();
		}
	}
	#endregion
}
