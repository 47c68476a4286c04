/*
 * Shows a selection number over a background sprite, toggling both together and reporting
 * visibility from the background.
 */
using UnityEngine;

public class UnitSelector : MonoBehaviour
{
	[SerializeField] private UISprite m_Bg;
	[SerializeField] private UILabel m_SelectNumber;

	public void SetText(string no)
	{
		m_SelectNumber.text = no.ToString();
	}

	public void SetEnable(bool isEnable)
	{
		m_Bg.enabled = m_SelectNumber.enabled = isEnable;
	}

	public bool IsEnable()
	{
		return m_Bg.enabled;
	}
}
