/*
 * Stores an int XORed with a random mask chosen at construction, and XORs again on read to recover
 * it, so m_Value never holds the plain number.
 */
using UnityEngine;
using System;

public class EntangledInt
{
	private int m_Value;
	private int m_Mask;

	private int _value
	{
		get { return m_Value ^ m_Mask; }
	}
		
	public EntangledInt()
	{
		_Initialize(0);
	}
	public EntangledInt( int i )
	{
		_Initialize(i);
	}
	
	~EntangledInt()
	{
	}

	public void UnRegister()
	{
	}

	private void _Initialize( int i )
	{
		m_Mask = UnityEngine.Random.Range(0,int.MaxValue);
		m_Value = i ^ m_Mask;
	}
	
	public int Value
	{
		get
		{
			return _value;
		}
		set
		{
			int e = value ^ m_Mask;
			if (m_Value != e)
			{
				m_Value = e;
			}
		}
	}

}
