/*
 * Lists unit menu entries in a scrolling table, one row per entry, and spawns row objects only
 * near the visible area. Initialize clears old rows, builds one Menu per entry index, spawns the
 * first viewCount rows and sets the item size. Then, each frame, Update lets UpdateList add rows
 * that come into view.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollUnitMenuList : InfiniteScrollBase
{
	public List<InfiniteScrollUnitMenuListItem.Menu> menus;

	public void Initialize( Dictionary< int, string > _unitMenuList )
	{
		if( listItemPrefab == null )
		{	// ありえない想定
			return ;
		}
		
		//	リストアイテムの破棄(あればだが)
		ResetListItems( true );
		
		// Only the dictionary's Count is used: entry i gets listNo and menuId both equal to i.
		max = _unitMenuList.Count;

		//	ユニットメニュー項目作成
		menus = new List<InfiniteScrollUnitMenuListItem.Menu>();
		for( int menuId = 0; menuId < max; menuId ++ )
		{
			int id = menuId;
			InfiniteScrollUnitMenuListItem.Menu menu = new InfiniteScrollUnitMenuListItem.Menu( menuId, id );
			menus.Add( menu );
		}
		
		for( int i = 0; i < max; i ++ )
		{
			if( i >= menus.Count )
			{
				break;
			}
			InfiniteScrollUnitMenuListItem.Menu menu = menus[i];
			// Only the first viewCount rows are spawned now; UpdateList adds the rest while
			// scrolling.
			if( i < table.viewCount )
			{	
				SetItem( menu, i );
			}
		}
		SetItemSizeParameter( max );
	}

	// Update is called once per frame
	public override void Update () {
		base.Update();
		if( max < 1 )
		{
			return ;
		}
		UpdateList();
	}
	

	public override void UpdateList()
	{
		int idPos = GetIdPos();
		if( beforeIdPos == idPos )
		{	// 操作開始位置では処理しない
			return ;
		}
		beforeIdPos = idPos;

		//	列が見切れないケース
		InfiniteScrollUnitMenuListItem[] childs = table.GetComponentsInChildren<InfiniteScrollUnitMenuListItem>();
		int count = table.viewCount < childs.Length ? table.viewCount : childs.Length;
		// Starting at idPos - 1 also spawns the row just above the top of the view.
		for( int id = idPos - 1; id < idPos + count; id ++ )
		{
			if( id < 0 )
			{
				continue;
			}
			if( id > max - 1 )
			{
				continue;
			}
			
			InfiniteScrollUnitMenuListItem.Menu menu = menus[ id ];
			bool isMenu = false;
			foreach( InfiniteScrollUnitMenuListItem child in childs )
			{
				if( child.listNo == id )
				{
					isMenu = true;
					break;
				}
			}			
			
			if( isMenu )	{   continue;   }
			SetItem( menu, id );
		}

	}
	
	void SetItem( InfiniteScrollUnitMenuListItem.Menu _menu, int _listNo )
	{
		if( listItemPrefab == null )
		{	// ありえない想定
			return ;
		}
		
		GameObject obj = NGUITools.AddChild( table.gameObject, listItemPrefab );
		// Rows stack down from y = -30 with a pitch of cellHeight + cellPadiding.
		Vector3 localPos = new Vector3( 0, -30f + _listNo * -( cellHeight + cellPadiding ), 0 );
		obj.transform.localPosition = localPos;
		obj.name = _listNo.ToString();
		
		InfiniteScrollUnitMenuListItem comp = obj.GetComponent<InfiniteScrollUnitMenuListItem>();
		if( comp == null || _menu == null )
		{
			GameObject.DestroyObject( obj );
			return ;
		}
		
		comp.listNo = _listNo;
		comp.menu = _menu;
		comp.mParentTrans = table.transform;
		comp.manager = gameObject;
		comp.scrollList = this;
		// Called after menu and the back-references are set; menuId picks the row's label and
		// icon.
		comp.SetData( _menu.menuId );
	}
}
