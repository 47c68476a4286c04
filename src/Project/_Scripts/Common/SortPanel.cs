/*
 * Drives a sort and filter panel. InitResource builds the sort button grid, three groups of filter
 * icons and the tab pool once, and each Initialize overload binds the first buttons to a list of
 * choices and hides the rest. Button presses edit m_EditData, a working copy, and only
 * OnPressDecide passes it to the decide callback. Awake points that callback at SetHomeUnitSort,
 * which writes the choice into the user info and saves it. Handlers are bound by method name
 * strings, so renaming an OnPress method breaks its button unless the string changes too.
 */
using UnityEngine;
using CYSAREX;
using TS.Database;
using System;
using System.Collections.Generic;
using Filter;

public class SortPanel : MonoBehaviour
{
	/// <summary>
	/// Number of filter icons created per group; the icon arrays below are sized from these, and
	/// InitResource fills every slot.
	/// </summary>
	public const int MAX_TYPE = 11;
	public const int MAX_ATTR = 7;
	public const int MAX_RARE = 7;

	/// <summary>
	/// Tab slots pooled by SortTabManager; ROW_ITEM and the SPACE and PADDING values feed
	/// CulcTabLayout, which places at most ROW_ITEM tabs per row.
	/// </summary>
	const int MAX_TAB = 2;
	const int ROW_ITEM = 5;
	const float SPACE_X = 190.0f;
	const float PADDING_X = 7.5f;
	const float SPACE_Y = 55;
	const float PADDING_Y = 12.5f;

	[SerializeField] GameObject m_TypeFilterRoot;
	[SerializeField] GameObject m_AttrFilterRoot;
	[SerializeField] GameObject m_RareFilterRoot;

	[SerializeField] GameObject m_SortRoot;
	[SerializeField] GameObject m_FilterRootButton;
	[SerializeField] GameObject m_SortRootButton;
	[SerializeField] SortOrderManager m_SortOrderManager;
	[SerializeField] SortFilterTypeIcon m_FilterTypePrefab;
	[SerializeField] SortFilterAttrIcon m_FilterAttrPrefab;
	[SerializeField] SortFilterRareIcon m_FilterRarePrefab;

	[SerializeField] SortButton m_SortButtonPrefab;
	private SortButton[] m_SortButtonList;
	private SortFilterTypeIcon[] m_FilterTypeButtonList = new SortFilterTypeIcon[ MAX_TYPE ];
	private SortFilterAttrIcon[] m_FilterAttrButtonList = new SortFilterAttrIcon[ MAX_ATTR ];
	private SortFilterRareIcon[] m_FilterRareButtonList = new SortFilterRareIcon[ MAX_RARE ];

	Action<DataHomeSortFilter> m_DecideCallback;

	/// <summary>
	/// Size of the sort button array, taken as the larger of the sort list limit and the gem filter
	/// list limit.
	/// </summary>
	static readonly int MAX_SORT_BUTTON = Mathf.Max( Filter.FilterArg.MAX_FILTER_BUTTON, SortUnit.SortArg.MAX_SORT_BUTTON );
	int m_NumSortButton;
	int m_NumItem;
	/// <summary>
	/// Working copy changed by the button handlers; it reaches sortfilter only through the decide
	/// callback.
	/// </summary>
	DataHomeSortFilter m_EditData;
	/// <summary>
	/// Last decided state; Awake starts it with everything selected.
	/// </summary>
	public DataHomeSortFilter sortfilter = default( DataHomeSortFilter );

	/// <summary>
	/// Slot of the shown tab; UpdateSelectItem compares against it to ignore presses on the tab
	/// already shown.
	/// </summary>
	int m_SelectIndex;

	[SerializeField] Tween m_Tween;
	[SerializeField] TweenAlpha m_TweenChangeTab;
	[SerializeField] SortTabManager m_SortTabManager;

	bool IsInit{ get; set; }

	public DataHomeSortFilter dataSortfilter { get { return sortfilter; } }

