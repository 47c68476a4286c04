/*
 * An icon button whose id is an attribute value; its setup hook does nothing.
 */
using UnityEngine;

/// <summary>
/// ソート・フィルタ用属性ボタン
/// </summary>
public class SortFilterAttrIcon : SortFilterIcon 
{    
    public SortFilterAttrIcon()
    {
    }

    protected override void OnInialize()
    {
    }

    public int Attr
    {
        get { return m_Id; }
        set { m_Id = value; }
    }
}
