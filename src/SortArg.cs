/*
 * Defines the sort kinds and tab kinds, their on-screen labels, and which sort kinds each screen
 * offers and in what order. It also holds one comparison per sort kind for unit items and one for
 * friend items. SORT_NAME and both comparison tables are indexed by (int)SortType, so their
 * entries must follow the enum's declared order. Most comparisons order by the chosen field and
 * use CompareSortUnitLv to break ties. CheckSortUnit and CheckSortFriend map a requested kind to
 * one the screen offers, and fall back to Type.
 */
using UnityEngine;

namespace SortUnit
{    
    /// <summary>
    /// ソート情報クラス
    /// </summary>
    public static class SortArg
    {
        #region ソートの種類
        [System.Flags]
        public enum SortType
        {
            /// <summary>
            /// Values run from 0 upward in declaration order, and each one is the index into
            /// SORT_NAME, UnitComparison and FriendComparison.
            /// </summary>
            Type,      // タイプ
            Id,        // No
            Attr,      // 系統
            Hp,        // HP
            AtkPow,    // 攻撃
            Level,     // レベル
            Cost,      // コスト
            Rare,      // レア
            Favorite,  // 好き？
            MixCount,  // 強化回数
            GetDate,   // 入手順
            HRank,     // Hランク
            AccTime,   // プレイ時間
            RegistOrder,  // 登録順(フレンド)
            /// <summary>
            /// Max equals the number of real kinds (14) and sizes the label and comparison arrays.
            /// It is not itself a sort kind.
            /// </summary>
            Max,
        }

        public enum TabType
        {
            Sort,
            Filter,
            /// <summary>
            /// Max sizes TAB_NAME to two entries.
            /// </summary>
            Max,
        }

        // タブの名前
        public static readonly string[] TAB_NAME = new string[(int)TabType.Max]
            {
                "ソート",
                "フィルタ",
            };

        // ソートの名前
        public static readonly string[] SORT_NAME = new string[(int)SortType.Max]
            { 
                "タイプ", "No", "系統", "HP", "攻撃", "レベル", "コスト", "レア", "お気に", "強化回数", "入手順", "Hランク", "プレイ", "登録順"
            };

        // 遷移時にボタンの並び順を変更する場合の指定 : ユニット画面
        public static readonly SortType[] SortUnitOrder = new SortType[]
            {
                SortType.Type,
                SortType.Attr,
                SortType.Level,
                SortType.Hp,
                SortType.AtkPow,
                SortType.Rare,
                SortType.Cost,
                SortType.Favorite,
                SortType.MixCount,
                SortType.GetDate,
            };

        // 遷移時にボタンの並び順を変更する場合の指定 : フレンド画面
        public static readonly SortType[] SortFriendOrder = new SortType[]
            {
                SortType.Type,
                SortType.Attr,
                SortType.Hp,
                SortType.AtkPow,
                SortType.Level,
                SortType.Rare,
                SortType.Favorite,
                SortType.HRank,
                SortType.AccTime,
                SortType.RegistOrder
            };

        // ユニット用の比較関数 (ソートの種類順)
        public static readonly System.Comparison<UnitInfo>[] UnitComparison = new System.Comparison<UnitInfo>[(int)SortArg.SortType.Max]
            {
                // タイプ
                (a, b) => a.type1 == b.type1 ? CompareSortUnitLv(a, b) : a.type1 - b.type1,
                // No
                (a, b) => (int)(a.unitData.chara_id - b.unitData.chara_id),
                // 属性
                (a, b) => a.attr == b.attr ? CompareSortUnitLv(a, b) : a.attr - b.attr,
                // HP
                (a, b) => a.hp == b.hp ? CompareSortUnitLv(a, b) : b.hp - a.hp,
                // ATK
                (a, b) => a.atk == b.atk ? CompareSortUnitLv(a, b) : b.atk - a.atk,
                // LEVEL
                (a, b) => (int)(a.unitData.chara_level == b.unitData.chara_level ? a.unitData.chara_id - b.unitData.chara_id : b.unitData.chara_level - a.unitData.chara_level),
                // コスト
                (a, b) => a.cost == b.cost ? CompareSortUnitLv(a, b) : b.cost - a.cost,
                // レア
                (a, b) => a.rare == b.rare ? CompareSortUnitLv(a, b) : b.rare - a.rare,
                // 好き？
                (a, b) => a.isFavorite == b.isFavorite ? CompareSortUnitLv(a, b) : b.isFavorite - a.isFavorite,
                // 強化回数
                (a, b) => a.unitData.growth_count == b.unitData.growth_count ? CompareSortUnitLv(a, b) : (int)(b.unitData.growth_count - a.unitData.growth_count),
                // 入手順
                (a, b) => (int)a.unitData.chara_no - (int)b.unitData.chara_no,
                // Hランク
                (a, b) => -1,
                // プレイ時間
                (a, b) => -1,
                // 登録順
                (a, b) => -1,
            };

