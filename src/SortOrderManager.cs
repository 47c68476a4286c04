/*
 * Keeps the ascending and descending buttons in step, so exactly one shows as selected. Initialize
 * must run first, to give each button its order and cache its label colour. SetSelect then selects
 * descending when isReverse is true and ascending otherwise.
 */
using UnityEngine;

public class SortOrderManager : MonoBehaviour 
{
    [SerializeField]
    private SortOrderButton m_OrderAscending = null;
    [SerializeField]
    private SortOrderButton m_OrderDescending = null;
    
    public SortOrderManager()
    {        
    }

    public void Initialize()
    {
        m_OrderAscending.SetId(SortOrderButton.Order.Ascending);
        m_OrderDescending.SetId(SortOrderButton.Order.Descending);
    }

    public void SetSelect(bool isReverse)
    {
        if (isReverse)
        {
            m_OrderAscending.UnSelect();
            m_OrderDescending.Select();
        }
        else
        {
            m_OrderAscending.Select();
            m_OrderDescending.UnSelect();
        }
    }
}