	/// <summary>
	/// Binds the panel to the unit sort list at startup with everything selected, so decisions go
	/// to OnPressDecideSortUnit.
	/// </summary>
	void Awake()
	{
		sortfilter.SelectAll();
		Initialize( SortUnit.SortArg.SortUnitOrder, sortfilter, OnPressDecideSortUnit);

	}
	public void OnPressDecideSortUnit(DataHomeSortFilter dataSortfilter)
	{
		SetHomeUnitSort(dataSortfilter);
	
	}

	/// <summary>
	/// Stores the decided state but writes only the sort choice and its direction to the user info
	/// before saving; the filter bits stay in sortfilter and are not written here.
	/// </summary>
	public void SetHomeUnitSort(DataHomeSortFilter data)
	{
		sortfilter = data;
		SingleObject<ExternalData>.instance.userInfo.unitSortNo = sortfilter.CurrentSelect;
		SingleObject<ExternalData>.instance.userInfo.unitSortOrderReverse = sortfilter.CurrentOrderReverse;
		SingleObject<ExternalData>.instance.userInfo.Save();
	}

	/// <summary>
	/// Guarded by IsInit so the prefabs are instantiated once however often Initialize runs; every
	/// use of the sort button indexer needs this to have run first.
	/// </summary>
	public void InitResource()
	{
		if( IsInit ) return;
		IsInit = true;

		m_SortButtonList = new SortButton[ MAX_SORT_BUTTON ];
		int num = 4;
		for( int i = 0; i < SortUnit.SortArg.MAX_SORT_BUTTON; i ++ )
		{
			this[ i ] = Instantiate( m_SortButtonPrefab ) as SortButton;
			CYSAREX.Utility.SetParentIdentity( m_SortRoot, this[ i ].gameObject );
			// Four buttons per row, 120 apart, centred on zero: with num 4, x runs -180, -60, 60,
			// 180, and i 5 lands at x -60, y -80 on the second row.
			float x = ( num - 1 ) * -0.5f * 120f +  ( i % num * 120f ) ;
			float y = i / num * -80f;
			this[ i ].transform.localPosition = new Vector3( x, y, 0.0f );
		}


		num = 7;
		for( int i = 0; i < MAX_TYPE; i ++ )
		{
			m_FilterTypeButtonList[ i ] = Instantiate( m_FilterTypePrefab ) as SortFilterTypeIcon;
			CYSAREX.Utility.SetParentIdentity( m_TypeFilterRoot, m_FilterTypeButtonList[ i ].gameObject );
			// Seven icons per row, 70 apart: x runs -210 to 210, so the 11 type icons fill a row
			// of 7 and a second row of 4 starting at x -210, y -65.
			float x = ( num - 1 ) * -0.5f * 70f +  ( i % num * 70f ) ;
			float y = i / num * -65f;
			m_FilterTypeButtonList[ i ].transform.localPosition = new Vector3( x, y, 0.0f );
		}
		num = 7;
		for( int i = 0; i < MAX_ATTR; i ++ )
		{
			m_FilterAttrButtonList[ i ] = Instantiate( m_FilterAttrPrefab ) as SortFilterAttrIcon;
			CYSAREX.Utility.SetParentIdentity( m_AttrFilterRoot, m_FilterAttrButtonList[ i ].gameObject );
			float x = ( num - 1 ) * -0.5f * 70f +  ( i % num * 70f ) ;
			float y = i / num * -65f;
			m_FilterAttrButtonList[ i ].transform.localPosition = new Vector3( x, y, 0.0f );
		}
		num = 7;
		for( int i = 0; i < MAX_RARE; i ++ )
		{
			m_FilterRareButtonList[ i ] = Instantiate( m_FilterRarePrefab ) as SortFilterRareIcon;
			CYSAREX.Utility.SetParentIdentity( m_RareFilterRoot, m_FilterRareButtonList[ i ].gameObject );
			float x = ( num - 1 ) * -0.5f * 70f +  ( i % num * 70f ) ;
			float y = i / num * -60f;
			m_FilterRareButtonList[ i ].transform.localPosition = new Vector3( x, y, 0.0f );
		}
	

		// The order buttons and the tab pool are set up after the grids exist.
		m_SortOrderManager.Initialize();
		m_SortTabManager.Initialize( MAX_TAB );

	}
	
