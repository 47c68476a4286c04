/*
 * Shows a unit list as a vertically scrolling grid of rows, five units per row, and builds row
 * objects only near the visible area. Initialize turns the given characters into UnitListData
 * entries. CreateUnitList then filters and sorts them, may put a blank entry in front, sizes the
 * collider and table from the row count, and spawns the first rows. Each frame, Update lets
 * UpdateList spawn any row at the scroll position that has no object yet, and
 * GetScrollPositionUnits slices the shared units list for that row. ResetSceneBack rebuilds rows
 * from the current scroll position using the list already prepared.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollUnitList : InfiniteScrollBase
{
	/// <summary>
	/// Row GameObjects collected from table's children by CorrectUnitList; DestroyUnitList destroys
	/// and empties them.
	/// </summary>
	List<GameObject> listItems = new List<GameObject>();
	UnitFilter filter;
	InfiniteScrollItemBase.SortType sortType;
	InfiniteScrollItemBase.SortOrder sortOrder;
	/// <summary>
	/// Working list after filtering, sorting and the optional blank entry; row n reads entries n*5
	/// to n*5+4 from it.
	/// </summary>
	public List<InfiniteScrollItemUnitList.UnitListData> units;
	List<InfiniteScrollItemUnitList.UnitListData> unitsOrign;

	/*===================================================
		プロパティ
	=====================================================*/
 	public int addSystemIconIndex
	{
		// Returns 1 when the transit target is one of the five select-one modes and 0 otherwise,
		// including when transitParam is null; it repeats AddSystemIconUI's mode check but not its
		// _isDeleteButton condition.
		get{
			int retIdx = 0;
			if(ed.transitParam != null)
			{
				switch((TransitMode)ed.transitParam.to)
				{
					case TransitMode.Unit_LocationSelectOne:
					case TransitMode.Unit_LocationSelectOne_Mission_Solo:
					case TransitMode.Unit_LocationSelectOne_Mission_Host:
					case TransitMode.Unit_LocationSelectOne_Mission_Guest:
					case TransitMode.Unit_PvPSelectOne:
						retIdx ++;
						break;
				};
			}
			return retIdx;
		}
	}

 	/*===================================================
		システムアイコンを追加
	=====================================================*/
	public List<InfiniteScrollItemUnitList.UnitListData> AddSystemIconUI( List<InfiniteScrollItemUnitList.UnitListData> _units, bool _isDeleteButton )
	{
		// Inserts an empty UnitListData at index 0 of the passed list itself, only in those modes
		// and only when _isDeleteButton is true, then returns that same list object; otherwise the
		// list comes back unchanged.
		if(ed.transitParam != null)
		{
			switch((TransitMode)ed.transitParam.to)
			{
				case TransitMode.Unit_LocationSelectOne:
				case TransitMode.Unit_LocationSelectOne_Mission_Solo:
				case TransitMode.Unit_LocationSelectOne_Mission_Host:
				case TransitMode.Unit_LocationSelectOne_Mission_Guest:
				case TransitMode.Unit_PvPSelectOne:
					if( _isDeleteButton )
					{
						_units.Insert( 0, new InfiniteScrollItemUnitList.UnitListData() );
					}
						break;
			};
		}
		return _units;
	}

	public void Initialize( ManagerPageBase _mpb, int _unitMax, List<Net.CharaData> _unitList, InfiniteScrollItemBase.SortType _type, InfiniteScrollItemBase.SortOrder _order, UnitFilter _filter = null )
	{
		// Sort, order and filter are stored before the prefab check, so with a null listItemPrefab
		// they still change while units and the rows stay as they were.
		mpb = _mpb;
		sortType = _type;
		sortOrder = _order;
		filter = _filter;
		if( listItemPrefab == null )
		{
			return ;
		}

		units = new List<InfiniteScrollItemUnitList.UnitListData>();
		for( int i = 0; i < _unitList.Count; i ++ )
		{
			var chara = _unitList[ i ];
			// Each character is matched to its Unit through chara_id.
			Unit unit = ed.GetUnit((uint)chara.chara_id);
			//	No 編成状態 経験値 Data 強化支援
			units.Add( new InfiniteScrollItemUnitList.UnitListData( unit, chara, 0, new System.DateTime(), 0 ) );
		}
		// unitsOrign refers to the same list object as units here, not a copy; CreateUnitList then
		// reassigns units from the filter and sort results.
		unitsOrign = units;
		CreateUnitList();
	}

	public void Initialize( ManagerPageBase _mpb, int _unitMax, Dictionary<uint,Unit> _unitList, InfiniteScrollItemBase.SortType _type, InfiniteScrollItemBase.SortOrder _order, UnitFilter _filter = null )
	{
		mpb = _mpb;
		sortType = _type;
		sortOrder = _order;
		filter = _filter;
		if( listItemPrefab == null )
		{
			return ;
		}

		// Entries follow the dictionary's enumeration order, each paired with a new empty
		// CharaData; the rest matches the other overload.
		units = new List<InfiniteScrollItemUnitList.UnitListData>();
		foreach( Unit unit in _unitList.Values )
		{
			//	No 編成状態 経験値 Data 強化支援
			units.Add( new InfiniteScrollItemUnitList.UnitListData( unit, new Net.CharaData(), 0, new System.DateTime(), 0 ) );
		}
		unitsOrign = units;
		CreateUnitList();
	}

	public void Destroy()
	{
		DestroyUnitList();
		DestroyScrollBar();
		if( units != null )
		{
			units.Clear();
			units = null;
		}
		if( unitsOrign != null )
		{
			unitsOrign.Clear();
			unitsOrign = null;
		}
	}

	// Update is called once per frame
	public override void Update () {
		base.Update();
	
		// While max is below 1, no rows are spawned or checked.
		if( max < 1 )
		{
			return ;
		}
		UpdateList();
	}

	List<InfiniteScrollItemUnitList.UnitListData> GetScrollPositionUnits( int _listNo )
	{
		List<InfiniteScrollItemUnitList.UnitListData> ret = new List<InfiniteScrollItemUnitList.UnitListData>();

		// Row _listNo covers indices _listNo*5 to _listNo*5+4; with 12 units, row 2 gets indices
		// 10 and 11 and the loop stops at the list end.
		int no = _listNo * 5;
		//	上限を上げました。5column*動的にcountを取れる用に、UnitListData構造体から取ってきます
		for( int id = no; id < no + 5; id ++ )
		{
			if( units == null || ( units.Count - 1 ) < id )
			{
				break;
			}
			ret.Add( units[ id ] );
		}
		return ret;
	}

	public override void UpdateList()
	{
		int idPos = GetIdPos();
		// GetIdPos gives the row at the top of the view; nothing is done until it differs from
		// beforeIdPos.
		if( beforeIdPos == idPos )
		{
			return ;
		}
		beforeIdPos = idPos;

		InfiniteScrollItemUnitList[] childs = table.GetComponentsInChildren<InfiniteScrollItemUnitList>();
		// count is the number of existing row objects capped at viewCount, so rows idPos to
		// idPos+count-1 are checked, clipped to 0..max-1.
		int count = table.viewCount < childs.Length ? table.viewCount : childs.Length;
		for( int id = idPos; id < idPos + count; id ++ )
		{
			if( id < 0 )
			{
				continue;
			}
			if( id > max - 1 )
			{
				continue;
			}

			bool isNodata = false;
			// A row number that already has an object is skipped, so this loop gives each row at
			// most one object.
			foreach( InfiniteScrollItemUnitList child in childs )
			{
				if( child.listNo == id )
				{
					isNodata = true;
					break;
				}
			}

			if( isNodata )
			{
				continue;
			}
			SetItem( GetScrollPositionUnits( id ), id, sortType );
		}

	}

	InfiniteScrollItemUnitList SetItem( List<InfiniteScrollItemUnitList.UnitListData> _units, int _listNo, InfiniteScrollItemBase.SortType _type )
	{
		GameObject obj = NGUITools.AddChild( table.gameObject, listItemPrefab );
		// Rows stack downward from y = -80 with a pitch of cellHeight + cellPadiding; with
		// cellHeight 100 and padding 10, row 3 sits at -80 - 330 = -410.
		Vector3 localPos = new Vector3( 0, -80f + _listNo * -( cellHeight + cellPadiding ), 0);
		obj.transform.localPosition = localPos;
		obj.name = _listNo.ToString();
		InfiniteScrollItemUnitList comp = obj.GetComponent<InfiniteScrollItemUnitList>();
		// The spawned object is destroyed and null returned when the prefab lacks
		// InfiniteScrollItemUnitList or no unit data is given.
		if( comp == null || _units == null)
		{
			GameObject.DestroyObject( obj );
			return null;
		}
		comp.listNo = _listNo;
		comp.units = _units;
		comp.mParentTrans = table.transform;
		comp.manager = gameObject;
		comp.scrollUnitList = this;
		comp.sortType = _type;
        // Runs last so the row draws with its units, sort type and back-references already set.
        comp.UpdateIconBaseData();
		return comp;
	}

	void CreateUnitList(){

		// Old rows and the scroll bar go first, so the rows built below are the only children of
		// table.
		DestroyUnitList();
		
		if(filter != null)
		{
			// Filtering comes before sorting and before the blank entry is added, so the blank
			// entry is never filtered and ends at index 0.
			units = InfiniteScrollItemUnitList.UnitListData.FilterList( units, filter );
		}
		
		//------------------------------------------------
		//	戻るボタンの追加
		//------------------------------------------------
		{
			bool isBackWidgetToMix = false;
			// isBackWidgetToMix is true only when the leader check (IsSelectPvPLeaderChara for
			// PvP) and IsSelectCharaEmpty both return false; other battle modes leave it false.
			switch( ed.battleMode )
			{
				case GameConfig.BattleMode.Normal:
				case GameConfig.BattleMode.Multi:
					isBackWidgetToMix = ( !ed.IsSelectLeaderChara() && !ed.IsSelectCharaEmpty() );
					break;
				case GameConfig.BattleMode.PvP:
					isBackWidgetToMix = ( !ed.IsSelectPvPLeaderChara() && !ed.IsSelectCharaEmpty() );
					break;
				default:
					//	shouldn't be happen
					break;
			}

			units = AddSystemIconUI( InfiniteScrollItemUnitList.UnitListData.SortList( units, sortType, sortOrder ), isBackWidgetToMix );
		}
		
		// max is the row count, ceil(Count/5) with a minimum of 1: 12 entries give (12-1)/5 = 2,
		// so max = 3; 0, 1 or 5 entries give max = 1.
		int onlyKatiMax = 0;
		if( units.Count - 1 > 0 )
		{
			onlyKatiMax = ( units.Count - 1 ) / 5;
		}
		max = onlyKatiMax + 1;
		// Adds half a cell to the rows and gaps: cellHeight 100, padding 10 and max 3 give 300 +
		// 20 + 50 = 370.
		totalHeight = (float)cellHeight * max + cellPadiding * (max - 1) + (cellHeight/2f);
		
		BoxCollider box = table.GetComponent<Collider>() as BoxCollider;
		box.size = new Vector3( cellWidth, totalHeight, 1 );
		// This centre puts the collider's top edge cellHeight/2 above the table origin and extends
		// it down over every row; with 370 and 100 the centre y is -135.
		box.center = new Vector3(0, (totalHeight* -0.5f) + (cellHeight*0.5f), 0);
		table.totalHeight = totalHeight;
		table.cellHeight = cellHeight;    //    これでシーン遷移後、リストの再生成をピタッと合わせる
		contentsHeight = cellHeight + cellPadiding;
	
		int j = 0;
		//	表示する5行分を作成
		for( int i = 0; i < UnityEngine.Mathf.Clamp( max, 0, table.viewCount + 1 ); i++ )
		{

			j = i * 5;
			List<InfiniteScrollItemUnitList.UnitListData> setUnits = new List<InfiniteScrollItemUnitList.UnitListData>();
			for( int k = j; k < (j+5); k++ )
			{
				if( k < units.Count )
				{
					if( listItems.Count < table.viewCount )
					{
						InfiniteScrollItemUnitList.UnitListData data = units[ k ];
						setUnits.Add( data );
					}
				}
			}
			SetItem( setUnits, i, sortType );
		}

		// Records the rows just built so DestroyUnitList can remove them.
		CorrectUnitList();
		CreateScrollBar();
		
		//	他のリストにいった帰りはここから
		if( !sm.isSceneBack )
		{
			SetSliderContents();
		}
	}
	
	void CorrectUnitList()
	{
		// Appends without clearing; DestroyUnitList calls this first so rows spawned later by
		// UpdateList are destroyed too.
		foreach( Transform child in table.transform )
		{
			listItems.Add( child.gameObject );
		}
	}

	void DestroyUnitList()
	{
		CorrectUnitList();
		foreach( GameObject obj in listItems )
		{
			GameObject.DestroyObject( obj );
		}
		listItems.Clear();

		DestroyScrollBar();
		
		//他のページにいった帰りはここからリストの創り方が
		if( !sm.isSceneBack )
		{
			ResetSlideInPosition();
		}
	}
	
	public void UpdateListState()
	{
		// Refreshes every existing row object in place, without rebuilding rows or reading units
		// again.
		InfiniteScrollItemUnitList[] childs = table.GetComponentsInChildren<InfiniteScrollItemUnitList>();
		foreach( InfiniteScrollItemUnitList child in childs )
		{
			child.UpdateIconBaseData();
		}
	}

	public void ListSort( InfiniteScrollItemBase.SortType _type, InfiniteScrollItemBase.SortOrder _order )
	{
		// Only stores the new sort type and order; nothing here re-sorts units or rebuilds rows.
		if( sortType == _type && sortOrder == _order)
		{
			return;
		}
		sortType = _type;
		sortOrder = _order;
	}

	public void ListFilter( UnitFilter _filter )
	{
		// Compares with == and only stores the new filter; units is not filtered again here.
		if( filter == _filter )
		{
			return;
		}
		filter = _filter;
	}
	
	public void ResetSceneBack(){
		
		// Rebuilds rows from the current scroll position instead of row 0, using units as it
		// stands, with no filtering, sorting or blank entry added; the sizing steps repeat those
		// in CreateUnitList.
		DestroyUnitList();
		/*	上限を上げました。5column*動的にcountを取れる用に、UnitListData構造体から取ってきます
		 */
		int onlyKatiMax = 0;
		if( units.Count - 1 > 0 )
		{
			onlyKatiMax = ( units.Count - 1 ) / 5;
		}
		max = onlyKatiMax + 1;
		totalHeight = (float)cellHeight * max + cellPadiding * (max - 1) + (cellHeight/2f);
		
		BoxCollider box = table.GetComponent<Collider>() as BoxCollider;
		box.size = new Vector3( cellWidth, totalHeight, 1 );
		box.center = new Vector3(0, (totalHeight* -0.5f) + (cellHeight*0.5f), 0);
		table.totalHeight = totalHeight;
		table.cellHeight = cellHeight;    //    これでシーン遷移後、リストの再生成をピタッと合わせる
		contentsHeight = cellHeight + cellPadiding;
	
		int j = 0;

		int idPos = GetIdPos();
		// count is the smaller of viewCount and units.Count, so it counts entries, not rows.
		int count = table.viewCount < units.Count ? table.viewCount : units.Count;
		for( int i = idPos; i < idPos + count; i++ )
		{

			j = i * 5;
			List<InfiniteScrollItemUnitList.UnitListData> setUnits = new List<InfiniteScrollItemUnitList.UnitListData>();
			for( int k = j; k < (j+5); k++ )
			{
				if( k < units.Count )
				{
					if( listItems.Count < table.viewCount )
					{
						InfiniteScrollItemUnitList.UnitListData data = units[ k ];
						setUnits.Add( data );
					}
				}
			}
			SetItem( setUnits, i, sortType );
		}

		CorrectUnitList();
		CreateScrollBar();
	}

}
