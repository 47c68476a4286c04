/*
 * Defines the data shapes that the ExternalData singleton keeps as save data, plus two top-level
 * mission selection classes. The campaign wrappers copy server campaign records into
 * CampaignDataBase fields. The campaign type decides which correction value applies.
 * SubMissionAchievementInfo keeps one accumulated value per sub-mission condition type and judges
 * each condition, some against team and multiplayer state read back from the ExternalData
 * singleton. The result types flatten nested server reward dictionaries into Net.BoxData lists.
 * SelectMissionData is filled in two steps, and SetStageData must run before SetMissionData
 * because the latter reads category and stage_id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 各フィールドに持つデータや名称はすべてPublicにアクセスし、それらはセーブデータの扱いとする。
/// </summary>
public partial class ExternalData : SingleObject<ExternalData>
{
    #region public プロパティメンバー

    #region Title & Home
    /// <summary>
    /// Start is -1, so the following phases number upward from 0: IdList is 0, Unload is 1 and End
    /// is 2.
    /// </summary>
    public enum LoadGameDataPhase
    {
        Start = -1,
        IdList,
        Unload,
        End
    }

    #endregion

    #region キャンペーン
    public class MissionCampaignData : CampaignDataBase
    {
        public string[] missionList = null;
        /// <summary>
        /// Copies the type, stage list and period from the server record, then chooses the
        /// correction by campaign type.
        /// </summary>
        public MissionCampaignData(Net.MissionCampData _missionCampData)
        {
            campaignType = _missionCampData.mission_camp_type;
            // The stage id list arrives as one comma-separated string. For example, "101,102"
            // becomes the two entries "101" and "102", kept as strings.
            missionList = _missionCampData.mission_stage_id_list.Split(',');
            op_date = _missionCampData.op_date;
            ed_date = _missionCampData.ed_date;

            switch ((GameConfig.MissionCampaignType)campaignType)
            {
                case GameConfig.MissionCampaignType.StaminaHalfCampaign:
                    // A stamina-half campaign always uses a fixed 0.5 and ignores the correction
                    // sent by the server.
                    correction = 0.5f;
                    break;
                case GameConfig.MissionCampaignType.DropCampaign:
                case GameConfig.MissionCampaignType.ExpCampaign:
                case GameConfig.MissionCampaignType.CoinCampaign:
                case GameConfig.MissionCampaignType.FriendPointCampaign:
                    correction = _missionCampData.correction;
                    break;
                // Any other campaign type leaves correction untouched, so it keeps whatever the
                // base class holds.
                default:
                    break;
            }
        }
    }
    public class GrowthCampaignData : CampaignDataBase
    {
        /// <summary>
        /// Every growth campaign takes the server correction as is, with no per-type choice.
        /// </summary>
        public GrowthCampaignData(Net.GrowthCampData _growthCampData)
        {
            campaignType = _growthCampData.camp_growth_type;
            correction = _growthCampData.correction;
            op_date = _growthCampData.op_date;
            ed_date = _growthCampData.ed_date;
        }
    }
    public class PvPCampaignData : CampaignDataBase
    {
        public PvPCampaignData(Net.PvPCampData _pvpCampData)
        {
            campaignType = _pvpCampData.camp_pvp_type;
            op_date = _pvpCampData.op_date;
            ed_date = _pvpCampData.ed_date;

            // Only the point-gain campaign takes the server correction; any other PvP type leaves
            // correction untouched.
            switch ((GameConfig.PvPCampaignType)campaignType)
            {
                case GameConfig.PvPCampaignType.GetPointCampaign:
                    correction = _pvpCampData.correction;
                    break;
                default:
                    break;
            }

        }
    }
    #endregion

    #region キャラクス育成関数
    public class GrowthCampaignObject
    {
        public Color color;
        public string label;
    }

    #endregion

    #region ガチャ移送データ
    [System.SerializableAttribute]
    public class SelectCharaData
    {
        public ulong chara_no;
        public int location_id;
        /// <summary>
        /// Pairs a character number with a location id for passing a gacha selection between
        /// screens.
        /// </summary>
        public SelectCharaData(ulong _chara_no, int _location_id)
        {
            chara_no = _chara_no;
            location_id = _location_id;
        }
    }
    #endregion

    #region ミッションドロップデータ

    [System.SerializableAttribute]
    public class DropResultData
    {
        public Net.CharaData charaData;
        public Unit unit;
        public bool isNew;
        public bool isFirst;

        public DropResultData()
        {

        }
    }
    #endregion

    #region サブミッションデータ
    /// <summary>
    /// Tracks sub-mission progress keyed by condition type, with at most one sub-mission per type.
    /// subMissionValues holds the achieved value and subMissionInfoList the target definition. The
    /// update methods act only on types registered at construction.
    /// </summary>
    public class SubMissionAchievementInfo
    {
        public SubMissionAchievementInfo()
        {
            subMissionValues = new Dictionary<GameConfig.SubMissionConditionType, int>();
            subMissionInfoList = new Dictionary<GameConfig.SubMissionConditionType, SubMissionInfo>();
        }

        /// <summary>
        /// The field initializers run before this body, so both dictionaries already exist when
        /// Clear is called.
        /// </summary>
        public SubMissionAchievementInfo(List<SubMissionInfo> _subMissionInfoList)
        {
            subMissionValues.Clear();
            subMissionInfoList.Clear();

            foreach (var info in _subMissionInfoList)
            {
                // When two sub-missions share a condition type, the first one in the list wins and
                // later ones are skipped. Each registered type starts with an achieved value of 0.
                if (!subMissionInfoList.ContainsKey((GameConfig.SubMissionConditionType)info.state))
                {
                    subMissionValues.Add((GameConfig.SubMissionConditionType)info.state, 0);
                    subMissionInfoList.Add((GameConfig.SubMissionConditionType)info.state, info);
                }
            }
        }

        //サブミッション自己ス達成要素情報
        public Dictionary<GameConfig.SubMissionConditionType, int> subMissionValues = new Dictionary<GameConfig.SubMissionConditionType, int>();

        //サブミッション情報
        public Dictionary<GameConfig.SubMissionConditionType, SubMissionInfo> subMissionInfoList = new Dictionary<GameConfig.SubMissionConditionType, SubMissionInfo>();

        //達成値を増加させる
        public void AddAchievementValue(GameConfig.SubMissionConditionType _type, int _value)
        {
            // Unregistered types are ignored rather than added. For example, a stored value of 3
            // with _value 2 becomes 5.
            if (subMissionValues.ContainsKey(_type))
            {
                this.subMissionValues[_type] += _value;
            }
        }

        //達成値をセットする
        public void SetAchievementValue(GameConfig.SubMissionConditionType _type, int _value)
        {
            // Overwrites rather than accumulates, and ignores types that were never registered.
            if (subMissionValues.ContainsKey(_type))
            {
                this.subMissionValues[_type] = _value;
            }
        }

        public int GetAchievementValue(GameConfig.SubMissionConditionType _type)
        {
            if (subMissionValues.ContainsKey(_type))
            {
                return this.subMissionValues[_type];
            }

            // An unregistered type reads as 0, the same as a registered type with no progress yet.
            return 0;
        }

        /// <summary>
        /// Judges one condition type and returns false for any type that was not registered.
        /// </summary>
        private bool IsCondition(GameConfig.SubMissionConditionType _type)
        {
            if (!subMissionValues.ContainsKey(_type))
            {
                return false;
            }

            //現在の達成値リストから
            foreach (var obj in subMissionValues)
            {
                // The loop only finds the single entry whose key equals _type, so it acts as a
                // lookup.
                if (_type == obj.Key)
                {
                    switch (obj.Key)
                    {
                        // Type, attribute and Max conditions always yield false here, which means
                        // getSubMissionAchievements never reports them. IsLimitedCondition judges
                        // the limit types instead.
                        case GameConfig.SubMissionConditionType.TypeLimited:
                        case GameConfig.SubMissionConditionType.AttrLimited:
                        case GameConfig.SubMissionConditionType.Max:
                            break;
                        // Cost conditions are judged against the team's character data, not
                        // against the accumulated value.
                        case GameConfig.SubMissionConditionType.CharaCost:
                        case GameConfig.SubMissionConditionType.TeamCost:       //タイプチームコスト
                            return IsCostCondition(obj.Key);
                        case GameConfig.SubMissionConditionType.MultiPlay:
                            return IsMultiPlayCondition(obj.Key);
                        default:
                            // Other conditions compare the accumulated value with the target.
                            // UnderMore is strictly less and TopMore strictly greater, while
                            // LessThan means at most and OrMore at least. For example, with a
                            // target of 3, a value of 3 passes OrMore and LessThan but fails
                            // UnderMore.
                            SubMissionInfo subMissionInfo = subMissionInfoList[obj.Key];
                            switch ((GameConfig.SubMissionSignType)subMissionInfo.sign)
                            {
                                case GameConfig.SubMissionSignType.Same:
                                    return (obj.Value == subMissionInfo.value);
                                case GameConfig.SubMissionSignType.UnderMore:
                                    return (obj.Value < subMissionInfo.value);
                                case GameConfig.SubMissionSignType.TopMore:
                                    return (obj.Value > subMissionInfo.value);
                                case GameConfig.SubMissionSignType.LessThan:
                                    return (obj.Value <= subMissionInfo.value);
                                case GameConfig.SubMissionSignType.OrMore:
                                    return (obj.Value >= subMissionInfo.value);
                            }
                            // An unrecognised sign falls out of the switch, and the method then
                            // returns false.
                            break;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// CharaCost requires every counted team member to meet the target. TeamCost compares the
        /// summed team cost once. Either type returns false when it was not registered.
        /// </summary>
        public bool IsCostCondition(GameConfig.SubMissionConditionType _type)
        {
            ExternalData me = SingleObject<ExternalData>.instance;
            SubMissionInfo subMissionInfo = null;

            switch (_type)
            {
                case GameConfig.SubMissionConditionType.CharaCost:           //キャラクターコスト
                    if (subMissionInfoList.ContainsKey(_type))
                    {
                        subMissionInfo = subMissionInfoList[_type];
                        // Multi battles read the multiplayer team list; all other modes read the
                        // current team.
                        if (me.battleMode == GameConfig.BattleMode.Multi)
                        {
                            foreach (var ch in me.getMultiTeamCharaData)
                            {
                                // Empty slots, characters with no unit and units with id 0 or
                                // below are skipped, so they never fail the check.
                                if (ch == null)
                                    continue;

                                var unit = me.GetUnit(ch.chara_id);

                                if (unit == null)
                                    continue;

                                if (unit.id <= 0)
                                    continue;

                                // Each unit's cost must satisfy the sign or the method returns
                                // false at once. For example, with target 20 and LessThan, units
                                // costing 15 and 22 fail on the second unit. An unrecognised sign
                                // checks nothing.
                                switch ((GameConfig.SubMissionSignType)subMissionInfo.sign)
                                {
                                    case GameConfig.SubMissionSignType.Same:
                                        if (subMissionInfoList[_type].value != unit.cost)
                                            return false;
                                        break;
                                    case GameConfig.SubMissionSignType.UnderMore:
                                        if (subMissionInfoList[_type].value <= unit.cost)
                                            return false;
                                        break;
                                    case GameConfig.SubMissionSignType.TopMore:
                                        if (subMissionInfoList[_type].value >= unit.cost)
                                            return false;
                                        break;
                                    case GameConfig.SubMissionSignType.OrMore:
                                        if (subMissionInfoList[_type].value > unit.cost)
                                            return false;
                                        break;
                                    case GameConfig.SubMissionSignType.LessThan:
                                        if (subMissionInfoList[_type].value < unit.cost)
                                            return false;
                                        break;
                                }
                            }
                        }
                        else
                        {
                            foreach (var ch in me.getCurrentTeamCharaDatas)
                            {
                                if (ch == null)
                                    continue;

                                var unit = me.GetUnit(ch.chara_id);

                                if (unit == null)
                                    continue;

                                if (unit.id <= 0)
                                    continue;

                                // The same per-unit rule as in the multi branch, applied to the
                                // current team.
                                switch ((GameConfig.SubMissionSignType)subMissionInfo.sign)
                                {
                                    case GameConfig.SubMissionSignType.Same:
                                        if (subMissionInfoList[_type].value != unit.cost)
                                            return false;
                                        break;
                                    case GameConfig.SubMissionSignType.UnderMore:
                                        if (subMissionInfoList[_type].value <= unit.cost)
                                            return false;
                                        break;
                                    case GameConfig.SubMissionSignType.TopMore:
                                        if (subMissionInfoList[_type].value >= unit.cost)
                                            return false;
                                        break;
                                    case GameConfig.SubMissionSignType.OrMore:
                                        if (subMissionInfoList[_type].value > unit.cost)
                                            return false;
                                        break;
                                    case GameConfig.SubMissionSignType.LessThan:
                                        if (subMissionInfoList[_type].value < unit.cost)
                                            return false;
                                        break;
                                }
                            }
                        }
                        // Reached when no counted unit failed, and that includes a team with no
                        // counted units at all.
                        return true;
                    }
                    break;
                case GameConfig.SubMissionConditionType.TeamCost:       //チームスト

                    if (subMissionInfoList.ContainsKey(_type))
                    {
                        subMissionInfo = subMissionInfoList[_type];
                        // The total always comes from getCurrentTeamCost, whatever the battle
                        // mode.
                        int totalCost = me.getCurrentTeamCost;

                        // Here the sign is read from the team total. For example, target 50 with
                        // OrMore passes for a total of 55 and fails for 45. UnderMore needs the
                        // total below the target, and LessThan needs it at or below the target.
                        switch ((GameConfig.SubMissionSignType)subMissionInfo.sign)
                        {
                            case GameConfig.SubMissionSignType.Same:
                                if (subMissionInfoList[_type].value == totalCost)
                                    return true;
                                break;
                            case GameConfig.SubMissionSignType.UnderMore:
                                if (subMissionInfoList[_type].value > totalCost)
                                    return true;
                                break;
                            case GameConfig.SubMissionSignType.TopMore:
                                if (subMissionInfoList[_type].value < totalCost)
                                    return true;
                                break;
                            case GameConfig.SubMissionSignType.OrMore:
                                if (subMissionInfoList[_type].value <= totalCost)
                                    return true;
                                break;
                            case GameConfig.SubMissionSignType.LessThan:
                                if (subMissionInfoList[_type].value >= totalCost)
                                    return true;
                                break;
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Returns true once team members have covered every category flagged in the limited array.
        /// Any other condition type, an unregistered one or a team that never covers all flags
        /// returns false.
        /// </summary>
        public bool IsLimitedCondition(GameConfig.SubMissionConditionType _type)
        {
            ExternalData me = SingleObject<ExternalData>.instance;
            SubMissionInfo subMissionInfo = null;

            switch (_type)
            {
                case GameConfig.SubMissionConditionType.TypeLimited:     //タイプ制限
                    if (subMissionInfoList.ContainsKey(_type))
                    {
                        subMissionInfo = subMissionInfoList[_type];
                        // Flag index i maps to category id i + 1. For example, limited {true,
                        // false, true} requires ids 1 and 3.
                        List<int> attrList = new List<int>();

                        for (int i = 0; i < subMissionInfo.limited.Length; ++i)
                        {
                            if (subMissionInfo.limited[i])
                                attrList.Add(i + 1);
                        }

                        foreach (var ch in me.getCurrentTeamCharaDatas)
                        {
                            if (ch == null)
                                continue;

                            var unit = me.GetUnit(ch.chara_id);

                            if (unit == null)
                                continue;

                            if (unit.id <= 0)
                                continue;

                            // Each counted unit crosses off its type3 id. With ids 1 and 3
                            // required, units of type 1 and then type 3 return true on the second
                            // unit.
                            if (attrList.Contains(unit.type3))
                                attrList.Remove(unit.type3);

                            // The check runs only after a counted unit, so with no flags set the
                            // first counted unit returns true, while an empty team returns false.
                            if (attrList.Count < 1)
                            {
                                return true;
                            }
                        }
                    }
                    break;
                case GameConfig.SubMissionConditionType.AttrLimited:     //属性制限
                    if (subMissionInfoList.ContainsKey(_type))
                    {
                        subMissionInfo = subMissionInfoList[_type];
                        List<int> attrList = new List<int>();

                        for (int i = 0; i < subMissionInfo.limited.Length; ++i)
                        {
                            if (subMissionInfo.limited[i])
                                attrList.Add(i + 1);
                        }

                        foreach (var ch in me.getCurrentTeamCharaDatas)
                        {
                            if (ch == null)
                                continue;

                            var unit = me.GetUnit(ch.chara_id);

                            if (unit == null)
                                continue;

                            if (unit.id <= 0)
                                continue;

                            // A unit crosses off its primary attribute, or its second attribute
                            // only when the primary is not still required. Each unit removes at
                            // most one entry.
                            if (attrList.Contains(unit.attr))
                                attrList.Remove(unit.attr);
                            else if (attrList.Contains(unit.attr2))
                                attrList.Remove(unit.attr2);

                            if (attrList.Count < 1)
                            {
                                return true;
                            }
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// True when a MultiPlay sub-mission is registered and the multiplayer list has at least
        /// one entry.
        /// </summary>
        public bool IsMultiPlayCondition(GameConfig.SubMissionConditionType _type)
        {
            ExternalData me = SingleObject<ExternalData>.instance;
            switch (_type)
            {
                case GameConfig.SubMissionConditionType.MultiPlay:              //マルチプレイ条件
                    if (subMissionInfoList.ContainsKey(_type))
                    {
                        // マルチプレイヤー人数チェック
                        if (me.getMultiPlayerList.Count > 0)
                        {
                            return true;
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Builds a new list on each read, holding the ids of the satisfied sub-missions without
        /// duplicates.
        /// </summary>
        public List<uint> getSubMissionAchievements
        {
            get
            {
                List<uint> missions = new List<uint>();
                foreach (var obj in this.subMissionInfoList)
                {
                    if (!missions.Contains((uint)obj.Value.id))
                    {
                        // The id check comes first, so a second entry with an id already added is
                        // never evaluated.
                        if (IsCondition(obj.Key))
                        {
                            missions.Add((uint)obj.Value.id);
                        }
                    }
                }

                return missions;
            }
        }
    }
    #endregion

    #region ミッションクリアデータ
    [System.SerializableAttribute]
    public class MissionClearData : Net.MissionData
    {
        public List<Net.MissionSubData> mission_sub;

        /// <summary>
        /// Builds one sub-mission record per achieved sub-mission id, each tagged with this
        /// mission's id.
        /// </summary>
        public MissionClearData(uint _mission_id, byte _clear_flag, List<uint> _sub_missions)
        {
            mission_id = _mission_id;
            clear_flag = _clear_flag;
            mission_sub = new List<Net.MissionSubData>();
            foreach (uint sub_id in _sub_missions)
            {
                mission_sub.Add(new Net.MissionSubData(_mission_id, sub_id));
            }
        }

        /// <summary>
        /// Keeps the caller's sub-mission list itself rather than a copy.
        /// </summary>
        public MissionClearData(Net.MissionData _mission_data, List<Net.MissionSubData> _mission_sub)
        {
            mission_id = _mission_data.mission_id;
            clear_flag = _mission_data.clear_flag;
            mission_sub = _mission_sub;
        }
    };

    [System.SerializableAttribute]
    public class MissionResultData
    {
        /// <summary>
        /// サブミッションフラグ(ミッション挑戦前)
        /// </summary>
        public bool[] subMissionFlagBefore;
        /// <summary>
        /// サブミッションフラグ(ミッション挑戦後)
        /// </summary>
        public bool[] subMissionFlagAfter;

        /// <summary>
        /// 獲得コイン
        /// </summary>
        public float getCoin;
        /// <summary>
        /// 獲得経験値
        /// </summary>
        public float getExp;
        /// <summary>
        /// 現在の経験値
        /// </summary>
        public float nowExpSum;
        /// <summary>
        /// コイン補正
        /// </summary>
        public float coinBonusRatio;
        /// <summary>
        /// 経験値補正
        /// </summary>
        public float expBonusRatio;
        /// <summary>
        /// 獲得ジェム
        /// </summary>
        public int getJewel;
        /// <summary>
        /// ランク(ミッション挑戦前)
        /// </summary>
        public int rankBefore;
        /// <summary>
        /// ランク（ミッション挑戦後）
        /// </summary>
        public int rankAfter;
        /// <summary>
        ///  イベント　ステージクリア報酬
        /// </summary>
        public Net.BoxData stage_event_info = new Net.BoxData();
        /// <summary>
        /// イベント   サブミッションこべて
        /// </summary>
        public List<Net.BoxData> mission_sub_event_info = new List<Net.BoxData>();

        /// <summary>
        /// 会う達成数 （倍率）
        /// </summary>
        public int meetBonusNum;

        /// <summary>
        /// Starts with empty flag arrays and reward containers rather than nulls, so the result
        /// screens can read them without null checks.
        /// </summary>
        public MissionResultData()
        {
            subMissionFlagBefore = new bool[0];
            subMissionFlagAfter = new bool[0];
            getCoin = 0;
            getExp = 0;
            nowExpSum = 0f;
            coinBonusRatio = 0;
            expBonusRatio = 0;
            getJewel = 0;
            rankBefore = 0;
            rankAfter = 0;
            stage_event_info = new Net.BoxData();
            mission_sub_event_info = new List<Net.BoxData>();
            meetBonusNum = 0;
        }

        /// <summary>
        /// ToArray copies the flag lists, so later changes to the caller's lists do not reach this
        /// result.
        /// </summary>
        public MissionResultData(List<bool> _subMissionFlagBefore, List<bool> _subMissionFlagAfter, float _getCoin, float _getExp, float _nowExpSum, float _coinBonusRatio, float _expBonusRatio, int _getJewel, int _rankBefore, int _rankAfter, Net.EventInfoData _stage_event_info = null, Dictionary<string, Net.MissionSubEventInfoData> _mission_sub_event_info = null, int _meetBonusNum = 0)
        {
            subMissionFlagBefore = _subMissionFlagBefore.ToArray();
            subMissionFlagAfter = _subMissionFlagAfter.ToArray();
            getJewel = _getJewel;
            getCoin = _getCoin;
            getExp = _getExp;
            nowExpSum = _nowExpSum;
            coinBonusRatio = _coinBonusRatio;
            expBonusRatio = _expBonusRatio;
            rankBefore = _rankBefore;
            rankAfter = _rankAfter;

            //イベント報酬 ステージ
            if (_stage_event_info != null && _stage_event_info != null && _stage_event_info.type > 0)
            {
                // A missing stage reward, or one whose type is 0 or below, keeps the empty BoxData
                // from the initializer.
                stage_event_info = new Net.BoxData(_stage_event_info);
            }

            //イベント報酬 サブミッション
            if (_mission_sub_event_info != null)
            {
                // Flattens the rewards of every sub-mission into one list, skipping null entries
                // and entries whose type is 0 or below.
                foreach (var sub_info in _mission_sub_event_info.Values)
                {
                    foreach (var info in sub_info.info.Values)
                    {
                        if (info != null && info.type > 0)
                        {
                            mission_sub_event_info.Add(new Net.BoxData(info));
                        }
                    }
                }
            }

            // Defaults to 0 when the caller omits it.
            meetBonusNum = _meetBonusNum;
        }
    }

    #endregion

    #region ミッション解放データ
    public class MissionStoryData
    {
        public uint mission_id;
        public int type;
        public uint story_id;

        public MissionStoryData()
        {
            mission_id = 0;
            type = 0;
            story_id = 0;
        }

        public MissionStoryData(uint _mission_id, int _type, uint _story_id)
        {
            mission_id = _mission_id;
            type = _type;
            story_id = _story_id;
        }
    }
    #endregion

    #region 獲得データ
    public class GetAllPresentBoxData
    {
        public bool isReceive;
        public string message = string.Empty;
        public string error = string.Empty;
        public List<ulong> getList = new List<ulong>();

        /// <summary>
        /// Chains to the full constructor with "not received", an empty id list and empty texts.
        /// </summary>
        public GetAllPresentBoxData() : this(false, new List<ulong>(), string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Stores the given id list by reference, not as a copy.
        /// </summary>
        public GetAllPresentBoxData(bool _isReceive, List<ulong> _getList, string _message, string _error)
        {
            isReceive = _isReceive;
            getList = _getList;
            message = _message;
            error = _error;
        }
    }
    #endregion

    #region プレゼントアイコンのタイプ

    /// <summary>
    /// プレゼントアイコンのタイプ
    /// </summary>
    public enum PresentIconType
    {
        Default,
        Black_Frame,
        NoFrame
    }

    #endregion

    #region アリーナ定義

    public enum ArenaDeckType
    {
        Location,
        Ohter
    }
    #endregion

    #region アリーナロビー定義

    public enum TabItemTypeLocation
    {
        Parameter = 0,
        BadySkill,
        FieldSkill,
    }
    #endregion

    #region アリーナロビー定義

    public enum TabItemTypePvPLocation
    {
        Parameter = 0,
        FieldSkill,
    }
    #endregion

    #region アリーナリザルト定義

    /// <summary>
    /// Holds a PvP battle result together with floor rewards, kept both keyed by floor and as a
    /// flat list.
    /// </summary>
    public class PvPResultData
    {
        public uint result;
        public uint get_point;
        public List<Net.CharaData> team;
        public Net.PlayerPvPData u_pvp;
        public int maxFloor;

        public Dictionary<uint, Net.BoxData> pvp_floor_event_dict = new Dictionary<uint, Net.BoxData>();

        public List<Net.BoxData> pvp_floor_event_info = new List<Net.BoxData>();

        public PvPResultData(
            uint _result,
            uint _get_point,
            List<Net.CharaData> _team,
            Net.PlayerPvPData _u_pvp,
            int _maxFloor,
            Dictionary<string, Net.PvPFloorEventInfo> _pvp_floor_event_info
                                                            )
        {
            this.result = _result;
            this.get_point = _get_point;
            this.team = _team;
            this.u_pvp = _u_pvp;
            this.maxFloor = _maxFloor;

            // Both collections start empty, so only rewards from this call are held.
            pvp_floor_event_dict.Clear();
            pvp_floor_event_info.Clear();

            //イベント報酬 
            foreach (var sub_info in _pvp_floor_event_info.Values)
            {
                // Takes only the first usable reward of each floor and then stops; null entries
                // and entries whose type is 0 or below are skipped.
                foreach (var info in sub_info.info.Values)
                {
                    if (info == null || info.type <= 0)
                    {
                        continue;
                    }

                    Net.BoxData box = new Net.BoxData(info);

                    // Dictionary.Add throws when a floor id is already present, so each floor may
                    // appear at most once in the input.
                    pvp_floor_event_dict.Add(sub_info.pvp_floor_id, box);
                    pvp_floor_event_info.Add(box);
                    break;
                }
            }
        }

    }

    #endregion

    #region フレンド定義
    //リクエストリスト定義
    public enum FriendListType
    {
        List,
        Request,    //申請リスト
        Accept,     //受領リスト
        MailBox,    //待機リスト
        FriendSelect,    //フレンド選択
        FriendInviteMailList,   //マルチプレイフレンド選択
        ResultFriendRequest,    //リザルト画面からのフレンドリクエスト
    }

    #endregion

    #region ランキングテーブル
    //ランキング開始終了表示
    public class RankingTableData
    {
        public int start;
        public int end;

        public RankingTableData(int _start, int _end)
        {
            start = _start;
            end = _end;
        }
    }
    #endregion

    #region マルチプレイのプレイタイプ
    /// <summary>
    /// マルチプレイのプレイタイプ
    /// </summary>
    public enum MissionPlayMode
    {
        /// <summary>
        /// None is 0, so an unset mode reads as None.
        /// </summary>
        None = 0,
        Solo,
        MultiHost,
        MultiGuest
    }
    #endregion

    #region 課金アイテムの配布連動アイテムタイプ定義
    public enum PaymentItemType
    {
        None,
        SubMissionClear,
        MissionFirstClear,
        PvP_FloorUp,
        Purchase_Bonus,
    }
    #endregion

    #endregion
}

/// <summary>
/// サブミッションデータ
/// </summary>
[System.SerializableAttribute]
public class SubMissionData
{
    public uint id;
    public string name;
    public bool clear;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public SubMissionData()
    {
        id = 0;
        name = string.Empty;
        clear = false;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_id">サブミッションID</param>
    /// <param name="_name">ミッション名</param>
    /// <param name="_clear">クリアフラグ</param>
    public SubMissionData(uint _id, string _name, bool _clear)
    {
        id = _id;
        name = _name;
        clear = _clear;
    }
}

/// <summary>
/// 決定したミッション情報
/// </summary>
[System.SerializableAttribute]
public class SelectMissionData
{
    public int stage_id;
    public int stage_public_id;
    public string stageLabel;
    public string stageName;
    public int mission_id;
    public int mission_public_id;
    public uint getCoin;
    public string name;
    public int category;
    /// <summary>
    /// Starts as an empty list in the default constructor, and SetMissionData replaces it with the
    /// caller's list.
    /// </summary>
    public List<SubMissionData> subMisisons;
    public bool isClear;
    public bool isLastMission;
    public bool isInterrupted;
    public List<ulong> invitedMailFriends;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public SelectMissionData()
    {
        stage_id = 0;
        stage_public_id = 0;
        mission_id = 0;
        mission_public_id = 0;
        getCoin = 0;
        name = string.Empty;
        category = 0;
        subMisisons = new List<SubMissionData>();
        isLastMission = false;
        isInterrupted = false;
        invitedMailFriends = new List<ulong>();
    }

    /// <summary>
    /// Derives the category from the stage id, then looks up the stage record to fill the public
    /// id, label and localised stage name.
    /// </summary>
    public void SetStageData(int _stage_id, TransitMode _mode)
    {
        StageData stageData = null;

        var stageCategory = SingleObject<ExternalData>.instance.GetMissionCategoryId(_stage_id);
        category = (int)stageCategory;

        // The category must be the one resolved from this stage id, because the lookup is keyed by
        // category and id.
        stageData = SingleObject<ExternalData>.instance.GetStageData(stageCategory, _stage_id);

        stage_id = _stage_id;
        stage_public_id = stageData.publicID;
        stageLabel = stageData.name;
        stageName = SingleObject<ExternalData>.instance.GetLanguageData(stageData.langStageNameId);
    }

    /// <summary>
    /// Sets the same fields directly from values the caller already has, with no lookup.
    /// </summary>
    public void SetStageData(int _stage_id, int _stage_public_id, string _stageLabel, string _stageName, GameConfig.StageCategory _category)
    {
        category = (int)_category;
        stage_id = _stage_id;
        stage_public_id = _stage_public_id;
        stageLabel = _stageLabel;
        stageName = _stageName;
    }

    /// <summary>
    /// 招待したフレンド
    /// </summary>
    public void InitInvitedFriends()
    {
        invitedMailFriends = new List<ulong>();
    }

    /// <summary>
    /// 招待したフレンド
    /// </summary>
    /// <param name="_friend_id"></param>
    public void SetInvitedFriend(ulong _friend_id)
    {
        // Creates the list lazily if it was never set, and adds each friend id only once.
        if (invitedMailFriends == null)
        {
            InitInvitedFriends();
        }

        if (!invitedMailFriends.Contains(_friend_id))
        {
            invitedMailFriends.Add(_friend_id);
        }
    }

    /// <summary>
    /// Reads category and stage_id, so a SetStageData overload must run first. Coins come from the
    /// mission's maxCoin, cast to uint.
    /// </summary>
    public void SetMissionData(int _mission_id, bool _isClear, int _mission_public_id, string _name, List<SubMissionData> _subMisisons, bool _isInterrupted = false)
    {
        mission_id = _mission_id;

        mission_public_id = _mission_public_id;

        getCoin = (uint)SingleObject<ExternalData>.instance.GetMissionInfo((uint)_mission_id).maxCoin;

        name = _name;

        subMisisons = _subMisisons;

        // The stage's mission list must not be empty, because its last element is read.
        var stageData = SingleObject<ExternalData>.instance.GetStageData((GameConfig.StageCategory)category, stage_id);

        //最終ミッションチェック
        if (mission_id == stageData.missionList[stageData.missionList.Count - 1])
        {
            // For example, with mission list {11, 12, 13}, mission 13 is marked last and 11 or 12
            // are not.
            isLastMission = true;
        }
        else
        {
            isLastMission = false;
        }

        isClear = _isClear;
        isInterrupted = _isInterrupted;

        // Selecting a mission clears any friends invited for the previous one.
        InitInvitedFriends();
    }

    /// <summary>
    /// True only for an uncleared final mission of stage 1001. Every other case returns false at
    /// its own check.
    /// </summary>
    public bool IsOpenReview()
    {
        //ミッションクリア済みの場合
        if (isClear == true)
        {
            return false;
        }

        //チュートリアルクエスト
        if (stage_id != 1001)
        {
            return false;
        }

        //最終ミッションであるか
        if (isLastMission == false)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 設定を中断にセットする
    /// </summary>
    public void SetInterrupted(bool _isInterrupted)
    {
        isInterrupted = _isInterrupted;
    }
}