	/// <summary>
	/// When enabled, the order buttons are marked from m_EditData.CurrentOrderReverse.
	/// </summary>
	void SetEnableSortButton( bool enable, bool reverse = false )
	{
		m_SortRootButton.SetActive( enable );
		if( enable ) SetOrderMask( m_EditData.CurrentOrderReverse );
	}

	void SetOrderMask( bool reverse )
	{
		m_SortOrderManager.SetSelect( reverse );
	}

	/// <summary>
	/// Hides sort buttons from index up to the created count; Initialize passes the number of bound
	/// items so only the unused buttons disappear.
	/// </summary>
	void ClearSortType( int index = 0 )
	{
		for( ; index < SortUnit.SortArg.MAX_SORT_BUTTON; index ++ )
		{
			this[ index ].SetEnable( false );
		}
	}



	void SetEnableFilterButton( bool enable )
	{
		m_FilterRootButton.SetActive( enable );
	}

	void ClearFilterIcon()
	{
		foreach( var item in m_FilterTypeButtonList )
		{
			item.SetEnable( false );
		}
		foreach( var item in m_FilterAttrButtonList )
		{
			item.SetEnable( false );
		}
		foreach( var item in m_FilterRareButtonList )
		{
			item.SetEnable( false );
		}
	}

	/// <summary>
	/// Binds the first sortList.Length buttons to sort types with OnPressSortUnit, hides the rest,
	/// the filter area and the tabs, then shows the order buttons and marks the current choice.
	/// sortList must be no longer than the number of buttons created.
	/// </summary>
	public void Initialize( SortUnit.SortArg.SortType[] sortList, DataHomeSortFilter current, Action< DataHomeSortFilter > decideCallback )
	{
		InitResource();

		m_NumItem = sortList.Length;
		for( int i = 0 ; i < m_NumItem; i ++ )
		{
			this[ i ].SetEvent( sortList[ i ], gameObject, "OnPressSortUnit" );
		}

		m_EditData = current;
		SetDecideCallback( decideCallback );

		ResetTab();
		ClearSortType( m_NumItem );
		ClearFilterIcon();
		SetEnableFilterButton( false );

		SetEnableSortButton( true, m_EditData.CurrentOrderReverse );
		MaskSortType( ( SortUnit.SortArg.SortType )current.CurrentSelect );
	}

	/// <summary>
	/// Gem shop variant: the same steps, but buttons call OnPressFilterGemShop and the order
	/// buttons stay hidden.
	/// </summary>
	public void Initialize( Filter.BiscuitGemFilter[] filterList, DataHomeSortFilter current, Action< DataHomeSortFilter > decideCallback )
	{
		InitResource();

		ResetTab();

		m_EditData = current;

		m_NumItem = filterList.Length;
		for( int i = 0 ; i < m_NumItem; i ++ )
		{
			this[ i ].SetEvent( filterList[ i ], gameObject, "OnPressFilterGemShop" );
		}
		SetDecideCallback( decideCallback );

		ClearSortType( m_NumItem );
		ClearFilterIcon();
		SetEnableFilterButton( false );

		SetEnableSortButton( false, false );
		MaskSortType( ( Filter.BiscuitGemFilter )current.CurrentSelect );
	}

