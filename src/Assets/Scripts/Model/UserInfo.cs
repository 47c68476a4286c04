/*
 * Holds one player's locally kept settings and progress together with the latest server responses,
 * and stores itself as JSON in a per-slot file under persistentDataPath. The server response
 * fields are NonSerialized, so they exist only in memory, while the other fields are written by
 * Save. Many setters save at once; others only change memory and rely on a later Save. The merge
 * methods copy server dictionaries into playerData and record newly seen characters and book
 * entries in the NEW lists, which the Is/Delete helpers read and clear.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using Net;

/// <summary>
/// プレイヤーの端末保存データとサーバーから受け取った状態
/// (ExternalData.userInfo。Save/Load で端末に保存する)
/// </summary>
[Serializable]
public class UserInfo
{
    /// <summary>
    /// The slot number fills the placeholder, so each slot has its own file; e.g. slot 0 gives
    /// userinfo0.json.
    /// </summary>
    const string FileName = "userinfo{0}.json";

    /// <summary>
    /// PvPエナジーの上限 (CommonPvPEnergyInfo の表示と同じ)
    /// </summary>
    const uint PvPEnergyMax = 3;

    #region サーバーの状態 (保存しない)
    [NonSerialized] public NetworkManager.ResAuth authData;
    [NonSerialized] public NetworkManager.ResPlayer playerData;
    [NonSerialized] public NetworkManager.ResDate dateData;
    [NonSerialized] public NetworkManager.ResBoxList boxListData;
    #endregion

    #region アカウント
    public NetworkManager.ResPublish publishData;
    public string consumekey = string.Empty;
    public bool IsAgreementConfirm;
    public string birthDay = string.Empty;
    public bool isFirstDownload;
    public int lastAccessDay;
    #endregion

    #region 端末設定
    public int language;
    public string country_code = string.Empty;
    public string currency_code = string.Empty;
    public int region_code = (int)GameConfig.RegionList.Tokyo;
    public bool isPush = true;
    public float bgm = 1f;
    public float se = 1f;
    public float voice = 1f;
    public int unitSortNo;
    public bool unitSortOrderReverse;
    public Dictionary<string, InfiniteScrollItemBase.SFState.Data> sfStates = new Dictionary<string, InfiniteScrollItemBase.SFState.Data>();
    #endregion

    #region ミッション
    public SelectMissionData selectMissionData = new SelectMissionData();
    public uint missionId;
    public uint[] missionIds = new uint[0];
    public int stageId;
    public int stageIndex;
    public int stagePublicId;
    public int stageTypeIndex;
    public ushort missionMode;
    /// <summary>バトル開始時にサーバーから受け取ったハッシュ (結果送信・中断復帰に使う)</summary>
    public string hash = string.Empty;
    /// <summary>
    /// Counts rejoins for the current hash; ResetMissionHash clears it together with the hash.
    /// </summary>
    public int rejoinCount;
    public uint[] enemySets = new uint[0];
    public List<DropUnitData> dropUnitsData = new List<DropUnitData>();
    public List<DropGemData> dropGemsData = new List<DropGemData>();
    /// <summary>バトルに連れて行ったサポートキャラ (終了後に図鑑に載せる)</summary>
    public List<uint> supportCharas = new List<uint>();
    #endregion

    #region フレンド・マルチ
    public FriendData friendData;
    public CharaData leader;
    public RoomSettingData roomSetting;
    public string searchRoomId = string.Empty;
    public string inputRoomPassword = string.Empty;
    public int pvpRanking;
    #endregion

    #region NEW表示・既読
    public List<ulong> newCharas = new List<ulong>();
    public List<uint> newAlbums = new List<uint>();
    public List<ulong> newFriends = new List<ulong>();
    public List<uint> newMissions = new List<uint>();
    public List<ulong> readedMails = new List<ulong>();
    /// <summary>済ませた機能チュートリアル (TutorialDataAsset.TutorialEndTutorial)</summary>
    public List<ushort> playActions = new List<ushort>();
    #endregion

    /// <summary>
    /// フレンドを連れて行くか
    /// </summary>
    public bool isFriendData { get { return friendData != null && friendData.player_id != 0; } }

    /// <summary>
    /// 生年月日を登録済みか
    /// </summary>
    public bool isBirthDay { get { return !string.IsNullOrEmpty(birthDay); } }

    /// <summary>
    /// Fetched from the singleton on every access rather than cached.
    /// </summary>
    ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    #region 保存
    static string GetPath(int slot)
    {
        return Path.Combine(Application.persistentDataPath, string.Format(FileName, slot));
    }

    /// <summary>
    /// 保存データを読む (無い・壊れている時は今の内容のまま)
    /// </summary>
    public UserInfo Load(int slot)
    {
        // Returns a new object instead of filling this one, so callers must use the return value;
        // a missing file, an exception or a null result returns this unchanged.
        string path = GetPath(slot);
        if (!File.Exists(path))
        {
            return this;
        }
        try
        {
            return StringUtil.Deserialize<UserInfo>(File.ReadAllText(path), true) ?? this;
        }
        catch (Exception e)
        {
            // The exception is logged and not rethrown.
            Debug.LogException(e);
            return this;
        }
    }

    public void Save(int slot = 0)
    {
        // Write errors are not caught here, so they reach the caller.
        File.WriteAllText(GetPath(slot), StringUtil.Serialize(this, true));
    }

    /// <summary>
    /// プレイヤーが変わった時に、そのプレイヤーの端末データを消す (並び替え状態 sfStates 以外の端末設定は残す)
    /// </summary>
    public void Reset()
    {
        selectMissionData = new SelectMissionData();
        missionId = 0;
        missionIds = new uint[0];
        stageId = stageIndex = stagePublicId = stageTypeIndex = 0;
        missionMode = (ushort)ExternalData.MissionPlayMode.None;
        ResetMissionHash();
        enemySets = new uint[0];
        dropUnitsData.Clear();
        dropGemsData.Clear();
        supportCharas.Clear();
        friendData = null;
        leader = null;
        roomSetting = null;
        searchRoomId = string.Empty;
        inputRoomPassword = string.Empty;
        pvpRanking = 0;
        newCharas.Clear();
        newAlbums.Clear();
        newFriends.Clear();
        newMissions.Clear();
        readedMails.Clear();
        playActions.Clear();
        sfStates.Clear();
        // Reset ends by saving, so the cleared state is also on disk.
        Save();
    }

    /// <summary>
    /// アカウントを消した時の処理
    /// </summary>
    public void ResetAccountData()
    {
        // The server fields are NonSerialized and change only in memory; the save records the
        // cleared publish data, key and agreement flag.
        authData = null;
        playerData = null;
        dateData = null;
        boxListData = null;
        publishData = null;
        consumekey = string.Empty;
        IsAgreementConfirm = false;
        Save();
    }

    public void ResetBirthDay()
    {
        birthDay = string.Empty;
        Save();
    }

    public void SetLastAccessDay()
    {
        // Stores only the local day of the month (1–31), not the full date.
        lastAccessDay = DateTime.Now.Day;
        Save();
    }
    #endregion

    #region サーバーの状態を反映
    public void SetPublishData(NetworkManager.ResPublish data)
    {
        publishData = data;
        Save();
    }

    public void SetPlayerStatusData(PlayerStatusData status)
    {
        // Does nothing until playerData exists; a null status leaves the old one in place.
        if (playerData != null && status != null)
        {
            playerData.u_status = status;
        }
    }

    public void SetPlayerPurchaseBonusData(Dictionary<string, ProductBonusData> bonus)
    {
        if (playerData != null && bonus != null)
        {
            playerData.u_product_bonus = bonus;
        }
    }

    /// <summary>
    /// ガシャ・購入で得たものを反映して保存する
    /// </summary>
    public void SetItemSaveInfoData(ItemSaveInfoData info)
    {
        if (info == null)
        {
            return;
        }
        // Status is applied first, then characters and book entries are merged, and deletions run
        // last, after the additions.
        SetPlayerStatusData(info.u_status);
        AddCharaData(info.u_chara);
        AddCharaBookData(info.u_chara_book, info.u_chara);
        DeleteCharaData(info.delete_chara_no_list);
        Save();
    }

    /// <summary>
    /// 手に入れたキャラを加える (新しいものは NEW)
    /// </summary>
    public void AddCharaData(Dictionary<string, CharaData> charas)
    {
        if (playerData == null || charas == null)
        {
            return;
        }
        if (playerData.u_chara == null)
        {
            playerData.u_chara = new Dictionary<string, CharaData>();
        }
        foreach (KeyValuePair<string, CharaData> pair in charas)
        {
            // A character is marked NEW only when its key was not already in u_chara, so receiving
            // an owned character again updates its data without a mark; the Contains check keeps
            // newCharas free of duplicates.
            if (!playerData.u_chara.ContainsKey(pair.Key) && !newCharas.Contains(pair.Value.chara_no))
            {
                newCharas.Add(pair.Value.chara_no);
            }
            // Indexer assignment overwrites existing entries, so the server data replaces the
            // local copy.
            playerData.u_chara[pair.Key] = pair.Value;
        }
    }

    /// <summary>
    /// 図鑑を加える (初めて載ったものは NEW)
    /// </summary>
    public void AddCharaBookData(Dictionary<string, CharaBookData> books, Dictionary<string, CharaData> charas)
    {
        if (playerData == null || books == null)
        {
            return;
        }
        if (playerData.u_chara_book == null)
        {
            playerData.u_chara_book = new Dictionary<string, CharaBookData>();
        }
        foreach (KeyValuePair<string, CharaBookData> pair in books)
        {
            // Same rule as characters: only book keys not seen before add a NEW mark, keyed by
            // chara_id.
            if (!playerData.u_chara_book.ContainsKey(pair.Key) && !newAlbums.Contains(pair.Value.chara_id))
            {
                newAlbums.Add(pair.Value.chara_id);
            }
            playerData.u_chara_book[pair.Key] = pair.Value;
        }
    }

    public void DeleteCharaData(ulong[] charaNos)
    {
        if (playerData == null || playerData.u_chara == null || charaNos == null)
        {
            return;
        }
        foreach (ulong charaNo in charaNos)
        {
            // Removes the entry whose key is the number's decimal string and drops its NEW mark;
            // numbers that are not present are ignored. This method does not save by itself.
            playerData.u_chara.Remove(charaNo.ToString());
            newCharas.Remove(charaNo);
        }
    }

    /// <summary>
    /// チームの合計コスト
    /// </summary>
    public int GetDeckCost()
    {
        int cost = 0;
        CharaData[] team = ed.getCurrentTeamCharaDatas;
        if (team == null)
        {
            return 0;
        }
        foreach (CharaData chara in team)
        {
            if (chara != null && chara.chara_id != 0)
            {
                // Adds the unit-table cost for each slot with a non-zero chara_id; null or empty
                // slots add nothing.
                cost += ed.GetUnit(chara.chara_id).cost;
            }
        }
        return cost;
    }
    #endregion

    #region スタミナ・PvPエナジー
    /// <summary>
    /// 前回回復した時刻から回復した分を足し、次の回復までの秒数を返す
    /// </summary>
    public int UpdateStamina(int lastUpdateTime)
    {
        if (playerData == null || playerData.u_status == null)
        {
            return 0;
        }
        PlayerStatusData status = playerData.u_status;
        // The stamina cap comes from the rank table row for the player's current rank.
        uint max = ed.GetRankTable((int)status.player_rank).stamina;
        uint value = status.stamina;
        // Recover works on a local copy, which is written back to the status afterwards.
        int time = Recover(ref value, max, status.stamina_recovery_time, lastUpdateTime);
        status.stamina = value;
        return time;
    }

    public int UpdatePvPEnergy(int lastUpdateTime)
    {
        if (playerData == null || playerData.u_status == null)
        {
            return 0;
        }
        PlayerStatusData status = playerData.u_status;
        uint value = status.pvp_energy;
        int time = Recover(ref value, PvPEnergyMax, status.pvp_energy_recovery_time, lastUpdateTime);
        status.pvp_energy = value;
        return time;
    }

    /// <summary>
    /// Adds one point per full interval since lastUpdateTime, capped at max, and returns the
    /// seconds until the next point, or 0 when full or when interval is 0. E.g. value 1, max 3,
    /// interval 300: after 500 s, count is 1, value becomes 2 and the result is 300 - 200 = 100;
    /// after 700 s, value reaches 3 and the result is 0.
    /// </summary>
    static int Recover(ref uint value, uint max, uint interval, int lastUpdateTime)
    {
        if (value >= max || interval == 0)
        {
            return 0;
        }
        // A current time earlier than lastUpdateTime counts as zero elapsed.
        int elapsed = Mathf.Max(0, TimeUtil.GetNowTime() - lastUpdateTime);
        uint count = (uint)(elapsed / (int)interval);
        value = (uint)Mathf.Min((int)max, (int)(value + count));
        if (value >= max)
        {
            return 0;
        }
        return (int)interval - elapsed % (int)interval;
    }
    #endregion

    #region ミッション
    public void ResetMissionHash()
    {
        hash = string.Empty;
        rejoinCount = 0;
    }

    public void IncrementRejoinCount()
    {
        ++rejoinCount;
        Save();
    }

    public void SavePvPRanking(uint ranking)
    {
        pvpRanking = (int)ranking;
        Save();
    }

    public void SetSupportCharas(uint supportCharaId)
    {
        // Replaces the list rather than appending to it; an id of 0 leaves it empty.
        supportCharas.Clear();
        if (supportCharaId != 0)
        {
            supportCharas.Add(supportCharaId);
        }
    }

    public void SetSupportCharas(List<CharaData> charas)
    {
        supportCharas.Clear();
        if (charas == null)
        {
            return;
        }
        foreach (CharaData chara in charas)
        {
            // Skips empty slots and repeated ids, so each id appears once.
            if (chara != null && chara.chara_id != 0 && !supportCharas.Contains(chara.chara_id))
            {
                supportCharas.Add(chara.chara_id);
            }
        }
    }

    /// <summary>
    /// 一緒に戦ったキャラを図鑑に載せる (見ただけなので get_flag は 0)
    /// </summary>
    public void AddSupportCharasToAlbum()
    {
        if (playerData == null)
        {
            return;
        }
        if (playerData.u_chara_book == null)
        {
            playerData.u_chara_book = new Dictionary<string, CharaBookData>();
        }
        foreach (uint charaId in supportCharas)
        {
            string key = charaId.ToString();
            // Characters already in the book are left alone, so an existing entry's get_flag is
            // never overwritten with 0.
            if (playerData.u_chara_book.ContainsKey(key))
            {
                continue;
            }
            CharaBookData book = new CharaBookData();
            book.chara_id = charaId;
            book.get_flag = 0;
            playerData.u_chara_book.Add(key, book);
            if (!newAlbums.Contains(charaId))
            {
                newAlbums.Add(charaId);
            }
        }
        // Cleared afterwards, so a second call adds nothing for the same battle.
        supportCharas.Clear();
    }
    #endregion

    #region NEW表示
    public bool IsNewChara(CharaData chara) { return chara != null && newCharas.Contains(chara.chara_no); }
    /// <summary>
    /// Saves only when a mark was actually removed.
    /// </summary>
    public void DeleteNewChara(CharaData chara) { if (chara != null && newCharas.Remove(chara.chara_no)) Save(); }

    public bool IsNewAlbum(uint charaId) { return newAlbums.Contains(charaId); }
    public void DeleteNewAlbum(uint charaId) { if (newAlbums.Remove(charaId)) Save(); }

    public bool IsNewFriend(ulong playerId) { return newFriends.Contains(playerId); }
    public void AddNewFriend(ulong playerId) { if (!newFriends.Contains(playerId)) { newFriends.Add(playerId); Save(); } }
    public void DeleteNewFriend(ulong playerId) { if (newFriends.Remove(playerId)) Save(); }

    public bool IsNewMission(uint missionId) { return newMissions.Contains(missionId); }
    /// <summary>
    /// Unlike the other Add helpers this one does not save; the mark reaches disk only when a later
    /// Save runs.
    /// </summary>
    public void AddNewMission(uint missionId) { if (!newMissions.Contains(missionId)) newMissions.Add(missionId); }
    public void DeleteNewMission(uint missionId) { if (newMissions.Remove(missionId)) Save(); }

    public bool IsPlayAction(TutorialDataAsset.TutorialEndTutorial action) { return playActions.Contains((ushort)action); }
    public void SetPlayAction(TutorialDataAsset.TutorialEndTutorial action) { if (!playActions.Contains((ushort)action)) { playActions.Add((ushort)action); Save(); } }
    #endregion
}
