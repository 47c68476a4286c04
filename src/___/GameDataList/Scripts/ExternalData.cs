/*
 * Holds the game's loaded master data and per-session client state in one shared singleton, and
 * turns raw assets into lookup tables. Loader methods take a UnityEngine.Object and hand it to the
 * ResourceManager reached through rm for parsing. They then either store the result or rebuild a
 * dictionary keyed by id, keeping the first row when an id repeats. Lookup methods such as
 * GetSkill or GetPassiveSkill read those dictionaries and return placeholder objects instead of
 * throwing on unknown ids. Skill explanations are generated at load time from playerParamInfo and
 * units, so whatever those hold at that moment is what the generated text sees. Legal and notice
 * texts are stored on the ResourceManager and read back per the user's language, country and
 * device.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssetBundleResource;

public partial class ExternalData : SingleObject<ExternalData>
{

    /// <summary>
    /// Backing fields for the like-named properties further down; they are public as well, so
    /// callers can set them without going through the properties.
    /// </summary>
    public FriendListType _friendListType;
    public PresentIconType _presentIconType;
    public ArenaDeckType _arenaDeckType;
    public TabItemTypeLocation _tabItemTypeLocation;
    public TabItemTypePvPLocation _tabItemTypePvPLocation;
    /// <summary>
    /// Read through isFirstOpenWebview, which sets this to true on its first read; setting it back
    /// to false makes the next read return false again.
    /// </summary>
    public bool _isFirstOpenWebview;

    public List<Net.BoxData> getPresentList = new List<Net.BoxData>();      //!<受け取ったプレゼントデータコンテナ

    public TransitParam transitParam = new TransitParam();

    /// <summary>
    /// Starts at Start; IsLoadGameDataPhase compares against this value.
    /// </summary>
    private LoadGameDataPhase loadGameDataPhase = LoadGameDataPhase.Start;

    [HideInInspector] public PlayerParamInfo playerParamInfo;

    /// <summary>
    /// Replaced in Awake by the result of UserInfo.Load(0); while it is null, the legal-text
    /// getters and getConsumeKey return empty strings.
    /// </summary>
    public UserInfo             userInfo;
    public ulong                searchId;
    public Net.FriendData       searchFriend;

    /// <summary>
    /// Starts as an empty array rather than null, so its Length is 0 before anything fills it.
    /// </summary>
    [System.NonSerialized]
    public int[]                totalExps = new int[0];
    /// <summary>
    /// SetUnitList sets this to the number of enabled rows it reads, duplicates included, so it can
    /// be larger than albumUnits.Count.
    /// </summary>
    public int             unitCount;              //!< ユニット数
    /// <summary>
    /// Shared pool of player and enemy units keyed by id. SetUnitList and SetEnemyUnitList add to
    /// it without clearing it, so an id already present keeps its first object until
    /// MemoryCacheClear or ClearListInDownload empties the pool.
    /// </summary>
    [HideInInspector]
    public Dictionary<uint, Unit> units = new Dictionary<uint, Unit>();    //!<ユニットデータ一覧
    /// <summary>
    /// Rebuilt from scratch by every SetUnitList call, so unlike units it holds only the player
    /// units from the most recent load.
    /// </summary>
    public Dictionary<uint, Unit> albumUnits = new Dictionary<uint, Unit>();    //!<ユニットデータ一覧

    // ガチャ選択結果
    public SelectGashaData      selectGashaData;
    /// <summary>
    /// Rebuilt by SetBossList and keyed by bossId; when a bossId repeats, the first row is kept.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, BossList>      bosses = new Dictionary<int, BossList>();    //!<ボスデータ一覧
    [HideInInspector]
    public Dictionary<uint, Skill> skills = new Dictionary<uint, Skill>();    //!<スペシャルスキルデータ一覧
    /// <summary>
    /// Kept in step with skills by SetSkillList and cleared together with it by MemoryCacheClear;
    /// GetSkillIdsIndex searches this list.
    /// </summary>
    [HideInInspector]
    public List<uint> skillIds = new List<uint>();        //!< スキルIDをIDの若い順にソート(図鑑で使用)
    /// <summary>
    /// Cached placeholder that GetSkill returns for unknown ids; the DummySkill property creates it
    /// the first time it is needed.
    /// </summary>
    private Skill _DummySkill;

    [HideInInspector]
    public Dictionary<uint, PassiveSkill> passiveSkills = new Dictionary<uint, PassiveSkill>();  //!<パッシブスキルデータ一覧
    [HideInInspector]
    public Dictionary<uint, PassiveSkill> buddySkills = new Dictionary<uint, PassiveSkill>();  //!<バディスキルデータ一覧
    [HideInInspector]
    public Dictionary<uint, PassiveSkill> fieldSkills = new Dictionary<uint, PassiveSkill>();  //!<フィールドスキルデータ一覧
    [HideInInspector]
    public Dictionary<uint, AbilitySkill> abilitySkills = new Dictionary<uint, AbilitySkill>();     //!<アビリティスキルデータ一覧

    public Dictionary<uint, Texture2D> titleBanners = new Dictionary<uint, Texture2D>();            // !< タイトルバナー画像
    public Dictionary<uint, Texture2D> homeBanners = new Dictionary<uint, Texture2D>();             // !< ホームバナー画像
    public Dictionary<uint, Texture2D> friendGashaBanners = new Dictionary<uint, Texture2D>();      // !< ガチャバナー画像（フレンドガチャ）
    public Dictionary<uint, Texture2D> rareGashaBanners = new Dictionary<uint, Texture2D>();        // ! < ガチャバナー画像（レアガチャ、チュートリアルガチャ）
    public Dictionary<uint, Texture2D> tutorialGashaBanners = new Dictionary<uint, Texture2D>();    // !< ガチャバナー画像（チュートリアルガチャ）
    public Dictionary<uint, Texture2D> homeBgs = new Dictionary<uint, Texture2D>();                 // ! < ホームBG画像

    /// <summary>
    /// Cached placeholder that the DummyUnit property builds lazily.
    /// </summary>
    [System.NonSerialized]
    private Unit                _DummyUnit;

    /// <summary>
    /// Null until SetRankTable runs; GetLastRank and GetRankTable check for null and return an
    /// empty RankTableData instead.
    /// </summary>
    [HideInInspector]
    public List<RankTableData> rankTable;

    private MixResultData _mixResultData;  // 合成結果

    public Dictionary<uint, MissionCampaignData> missionCampaignListData = new Dictionary<uint, MissionCampaignData>();
    public Dictionary<uint, GrowthCampaignData> growthCampaignListData = new Dictionary<uint, GrowthCampaignData>();
    public Dictionary<uint, PvPCampaignData> pvpCampaignListData = new Dictionary<uint, PvPCampaignData>();

    public List<uint> loadCharaCardIdList = new List<uint>();

    #region strings

    private Net.CharaData _longPressCharaDataDetail;

    private Net.CharaData _selectCharaData;
    private Texture2D _selectCharaTexture;

    private Net.CharaData _beforeAwakeCharaData;

    private System.Action _charaDetailNextCallback;
    private System.Action _charaDetailNextUnderCallback;

    public ulong selectBaseCharaNo;
    public uint selectDetailCharaId;
    public ulong selectDetailCharaNo;
   

    // バトルキャラのデータ
    public List< UnitIconBase > _unitIconBases = new List<UnitIconBase>();

    public Net.CharaTeamMissionData charaTeamMissionTemp;
    public Net.CharaTeamPvPData charaTeamPvPTemp;

    public List<SelectCharaData> selectCharaList = new List<SelectCharaData>();

    public PaymentItemType _paymentItemType;
    public bool isOneTimeGasha;     // １回限定ガチャ

    #endregion

    #region mission

    public List<DropResultData> dropResultDataList = new List<DropResultData>();		// ドロップ結果

    private Net.MailData _selectMailData;

    public MissionResultData missionResultData;
    public SubMissionAchievementInfo subMissionAchievementInfo;

    /// <summary>
    /// Defaults to Normal until something assigns another mode.
    /// </summary>
    public GameConfig.BattleMode battleMode = GameConfig.BattleMode.Normal;

    //クリア記録
    public Dictionary<uint, MissionClearData> playerMissions = new Dictionary<uint, MissionClearData>();

    //進行度記録 <stageNo , <missionNo , bool>>
    public Dictionary<int, bool> progressStoryStages = new Dictionary<int, bool>();
    public Dictionary<int, Dictionary<int, bool>> progressStoryMissions = new Dictionary<int, Dictionary<int, bool>>();

    //進行度記録 <stageNo , <missionNo , bool>>
    public Dictionary<int, bool> progressHardStages = new Dictionary<int, bool>();
    public Dictionary<int, Dictionary<int, bool>> progressHardMissions = new Dictionary<int, Dictionary<int, bool>>();

    //進行度記録 <stageNo , <missionNo , bool>>
    public Dictionary<int, bool> progressEventStages = new Dictionary<int, bool>();
    public Dictionary<int, Dictionary<int, bool>> progressEventMissions = new Dictionary<int, Dictionary<int, bool>>();

    [System.NonSerialized]
    public AssetBundle missionAssetBundle;

    // ダンジョン更新時間
    [HideInInspector]
    public int newDungeonListUpdateTime;

    public StageInfo stageInfo = new StageInfo();
    public Dictionary<uint, MissionInfo> missionInfoList = new Dictionary<uint, MissionInfo>();
    public MissionStoryData missionStoryData = new MissionStoryData();

    #endregion

    #region mission_transit

    [HideInInspector]
    public TransitMode	reloadTransitNextPage = TransitMode.Friend_Top;			// フレンド募集の次ページ
    [HideInInspector]
    public TransitMode	reloadLocationTransitNextPage = TransitMode.Location_Top;			// フレンド募集の次ページ

    #endregion

    #region multi_play

    public Net.MultiPlayerListData multi_player_list = new Net.MultiPlayerListData();		// マップ情報

    #endregion

    #region eula

    public int main_revision = -1;    //!< マニフェストファイルのバージョン管理用
    public int assetbundle_revision = -1;    //!< マニフェストファイルのバージョン管理用

    public string mailText = string.Empty;

    #endregion

    public int tutorialIndex;
    private List<TutorialData> currentTutorialList = new List<TutorialData>();

    /// <summary>
    /// Single entry point that resets state by calling the four Clear routines one after another in
    /// this order.
    /// </summary>
    public void DestroyExternalDataInfo()
    {
        ClearExternalData();
        ClearPlayerExternalData();
        ClearMissionExternalData();
        ClearCampaignExternalData();
    }

	/// <summary>
	/// Counts occurrences of c by removing every copy and comparing lengths. For example, "a{b}{c"
	/// with '{' gives 6 - 4 = 2. s must not be null.
	/// </summary>
	public static int CountChar(string s, char c)
	{
        return s.Length - s.Replace(c.ToString(), string.Empty).Length;
    }

    /// <summary>
    /// Returns the smaller of the '{' and '}' counts, which is how many brace pairs can be
    /// complete. For example, "{x}{y" gives min(2, 1) = 1. Order and nesting are not checked, so
    /// "}{" also gives 1.
    /// </summary>
    public int GetReplaceTagCount(string _text)
    {
        int startAmt = CountChar(_text, '{');
        int endAmt = CountChar(_text, '}');

        return (startAmt <= endAmt) ? startAmt : endAmt;
    }

	
	/// <summary>
	/// Splits the script on ',' and maps each piece through GetLanguageData into the same index, so
	/// result[i] matches the i-th piece even though the loop runs backwards. "a,b" yields two
	/// entries, and an empty string yields one entry for its single empty piece. No trimming is
	/// done, so a space after a comma stays in the piece that is passed on.
	/// </summary>
	public string[] GetScriptParams(string _script)
	{
		string[] a = _script.Split(',');
		string[] result = new string[ a.Length ];

		for (int i = result.Length - 1; 0 <= i; i--)
		{
			result[i] = GetLanguageData(a[i]);
		}
		return result;
	}

    #region PlayerInfo

    public FriendListType friendListType
    {
        get { return _friendListType; }
        set { _friendListType = value; }
    }

    public PresentIconType presentIconType
    {
        get { return _presentIconType; }
        set { _presentIconType = value; }
    }

    public ArenaDeckType arenaDeckType
    {
        get { return _arenaDeckType; }
        set { _arenaDeckType = value; }
    }

    public TabItemTypeLocation tabItemTypeLocation
    {
        get { return _tabItemTypeLocation; }
        set { _tabItemTypeLocation = value; }
    }
    public TabItemTypePvPLocation tabItemTypePvPLocation
    {
        get { return _tabItemTypePvPLocation; }
        set { _tabItemTypePvPLocation = value; }
    }

    /// <summary>
    /// Reading this property has a side effect: the first read returns false and sets
    /// _isFirstOpenWebview, and every later read returns true. Read it once per decision and keep
    /// the value, because a second check in the same flow already sees true.
    /// </summary>
    public bool isFirstOpenWebview
    {
        get
        {
            if( !this._isFirstOpenWebview ) { this._isFirstOpenWebview = true; return false; }
            return true;
        }
    }

    /// <summary>
    /// Returns an empty string while the NetworkManager has no startUpData, so callers must handle
    /// a blank URL.
    /// </summary>
    public string getSupportURL
    {
        get
        {
            if(this.nm.startUpData != null)
            {
                return this.nm.startUpData.url_support;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// playerParamInfo is created empty in Awake and replaced by SetPlayerParamInfo, so this
    /// returns whatever the loaded parameters hold; it is empty only if the field was set to null.
    /// </summary>
    public string agreementURL
    {
        get
        {
            if(this.playerParamInfo != null)
            {
                return this.playerParamInfo.agreementURL;
            }
            return string.Empty;
        }
    }

    public string privacyPolicyURL
    {
        get
        {
            if(this.playerParamInfo != null)
            {
                return this.playerParamInfo.privacyPolicyURL;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Drops units and both skill collections but leaves albumUnits and the passive, buddy, field
    /// and ability skills in place. Until SetSkillList runs again, GetSkill returns the placeholder
    /// for every id.
    /// </summary>
    public void MemoryCacheClear()
    {
        units.Clear();
        skills.Clear();
        skillIds.Clear();
    }

    #endregion

    #region 

    /// <summary>
    /// 暗号化に必要なキー情報.
    /// </summary>
    public string getConsumeKey
    {
        // Empty string while userInfo is null.
        get
        {
            if(userInfo != null)
            {
                return userInfo.consumekey;
            }
            return string.Empty;
        }
    }
    /// <summary>
    /// 資源管理.
    /// </summary>
    public ResourceManager rm
    {
        // This accessor and the three below resolve their singleton on every call instead of
        // caching it, so they always follow whatever instance is current.
        get
        {
            return ResourceManager.instance;
        }
    }
    /// <summary>
    /// AssetBundle読み込み管理クラス.
    /// </summary>
    public ABRManager abrm
    {
        get
        {
            return ABRManager.instance;
        }
    }
    /// <summary>
    /// 音管理.
    /// </summary>
    public AudioManager am
    {
        get
        {
            return AudioManager.instance;
        }
    }
    /// <summary>
    /// 通信管理.
    /// </summary>
    public NetworkManager nm
    {
        get
        {
            return SingleObject<NetworkManager>.instance;
        }
    }

    /// <summary>
    /// Indexed by month 1 to 12 with slot 0 as padding, so month numbers need no offset. February
    /// holds 29, the most days it can have.
    /// </summary>
    private readonly int[] lastDays = new int[] { 0, 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

    #endregion

    #region 

    public bool IsFriendGashaData(uint _gasha_id)
    {
        try
        {
            // The gasha tables are keyed by the id's decimal string, so 12u is looked up as "12".
            return this.nm.startUpData.m_gasha_friend.ContainsKey(_gasha_id.ToString());
        }
        catch (UnityException)
        {
            return false;
		}
	}
	/// <summary>
	/// Any exception, including a KeyNotFoundException for an id missing from m_gasha_friend,
	/// returns a fresh default GashaFriendData instead of throwing. Use IsFriendGashaData to tell a
	/// missing id apart from an entry that happens to hold default values.
	/// </summary>
	public Net.GashaFriendData GetFriendGashaData(uint _gasha_id)
    {
        try
        {
            return this.nm.startUpData.m_gasha_friend[_gasha_id.ToString()];
        }
        catch(Exception)
		{
			return new Net.GashaFriendData();
		}
	}
	public bool IsRareGashaData(uint _gasha_id)
    {
        try
        {
            return this.nm.startUpData.m_gasha_rare.ContainsKey(_gasha_id.ToString());
        }
        catch (UnityException)
        {
            return false;
		}
	}
		
	/// <summary>
	/// Uses the same fallback as GetFriendGashaData: a missing key or any other exception returns a
	/// new default GashaRareData.
	/// </summary>
	public Net.GashaRareData GetRareGashaData(uint _gasha_id)
    {
        try
        {
            return this.nm.startUpData.m_gasha_rare[_gasha_id.ToString()];
        }
        catch (Exception)
        {
            return new Net.GashaRareData();
		}
	}
    /// <summary>
    /// Decrements a rare gasha's remaining first-time free count only when its flag is nonzero and
    /// the count is above zero, so this never pushes the count below zero. For example, a count of
    /// 1 becomes 0, and a further call leaves it at 0. An unknown id throws inside the try, the
    /// exception is swallowed, and nothing changes. The decrement is applied to the entry held in
    /// startUpData, so it lasts until that data is replaced.
    /// </summary>
    public void deletefirstFreeGashaCount(uint _gasha_id)
    {
        try
        {
            if (this.nm.startUpData != null && this.nm.startUpData.m_gasha_rare[_gasha_id.ToString()].first_free_flag != 0 && this.nm.startUpData.m_gasha_rare[_gasha_id.ToString()].first_free_count > 0)
            {
                this.nm.startUpData.m_gasha_rare[_gasha_id.ToString()].first_free_count--;
            }
        }
        catch (Exception)
        {
        }
    }

    #endregion

    #region skill

    /// <summary>
    /// Linear scan of skillIds, which SetSkillList sorts ascending, so the result is the skill's
    /// position in id order. For example, skillIds [2, 5, 9] gives 1 for id 5 and -1 for id 7.
    /// </summary>
    public int GetSkillIdsIndex(uint id)
    {
        for (int i = 0; i < skillIds.Count; ++i)
        {
            if (skillIds[i] == id)
            {
                return i;
            }
        }
        
        return -1;
    }

    /// <summary>
    /// Never returns null: an unknown id gets the shared placeholder with id 0 and name "???". Call
    /// IsExistSkill when the difference matters.
    /// </summary>
    public Skill GetSkill(uint skillId)
    {
        if (!IsExistSkill(skillId))
        {
            return DummySkill;
        }

        return skills[skillId];
    }

    public bool IsExistSkill(uint skillId)
    {
        return skills.ContainsKey(skillId);
    }

    /// <summary>
    /// Built once and cached, so every unknown id gets the same instance, and any change a caller
    /// makes to it shows up in later lookups.
    /// </summary>
    private Skill DummySkill
    {
        get
        {
            if (_DummySkill == null)
            {
                Skill skill = new Skill();
                skill.id = 0;
                skill.nameJP = "???";
                _DummySkill = skill;
            }
            return _DummySkill;
        }
    }

    /// <summary>
    /// An unknown id gets a default PassiveSkill instead of null.
    /// </summary>
    public PassiveSkill GetPassiveSkill(uint passiveSkillId)
    {
        if (!passiveSkills.ContainsKey(passiveSkillId))
        {
            return DummyPassiveSkill;
        }

        return passiveSkills[passiveSkillId];
    }

    /// <summary>
    /// Unlike DummySkill, this builds a new default PassiveSkill on every read, so each caller gets
    /// a separate object. The buddy, field and ability placeholders below work the same way.
    /// </summary>
    private PassiveSkill DummyPassiveSkill
    {
        get
        {
            PassiveSkill skill = new PassiveSkill();

            return skill;
        }
    }

    public PassiveSkill GetBuddySkill(uint buddySkillId)
    {
        if (!buddySkills.ContainsKey(buddySkillId))
        {
            return DummyBuddySkill;
        }

        return buddySkills[buddySkillId];
    }

    private PassiveSkill DummyBuddySkill
    {
        get
        {
            PassiveSkill skill = new PassiveSkill();

            return skill;
        }
    }

    public PassiveSkill GetFieldSkills(uint fieldSkillId)
    {
        if (!fieldSkills.ContainsKey(fieldSkillId))
        {
            return DummyFieldSkill;
        }

        return fieldSkills[fieldSkillId];
    }

    private PassiveSkill DummyFieldSkill
    {
        get
        {
            PassiveSkill skill = new PassiveSkill();

            return skill;
        }
    }

    public AbilitySkill GetAbilitySkill(uint abilitySkillId)
    {
        if (!abilitySkills.ContainsKey(abilitySkillId))
        {
            return DummyAbilitySkill;
        }

        return abilitySkills[abilitySkillId];
    }

    private AbilitySkill DummyAbilitySkill
    {
        get
        {
            AbilitySkill skill = new AbilitySkill();

            return skill;
        }
    }

    #endregion

    #region バトル

    public bool isBattleCharaDetail { get; set; }

    public bool enableSumiLine { get; set; }

    public bool enableWarningMapObj { get; set; }

    #endregion

    #region

    private bool IsLoadGameDataPhase(LoadGameDataPhase phase)
    {
        return (loadGameDataPhase == phase);
    }

    #endregion

    #region スプライト

    public static List<string> getSSUnitSpriteList
    {
        get { return ssUnitSpriteList.GetList(); }
    }

    public static List<string> getSSUnitMotionList
    {
        get { return ssUnitMotionList.GetList(); }
    }

    public static List<string> getSSUnitTextureList
    {
        get { return ssUnitTextureList.GetList(); }
    }

    public static List<string> getSSEffectList
    {
        get { return ssEffectList.GetList(); }
    }

    public static List<string> getSSCutInTextureList
    {
        get { return ssCutInTextureList.GetList(); }
    }

    public static List<string> getSSBgSpriteList
    {
        get { return ssBgSpriteList.GetList(); }
    }

    /// <summary>
    /// Static fields, so every instance shares these lists; there is one per sprite text type, and
    /// the get-only properties above expose them.
    /// </summary>
    private static SpriteFileList ssUnitSpriteList      = new SpriteFileList(ResourceManager.SpriteTextType.Sprite);
    private static SpriteFileList ssUnitMotionList      = new SpriteFileList(ResourceManager.SpriteTextType.Motion);
    private static SpriteFileList ssUnitTextureList     = new SpriteFileList(ResourceManager.SpriteTextType.Texture);
    private static SpriteFileList ssEffectList          = new SpriteFileList(ResourceManager.SpriteTextType.Effect);
    private static SpriteFileList ssCutInTextureList    = new SpriteFileList(ResourceManager.SpriteTextType.CutIn);
    private static SpriteFileList ssBgSpriteList        = new SpriteFileList(ResourceManager.SpriteTextType.Bg);

    #endregion

    /// <summary>
    /// The first UserInfo serves only to call Load(0), whose result replaces it. playerParamInfo
    /// starts as an empty instance until SetPlayerParamInfo replaces it.
    /// </summary>
    protected void Awake()
    {
        userInfo = new UserInfo();
        userInfo = userInfo.Load(0);

        playerParamInfo = new PlayerParamInfo();
    }

    /// <summary>
    /// Lazily built placeholder with id 0 and name "???". It is cached and shared like DummySkill,
    /// so any edit made to it persists across lookups.
    /// </summary>
    private Unit DummyUnit
    {
        get
        {
            if (_DummyUnit == null)
            {
                Unit unit = new Unit();
                unit.id = 0;
                unit.nameJP = "???";
                _DummyUnit = unit;
            }
            return _DummyUnit;
        }
    }


    /*---------------------------------------------------------------------------
      ▼▼▼▼▼▼▼▼▼▼▼GameDataList▼▼▼▼▼▼▼▼▼▼▼
     *-------------------------------------------------------------------------*/
    #region GameDataList

    /// <summary> 起動時に持つデータのみ残す </summary> 
    public void ClearListInBoot()
    {
    }

    /// <summary> エントリーシーンでのList消去 </summary> 
    public void ClearListInDownload()
    {
        // Empties units and missionInfoList but keeps albumUnits, the skill tables and bosses. The
        // unit and mission loaders must run again before lookups in those two collections find
        // anything.
        units.Clear();
        missionInfoList.Clear();

        rm.ClearStoryTextureList();
        rm.ClearTempTextrueList();
    
        rm.UnloadAllUxTextures();
        rm.UnloadAllUxSprites();
    }
    #endregion
    /*---------------------------------------------------------------------------
      ▲▲▲▲▲▲▲▲▲▲▲GameDataList▲▲▲▲▲▲▲▲▲▲▲
     *-------------------------------------------------------------------------*/

    public void SetNotes(UnityEngine.Object asset)
    {
        // The ResourceManager parses the asset and keeps the result itself; GetNotesData reads it
        // back from there.
        rm.notesData = rm.LoadNotes(asset);
    }
    public string GetNotesData()
    {
        if (userInfo == null)
        {
            return string.Empty;
        }
        // The language number is cast to UILabel.Language and the member name is used as the key;
        // a value outside that enum gives its digits instead. The text is then chosen by country
        // code, device type and language together.
        string lang = ((UILabel.Language)userInfo.language).ToString();
        return rm.notesData.GetTextData(userInfo.country_code, DeviceOptions.GetDeviceType(), lang);
    }

    /// <summary> 規約 </summary> 

    public void SetAgreement(UnityEngine.Object asset)
    {
        rm.agreementData = rm.LoadAgreement(asset);
    }
    /// <summary>
    /// Same selection as GetNotesData, applied to the agreement text stored by SetAgreement; the
    /// five getters below repeat this pattern for their own texts.
    /// </summary>
    public string GetAgreementData()
    {
        if (userInfo == null)
        {
            return string.Empty;
        }

        string lang = ((UILabel.Language)userInfo.language).ToString();
        return rm.agreementData.GetTextData(userInfo.country_code, DeviceOptions.GetDeviceType(), lang);
    }

    /// <summary> 免責事項 </summary> 
    public void SetQuotient(UnityEngine.Object asset)
    {
        rm.quotientData = rm.LoadQuotient(asset);
    }
    public string GetQuotientData()
    {
        if (userInfo == null)
        {
            return string.Empty;
        }
        string lang = ((UILabel.Language)userInfo.language).ToString();
        return rm.quotientData.GetTextData(userInfo.country_code, DeviceOptions.GetDeviceType(), lang);
    }

    /// <summary> 決済条項 </summary> 
    public void SetSettlement(UnityEngine.Object asset)
    {
        rm.settlementData = rm.LoadSettlement(asset);
    }
    public string GetSettlementData()
    {
        if (userInfo == null)
        {
            return string.Empty;
        }

        string lang = ((UILabel.Language)userInfo.language).ToString();
        return rm.settlementData.GetTextData(userInfo.country_code, DeviceOptions.GetDeviceType(), lang);
    }

    /// <summary> プライバシーポリシー </summary> 
    public void SetPrivacyPolicy(UnityEngine.Object asset)
    {
        rm.privacyPolicy = rm.LoadPrivacyPolicy(asset);
    }
    public string GetPrivacyPolicyData()
    {
        if (userInfo == null)
        {
            return string.Empty;
        }
        string lang = ((UILabel.Language)userInfo.language).ToString();
        return rm.privacyPolicy.GetTextData(userInfo.country_code, DeviceOptions.GetDeviceType(), lang);
    }

    /// <summary>　利用権許諾　</summary> 
    public void SetRightsExpression(UnityEngine.Object asset)
    {
        rm.rightsExpression = rm.LoadRightsExpression(asset);
    }
    public string GetRightsExpressionData()
    {
        if (userInfo == null)
        {
            return string.Empty;
        }

        string lang = ((UILabel.Language)userInfo.language).ToString();
        return rm.rightsExpression.GetTextData(userInfo.country_code, DeviceOptions.GetDeviceType(), lang);
    }

    /// <summary>　特定商取引法　</summary> 
    public void SetCurrency(UnityEngine.Object asset)
    {
        rm.currencyData = rm.LoadCurrency(asset);
    }
    public string GetCurrencyData()
    {
        if (userInfo == null)
        {
            return string.Empty;
        }

        string lang = ((UILabel.Language)userInfo.language).ToString();
        return rm.currencyData.GetTextData(userInfo.country_code, DeviceOptions.GetDeviceType(), lang);
    }

    /// <summary> プレーヤーパラメーター情報 </summary> 

    public void SetPlayerParamInfo(UnityEngine.Object asset)
    {
        // Replaces the instance created in Awake. The skill loaders pass playerParamInfo to their
        // explanation builders, so this should be loaded before them.
        playerParamInfo = rm.LoadPlayerParam(asset);
    }
    
    /// <summary> 多言語文章 </summary> 

    public void SetLanguageString(UnityEngine.Object asset)
    {
        rm.LoadLanguageString(asset);
    }

    /// <summary> 国データ(リスト) </summary> 
    public void SetCountryList()
    {
        rm.LoadCountryList();
    }

    /// <summary> 多言語フォント </summary>
    public void ResetLanguageFont()
    {
        rm.ResetLanguageFontList();
    }
    public void SetLanguageFont(UnityEngine.Object asset)
    {
        // The "as Font" cast yields null for an asset that is not a font, and that null is then
        // passed on as the font for this slot.
        Font _font = asset as Font;
        rm.SetLanguageFontType(UILabel.LanguageFontType.MainFont, _font);
    }
    public void SetLanguageSubFont(UnityEngine.Object asset)
    {
        Font _font = asset as Font;
        rm.SetLanguageFontType(UILabel.LanguageFontType.SubFont, _font);
    }

    /// <summary> メインBGM保持 </summary>
    public void SetAudioBGM(UnityEngine.Object asset)
    {
        // The "as AudioClip" cast yields null for any other asset type, and that null is what gets
        // handed to the AudioManager.
        am.AddBGM(asset as AudioClip);
    }
    /// <summary> SE保持 </summary>
    public void SetAudioSE(UnityEngine.Object asset)
    {
        am.AddSE(asset as AudioClip);
    }

    public void SetCriMovie(UnityEngine.Object asset)
    {
        CriMovieManager.DeployUsm(asset);
    }

    public void SetCriAudio(UnityEngine.Object asset)
    {
        // Chooses the deploy call by a substring of the asset name, not by its ending. The three
        // checks are independent, so each one that matches runs, and a name containing none of
        // them is ignored.
        if(asset.name.Contains(".acf"))
        {
            CriAudioManager.DeployAcf(asset);
        }
        if(asset.name.Contains(".acb"))
        {
            CriAudioManager.DeployAcb(asset);
        }
        if (asset.name.Contains(".awb"))
        {
            CriAudioManager.DeployAwb(asset);
        }
    }

    public void CheckAtlasTextureCRC(UnityEngine.Object asset)
    {
    }

    /// <summary> リスト解凍 </summary>

    public void SetUnitList(UnityEngine.Object asset)
    {
        // Rebuilds albumUnits and unitCount from the enabled rows of the asset but only adds to
        // units; disabled rows are skipped everywhere. For example, enabled ids 1, 1, 2 give
        // unitCount 3 and two entries in albumUnits, while an id already in units from an earlier
        // load keeps that earlier object.
        List<Unit> _unit = rm.LoadUnit(asset);
        albumUnits.Clear();
        unitCount = 0;

        foreach (Unit unit in _unit)
        {
            if (!unit.enabled)
            {
                continue;
            }

            ++unitCount;
            
            if (!units.ContainsKey(unit.id))
            {
                units.Add(unit.id, unit);
            }
            if (!albumUnits.ContainsKey(unit.id))
            {
                albumUnits.Add(unit.id, unit);
            }
        }
    }

    public void SetEnemyUnitList(UnityEngine.Object asset)
    {
        // Adds enabled enemies into the same units dictionary that holds the player units, so an
        // enemy whose id is already present is skipped and the earlier unit stays. albumUnits is
        // not touched, which keeps enemies out of it.
        List<Unit> _unit = rm.LoadEnemy(asset);
        unitCount = 0;

        foreach (Unit unit in _unit)
        {
            if (!unit.enabled)
            {
                continue;
            }

            if (!units.ContainsKey(unit.id))
            {
                units.Add(unit.id, unit);
            }
        }
    }

    public void SetBossList(UnityEngine.Object asset)
    {
        // Rebuilds bosses from the asset; when a bossId repeats, the first row wins.
        List<BossList> _boss = rm.LoadBossList(asset);
        bosses.Clear();
        
        foreach (BossList boss in _boss)
        {
            if (!bosses.ContainsKey(boss.bossId))
            {
                bosses.Add(boss.bossId, boss);
            }
        }
    }

    public void SetSkillList(UnityEngine.Object asset)
    {
        // Rebuilds skills and skillIds together so both hold the same ids, and a repeated id keeps
        // its first row and is listed once. The final sort puts skillIds in ascending order; for
        // example, rows 5, 2, 5 give skillIds [2, 5].
        List<Skill> _skill = rm.LoadSkillList(asset);
        skills.Clear();
        skillIds.Clear();
        
        foreach (Skill skill in _skill)
        {
            if (!skills.ContainsKey(skill.id))
            {
                skills.Add(skill.id, skill);
                skillIds.Add(skill.id);
            }
        }
        
        skillIds.Sort();
    }

    public void SetAbilityList(UnityEngine.Object asset)
    {
        List<AbilitySkill> _skill = rm.LoadAbilitySkillList(asset);
        // Assigns a new dictionary instead of clearing the old one, so code still holding the old
        // dictionary keeps seeing the previous data.
        abilitySkills = new Dictionary<uint, AbilitySkill>();
        
        foreach (AbilitySkill skill in _skill)
        {
            AbilitySkill newSkill = skill.Clone();
            // Only an exact empty string triggers a generated explanation; a null explanation is
            // kept as is. The generator receives playerParamInfo and units as they stand at this
            // moment, so both should already be loaded.
            if(newSkill.explanation == string.Empty)
            {
                newSkill.explanation = AbilitySkill.GetAbilitySkillDefaultExplanation(newSkill.script, newSkill.secondScript, newSkill.state, newSkill.stateParam, newSkill.stateParam2, newSkill.limited, playerParamInfo, units);
            }
            
            if (!abilitySkills.ContainsKey(newSkill.id))
            {
                abilitySkills.Add(newSkill.id, newSkill);
            }
        }
    }

    public void SetPassiveSkillList(UnityEngine.Object asset)
    {
        List<PassiveSkill> _skill = rm.LoadPassiveSkillList(asset);
        // Same pattern as SetAbilityList: a new dictionary, generated text for empty explanations,
        // and the first row kept per id. The buddy and field loaders below repeat it for their own
        // dictionaries.
        passiveSkills = new Dictionary<uint, PassiveSkill>();
        
        foreach (PassiveSkill skill in _skill)
        {
            PassiveSkill newSkill = skill.Clone();
            if(newSkill.explanation == string.Empty)
            {
                newSkill.explanation = PassiveSkill.GetPassiveSkillDefaultExplanation(newSkill.script, newSkill.state, newSkill.stateParam, newSkill.stateParam2, newSkill.limited, playerParamInfo, units);
            }
            
			if (!passiveSkills.ContainsKey(newSkill.id))
            {
				passiveSkills.Add(newSkill.id, newSkill);
            }
        }
    }

    public void SetBuddySkillList(UnityEngine.Object asset)
    {
        List<PassiveSkill> _skill = rm.LoadBuddySkillList(asset);
        buddySkills = new Dictionary<uint, PassiveSkill>();

        foreach (PassiveSkill skill in _skill)
        {
            PassiveSkill newSkill = skill.Clone();
            if (newSkill.explanation == string.Empty)
            {
                newSkill.explanation = PassiveSkill.GetPassiveSkillDefaultExplanation(newSkill.script, newSkill.state, newSkill.stateParam, newSkill.stateParam2, newSkill.limited, playerParamInfo, units);
            }

            if (!buddySkills.ContainsKey(newSkill.id))
            {
                buddySkills.Add(newSkill.id, newSkill);
            }
        }
    }

    public void SetFieldSkillList(UnityEngine.Object asset)
    {
        List<PassiveSkill> _skill = rm.LoadFieldSkillList(asset);
        fieldSkills = new Dictionary<uint, PassiveSkill>();

        foreach (PassiveSkill skill in _skill)
        {
            PassiveSkill newSkill = skill.Clone();
            if (newSkill.explanation == string.Empty)
            {
                newSkill.explanation = PassiveSkill.GetPassiveSkillDefaultExplanation(newSkill.script, newSkill.state, newSkill.stateParam, newSkill.stateParam2, newSkill.limited, playerParamInfo, units);
            }

            if (!fieldSkills.ContainsKey(newSkill.id))
            {
                fieldSkills.Add(newSkill.id, newSkill);
            }
        }
    }


	
    public void SetEvoAbilityTree(UnityEngine.Object asset)
    {
        rm.LoadEvoAbilityTree(asset);
    }

    public void SetStageInfo(UnityEngine.Object asset)
    {
        // Replaces stageInfo, and below it missionInfoList, with whatever the ResourceManager
        // returns, dropping the previous objects.
        stageInfo = rm.LoadStageInfo(asset);
    }

    public void SetMissionInfos(UnityEngine.Object asset)
    {
        missionInfoList = rm.LoadMissionInfos(asset);
    }

    public void SetCircleData(UnityEngine.Object asset)
    {
        List<CircleData> _data = rm.LoadCircleData(asset);
        // Clears the ResourceManager's circleDatas and refills it from the asset, keeping the
        // first row per id; SetAIData does the same for aiDatas keyed by m_id.
        rm.circleDatas.Clear();

        foreach (CircleData data in _data)
        {
            if (!rm.circleDatas.ContainsKey(data.id))
            {
                rm.circleDatas.Add(data.id, data);
            }
        }
    }

    public void SetAIData(UnityEngine.Object asset)
    {
        List<AIPattern.AIPatternList> _data = rm.LoadAIData(asset);
        rm.aiDatas.Clear();
        
        foreach(AIPattern.AIPatternList data in _data)
        {
            if(!rm.aiDatas.ContainsKey(data.m_id))
            {
                rm.aiDatas.Add(data.m_id, data);
            }
        }
    }

    public void SetTrimmingCardData(UnityEngine.Object asset)
    {
        rm.cardTrimmingDatas = rm.LoadCardTrimmingData(asset);
    }

    public void NgWordData(UnityEngine.Object asset)
    {
        rm.ngWords = rm.LoadNgWord(asset);
    }

    public void MatchBonusData(UnityEngine.Object asset)
    {
        rm.matchBonus = rm.LoadMatchBonus(asset);
    }

    /// <summary> ストーリー立ち絵 </summary> 
    public void SetStoryTextureList(UnityEngine.Object asset)
    {
        rm.storyTextrueList = rm.LoadStoryTextureList(asset);
    }

    public void SetRankTable(UnityEngine.Object asset)
    {
        rankTable = rm.LoadRankTable(asset);
    }

    /// <summary>
    /// Treats the table's row count as the highest rank; for example, 50 rows means rank 50 is
    /// looked up. If rankTable is null, has no row with that rank, or a lookup throws, an empty
    /// RankTableData is returned instead of null.
    /// </summary>
    public RankTableData GetLastRank()
    {
        RankTableData rankData = new RankTableData();

        try
        {
            if (rankTable != null && rankTable.Exists(p => p.rank == (rankTable.Count)))
                rankData = rankTable.Find(p => p.rank == (rankTable.Count));
            return rankData;
        }
        catch (Exception)
        {
            return rankData;
        }
    }
    /// <summary>
    /// Returns the row for the given rank, or a new empty RankTableData when the table is null, has
    /// no such rank, or the lookup throws.
    /// </summary>
    public RankTableData GetRankTable(int rank)
    {
        RankTableData rankData = new RankTableData();

        try
        {
            if (rankTable != null && rankTable.Exists(p => p.rank == (rank)))
                rankData = rankTable.Find(p => p.rank == (rank));

            return rankData;
        }
        catch (Exception)
        {
            return rankData;
        }
    }

    /// <summary>
    /// Thin pass-throughs: the ResourceManager parses and keeps this data, and nothing is stored on
    /// this object.
    /// </summary>
    public void SetTextList(UnityEngine.Object asset, ResourceManager.TextureNamesType type)
    {
        rm.LoadTextList(asset, type);
    }

    public void SetIconTextrue(UnityEngine.Object asset)
    {
        rm.LoadIconTextrue(asset);
    }

    public void SetSpriteTextList(UnityEngine.Object asset, ResourceManager.SpriteTextType type)
    {
        rm.LoadSpriteList(asset, type);
    }

    /// <summary> ストーリー立ち絵 </summary> 
    public void SetStageBannerStoryTextrue(UnityEngine.Object asset)
    {
        rm.LoadStageBannerStoryTextrue(asset);
    }

  /// <summary>
  /// 合成結果
  /// </summary>
    #region MixResult

    private List<ulong> currentUseUnits = new List<ulong>(); // 合成中に消えたキャラの情報を保存
    #endregion


    public Dictionary<uint, ArenaList> PvPListDatas = new Dictionary<uint, ArenaList>();

    public Dictionary<uint, Dictionary<int, int>> PvPPointDatas = new Dictionary<uint, Dictionary<int, int>>();
    // 階段報酬
    public Dictionary<uint, Dictionary<int, ArenaFloorReward>> PvPFloorRewards = new Dictionary<uint, Dictionary<int, ArenaFloorReward>>();
    // 順位報酬
    public Dictionary<uint, Dictionary<int, ArenaRankingReward>> PvPRankingRewards = new Dictionary<uint, Dictionary<int, ArenaRankingReward>>();
    // 階段
    public Dictionary<uint, Dictionary<int, RankingTableData>> PvPRankingTable = new Dictionary<uint, Dictionary<int, RankingTableData>>();
    public PvPResultData pvpResultData;
    [System.NonSerialized]
    public int currentRankingArenaId;

    public Net.BoxData getPresentBoxData = new Net.BoxData();                       //!< 単体のプレゼントBOXデータ（コンテナ）
    public GetAllPresentBoxData allPresentBoxListData = new GetAllPresentBoxData(); //!< プレゼントBOXデータ（コンテナ）

}