	/// <summary>
	/// Re-binds every filter icon and marks it from the matching bit field; used after ClearAll or
	/// SelectAll rewrite the bits.
	/// </summary>
	void MaskFilterButton()
	{
		for( int i = 0; i < m_FilterTypeButtonList.Length; ++ i)
		{
			int index = i + 1;
			MaskFilterButton( m_FilterTypeButtonList[ i ], index, 
			                 	"OnPressFilterType", m_EditData.BitType
			                );
		}

		for( int i = 0; i < m_FilterAttrButtonList.Length; ++ i)
		{
			int index = i + 1;
			MaskFilterButton( m_FilterAttrButtonList[ i ], index, 
			                 	"OnPressFilterAttr", m_EditData.BitAttr
			                );
		}

		for( int i = 0; i < m_FilterRareButtonList.Length; ++ i)
		{
			int index = i + 1;
			MaskFilterButton( m_FilterRareButtonList[ i ], index, 
			                 	"OnPressFilterRare", m_EditData.BitRare
			                );
		}
	}

	/// <summary>
	/// Icon i is given index i + 1, so bit 0 of each mask is never shown: the third icon (i 2) gets
	/// index 3 and is selected when bitMask &amp; 8 is non-zero.
	/// </summary>
	void MaskFilterButton( SortFilterIcon filterIcon, int index, string funcName, int bitMask )
	{
		filterIcon.SetEvent( index, gameObject, funcName );
		if( ( bitMask & ( 1 << index ) ) > 0 )
		{
			filterIcon.Select();
		}
		else
		{
			filterIcon.UnSelect();
		}
	}

	/// <summary>
	/// The change tween replays on every tab change, including values that match no case.
	/// </summary>
	void OnChangeTab( SortUnit.SortArg.TabType tab )
	{
		switch( tab )
		{
		case SortUnit.SortArg.TabType.Sort:
			OnViewToUnit();
			break;
		case SortUnit.SortArg.TabType.Filter:
			OnViewToUnitFilter();
			break;
		default:
			break;
		}
		m_TweenChangeTab.Play( true );
	}

	/// <summary>
	/// Sort view: shows the bound sort buttons, hides every filter icon and the filter root, and
	/// marks the selected type and direction again.
	/// </summary>
	void OnViewToUnit()
	{

		ClearFilterIcon();

		for( int i = 0 ; i < m_NumItem; i ++ )
		{
			this[ i ].SetEnable( true );
		}
		SetEnableFilterButton( false );

		SetEnableSortButton( true, m_EditData.CurrentOrderReverse );
		MaskSortType( ( SortUnit.SortArg.SortType )m_EditData.CurrentSelect );
	}

	/// <summary>
	/// Filter view: hides all sort buttons and the order buttons, then binds and marks the filter
	/// icons from the current bits.
	/// </summary>
	void OnViewToUnitFilter()
	{

		ClearSortType( 0 );
		ClearFilterIcon();
		SetEnableFilterButton( true );

		SetEnableSortButton( false, false );

		for( int i = 0; i < m_FilterTypeButtonList.Length; ++ i)
		{
			int index = i + 1;
			MaskFilterButton( m_FilterTypeButtonList[ i ], index, 
			                 	"OnPressFilterType", m_EditData.BitType
			                );
		}

		for( int i = 0; i < m_FilterAttrButtonList.Length; ++ i)
		{
			int index = i + 1;
			MaskFilterButton( m_FilterAttrButtonList[ i ], index, 
			                 	"OnPressFilterAttr", m_EditData.BitAttr
			                );
		}

		for( int i = 0; i < m_FilterRareButtonList.Length; ++ i)
		{
			int index = i + 1;
			MaskFilterButton( m_FilterRareButtonList[ i ], index, 
			                 	"OnPressFilterRare", m_EditData.BitRare
			                );
		}
	}

	/// <summary>
	/// Selects the button whose type matches and unselects the other bound buttons; buttons past
	/// m_NumItem are left as they are.
	/// </summary>
	public void MaskSortType( SortUnit.SortArg.SortType sortType )
	{
		int maxEnableNum = Mathf.Min( m_NumItem, MAX_SORT_BUTTON );
		for( int i = 0; i < maxEnableNum; i ++ )
		{
			if( this[ i ].CheckType( sortType ) )
			{
				this[ i ].Select();
			}
			else
			{
				this[ i ].UnSelect();
			}
		}
	}

