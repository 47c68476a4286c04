/*
 * One of the two ascending/descending buttons, with the Order value as its id. SetId records the
 * label's current colour, so Select can restore that colour and UnSelect can show it at half
 * brightness.
 */
using UnityEngine;

/// <summary>
/// ソート順番変更ボタン
/// </summary>
public class SortOrderButton : SortFilter 
{
    public enum Order
    {
        Ascending,  // 昇順
        Descending, // 降順
    }

	private Color m_CacheColor;

    public SortOrderButton()
    {
    }

    public void SetId(Order order)
    {
        m_Id = (int)order;

		// SetId must run before Select or UnSelect; otherwise they use a colour that was never
		// cached.
		m_CacheColor = m_ButtonText.color;
    }

    public bool IsReverse()
    {
        // Descending counts as reversed.
        return CheckType((int)Order.Descending);
    }

    public override void Select()
    {        
        m_Bg.color = Color.white;
        m_ButtonText.color = m_CacheColor;
    }

    public override void UnSelect()
    {
        m_Bg.color = Color.gray;
		// Example: a cached label colour (1, 0.8, 0.2) becomes (0.5, 0.4, 0.1), and stays fully
		// opaque.
		m_ButtonText.color = new Color(m_CacheColor.r*0.5f, m_CacheColor.g*0.5f, m_CacheColor.b*0.5f, 1.0f);
    }
}
