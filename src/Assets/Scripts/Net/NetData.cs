/*
 * Defines data records in the Net namespace: each has public fields and an Initialize that sets
 * numbers to 0, strings to string.Empty and DateTime fields to default(DateTime). Most
 * parameterless constructors call Initialize, so Initialize can also be called later to reset an
 * instance for reuse. Several records add a constructor taking an object that is cast to
 * Dictionary<string, object> and read one key at a time through
 * HttpConnect.DeserializeObjectToKeyword. Collections differ by class: some start empty, some have
 * a fixed length and some are null, so code reading them must know which case applies.
 */
using System;
using System.Collections.Generic;

namespace Net
{
    /// <summary>
    /// The keys read in the object constructor are string literals that match the field names;
    /// renaming a field does not change its key, so both must be edited together to stay in step.
    /// </summary>
    [Serializable]
    public class LoginBonusContinuityData
    {
        public ushort loginbonus_continuity_id;
        public ushort login_count;
        public string item_package;
        public DateTime op_date;
        public DateTime ed_date;

        public LoginBonusContinuityData()
        {
            Initialize();
        }

        /// <summary>
        /// The as cast gives a null dict when _value is not a Dictionary&lt;string, object&gt;, and
        /// that null is passed to every helper call. This constructor does not call Initialize, so
        /// each field holds whatever the helper returns for its key.
        /// </summary>
        public LoginBonusContinuityData(object _value)
        {
            Dictionary<string, object> dict = _value as Dictionary<string, object>;
            loginbonus_continuity_id = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "loginbonus_continuity_id");
            login_count = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "login_count");
            item_package = HttpConnect.DeserializeObjectToKeyword<string>(dict, "item_package");
            op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "op_date");
            ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "ed_date");
        }

        /// <summary>
        /// Gives the same values as the parameterless constructor; op_date and ed_date become
        /// default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public void Initialize()
        {
            loginbonus_continuity_id = 0;
            login_count = 0;
            item_package = string.Empty;
            op_date = default(DateTime);
            ed_date = default(DateTime);
        }
    }

    /// <summary>
    /// Same layout and parsing as LoginBonusContinuityData, except that the id field and its key
    /// are loginbonus_total_id; login_count, item_package and both date keys have the same names in
    /// both records.
    /// </summary>
    [Serializable]
    public class LoginBonusTotalData
    {
        public ushort loginbonus_total_id;
        public ushort login_count;
        public string item_package;
        public DateTime op_date;
        public DateTime ed_date;

        public LoginBonusTotalData()
        {
            Initialize();
        }

        /// <summary>
        /// Each key is read on its own from the same dict, so the order of these reads has no
        /// effect on the result.
        /// </summary>
        public LoginBonusTotalData(object _value)
        {
            Dictionary<string, object> dict = _value as Dictionary<string, object>;
            loginbonus_total_id = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "loginbonus_total_id");
            login_count = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "login_count");
            item_package = HttpConnect.DeserializeObjectToKeyword<string>(dict, "item_package");
            op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "op_date");
            ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "ed_date");
        }

        public void Initialize()
        {
            loginbonus_total_id = 0;
            login_count = 0;
            item_package = string.Empty;
            op_date = default(DateTime);
            ed_date = default(DateTime);
        }
    }

    /// <summary>
    /// Has no object constructor. Initialize leaves message, room_id and room_pass as string.Empty
    /// rather than null, and both flags are bytes set to 0.
    /// </summary>
    [Serializable]
    public class MailData
    {
        public ulong mail_no;
        public DateTime in_date;
        public ulong partner_player_id;
        public string message;
        public uint mission_id;
        public string room_id;
        public string room_pass;
        public byte protect_flag;
        public byte new_flag;

        public MailData()
        {
            Initialize();
        }

        public void Initialize()
        {
            mail_no = 0;
            in_date = default(DateTime);
            partner_player_id = 0;
            message = string.Empty;
            mission_id = 0;
            room_id = string.Empty;
            room_pass = string.Empty;
            protect_flag = 0;
            new_flag = 0;
        }
    }

    /// <summary>
    /// Initialize gives three zero-length arrays instead of null, so loops over enemy, ids and
    /// rarity run zero times on a fresh instance. The code does not require the three arrays to
    /// have equal lengths.
    /// </summary>
    [Serializable]
    public class DropGemData
    {
        public uint map_id;
        public uint[] enemy;
        public uint[] ids;
        public ushort[] rarity;

        public DropGemData()
        {
            Initialize();
        }

        public void Initialize()
        {
            map_id = 0;
            enemy = new uint[0];
            ids = new uint[0];
            rarity = new ushort[0];
        }
    }

    /// <summary>
    /// Same as DropGemData without the rarity array; enemy and ids also start as empty arrays.
    /// </summary>
    [Serializable]
    public class DropUnitData
    {
        public uint map_id;
        public uint[] enemy;
        public uint[] ids;

        public DropUnitData()
        {
            Initialize();
        }

        public void Initialize()
        {
            map_id = 0;
            enemy = new uint[0];
            ids = new uint[0];
        }
    }

    /// <summary>
    /// Unlike DropUnitData and DropGemData, whose arrays start empty, Initialize sets drop_units
    /// and drop_gems to null, so both need a null check before Length or a loop.
    /// </summary>
    [Serializable]
    public class GuestPlayerinfoData
    {
        public ulong player_id;
        public string hash;
        public DropUnitData[] drop_units;
        public DropGemData[] drop_gems;

        public GuestPlayerinfoData()
        {
            Initialize();
        }

        public void Initialize()
        {
            player_id = 0;
            hash = string.Empty;
            drop_units = null;
            drop_gems = null;
        }
    }

    /// <summary>
    /// mission_stage_id_list is stored as a single string; this class does not split or parse it.
    /// </summary>
    [Serializable]
    public class MissionCampData
    {
        public uint mission_camp_id;
        public ushort mission_camp_type;
        public ushort correction;
        public string mission_stage_id_list;
        public DateTime op_date;
        public DateTime ed_date;

        public MissionCampData()
        {
            Initialize();
        }

        /// <summary>
        /// The id is read as uint while type and correction are read as ushort, matching the field
        /// types.
        /// </summary>
        public MissionCampData(object _value)
        {
            Dictionary<string, object> dict = _value as Dictionary<string, object>;
            mission_camp_id = HttpConnect.DeserializeObjectToKeyword<uint>(dict, "mission_camp_id");
            mission_camp_type = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "mission_camp_type");
            correction = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "correction");
            mission_stage_id_list = HttpConnect.DeserializeObjectToKeyword<string>(dict, "mission_stage_id_list");
            op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "op_date");
            ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "ed_date");
        }

        public void Initialize()
        {
            mission_camp_id = 0;
            mission_camp_type = 0;
            correction = 0;
            mission_stage_id_list = string.Empty;
            op_date = default(DateTime);
            ed_date = default(DateTime);
        }
    }

    /// <summary>
    /// clear_flag is a byte, and Initialize sets it to 0.
    /// </summary>
    [Serializable]
    public class MissionData
    {
        public uint mission_id;
        public byte clear_flag;

        public MissionData()
        {
            Initialize();
        }

        public void Initialize()
        {
            mission_id = 0;
            clear_flag = 0;
        }
    }

    /// <summary>
    /// Initialize allocates a new five-element array of zeros rather than clearing the old one, so
    /// any other reference to the previous array keeps its values after a reset.
    /// </summary>
    [Serializable]
    public class MissionEventData
    {
        public int[] data;

        public MissionEventData()
        {
            Initialize();
        }

        public void Initialize()
        {
            data = new int[5];
        }
    }

    /// <summary>
    /// Holds only a player_id, which Initialize sets to 0.
    /// </summary>
    [Serializable]
    public class MissionMeetingEventInfoData
    {
        public ulong player_id;

        public MissionMeetingEventInfoData()
        {
            Initialize();
        }

        public void Initialize()
        {
            player_id = 0;
        }
    }

    /// <summary>
    /// enemy_sets, drop_units and drop_gems are strings here, while GuestPlayerinfoData holds drops
    /// as DropUnitData[] and DropGemData[]. This record keeps them as raw text.
    /// </summary>
    [Serializable]
    public class MissionSessionSoloData
    {
        public uint mission_id;
        public uint mission_camp_id;
        public ulong support_player_id;
        public uint add_friend_point;
        public string hash;
        public string enemy_sets;
        public string drop_units;
        public string drop_gems;

        public MissionSessionSoloData()
        {
            Initialize();
        }

        public void Initialize()
        {
            mission_id = 0;
            mission_camp_id = 0;
            support_player_id = 0;
            add_friend_point = 0;
            hash = string.Empty;
            enemy_sets = string.Empty;
            drop_units = string.Empty;
            drop_gems = string.Empty;
        }
    }

    /// <summary>
    /// cur and next each hold three ints, zeroed by Initialize. As in MissionEventData, a reset
    /// swaps in new arrays.
    /// </summary>
    [Serializable]
    public class MissionStoryData
    {
        public int[] cur;
        public int[] next;

        public MissionStoryData()
        {
            Initialize();
        }

        public void Initialize()
        {
            cur = new int[3];
            next = new int[3];
        }
    }

    /// <summary>
    /// A record with two ids, which can be built empty or from both values at once.
    /// </summary>
    [Serializable]
    public class MissionSubData
    {
        public uint mission_id;
        public uint mission_sub_id;

        public MissionSubData()
        {
            Initialize();
        }

        /// <summary>
        /// Sets both fields directly without calling Initialize; the result is complete because the
        /// class has only these two fields.
        /// </summary>
        public MissionSubData(uint _mission_id, uint _mission_sub_id)
        {
            mission_id = _mission_id;
            mission_sub_id = _mission_sub_id;
        }

        public void Initialize()
        {
            mission_id = 0;
            mission_sub_id = 0;
        }
    }

    /// <summary>
    /// info starts as an empty dictionary with string keys, not null, so ContainsKey or TryGetValue
    /// work on a fresh instance. PvPFloorEventInfo has the same shape, keyed by pvp_floor_id.
    /// </summary>
    [Serializable]
    public class MissionSubEventInfoData
    {
        public uint mission_sub_id;
        public Dictionary<string, EventInfoData> info;

        public MissionSubEventInfoData()
        {
            Initialize();
        }

        public void Initialize()
        {
            mission_sub_id = 0;
            info = new Dictionary<string, EventInfoData>();
        }
    }

    /// <summary>
    /// chara_no is ulong while the other numbers are uint. PvPOopponentCharaData has these same
    /// fields plus luck and plus_s, plus_a and plus_d.
    /// </summary>
    [Serializable]
    public class OpponentCharaListData
    {
        public ulong chara_no;
        public uint chara_id;
        public uint chara_level;
        public uint skill_level;
        public uint ability_count;

        public OpponentCharaListData()
        {
            Initialize();
        }

        public void Initialize()
        {
            chara_no = 0;
            chara_id = 0;
            chara_level = 0;
            skill_level = 0;
            ability_count = 0;
        }
    }

    /// <summary>
    /// The object constructor reads pvp_id as uint and the two dates as DateTime, in the same way
    /// as the other dictionary records.
    /// </summary>
    [Serializable]
    public class PvPData
    {
        public uint pvp_id;
        public DateTime op_date;
        public DateTime ed_date;

        public PvPData()
        {
            Initialize();
        }

        public PvPData(object _value)
        {
            Dictionary<string, object> dict = _value as Dictionary<string, object>;
            pvp_id = HttpConnect.DeserializeObjectToKeyword<uint>(dict, "pvp_id");
            op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "op_date");
            ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "ed_date");
        }

        public void Initialize()
        {
            pvp_id = 0;
            op_date = default(DateTime);
            ed_date = default(DateTime);
        }
    }

    /// <summary>
    /// u_chara_multi starts as an empty list, so Add and Count work without a null check.
    /// </summary>
    [Serializable]
    public class MultiJoinPlayerData
    {
        public ulong player_id;
        public string player_name;
        public uint player_rank;
        public List<CharaData> u_chara_multi;

        public MultiJoinPlayerData()
        {
            Initialize();
        }

        public void Initialize()
        {
            player_id = 0;
            player_name = string.Empty;
            player_rank = 0;
            u_chara_multi = new List<CharaData>();
        }
    }

    /// <summary>
    /// Initialize creates a new host record, whose own constructor clears its fields and list, and
    /// an empty guest dictionary keyed by string, so multi_host is not null after construction.
    /// </summary>
    [Serializable]
    public class MultiPlayerListData
    {
        public MultiJoinPlayerData multi_host;
        public Dictionary<string, MultiJoinPlayerData> multi_guest;

        public MultiPlayerListData()
        {
            Initialize();
        }

        public void Initialize()
        {
            multi_host = new MultiJoinPlayerData();
            multi_guest = new Dictionary<string, MultiJoinPlayerData>();
        }
    }

    /// <summary>
    /// Base record for PvPOopponentData, which adds PvP counters to these fields.
    /// </summary>
    [Serializable]
    public class PlayerData
    {
        public ulong player_id;
        public string player_name;
        public ulong public_id;
        public uint player_rank;
        public DateTime last_access_date;
        public DateTime last_login_date;
        public DateTime in_date;
        public uint chara_id;
        public uint chara_level;
        public uint skill_level;
        public uint ability_count;
        public uint luck;
        public uint plus_s;
        public uint plus_a;
        public uint plus_d;
        public ushort growth_count;

        public PlayerData()
        {
            Initialize();
        }

        /// <summary>
        /// Initialize is not virtual, so a call through a PlayerData reference resets only these
        /// fields, even when the object is a PvPOopponentData.
        /// </summary>
        public void Initialize()
        {
            player_id = 0;
            player_name = string.Empty;
            public_id = 0;
            player_rank = 0;
            last_access_date = default(DateTime);
            last_login_date = default(DateTime);
            in_date = default(DateTime);
            chara_id = 0;
            chara_level = 0;
            skill_level = 0;
            ability_count = 0;
            luck = 0;
            plus_s = 0;
            plus_a = 0;
            plus_d = 0;
            growth_count = 0;
        }
    }

    /// <summary>
    /// All four counters are uint; Initialize sets each one to 0.
    /// </summary>
    [Serializable]
    public class PlayerPvPData
    {
        public uint pvp_id;
        public uint pvp_point;
        public uint win_count;
        public uint lose_count;

        public PlayerPvPData()
        {
            Initialize();
        }

        public void Initialize()
        {
            pvp_id = 0;
            pvp_point = 0;
            win_count = 0;
            lose_count = 0;
        }
    }

    [Serializable]
    public class PlayerRankData
    {
        public uint player_rank;
        public uint player_exp;
        public uint stamina_max;
        public uint team_cost_max;

        public PlayerRankData()
        {
            Initialize();
        }

        public void Initialize()
        {
            player_rank = 0;
            player_exp = 0;
            stamina_max = 0;
            team_cost_max = 0;
        }
    }

    /// <summary>
    /// Every counter is uint, so none can hold a negative value. In unchecked code, subtracting
    /// past zero wraps around to a large number.
    /// </summary>
    [Serializable]
    public class PlayerStatusData
    {
        public uint player_exp;
        public uint player_rank;
        public uint stamina_recovery_time;
        public uint stamina;
        public uint stamina_next_recovery_time;
        public uint stamina_over;
        public uint pvp_energy_recovery_time;
        public uint pvp_energy;
        public uint pvp_energy_next_recovery_time;
        public uint pvp_energy_over;
        public uint stone_purchase;
        public uint stone_free;
        public uint jewel_normal;
        public uint jewel_rare;
        public uint jewel_special;
        public uint coin;
        public uint friend_point;
        public uint chara_list_max;
        public uint friend_list_max;

        public PlayerStatusData()
        {
            Initialize();
        }

        public void Initialize()
        {
            player_exp = 0;
            player_rank = 0;
            stamina_recovery_time = 0;
            stamina = 0;
            stamina_next_recovery_time = 0;
            stamina_over = 0;
            pvp_energy_recovery_time = 0;
            pvp_energy = 0;
            pvp_energy_next_recovery_time = 0;
            pvp_energy_over = 0;
            stone_purchase = 0;
            stone_free = 0;
            jewel_normal = 0;
            jewel_rare = 0;
            jewel_special = 0;
            coin = 0;
            friend_point = 0;
            chara_list_max = 0;
            friend_list_max = 0;
        }
    }

    /// <summary>
    /// get_count here is uint, while ProductBonusMasterData stores get_count as ushort, so copying
    /// from this record into that one needs an explicit cast.
    /// </summary>
    [Serializable]
    public class ProductBonusData
    {
        public uint u_product_bonus;
        public uint get_count;

        public ProductBonusData()
        {
            Initialize();
        }

        public void Initialize()
        {
            u_product_bonus = 0;
            get_count = 0;
        }
    }

    /// <summary>
    /// Filled from a dictionary with six keys: the two ushort ids, item_package, get_count and the
    /// two dates.
    /// </summary>
    [Serializable]
    public class ProductBonusMasterData
    {
        public ushort product_bonus_id;
        public ushort product_id;
        public string item_package;
        public ushort get_count;
        public DateTime op_date;
        public DateTime ed_date;

        public ProductBonusMasterData()
        {
            Initialize();
        }

        public ProductBonusMasterData(object _value)
        {
            Dictionary<string, object> dict = _value as Dictionary<string, object>;
            product_bonus_id = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "product_bonus_id");
            product_id = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "product_id");
            item_package = HttpConnect.DeserializeObjectToKeyword<string>(dict, "item_package");
            get_count = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "get_count");
            op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "op_date");
            ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "ed_date");
        }

        public void Initialize()
        {
            product_bonus_id = 0;
            product_id = 0;
            item_package = string.Empty;
            get_count = 0;
            op_date = default(DateTime);
            ed_date = default(DateTime);
        }
    }

    /// <summary>
    /// platform_product_id and name are strings read from their own keys; num is ushort and sort_no
    /// is uint.
    /// </summary>
    [Serializable]
    public class ProductData
    {
        public ushort product_id;
        public string platform_product_id;
        public string name;
        public ushort num;
        public uint sort_no;

        public ProductData()
        {
            Initialize();
        }

        public ProductData(object _value)
        {
            Dictionary<string, object> dict = _value as Dictionary<string, object>;
            product_id = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "product_id");
            platform_product_id = HttpConnect.DeserializeObjectToKeyword<string>(dict, "platform_product_id");
            name = HttpConnect.DeserializeObjectToKeyword<string>(dict, "name");
            num = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "num");
            sort_no = HttpConnect.DeserializeObjectToKeyword<uint>(dict, "sort_no");
        }

        public void Initialize()
        {
            product_id = 0;
            platform_product_id = string.Empty;
            name = string.Empty;
            num = 0;
            sort_no = 0;
        }
    }

    /// <summary>
    /// camp_pvp_id, camp_pvp_type and correction are all ushort, while MissionCampData uses uint
    /// for its id.
    /// </summary>
    [Serializable]
    public class PvPCampData
    {
        public ushort camp_pvp_id;
        public ushort camp_pvp_type;
        public ushort correction;
        public DateTime op_date;
        public DateTime ed_date;

        public PvPCampData()
        {
            Initialize();
        }

        public PvPCampData(object _value)
        {
            Dictionary<string, object> dict = _value as Dictionary<string, object>;
            camp_pvp_id = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "camp_pvp_id");
            camp_pvp_type = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "camp_pvp_type");
            correction = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "correction");
            op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "op_date");
            ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "ed_date");
        }

        public void Initialize()
        {
            camp_pvp_id = 0;
            camp_pvp_type = 0;
            correction = 0;
            op_date = default(DateTime);
            ed_date = default(DateTime);
        }
    }

    /// <summary>
    /// info starts as an empty dictionary, as in MissionSubEventInfoData.
    /// </summary>
    [Serializable]
    public class PvPFloorEventInfo
    {
        public uint pvp_floor_id;
        public Dictionary<string, EventInfoData> info;

        public PvPFloorEventInfo()
        {
            Initialize();
        }

        public void Initialize()
        {
            pvp_floor_id = 0;
            info = new Dictionary<string, EventInfoData>();
        }
    }

    /// <summary>
    /// Holds only pvp_id, which Initialize sets to 0.
    /// </summary>
    [Serializable]
    public class PvPLogListData
    {
        public uint pvp_id;

        public PvPLogListData()
        {
            Initialize();
        }

        public void Initialize()
        {
            pvp_id = 0;
        }
    }

    /// <summary>
    /// Uses member_no as its ulong key where PvPOopponentCharaData uses chara_no; the remaining
    /// fields are the same.
    /// </summary>
    [Serializable]
    public class PvPMemberCharaData
    {
        public ulong member_no;
        public uint chara_id;
        public uint chara_level;
        public uint skill_level;
        public uint ability_count;
        public uint luck;
        public uint plus_s;
        public uint plus_a;
        public uint plus_d;

        public PvPMemberCharaData()
        {
            Initialize();
        }

        public void Initialize()
        {
            member_no = 0;
            chara_id = 0;
            chara_level = 0;
            skill_level = 0;
            ability_count = 0;
            luck = 0;
            plus_s = 0;
            plus_a = 0;
            plus_d = 0;
        }
    }

    [Serializable]
    public class PvPOopponentCharaData
    {
        public ulong chara_no;
        public uint chara_id;
        public uint chara_level;
        public uint skill_level;
        public uint ability_count;
        public uint luck;
        public uint plus_s;
        public uint plus_a;
        public uint plus_d;

        public PvPOopponentCharaData()
        {
            Initialize();
        }

        public void Initialize()
        {
            chara_no = 0;
            chara_id = 0;
            chara_level = 0;
            skill_level = 0;
            ability_count = 0;
            luck = 0;
            plus_s = 0;
            plus_a = 0;
            plus_d = 0;
        }
    }

    /// <summary>
    /// Extends PlayerData with pvp_point, win_count, lose_count and ranking.
    /// </summary>
    [Serializable]
    public class PvPOopponentData : PlayerData
    {
        public uint pvp_point;
        public uint win_count;
        public uint lose_count;
        public ulong ranking;

        /// <summary>
        /// Construction first runs PlayerData(), which calls PlayerData.Initialize, and then this
        /// body calls the hiding Initialize, so the base fields are cleared twice and every field
        /// ends at its default.
        /// </summary>
        public PvPOopponentData()
        {
            Initialize();
        }

        /// <summary>
        /// Declared with new, so it hides the base method instead of overriding it; it repeats each
        /// PlayerData reset before clearing the four PvP fields. A field added to PlayerData must
        /// also be added here, or a reset through this method leaves it untouched.
        /// </summary>
        public new void Initialize()
        {
            player_id = 0;
            player_name = string.Empty;
            public_id = 0;
            player_rank = 0;
            last_access_date = default(DateTime);
            last_login_date = default(DateTime);
            in_date = default(DateTime);
            chara_id = 0;
            chara_level = 0;
            skill_level = 0;
            ability_count = 0;
            luck = 0;
            plus_s = 0;
            plus_a = 0;
            plus_d = 0;
            growth_count = 0;
            pvp_point = 0;
            win_count = 0;
            lose_count = 0;
            ranking = 0;
        }
    }

    /// <summary>
    /// Initialize sets u_chara to null rather than an empty dictionary, so code reading it needs a
    /// null check.
    /// </summary>
    [Serializable]
    public class PvPRankingData
    {
        public uint pvp_point;
        public uint win_count;
        public uint lose_count;
        public ulong ranking;
        public string player_name;
        public uint player_rank;
        public Dictionary<string, PvPMemberCharaData> u_chara;

        public PvPRankingData()
        {
            Initialize();
        }

        public void Initialize()
        {
            pvp_point = 0;
            win_count = 0;
            lose_count = 0;
            ranking = 0;
            player_name = string.Empty;
            player_rank = 0;
            u_chara = null;
        }
    }

    /// <summary>
    /// Carries no [Serializable] attribute, unlike most records here. The constructors store
    /// start_age, end_age and limit_price as given, without checking that start_age is not above
    /// end_age.
    /// </summary>
    public class ProductLimitData
    {
        public ushort product_limit_id;
        public ushort start_age;
        public ushort end_age;
        public uint limit_price;

        public ProductLimitData()
        {
            Initialize();
        }

        /// <summary>
        /// Sets all four fields from the arguments without calling Initialize.
        /// </summary>
        public ProductLimitData(ushort _product_limit_id, ushort _start_age, ushort _end_age, uint _limit_price)
        {
            product_limit_id = _product_limit_id;
            start_age = _start_age;
            end_age = _end_age;
            limit_price = _limit_price;
        }

        public ProductLimitData(object _value)
        {
            Dictionary<string, object> dict = _value as Dictionary<string, object>;
            product_limit_id = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "product_limit_id");
            start_age = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "start_age");
            end_age = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "end_age");
            limit_price = HttpConnect.DeserializeObjectToKeyword<uint>(dict, "limit_price");
        }

        public void Initialize()
        {
            product_limit_id = 0;
            start_age = 0;
            end_age = 0;
            limit_price = 0;
        }
    }

    /// <summary>
    /// Has no parameterless constructor and no Initialize, so all five strings must be supplied
    /// when it is created.
    /// </summary>
    public class PurchaseData
    {
        public string order;
        public string receipt;
        public string signature;
        public string product;
        public string transaction;

        /// <summary>
        /// The parameter order differs from the field order, with _transaction second; callers that
        /// pass arguments by position must follow this signature.
        /// </summary>
        public PurchaseData(string _order, string _transaction, string _receipt, string _signature, string _product)
        {
            order = _order;
            receipt = _receipt;
            signature = _signature;
            product = _product;
            transaction = _transaction;
        }
    }

    /// <summary>
    /// Initialize is empty, so storys and events start null. events is a jagged array, so its rows
    /// may differ in length.
    /// </summary>
    [Serializable]
    public class StageData
    {
        public MissionStoryData storys;
        public int[][] events;

        public StageData()
        {
            Initialize();
        }

        public void Initialize()
        {
        }
    }

    /// <summary>
    /// weeks, hours and group_ids are stored as raw strings; this class does not parse them.
    /// </summary>
    [Serializable]
    public class StageOpenData
    {
        public ushort mission_stage_open_id;
        public uint mission_stage_id;
        public string weeks;
        public string hours;
        public string group_ids;
        public DateTime op_date;
        public DateTime ed_date;

        public StageOpenData()
        {
            Initialize();
        }

        public StageOpenData(object _value)
        {
            Dictionary<string, object> dict = _value as Dictionary<string, object>;
            mission_stage_open_id = HttpConnect.DeserializeObjectToKeyword<ushort>(dict, "mission_stage_open_id");
            mission_stage_id = HttpConnect.DeserializeObjectToKeyword<uint>(dict, "mission_stage_id");
            weeks = HttpConnect.DeserializeObjectToKeyword<string>(dict, "weeks");
            hours = HttpConnect.DeserializeObjectToKeyword<string>(dict, "hours");
            group_ids = HttpConnect.DeserializeObjectToKeyword<string>(dict, "group_ids");
            op_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "op_date");
            ed_date = HttpConnect.DeserializeObjectToKeyword<DateTime>(dict, "ed_date");
        }

        public void Initialize()
        {
            mission_stage_open_id = 0;
            mission_stage_id = 0;
            weeks = string.Empty;
            hours = string.Empty;
            group_ids = string.Empty;
            op_date = default(DateTime);
            ed_date = default(DateTime);
        }
    }

    /// <summary>
    /// chara_id is ulong and growth_count is uint here, while PlayerData uses uint and ushort for
    /// them, so copying from this record into PlayerData needs explicit casts for both.
    /// </summary>
    [Serializable]
    public class SupportData
    {
        public ulong player_id;
        public string player_name;
        public ulong public_id;
        public uint player_rank;
        public ulong chara_id;
        public uint chara_level;
        public uint skill_level;
        public uint ability_count;
        public uint luck;
        public uint plus_s;
        public uint plus_a;
        public uint plus_d;
        public uint growth_count;
        public uint friend_status;
        public byte favorite_flag;
        public uint add_friend_point;

        public SupportData()
        {
            Initialize();
        }

        public void Initialize()
        {
            player_id = 0;
            player_name = string.Empty;
            public_id = 0;
            player_rank = 0;
            chara_id = 0;
            chara_level = 0;
            skill_level = 0;
            ability_count = 0;
            luck = 0;
            plus_s = 0;
            plus_a = 0;
            plus_d = 0;
            growth_count = 0;
            friend_status = 0;
            favorite_flag = 0;
            add_friend_point = 0;
        }
    }

    /// <summary>
    /// All six fields are int, unlike the uint fields of the other records, so negative values can
    /// be stored.
    /// </summary>
    [Serializable]
    public class UnitData
    {
        public int no;
        public int lv;
        public int cid;
        public int slv;
        public int alv;
        public int cnt;

        public UnitData()
        {
            Initialize();
        }

        public void Initialize()
        {
            no = 0;
            lv = 0;
            cid = 0;
            slv = 0;
            alv = 0;
            cnt = 0;
        }
    }

    [Serializable]
    public class UserSystemData
    {
        public int uid;
        public string ckey;

        /// <summary>
        /// Does not call anything, so uid is 0 and ckey is null, not string.Empty as in the other
        /// records.
        /// </summary>
        public UserSystemData()
        {
        }

        /// <summary>
        /// uid is 0 when only a key is passed.
        /// </summary>
        public UserSystemData(string _ckey, int _uid = 0)
        {
            uid = _uid;
            ckey = _ckey;
        }
    }
}