	public void MaskSortType( Filter.BiscuitGemFilter filterType )
	{
		int maxEnableNum = Mathf.Min( m_NumItem, MAX_SORT_BUTTON );
		for( int i = 0; i < maxEnableNum; i ++ )
		{
			if( this[ i ].CheckType( filterType ) )
			{
				this[ i ].Select();
			}
			else
			{
				this[ i ].UnSelect();
			}
		}
	}

	void SetDecideCallback( Action< DataHomeSortFilter > callback )
	{
		m_DecideCallback = callback;
	}

	/// <summary>
	/// Activates the panel at once; callback runs when the tween-in finishes.
	/// </summary>
	public void Enable( Action callback )
	{
		SetEnable( true );

		m_Tween.isOn = true;
		m_Tween.callWhenTweenIn = callback;
	}

	/// <summary>
	/// Starts the tween-out; the panel stays active until it ends, then callback runs before
	/// deactivation, so callback must not be null.
	/// </summary>
	public void Disable( Action callback )
	{
		m_Tween.isOn = false;
		m_Tween.callWhenTweenOut = () =>
		{
			callback();
			SetEnable( false );
		};
	}
	void SetEnable( bool isEnable )
	{
		gameObject.SetActive( isEnable );
	}

	public bool IsEnable()
	{
		return gameObject.activeSelf;
	}


	/// <summary>
	/// Pressing the direction already set does nothing.
	/// </summary>
	void OnPressOrder( GameObject gobj )
	{
		SortOrderButton button = gobj.GetComponent< SortOrderButton >();

		bool reverse = button.IsReverse();
		if( reverse == m_EditData.CurrentOrderReverse ) return;

		m_EditData.CurrentOrderReverse = reverse;
		SetOrderMask( reverse );
	}

	/// <summary>
	/// Reads the sort type from the pressed button, ignores repeats and updates only the working
	/// copy; nothing is saved until decide.
	/// </summary>
	void OnPressSortUnit( GameObject gobj )
	{
		SortButton button = gobj.GetComponent< SortButton >();

		int type = ( int )button.SortType;
		if( type == m_EditData.CurrentSelect ) return;

		m_EditData.CurrentSelect = type;
		MaskSortType( button.SortType );
	}

	void OnPressFilterGemShop( GameObject gobj )
	{
		SortButton button = gobj.GetComponent< SortButton >();

		int type = ( int )button.BiscuitGemFilter;
		if( type == m_EditData.CurrentSelect ) return;

		m_EditData.CurrentSelect = type;
		MaskSortType( button.BiscuitGemFilter );

	}

	/// <summary>
	/// Toggles bit 1 &lt;&lt; icon.Type: with Type 3 the mask is 8, cleared if set and set
	/// otherwise, and the icon is marked to match.
	/// </summary>
	void OnPressFilterType( GameObject gobj )
	{
		SortFilterTypeIcon icon = gobj.GetComponent< SortFilterTypeIcon >();

		int mask = 1 << icon.Type;
		if( ( m_EditData.BitType & mask ) > 0 )
		{
			m_EditData.BitType &= ~mask;
			icon.UnSelect();
		}
		else
		{
			m_EditData.BitType |= mask;
			icon.Select();
		}
	}

	/// <summary>
	/// Same toggle, on the attribute bits.
	/// </summary>
	void OnPressFilterAttr( GameObject gobj )
	{
		SortFilterAttrIcon icon = gobj.GetComponent< SortFilterAttrIcon >();
		int mask = 1 << icon.Attr;
		if( ( m_EditData.BitAttr & mask ) > 0 )
		{
			m_EditData.BitAttr &= ~mask;
			icon.UnSelect();
		}
		else
		{
			m_EditData.BitAttr |= mask;
			icon.Select();
		}
	}

