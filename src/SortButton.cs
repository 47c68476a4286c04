/*
 * A text button that stands either for a sort kind or for a biscuit/gem filter. Both share the
 * single m_Id from SortFilter, so SortType and BiscuitGemFilter are two views of the same int, and
 * the last SetEvent call decides which view is meaningful. SetEvent routes the click to target's
 * funcName, takes the label from the matching name table, and shows the button unselected.
 * Selection shows only as label colour: yellow when selected, white when not.
 */
using UnityEngine;

/// <summary>
/// ソート用ボタン
/// </summary>
public class SortButton : SortFilter 
{
    public SortButton()
    {
    }

    public void SetEvent(SortUnit.SortArg.SortType sortType, GameObject target, string funcName)
    {
        SortType = sortType;
        SetFunc(target, funcName);
        // The label index is the enum's int value, so SORT_NAME must hold an entry for every
        // SortType below Max.
        SetText(SortUnit.SortArg.SORT_NAME[(int)this.SortType]);

        // Every setup leaves the button unselected and active.
        UnSelect();
        SetEnable(true);
    }

    public void SetEvent(Filter.BiscuitGemFilter filterType, GameObject target, string funcName)
    {
        this.BiscuitGemFilter = filterType;
        SetFunc(target, funcName);
        SetText(Filter.FilterArg.BISCIUT_FILTER_NAME[(int)this.BiscuitGemFilter]);

        UnSelect();
        SetEnable(true);
    }

    public bool CheckType(SortUnit.SortArg.SortType sortType)
    {
        return this.SortType == sortType;
    }

    public bool CheckType(Filter.BiscuitGemFilter filterType)
    {
        return this.BiscuitGemFilter == filterType;
    }

    /// <summary>
    /// ソートIDを返す
    /// </summary>
    /// <value>The type of the sort.</value>
    public SortUnit.SortArg.SortType SortType 
    {
        get { return (SortUnit.SortArg.SortType)m_Id; }
        private set { m_Id = (int)value; }
    }
    public Filter.BiscuitGemFilter BiscuitGemFilter
    {
        get { return (Filter.BiscuitGemFilter)m_Id; }
        private set { m_Id = (int)value; }
    }

    public override void Select()
    {
        m_ButtonText.color = Color.yellow;
    }

    public override void UnSelect()
    {
        m_ButtonText.color = Color.white;
    }
}
