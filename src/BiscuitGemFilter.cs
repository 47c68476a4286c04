/*
 * Filter categories for the biscuit and jewel shop list, starting with All.
 */
namespace Filter
{
    /// <summary>
    /// ビスケット・宝石ショップのフィルタ (FilterArg.BISCIUT_FILTER_NAME の並び)
    /// </summary>
    public enum BiscuitGemFilter
    {
        All,
        Card,
        Mix,
        Evo,
        SkillUp,
        AbiUp,
        Book,
        Jenny,
        Fp,
        Jewel,
        Limited,
        Sale,
    }
}