	/// <summary>
	/// Same toggle, on the rarity bits.
	/// </summary>
	void OnPressFilterRare( GameObject gobj )
	{
		SortFilterRareIcon icon = gobj.GetComponent< SortFilterRareIcon >();
		int mask = 1 << icon.Rare;
		if( ( m_EditData.BitRare & mask ) > 0 )
		{
			m_EditData.BitRare &= ~mask;
			icon.UnSelect();
		}
		else
		{
			m_EditData.BitRare |= mask;
			icon.Select();
		}
	}

	/// <summary>
	/// Hands the working copy to the callback; with no callback set the press has no effect.
	/// </summary>
	void OnPressDecide()
	{
		if( m_DecideCallback != null )
		{
			m_DecideCallback( m_EditData );
		}
	}

	/// <summary>
	/// Resets the filter bits through the data object and redraws the icons from them.
	/// </summary>
	void OnPressClearAll()
	{
		m_EditData.ClearAll();
		MaskFilterButton();
	}

	void OnPressSelectAll()
	{
		m_EditData.SelectAll();
		MaskFilterButton();
	}

	/// <summary>
	/// Null until InitResource has run.
	/// </summary>
	SortButton this[ int index ]
	{
		get{ return m_SortButtonList[ index ]; }
		set{ m_SortButtonList[ index ] = value; }
	}

	void CreateTokkouTabManager()
	{
		m_SortTabManager.Initialize( MAX_TAB );
	}

	/// <summary>
	/// Shows two tabs, Sort in slot 0 and Filter in slot 1, lays them out, selects the first and
	/// turns the tab panel on; Initialize hides the panel again through ResetTab, so this must come
	/// after Initialize.
	/// </summary>
	public void CreateUnitTab()
	{
		
		List<SortUnit.SortArg.TabType> tabList;


		tabList = new List<SortUnit.SortArg.TabType>(){
			SortUnit.SortArg.TabType.Sort,
			SortUnit.SortArg.TabType.Filter
		};
		m_SortTabManager.SetItem( gameObject, tabList );

		CulcTabLayout( tabList.Count );

		SetSelectItem( 0 );
		m_SortTabManager.OnActive( true );
	}

	void ResetTab()
	{
		m_SelectIndex = 0;
		m_SortTabManager.OnActive( false );
	}

	

	/// <summary>
	/// With 2 tabs: rowNum 2, colNum 1 and startPos.x -95, so the tabs sit at x -95 and 95, y 0;
	/// tabs wrap after ROW_ITEM per row.
	/// </summary>
	void CulcTabLayout( int numItem )
	{
		int rowNum = Mathf.Min( numItem, ROW_ITEM );
		int colNum = Mathf.CeilToInt( numItem / ( float )ROW_ITEM );
		Vector2 startPos = new Vector2( ( rowNum - 1 ) * ( SPACE_X / 2 ) * -1 , ( colNum - 1 ) * SPACE_Y );
		Vector2 size = new Vector2( rowNum * SPACE_X + PADDING_X * 2.0f , colNum * SPACE_Y + PADDING_Y * 2.0f );
		Vector2 center = new Vector2( 0, ( colNum - 1 ) * SPACE_Y / 2 );
		for( int i = 0; i < numItem; i ++ )
		{
			// i / ROW_ITEM is integer division before the cast, so i 7 gives col 1, row 2.
			int col = Mathf.FloorToInt( ( float )( i / ROW_ITEM ) );
			int row = i - col * ROW_ITEM;
			m_SortTabManager[ i ].SetPosition( startPos.x + row * SPACE_X, startPos.y - col * SPACE_Y );
		}
	}

	void SetSelectTab( int index )
	{
		m_SortTabManager.SetSelect( index );
	}

	void SetTabCollider( bool isEnable )
	{
		m_SortTabManager.SetCollider( isEnable );
	}

