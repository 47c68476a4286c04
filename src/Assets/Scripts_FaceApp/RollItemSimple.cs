/*
 * Arranges a list of items on a ring around this object and turns the ring as a caller reports a
 * fractional display position, resizing, shifting and dimming each item by how far it is from the
 * front. ReloadItemList, run from Awake, places the items and picks the scale and move delegates
 * for the configured axis. OnEmulate then turns the position into an integer angle, rotates the
 * transform through Rolling, and on a change of displayed index enables colliders and tweeners
 * only on that item. Angles are kept as integers where 65535 equals 360 degrees.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

// 回転するアイテムリストにおいて、
// アイテムの数が5個以下
// アイテムのfront配置が1つ
// であることを前提としたアイテムリスト管理。

public class RollingItemControllerSimple : MonoBehaviour 
{
	/// <summary>
	/// Scale delegates also write the factor f, which runs from m_ScaleRate at the back to 1 at the
	/// front; the move and colour steps reuse it.
	/// </summary>
	private delegate Vector3 ScaleFunc( int index , ref float f );
	private delegate void MoveFunc( GameObject gobj , float f );

	[Flags]
	private enum RollingAxis
	{
		XPlus	= 1 << 0 ,
		XMinus	= 1 << 1 ,
		YPlus	= 1 << 2 ,
		YMinus	= 1 << 3 ,
	}

	public int DefaultIndex { set { m_DefaultIndex = value; } }

	[SerializeField]
	private int m_DefaultIndex ;

	public List<GameObject> ItemList { get { return m_ItemList ; } }

	// 編集された変数
	[SerializeField]
	private List<GameObject> m_ItemList	= new List<GameObject>() ;

	[SerializeField]
	private RollingAxis m_RollingAxis	= RollingAxis.YMinus ;

	[SerializeField]
	private float m_ScaleRate		= 0.8f ;

	[SerializeField]
	private float m_RotateDistance	= -100 ;

	[SerializeField]
	private float m_MoveDistance	= 25 ;

	[SerializeField]
	private bool m_IsAutoInitPosition = true ;
	
	[SerializeField]
	private bool m_IgnoreColliderWithoutTop = true ;

	// 計算または内部保持する変数
	private ScaleFunc m_ScaleFunc ;
	private MoveFunc m_MoveFunc ;

	private int m_RotDegree ;
	private int m_CurrentRot ;
	private int m_DispIndex ;

	void Awake()
	{
		ReloadItemList() ;
	}
	
	public void ReloadItemList()
	{
		m_DispIndex = Mathf.Max( 0 , m_DefaultIndex ) ;
		// Angle per item in integer units: with 4 items, 65535 / 4 = 16383, about 90 degrees.
		m_RotDegree = ( m_ItemList.Count > 0 ) ? 65535 / m_ItemList.Count : 0 ;
		m_CurrentRot = m_RotDegree * m_DispIndex ;
		
		// Besides the axis, this assigns m_ScaleFunc and m_MoveFunc, which Rolling calls, so
		// ReloadItemList must run before OnEmulate.
		var axis		= GetRotAxisValue() ;
		if( m_IsAutoInitPosition == true )
		{
			var offPos		= new Vector3( 0 , 0 , m_RotateDistance ) ;
			
			for( int i = 0 ; i < m_ItemList.Count ; i ++ )
			{
				// Item i sits (i - m_DispIndex) steps round the axis from the front, offset by
				// m_RotateDistance along z.
				var rot = Quaternion.Euler( axis * ( ConvHexDeg2Deg(m_RotDegree) * ( i - m_DispIndex ) ) ) ;
				var pos	= rot * offPos ;
				m_ItemList[i].transform.localPosition = pos ;
			}
		}
	}

	public void OnEmulate( int dispIndex , float dispPoint )
	{
		// With 4 items and dispPoint 1.5, floor(16383 * 1.5) = 24574 units, about 135 degrees.
		int degDelta = Mathf.FloorToInt( m_RotDegree * dispPoint ) ;

		// Masking to 16 bits compares the angles modulo 0x10000, so an unchanged angle returns
		// early without touching any transform.
		int delta = ( m_CurrentRot - degDelta ) & 0x0000ffff ;

		if( delta == 0 ){ return ; }	// 変化なしを検出する
		
		m_CurrentRot	= degDelta ;

		// 表示が変わったらビューを更新する
		if( m_DispIndex != dispIndex )
		{
			m_DispIndex = dispIndex ;
			UpdateCollisionMask() ;
			UpdateEffectMask() ;
		}

		Rolling( Conv2Vector(degDelta) ) ;
	}

	void Rolling( Vector3 rot )
	{
		transform.localRotation = Quaternion.Euler( rot ) ;
		
		for( int i = 0 ; i < m_ItemList.Count ; i ++ )
		{
			float f = 1 ;
			m_ItemList[i].transform.localScale = m_ScaleFunc( i , ref f ) ;
			m_MoveFunc( m_ItemList[i] , f ) ;
			// The parent transform is rotated, so each item's world rotation is reset to keep it
			// unrotated on screen.
			m_ItemList[i].transform.rotation = Quaternion.identity ;
			UpdateColorMask( m_ItemList[i] , f ) ;
		}
	}


	void UpdateCollisionMask()
	{
		if( m_IgnoreColliderWithoutTop == false ){ return ; }
		
		for( int i = 0 ; i < m_ItemList.Count ; i ++ )
		{
			var bc = m_ItemList[i].GetComponent<BoxCollider>();
			if( bc != null )
			{
				// Only the displayed item keeps its BoxCollider enabled.
				bc.enabled = ( i == m_DispIndex ) ;
			}
		}
	}

	void UpdateEffectMask()
	{
		for( int i = 0 ; i < m_ItemList.Count ; i ++ )
		{
			var bc = m_ItemList[i].GetComponentInChildren<UITweener>();
			if( bc != null )
			{
				bc.enabled = ( i == m_DispIndex ) ;
			}
		}
	}

	void UpdateColorMask( GameObject gobj , float f )
	{
		var widgets = gobj.GetComponentsInChildren<UIWidget>() ;
		if( widgets == null ){ return ; }

		var min		= m_ScaleRate ;
		var max		= 1 ;
		// Maps f from [m_ScaleRate, 1] to [0, 1] and then to a grey level of 0.4 to 1.0; with
		// m_ScaleRate 0.8 and f 0.9, fc is 0.5 and the grey level 0.7.
		var delta	= 1.0f / ( max - min ) ;
		
		var fc		= delta * ( f - min ) ;
		
		var cm		= 0.4f + 0.60f * fc ;
		
		var color	= new Color( cm , cm , cm ) ;
		
		foreach( var widget in widgets )
		{
			widget.color = color ;
		}
	}

	// 拡大縮小用
	Vector3 ScaleFuncX( int index , ref float f )
	{
		var	rotx = Conv2Vector( m_CurrentRot ).x ;      // アイテムの現在の回転角度のx角度を取る

		var defDeg = ConvHexDeg2Deg( m_RotDegree )	;

		// The item's slot angle is measured from m_DefaultIndex, not from the displayed index.
		var defRot = defDeg * -( m_DefaultIndex - index ) ;

		var rto = rotx - defRot ;

		// A cosine of 1 at the front gives f = 1; a cosine of -1 directly behind gives f =
		// m_ScaleRate.
		var cosx = Mathf.Cos( rto * Mathf.Deg2Rad ) ;
		// 角度に応じた大きさに変化させる
		f = m_ScaleRate + ( 1.0f - m_ScaleRate ) * ( ( cosx + 1.0f ) / 2.0f ) ;
		
		return new Vector3( f , f ) ;
	}
	
	Vector3 ScaleFuncY( int index , ref float f )
	{
		// Reads the angle back from the transform set in Rolling rather than from m_CurrentRot.
		var	rotx = transform.localEulerAngles.y ;

		var defDeg = ConvHexDeg2Deg( m_RotDegree )	;

		var defRot = defDeg * ( index - m_DefaultIndex ) ;

		var rto = rotx - defRot ;

		var cosx = Mathf.Cos( rto * Mathf.Deg2Rad ) ;

		// 角度に応じた大きさに変化させる
		f = m_ScaleRate + ( 1.0f - m_ScaleRate ) * ( ( cosx + 1.0f ) / 2.0f ) ;
		
		return new Vector3( f , f ) ;
	}

	Vector3 ScaleFuncDummy( int index , ref float f )
	{
		return Vector3.one ;
	}

	
	void MoveFuncX( GameObject gobj , float f )
	{
		var min = m_ScaleRate ;
		var max = 1 ;
		var del = 1.0f / ( max - min ) ;
		// lrf maps f to -1..1, so the item shifts from -m_MoveDistance at the back to
		// +m_MoveDistance at the front, -25 to 25 by default.
		var lrf	= ( ( del * ( f - min ) * 2 ) - 1 ) ;
		
		var pos = gobj.transform.localPosition ;
		pos.x = lrf * m_MoveDistance ;
		gobj.transform.localPosition = pos ;
	}
	
	void MoveFuncY( GameObject gobj , float f )
	{
		var min = m_ScaleRate ;
		var max = 1 ;
		var del = 1.0f / ( max - min ) ;
		var lrf	= ( ( del * ( f - min ) * 2 ) - 1 ) ;
		
		var pos = gobj.transform.localPosition ;

		pos.y = lrf * m_MoveDistance ;
		gobj.transform.localPosition = pos ;
	}

	void MoveFuncDummy( GameObject gobj , float f )
	{
	}
	

	private Vector3 Conv2Vector( int rot )
	{
		// X flags are tested first, so a value with both X and Y bits rotates about X.
		if( ( m_RollingAxis & (RollingAxis.XPlus|RollingAxis.XMinus) ) > 0 )
		{
			return new Vector3( ConvHexDeg2Deg(rot) , 0 ) ;
		}
		if( ( m_RollingAxis & (RollingAxis.YPlus|RollingAxis.YMinus) ) > 0 )
		{
			return new Vector3( 0 , ConvHexDeg2Deg(rot) ) ;
		}

		return Vector3.zero ;
	}
	
	private float ConvHexDeg2Deg( int rot )
	{
		return ( ( float )rot / 65535 ) * 360 ;
	}

	private Vector3 GetRotAxisValue()
	{
		if( ( m_RollingAxis & (RollingAxis.XPlus|RollingAxis.XMinus) ) > 0 )
		{
			m_ScaleFunc = ScaleFuncX ;
			m_MoveFunc = MoveFuncX ;
			// Only an exact XPlus gives right; XMinus or XPlus|XMinus gives left.
			return ( m_RollingAxis == RollingAxis.XPlus ) ? Vector3.right : Vector3.left ;
		}
		if( ( m_RollingAxis & (RollingAxis.YPlus|RollingAxis.YMinus) ) > 0 )
		{
			m_ScaleFunc = ScaleFuncY ;
			m_MoveFunc = MoveFuncY ;
			return ( m_RollingAxis == RollingAxis.YPlus ) ? Vector3.up : Vector3.down ;
		}
		
		// With no axis flag set, items keep scale 1 and are not shifted.
		m_ScaleFunc = ScaleFuncDummy ;
		m_MoveFunc = MoveFuncDummy ;
		
		return Vector3.zero ;
	}
}