        // フレンド用の比較関数 (ソートの種類順)
        public static readonly System.Comparison<FriendItem>[] FriendComparison = new System.Comparison<FriendItem>[(int)SortArg.SortType.Max]
            {
                // タイプ
                (a, b) => a.type1 == b.type1 ? CompareSortUnitLv(a, b) : a.type1 - b.type1,  
                // No
                (a, b) => -1,
                // 属性
                (a, b) => a.attr == b.attr ? CompareSortUnitLv(a, b) : a.attr - b.attr,
                // HP
                (a, b) => a.hp == b.hp ? CompareSortUnitLv(a, b) : b.hp - a.hp,
                // ATK
                (a, b) => a.atk == b.atk ? CompareSortUnitLv(a, b) : b.atk - a.atk,
                // LEVEL
                (a, b) => a.fm.leader.chara_level == b.fm.leader.chara_level ? a.type1 - b.type1 : (int)(b.fm.leader.chara_level - a.fm.leader.chara_level),
                // コスト
                (a, b) => a.cost == b.cost ? CompareSortUnitLv(a, b) : b.cost - a.cost,
                // レア
                (a, b) => a.rare == b.rare ? CompareSortUnitLv(a, b) : b.rare - a.rare,
                // 好き？
                (a, b) => a.isFavorite == b.isFavorite ? CompareSortUnitLv(a, b) : b.isFavorite - a.isFavorite,
                // 強化回数
                (a, b) => -1,
                // 入手順
                (a, b) => -1,
                // Hランク
                (a, b) => a.fm.playerData.u_status.player_rank == b.fm.playerData.u_status.player_rank ? CompareSortUnitLv(a, b) : (int)(b.fm.playerData.u_status.player_rank - a.fm.playerData.u_status.player_rank),
                // プレイ時間
                (a, b) => 0,
                // 登録順
                (a, b) => a.index - b.index,
            };
            
        #endregion ソートの種類

        /// <summary>
        /// Takes the longer of the two screen lists, which gives 10 with the current tables.
        /// </summary>
        public static readonly int MAX_SORT_BUTTON = Mathf.Max(SortArg.SortUnitOrder.Length, SortArg.SortFriendOrder.Length);

        /// <summary>
        /// Tie-breaker for units: ascending chara_id, then higher chara_level first, then higher
        /// ability_count first.
        /// </summary>
        private static int CompareSortUnitLv(UnitInfo a, UnitInfo b)
        {
            // Example: with the same chara_id, a at level 50 and b at level 30 give 30 - 50 = -20,
            // so a sorts first.
            return a.unitData.chara_id == b.unitData.chara_id ? (int)(a.unitData.chara_level == b.unitData.chara_level ? b.unitData.ability_count - a.unitData.ability_count : b.unitData.chara_level - a.unitData.chara_level) : (int)(a.unitData.chara_id - b.unitData.chara_id);
        }
        /// <summary>
        /// Tie-breaker for friends: ascending type1, then ascending leader chara_id, then higher
        /// leader chara_level first.
        /// </summary>
        private static int CompareSortUnitLv(FriendItem a, FriendItem b)
        {
            // The level and id come from the friend's leader data, not from the friend item
            // itself.
            return a.type1 == b.type1 ? (int)(a.fm.leader.chara_id == b.fm.leader.chara_id ? b.fm.leader.chara_level - a.fm.leader.chara_level : a.fm.leader.chara_id - b.fm.leader.chara_id) : a.type1 - b.type1;
        }

        // ソートの種類に応じた表示文字列を取得
        public static string GetString(FriendItem friendItem, SortArg.SortType sortType)
        {
            // Returns the value shown for a friend entry under the active sort. Level is read from
            // the leader. GetDate and every kind without a case return an empty string.
            switch (sortType)
            {
                case SortArg.SortType.Hp: return string.Format("{0}", friendItem.hp);
                case SortArg.SortType.AtkPow: return string.Format("{0}", friendItem.atk);
                case SortArg.SortType.Level: return string.Format("{0}", friendItem.fm.leader.chara_level);
                case SortArg.SortType.Cost: return string.Format("{0}", friendItem.cost);
                case SortArg.SortType.Rare: return string.Format("{0}", friendItem.rare);
                case SortArg.SortType.GetDate: return string.Empty;
            }

            return string.Empty;
        }

        private static string GetNoString(int id)
        {
            return string.Format("No. {0 : D3}", id);
        }

        // サポートしているかどうか確認
        public static SortArg.SortType CheckSortUnit(SortArg.SortType sortType)
        {
            // Returns sortType when the unit screen offers it, and otherwise the first entry,
            // Type. Example: HRank is not in SortUnitOrder, so it maps to Type.
            for (int i = 0, max = SortArg.SortUnitOrder.Length; i < max; ++i)
            {
                if (SortArg.SortUnitOrder[i] == sortType)
                {
                    return sortType;
                }
            }
            return SortArg.SortUnitOrder[0];
        }

        // サポートしているかどうか確認
        public static SortArg.SortType CheckSortFriend(SortArg.SortType sortType)
        {
            // Does the same check against the friend list. Id, Cost, MixCount and GetDate are
            // absent from that list, so they map to Type.
            for (int i = 0, max = SortArg.SortFriendOrder.Length; i < max; ++i)
            {
                if (SortArg.SortFriendOrder[i] == sortType)
                {
                    return sortType;
                }
            }
            return SortArg.SortUnitOrder[0];
        }
    }
}
