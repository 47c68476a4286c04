/*
 * Pooled tab button: SetEvent stores the tab type as its sequence id, shows the matching TAB_NAME
 * entry and points its UIButtonMessage at the named handler on target. Select and UnSelect tint
 * label and sprite white or gray.
 */
using UnityEngine;
using TS.Database;
using CYSAREX;

public class SortTabButton : DataObjectPool
{
	[SerializeField] UILabel m_TabLabel;
	[SerializeField] UIButtonMessage m_Event;
	[SerializeField] UISprite m_Button;
	[SerializeField] GameObject m_SRT;

	void Start()
	{
	}

	public void SetEvent( SortUnit.SortArg.TabType tabType, GameObject target, string funcName )
	{
		m_SeqId = ( int )tabType;
		SetText( SortUnit.SortArg.TAB_NAME[ ( int )tabType ] );
		SetFunc( target, funcName );
	}

	void SetFunc( GameObject target, string funcName )
	{
		m_Event.target = target;
		m_Event.functionName = funcName;
	}

	/// <summary>
	/// Keeps the current z.
	/// </summary>
	public void SetPosition( float x, float y )
	{
		transform.localPosition = new Vector3( x, y, transform.localPosition.z );
	}

	void SetText( string text )
	{
		m_TabLabel.text = text;
	}

	public void Select()
	{
		m_TabLabel.color = Color.white;
		m_Button.color = Color.white;

	}

	public void UnSelect()
	{
		m_TabLabel.color = Color.gray;
		m_Button.color = Color.gray;
	}

	/// <summary>
	/// Needs a Collider on the same object.
	/// </summary>
	public void SetCollider( bool isEnable )
	{
		GetComponent<Collider>().enabled = isEnable;
	}
}
