/*
 * A rarity icon button that labels itself with the rarity minus one and tints its label along with
 * the icon.
 */
using UnityEngine;

/// <summary>
/// ソート・フィルタ用レアボタン
/// </summary>
public class SortFilterRareIcon : SortFilterIcon
{
    public SortFilterRareIcon()
    {
    }

    protected override void OnInialize()
    {
        // SetEvent stores Rare before this runs. Example: Rare 4 is shown as "3".
        SetText((Rare - 1).ToString());
    }

    public int Rare
    {
        get { return m_Id; }
        set { m_Id = value; }
    }

    public override void Select()
    {
        base.Select();
        m_ButtonText.color = Color.white;
    }

    public override void UnSelect()
    {
        base.UnSelect();
        m_ButtonText.color = Color.gray;
    }
}