	/// <summary>
	/// The button's SeqId, which SortTabButton.SetEvent fills from its tab type, is used both as
	/// slot and as TabType, so each tab type must sit in the slot equal to its value, as
	/// CreateUnitTab arranges.
	/// </summary>
	void OnPressSortTab( GameObject gobj )
	{
		SortTabButton tabButton = gobj.GetComponent< SortTabButton >();
		UpdateSelectItem( tabButton.SeqId );
}

	void UpdateSelectItem( int index )
	{
		if( m_SelectIndex == index ) return;

		SetSelectItem( index );

		OnChangeTab( ( SortUnit.SortArg.TabType )index );
	}

	void SetSelectItem( int index )
	{
		m_SelectIndex = Mathf.Clamp( index, 0, MAX_TAB );

		SetSelectTab( index );
	}

	/// <summary>
	/// Pool of tab buttons kept under m_CacheRoot; buttons in use are parented to m_TabRoot.
	/// Initialize must run before any other member.
	/// </summary>
	[ Serializable ]
	public class SortTabManager
	{
		DataObjectPoolList<SortTabButton> m_TabPoolList;
		[SerializeField] SortTabButton m_TabInstance;
		[SerializeField] GameObject m_TabRoot;
		[SerializeField] GameObject m_UIPanel;
		[SerializeField] GameObject m_CacheRoot;
		[SerializeField] Transform m_SRT;

		public void Initialize( int numPool )
		{
			m_TabPoolList = new DataObjectPoolList<SortTabButton>( m_CacheRoot, m_TabInstance, numPool );
		}

		/// <summary>
		/// Activates slots 0 to count - 1 for the given tab types and returns the remaining slots
		/// up to MAX_TAB to the cache root.
		/// </summary>
		public void SetItem( GameObject eventTarget, List<SortUnit.SortArg.TabType> tabType )
		{
			int numTab = tabType.Count;

			for( int i = 0; i < numTab; i ++ )
			{
				OnActive( eventTarget, tabType[ i ], i );
			}
			for( int i = numTab; i < MAX_TAB; i ++ )
			{
				OnDeactive( i );
			}
		}

		/// <summary>
		/// Stops at the first unused slot, so slots in use are expected to run contiguously from 0.
		/// </summary>
		public void SetCollider( bool isEnable )
		{
			for( int i = 0; i < MAX_TAB; i ++ )
			{
				SortTabButton tab = this[ i ];
				if( !tab.IsUse ) break;

				this[ i ].SetCollider( isEnable );
			}
		}

		/// <summary>
		/// Unselects the tabs in use, then selects slot selectNo.
		/// </summary>
		public void SetSelect( int selectNo )
		{
			for( int i = 0; i < MAX_TAB; i ++ )
			{
				SortTabButton tab = this[ i ];
				if( !tab.IsUse ) break;

				this[ i ].UnSelect( );
			}

			SortTabButton select = this[ selectNo ];
			select.Select();
		}

		public void OnActive( bool isActive )
		{
			m_UIPanel.SetActive( isActive );
		}

		/// <summary>
		/// A slot already in use is left untouched, so calling SetItem again does not re-bind its
		/// event or tab type.
		/// </summary>
		void OnActive( GameObject eventTarget, SortUnit.SortArg.TabType eventType, int slot )
		{
			SortTabButton button = m_TabPoolList.FindSlot( slot );

			if( button.IsUse ) return;
			button.IsUse = true;

			CYSAREX.Utility.SetParentIdentity( m_TabRoot, button.gameObject );

			button.SetEvent( eventType, eventTarget, "OnPressSortTab" );
		
		}

		/// <summary>
		/// Moves a released button back under the cache root.
		/// </summary>
		void OnDeactive( int slot )
		{
			SortTabButton button = m_TabPoolList.FindSlot( slot );
			if( !button.IsUse ) return;

			button.IsUse = false;
			button.transform.parent = m_CacheRoot.transform;
		}

		public SortTabButton this[ int slot ]
		{
			get { return m_TabPoolList.FindSlot( slot ); }
		}
	}
}
