/*
 * An icon button whose id is a type value; its setup hook does nothing.
 */
using UnityEngine;

/// <summary>
/// ソート・フィルタ用タイプボタン
/// </summary>
public class SortFilterTypeIcon : SortFilterIcon 
{    
    public SortFilterTypeIcon()
    {
    }

    protected override void OnInialize()
    {
    }

    public int Type
    {
        get { return m_Id; }
        set { m_Id = value; }
    }
}
