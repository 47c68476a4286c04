/*
 * Base for the sort and filter buttons. It holds the id the button stands for and the NGUI
 * background sprite, label and click-message component assigned in the Inspector. Shared helpers
 * route the click, set the label, and show or hide the button. Each subclass decides how the
 * selected and unselected states look.
 */
using UnityEngine;

/// <summary>
/// ソートボタン共通 : シンプルタイプ
/// ソート以外にもフィルタにも利用したいので名前を変更した
/// </summary>
public abstract class SortFilter : MonoBehaviour
{
    protected int m_Id = 0;
    [SerializeField]
    protected UISprite m_Bg = null;
    [SerializeField]
    protected UILabel m_ButtonText = null;
    [SerializeField]
    protected UIButtonMessage m_ButtonMessage = null;

    public abstract void Select();
    public abstract void UnSelect();

    protected void SetFunc(GameObject target, string funcName)
    {
        m_ButtonMessage.target = target;
        m_ButtonMessage.functionName = funcName;
    }

    protected void SetText(string text)
    {
        if (m_ButtonText == null)
        {
            return;
        }
        m_ButtonText.text = text;
    }

    public void SetEnable(bool isEnable)
    {
        this.gameObject.SetActive(isEnable);
    }

    public bool CheckType(int type)
    {
        return m_Id == type;
    }
}
