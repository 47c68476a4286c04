/*
 * Base for icon buttons that show selection by tinting. The icon is white when selected and gray
 * when not, and so is the background when one is assigned. SetEvent stores the id, routes the
 * click, calls the subclass hook, and then shows the button.
 */
using UnityEngine;

/// <summary>
/// ソート・フィルタ用ボタン : 選択時にアイコンで選択状態にするタイプ
/// </summary>
public abstract class SortFilterIcon : SortFilter
{
    [SerializeField]
    private UISprite m_IconSprite = null;

    protected abstract void OnInialize();

    public void SetEvent(int id, GameObject target, string funcName)
    {
        m_Id = id;
        SetFunc(target, funcName);
        // Must come after the m_Id assignment, because hooks such as the rarity button's read the
        // id to build their label.
        this.OnInialize();
        SetEnable(true);
    }

    protected void SetSpriteName(string spriteName)
    {
        m_IconSprite.spriteName = spriteName;
    }

    public override void Select()
    {
        if (m_Bg)
        {
            m_Bg.color = Color.white;    
        }
        m_IconSprite.color = Color.white;
    }

    public override void UnSelect()
    {
        if (m_Bg)
        {
            m_Bg.color = Color.gray;
        }
        m_IconSprite.color = Color.gray;
    }
}
