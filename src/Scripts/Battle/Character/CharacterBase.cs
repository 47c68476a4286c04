/*
 * Abstract base for battle characters that keeps all per-character state in one Info object and
 * exposes it through properties. Setting unitData fills that object once from master data: HP,
 * attack and defense for the character's level plus bonus stats, the chain rate, both skills with
 * their text, and an AI pattern controller. Subclasses shape behaviour through hooks: getHPInt and
 * getMaxHPInt build the HP holders, SetAIList receives the AI list, and virtual properties feed
 * the AI. SetBattleMode must run before unitData is set, because PvP mode changes which defense
 * table and skill ids are read there.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


using AIPattern;

/// <summary>
/// キャラクターの基本情報(最大HP, 攻撃力, 防御, エネミー属性, エネミータイプ, ボスかどうか等)
/// </summary>
public abstract class CharacterBase : MonoBehaviour, AIPattern.IAIPatternChara
{
    protected CharacterBase() { }

    /// <summary>
    /// 攻撃の種類(通常攻撃 / スキル / 奥義)
    /// </summary>
    public enum UseAttackType
    {
        Attack,
        Skill,
        Secret,
        /// <summary>
        /// Normal is an alias, so Normal and Attack compare equal.
        /// </summary>
        Normal = Attack,    // 通常攻撃 (Attack と同じ)
    }

    /// <summary>
    /// Infoクラス
    /// プロパティの実装を簡易にするため作成
    /// </summary>
    public class Info
    {
        /// <summary>
        /// The EntangledInt fields stay null until unitData is set, which is why the hp, maxHp,
        /// baseHp and uniqueId getters check for null. The power, def and max_chakra getters do not
        /// check.
        /// </summary>
        public EntangledInt uniqueId;         ///< ユニークID.戦闘で使うデータで, デッキから編成するたびに番号が付与される
        public EntangledInt baseHp;             ///< 最大HP(回復スキル発動でHPが回復しても減らない素のHP)
        public EntangledInt hp;                 ///< HP
        public EntangledInt maxHp;              ///< 最大HP
        public EntangledInt power;             ///< 攻撃力
        public EntangledInt def;                ///< 防御力
        public EntangledInt max_chakra;         ///< チャクラゲージ最大値

        public string skillText = string.Empty;  ///< スキル説明
        public string secretText = string.Empty;  ///< スキル説明

        public Net.CharaData unitData;          ///< キャラクターマスタ(生データ)
        public Unit unit;                       ///< キャラクターマスタ

        public Vector2 mapPosition;             ///< マップ座標

        public Vector2 push;                    ///< 押し戻し位置

        public Skill skill;                     ///< スキル
        public Skill secret;                     ///< スキル
        /// <summary>
        /// Has a default of 40 and is not changed anywhere in this class.
        /// </summary>
        public float radius = 40.0f;            ///< 半径
        /// <summary>
        /// Stored as a fraction; the unitData setter converts it from a percent.
        /// </summary>
        public float chainRate;                 ///< チェインゲージ回転率
        public AIType.Type aiType;            ///< AIタイプ

        public AIPatternController pattern;     ///< AIパターン
        public int wIndex;                      ///< 同一キャラ判定ID
        public WaveInfo.Type enemyType;         ///< エネミータイプ
        public IVector2 enterPosition;          ///< 入場位置

        public int bossId;                      ///< ボスキャラ判定ID

        public BossBase.Parts bossParts;        ///< ボスパーツタイプ

        public int dropCoin;                    ///< ドロップストーン
        public bool isDropCard;                 ///< カードドロップ
        public DropGem.Rarity dropGemRarity; ///< ジェムドロップ
    };

    /// <summary>
    /// 固有ＩＤ
    /// </summary>
    public int uniqueId { get { return info.uniqueId == null ? -1 : info.uniqueId.Value; } }
    /// <summary>
    /// 最大HP(回復スキル発動でHPが回復しても減らない素のHP)
    /// </summary>
    public int baseHp { get { return info.baseHp == null ? 0 : info.baseHp.Value; } }
    /// <summary>
    /// HP
    /// </summary>
    public int hp
    {
        get { return info.hp == null ? 0 : info.hp.Value; }
        protected set
        {
            // The first write creates the holder, and the next line then clamps the value into it.
            if (info.hp == null) info.hp = new EntangledInt(value);
            // maxHp reads 0 while its holder is missing, so every write clamps to 0 until unitData
            // has run. With maxHp 1000, a write of 1200 stores 1000 and a write of -50 stores 0.
            info.hp.Value = Mathf.Clamp(value, 0, this.maxHp);
        }
    }
    /// <summary>
    /// 最大HP
    /// </summary>
    public int maxHp { get { return info.maxHp == null ? 0 : info.maxHp.Value; } protected set { if (info.maxHp != null) info.maxHp.Value = value; } }
    /// <summary>
    /// 攻撃力
    /// </summary>
    public int power { get { return info.power.Value; } }
    /// <summary>
    /// 防御力
    /// </summary>
    public int def { get { return info.def.Value; } }
    /// <summary>
    /// 生存状況
    /// </summary>
    public bool isAlive { get { return hp > 0; } }
    /// <summary>
    /// ユニットデータにセット(セットされたら変更禁止)
    /// </summary>
    public Net.CharaData unitData
    {
        get { return info.unitData; }
        protected set
        {
            // Any assignment after the first is ignored, so the stats derived below are computed
            // only once per object.
            if (info.unitData != null)
            {
                return;
            }

            ExternalData externalData = SingleObject<ExternalData>.instance;

            // Read from battleMode, which is why SetBattleMode has to be called first.
            bool isPvP = battleMode == GameConfig.BattleMode.PvP;

            info.unitData = value;
            info.unit = externalData.GetUnit(info.unitData.chara_id);

            // Level HP plus the bonus plus_s. For example, 900 at the current level with a plus_s
            // of 100 gives 1000, which seeds maxHp, hp and baseHp.
            int hpValue = info.unit.GetHp(info.unitData.chara_level) + (int)info.unitData.plus_s;
            // A subclass can supply its own holder through these hooks; when a hook is null, a
            // plain EntangledInt is used.
            info.maxHp = getMaxHPInt != null ? getMaxHPInt(hpValue) : new EntangledInt(hpValue);

            info.hp = getHPInt != null ? getHPInt(hpValue) : new EntangledInt(hpValue);
            // Always a plain holder, even when the hooks are set.
            info.baseHp = new EntangledInt(hpValue);
            info.power = new EntangledInt(info.unit.GetAtk(info.unitData.chara_level) + (int)info.unitData.plus_a);
            // In PvP the defense comes from the PvP table; otherwise it comes from the normal
            // table. In both cases plus_d is added.
            info.def = new EntangledInt((isPvP ? info.unit.GetDefPvP(info.unitData.chara_level) : info.unit.GetDef(info.unitData.chara_level)) + (int)info.unitData.plus_d);
            info.max_chakra = new EntangledInt(info.unit.chakuraMax);

            // The master value is a percent; for example, 150 becomes 1.5.
            info.chainRate = info.unit.chainRate * 0.01f;
            // PvP selects separate skill ids for both the skill and the secret.
            info.skill = externalData.GetSkill(isPvP ? info.unit.skillIdPvP : info.unit.skillId);
            info.secret = externalData.GetSkill(isPvP ? info.unit.sSkillIdPvP : info.unit.sSkillId);
            // An id of 0 skips the language lookup, so the text stays empty.
            if (info.skill.id != 0)
            {
                info.skillText = externalData.GetLanguageData(info.skill.langNameID);
            }

            if (info.secret.id != 0)
            {
                info.secretText = externalData.GetLanguageData(info.secret.langNameID);
            }

            AIPatternList patternList = externalData.GetAIData((int)info.unit.aiid);

            // The controller is given this character, so later reads of aiType go through it.
            info.pattern = new AIPatternController(this, patternList);

            // Subclass hook; the base version does nothing.
            this.SetAIList(patternList);
        }
    }
    /// <summary>
    /// キャラクター名
    /// </summary>
    public string unitName { get { return info.unit.nameJP; } }
    /// <summary>
    /// キャラクター下の名前
    /// </summary>
    public string unitNameSecond { get { return info.unit.name2; } }
    /// <summary>
    /// スキル説明
    /// </summary>
    public virtual string skillText { get { return info.skillText; } }
    /// <summary>
    /// スキル
    /// </summary>
    public Skill skill { get { return info.skill; } }
    /// <summary>
    /// スキル説明
    /// </summary>
    public virtual string secretText { get { return info.secretText; } }
    /// <summary>
    /// スキル
    /// </summary>
    public Skill secret { get { return info.secret; } }
    /// <summary>
    /// クリエイターズアイコンのID
    /// </summary>
    public string criIcon { get { return info.unit.criId; } }
    /// <summary>
    /// 画像のID
    /// </summary>
    public int ImageId { get { return info.unit.imageId; } }
    /// <summary>
    /// マップ座標
    /// </summary>
    public Vector2 mapPosition { get { return info.mapPosition; } set { info.mapPosition = value; } }
    /// <summary>
    /// 属性
    /// </summary>
    public int attribute { get { return info.unit != null ? info.unit.attr : 0; } }
    /// <summary>
    /// 属性2
    /// </summary>
    public int attribute2 { get { return info.unit != null ? info.unit.attr2 : 0; } }
    /// <summary>
    /// ノリ属性
    /// </summary>
    public int paramType { get { return info.unit.type; } }
    /// <summary>
    /// ノリ属性2
    /// </summary>
    public int paramType2 { get { return info.unit.type2; } }
    /// <summary>
    /// 押し戻し位置
    /// </summary>
    public Vector2 push { get { return info.push; } set { info.push = value; } }
    /// <summary>
    /// 半径
    /// </summary>
    public float radius { get { return info.radius; } }
    /// <summary>
    /// チェインゲージ回転率
    /// </summary>
    public float chainRate { get { return info.chainRate; } }
    /// <summary>
    /// エンブレムエフェクト名称
    /// </summary>
    public string mountEffectName { get { return info.unit.mountEffect; } }
    /// <summary>
    /// 最大チャクラ
    /// </summary>
    public int max_chakra { get { return info.max_chakra.Value; } }
    /// <summary>
    /// マップ座標(補整無)
    /// </summary>
    public Vector2 mapIntPosition { get { return Map.ToIntPosition(this.mapPosition); } }
    /// <summary>
    /// 同一キャラ判定ID
    /// </summary>
    public int wIndex { get { return info.wIndex; } set { info.wIndex = value; } }
    /// <summary>
    /// エネミータイプ
    /// </summary>
    public WaveInfo.Type enemyType { get { return info.enemyType; } set { info.enemyType = value; } }
    /// <summary>
    /// フィールドスキルID
    /// </summary>
    public uint fieldSkillId { get { return info.unit.fieldSkillId; } }




    /// <summary>
    /// HP割合
    /// </summary>
    public float _HpRatio { get { return (float)hp / (float)maxHp; } }
    /// <summary>
    /// ターン
    /// </summary>
    public virtual int _Turn { get { return 0; } }
    /// <summary>
    /// 名前
    /// </summary>
    public virtual string _Name { get { return this.unitName; } }
    /// <summary>
    /// 種類
    /// </summary>
    public virtual AIType.Type _DefaultAI { get { return AIType.Type.Target; } }
    /// <summary>
    /// スキル封印されているかどうか
    /// </summary>
    public virtual bool _IsSkillSeal { get { return true; } }
    /// <summary>
    /// AIID
    /// </summary>
    public virtual int AIID { get { return 0; } }
    /// <summary>
    /// 反応パターン
    /// </summary>
    public virtual int _ReactiveType { get { return 0; } }
    /// <summary>
    /// 反応パターン
    /// </summary>
    public abstract void AddReactiveType(AIPattern.AIReactiveType.Flag flag);
    /// <summary>
    /// 現在出てるデッキ全部
    /// </summary>
    public virtual System.Collections.Generic.IEnumerable<CharacterUnit> _AllCurrentDeck { get { return null; } }
    /// <summary>
    /// AI情報をセットする
    /// </summary>
    protected virtual void SetAIList(AIPatternList list) { }

    /// <summary>
    /// 戦闘中使用するAIタイプを取得・設定
    /// </summary>
    public AIPattern.AIType.Type aiType { get { return this.info.pattern.GetAIType(); } set { this.info.aiType = value; } }
    /// <summary>
    /// Returns the value last written through the aiType setter, while the aiType getter asks the
    /// pattern controller, so the two can differ.
    /// </summary>
    public AIPattern.AIType.Type GetDefaultAIType() { return this.info.aiType; }

    /// <summary>
    /// ターゲットにされるかどうかステータス
    /// </summary>
    public bool isTarget { get { return info.enemyType != WaveInfo.Type.NoTarget; } }

    /// <summary>
    /// ボスかどうか
    /// </summary>
    public bool isBoss { get { return info.enemyType == WaveInfo.Type.Boss; } }

    /// <summary>
    /// 中ボスかどうか
    /// </summary>
    public bool isMBoss { get { return info.enemyType == WaveInfo.Type.MBoss; } }

    /// <summary>
    /// 入場位置
    /// </summary>
    public IVector2 enterPosition { get { return info.enterPosition; } set { info.enterPosition = value; } }

    /// <summary>
    /// ボスID
    /// </summary>
    public int bossId { get { return info.bossId; } set { info.bossId = value; } }

    /// <summary>
    /// ボスパーツタイプ
    /// </summary>
    public BossBase.Parts bossParts { get { return info.bossParts; } set { info.bossParts = value; } }

    /// <summary>
    /// ボスパーツかどうか
    /// </summary>
    public bool isBossParts { get { return bossParts != BossBase.Parts.Invalid; } }

    /// <summary>
    /// ドロップコイン
    /// </summary>
    public int dropCoin { get { return info.dropCoin; } set { info.dropCoin = value; } }

    /// <summary>
    /// カードドロップフラグ
    /// </summary>
    public bool isDropCard { get { return info.isDropCard; } set { info.isDropCard = value; } }

    /// <summary>
    /// ドロップカードレアリティ
    /// </summary>
    public int dropCardRarity { get { return SingleObject<ExternalData>.instance.GetUnit(info.unit.dropId).rare; } }

    /// <summary>
    /// ドロップカードID
    /// </summary>
    public uint dropCardId { get { return info.unit.dropId; } }

    /// <summary>
    /// ドロップジェムレアリティ
    /// </summary>
    public DropGem.Rarity dropGemRarity { get { return info.dropGemRarity; } set { info.dropGemRarity = value; } }

    /// <summary>
    /// ドロップジェムかどうか
    /// </summary>
    public bool isDropGem { get { return dropGemRarity == DropGem.Rarity.None ? false : true; } }

    /// <summary>
    /// バトルモードを設定
    /// </summary>
    public void SetBattleMode(GameConfig.BattleMode mode)
    {
        this.battleMode = mode;
    }
    /// <summary>
    /// Stays Normal unless SetBattleMode runs before unitData is set.
    /// </summary>
    protected GameConfig.BattleMode battleMode = GameConfig.BattleMode.Normal;

    public abstract void BattleUpdate();

    /// <summary>
    /// Created with each instance, so properties can be read before unitData fills it.
    /// </summary>
    protected Info info = new CharacterBase.Info();

    protected UseAttackType atkType;

    /// <summary>
    /// Optional factories for the hp and maxHp holders, each called with the computed HP value.
    /// </summary>
    protected System.Func<int, EntangledInt> getHPInt;
    protected System.Func<int, EntangledInt> getMaxHPInt;

    /// <summary>
    /// ボスのゲージ表示をセットする
    /// </summary>
    public void SetBossHPGauge(BattleVSGaugeModule bvgm)
    {
        // Passes the hp and maxHp holders themselves rather than their int values.
        bvgm.SetLife(info.hp, info.maxHp);
        bvgm.SetAttribute(this.attribute);
    }

    /// <summary>
    /// Unity calls this when the object is destroyed; it drops the references to master data.
    /// </summary>
    void OnDestroy()
    {
        info.unit = null;
        info.unitData = null;
    }
};
