/*
 * Holds the labels and display order for the biscuit/gem filter buttons. It also has static
 * helpers that narrow a list of SortUnit.ParamBase items by type, attribute or rarity. Each helper
 * pair works the same way: the List<int> overload folds the chosen values into a 32-bit mask, then
 * the int overload keeps only the items whose own value has its bit set in that mask. The result
 * is a new list built by FindAll. An empty selection gives mask 0, so the result is empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Filter
{    
    /// <summary>
    /// フィルタ情報クラス
    /// </summary>
    public static class FilterArg
    {
        // フィルタボタンの名前
        public static readonly string[] BISCIUT_FILTER_NAME = new string[]
            {
                "すべて", "キャラ", "強化素材", "覚醒素材", "発素材", "練素材", "コモン\nセンス", "ジェニー", "FP", "念宝石", "期間限定", "セール中"
            };

        // 表示する順番
        public static readonly BiscuitGemFilter[] FilterBiscuitGemOrder = new BiscuitGemFilter[]
            {
                BiscuitGemFilter.All,
                BiscuitGemFilter.Card,
                BiscuitGemFilter.Mix,
                BiscuitGemFilter.Evo,
                BiscuitGemFilter.SkillUp,
                BiscuitGemFilter.AbiUp,
                BiscuitGemFilter.Book,
                BiscuitGemFilter.Jenny,
                BiscuitGemFilter.Fp,
                BiscuitGemFilter.Jewel,
                BiscuitGemFilter.Limited,
                BiscuitGemFilter.Sale,
            };

        /// <summary>
        /// The button count follows this order table. SortButton indexes BISCIUT_FILTER_NAME by the
        /// filter's int value, so that table must keep one label per filter value.
        /// </summary>
        public static readonly int MAX_FILTER_BUTTON = FilterArg.FilterBiscuitGemOrder.Length;

        /// <summary>
        /// 指定したタイプのみにフィルタ
        /// </summary>
        public static List<T> FilterType<T>(List<T> paramBase, List<int> types) where T : SortUnit.ParamBase
        {
            int hit = 0;
            foreach(int type in types)
            {
                // Each value sets one bit, and & 0x1f keeps the shift within 0..31. Example: types
                // {1, 3} give 0b1010 = 10. A duplicate value sets the same bit again with no
                // effect.
                hit |= 1 << (type & 0x1f);
            }
            return FilterType<T>(paramBase, hit);
        }

        /// <summary>
        /// 指定したタイプのみにフィルタ
        /// </summary>
        public static List<T> FilterType<T>(List<T> paramBase, int bitType) where T : SortUnit.ParamBase
        {
            // An item passes when the bit for its type1 is set. With mask 10, type1 = 3 passes (8
            // & 10 = 8) and type1 = 2 fails (4 & 10 = 0).
            return paramBase.FindAll( pb => (bitType & (1 << pb.type1)) > 0 );
        }

        /// <summary>
        /// 指定した属性のみにフィルタ
        /// </summary>
        public static List<T> FilterAttr<T>(List<T> paramBase, List<int> attrs) where T : SortUnit.ParamBase
        {
            int hit = 0;
            foreach(int attr in attrs)
            {
                // Builds the mask the same way as FilterType, but from attribute values.
                hit |= 1 << (attr & 0x1f);
            }
            return FilterAttr<T>(paramBase, hit);
        }

        /// <summary>
        /// 指定した属性のみにフィルタ
        /// </summary>
        public static List<T> FilterAttr<T>(List<T> paramBase, int bitAttr) where T : SortUnit.ParamBase
        {
            // Keeps the items whose attr bit is set in the mask.
            return paramBase.FindAll( pb => (bitAttr & (1 << pb.attr)) > 0 );
        }

        /// <summary>
        /// 指定したレアのみにフィルタ
        /// </summary>
        public static List<T> FilterRare<T>(List<T> paramBase, List<int> rares) where T : SortUnit.ParamBase
        {
            int hit = 0;
            foreach(int rare in rares)
            {
                // Builds the mask the same way as FilterType, but from rarity values.
                hit |= 1 << (rare & 0x1f);
            }
            return FilterRare<T>(paramBase, hit);
        }

        /// <summary>
        /// 指定したレアのみにフィルタ
        /// </summary>
        public static List<T> FilterRare<T>(List<T> paramBase, int bitRare) where T : SortUnit.ParamBase
        {
            // Keeps the items whose rare bit is set in the mask.
            return paramBase.FindAll( pb => (bitRare & (1 << pb.rare)) > 0 );
        }
    }
}
