using System;
using System.Collections.Generic;

namespace AIPattern
{
    /// <summary>
    /// AIの定数
    /// </summary>
    public static class Params
    {
        /// <summary>
        /// 反応パターンでスキル被弾のビットが始まる位置 (下位5bitは通常攻撃の属性1～5)
        /// </summary>
        public const int skillStartIndex = 5;
    }

    /// <summary>
    /// AIを持つキャラクター
    /// </summary>
    public interface IAIPatternChara
    {
        /// <summary>HP割合</summary>
        float _HpRatio { get; }
        /// <summary>ターン</summary>
        int _Turn { get; }
        /// <summary>デフォルトのAI行動タイプ</summary>
        AIType.Type _DefaultAI { get; }
        /// <summary>スキル封印されているかどうか</summary>
        bool _IsSkillSeal { get; }
        /// <summary>反応パターン (AIReactiveType.Flag)</summary>
        int _ReactiveType { get; }
        /// <summary>現在出てるデッキ全部</summary>
        IEnumerable<CharacterUnit> _AllCurrentDeck { get; }
    }

    /// <summary>
    /// ステートの種類
    /// </summary>
    public static class StateType
    {
        public enum Type
        {
            Normal,
            /// <summary>初期ステート</summary>
            Init,
            /// <summary>遷移だけを行うステート</summary>
            Switch,
        }
    }

    /// <summary>
    /// 遷移先の選び方
    /// </summary>
    public static class TransitType
    {
        public enum Type
        {
            /// <summary>割合 (メインは重み、サブは%)</summary>
            Percent,
            /// <summary>HP%以下</summary>
            Hp,
            /// <summary>ターン以上</summary>
            Turn,
            /// <summary>キャラIDが生存</summary>
            ALive,
            /// <summary>キャラIDが死亡</summary>
            Dead,
            /// <summary>反応パターン</summary>
            Reactive,
        }
    }

    /// <summary>
    /// 攻撃対象の選び方
    /// </summary>
    [Serializable]
    public class AIType
    {
        public enum Type
        {
            Target,
            LowHP,
            LowMaxHP,
            Current,
            Floor,
            Attr1,
            Attr2,
            Attr3,
            Attr4,
            Attr5,
            MinRange,
            MaxRange,
        }

        /// <summary>AIEnum.Type</summary>
        public int m_AIType = (int)AIEnum.Type.Default;
        /// <summary>Floorの攻撃地点(マス)</summary>
        public int m_mapX;
        public int m_mapY;
    }

    /// <summary>
    /// サブステートで指定するAI行動タイプ (AIType.Type + 指定なし/継続)
    /// </summary>
    public static class AIEnum
    {
        public enum Type
        {
            /// <summary>キャラのデフォルトに戻す</summary>
            Default = -1,
            /// <summary>今のタイプを続ける</summary>
            Keep = -2,
            Target = AIType.Type.Target,
            LowHP = AIType.Type.LowHP,
            LowMaxHP = AIType.Type.LowMaxHP,
            Current = AIType.Type.Current,
            Floor = AIType.Type.Floor,
            Attr1 = AIType.Type.Attr1,
            Attr2 = AIType.Type.Attr2,
            Attr3 = AIType.Type.Attr3,
            Attr4 = AIType.Type.Attr4,
            Attr5 = AIType.Type.Attr5,
            MinRange = AIType.Type.MinRange,
            MaxRange = AIType.Type.MaxRange,
        }
    }

    /// <summary>
    /// 行動
    /// </summary>
    public static class AIAction
    {
        public enum Type
        {
            Attack,
            Skill,
            Escape,
            Change,
            Resurrect,
            Create,
            Split,
            Buff,
        }
    }

    /// <summary>
    /// 攻撃地点の寄せ方
    /// </summary>
    public static class AIRange
    {
        public enum Type
        {
            /// <summary>範囲内のランダム</summary>
            Random,
            Near,
            Center,
            Far,
        }
    }

    /// <summary>
    /// ターン表示の種類
    /// </summary>
    [Serializable]
    public class AITurnType
    {
        public enum Type
        {
            Normal,
            Danger,
            Heal,
            Buff,
            Debuff,
            Escape,
            Change,
            Ressurect,
            Summon,
            Divide,
        }

        public int m_AITurnType;
    }

    /// <summary>
    /// 被弾の反応パターン
    /// </summary>
    [Serializable]
    public class AIReactiveType
    {
        [Flags]
        public enum Flag
        {
            None = 0,
            Attack1 = 1 << 0,
            Attack2 = 1 << 1,
            Attack3 = 1 << 2,
            Attack4 = 1 << 3,
            Attack5 = 1 << 4,
            Skill1 = Attack1 << Params.skillStartIndex,
            Skill2 = Attack2 << Params.skillStartIndex,
            Skill3 = Attack3 << Params.skillStartIndex,
            Skill4 = Attack4 << Params.skillStartIndex,
            Skill5 = Attack5 << Params.skillStartIndex,
        }
    }

    /// <summary>
    /// サブステートの種類
    /// </summary>
    [Serializable]
    public class AISubStateType
    {
        /// <summary>0:行動 1:ステート遷移判定</summary>
        public int m_AISubStateType;
        /// <summary>遷移判定の優先度 (小さい方が先)</summary>
        public int m_Priority;
    }

    /// <summary>
    /// サブステートの選択率
    /// </summary>
    [Serializable]
    public class AISelectType
    {
        /// <summary>重み</summary>
        public int m_Select = 1;
    }

    /// <summary>
    /// ステートの繰り返し回数
    /// </summary>
    [Serializable]
    public class AIRepeat
    {
        public int m_Repeat = 1;

        public int GetRepeatCount()
        {
            return m_Repeat;
        }
    }
}
