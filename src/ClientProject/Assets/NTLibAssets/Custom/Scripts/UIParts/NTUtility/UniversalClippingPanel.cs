/*
 * Widens a soft-clipped panel's clip width by the virtual resolution's width rate on enable. It
 * always scales from the region and softness captured in Awake, so repeated enables don't
 * compound.
 */
using UnityEngine;

public class UniversalClippingPanel : MonoBehaviour {

	[SerializeField]
	private UIPanel m_Panel;
	[SerializeField]
	private VirtualResolution m_VR;
	private Vector4 m_BaseClipping;
	private Vector2 m_BaseSoftness;

	void Awake()
	{
		if( m_Panel == null
			|| m_Panel.clipping != UIDrawCall.Clipping.SoftClip
			|| m_VR == null )
		{
			enabled = false;
			return;
		}

		m_BaseClipping = m_Panel.baseClipRegion;
		m_BaseSoftness = m_Panel.clipSoftness;

	}

	void OnEnable()
	{
		OnUpdateClipping();
	}

	private void OnUpdateClipping()
	{
		float uw = Mathf.Max( 1f, m_VR.GetUniversalWidthRate() );

		Vector4 clipping = m_Panel.baseClipRegion;
		clipping.z = uw * m_BaseClipping.z;
		m_Panel.baseClipRegion = clipping;

		Vector2 softness = m_BaseSoftness;
		// Softness grows by half the added width. For example, base width 800 at rate 1.5 gives
		// width 1200 and softness.x plus 200.
		softness.x += (clipping.z - m_BaseClipping.z) * 0.5f;
		m_Panel.clipSoftness = softness;
	}

}
