/*
 * Wraps one unit menu row. Awake spawns menuPrefab as a child display and keeps its
 * UnitMenuListItem, SetData passes the menu id on to it, and a click reports menu.menuId to
 * UIManager.
 */
using UnityEngine;
using System;

public class InfiniteScrollUnitMenuListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140.0f;
	
	Transform m_transform;
	public InfiniteScrollUnitMenuList scrollList;
	public GameObject menuPrefab;
	public Menu menu;
	public UnitMenuListItem item;

	[Serializable]
	public class Menu
	{
		public int listNo;
		public int menuId;
		
		public Menu( int _listNo, int _menuId )
		{
			listNo = _listNo;
			menuId = _menuId;
		}
	}
	
	public override void Awake()
    {
		base.Awake();
		
		m_transform = transform;
		// The child gets unit scale and zero position under this row; SetData relies on item found
		// here, so menuPrefab must carry UnitMenuListItem.
		GameObject o = Instantiate( menuPrefab ) as GameObject;
		Transform t = o.transform;
		t.parent = m_transform;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;
		item = o.GetComponent< UnitMenuListItem >();
		
	}

	public void SetData( int _menuId )
	{
		item.SetData( _menuId );
	}

	// Update is called once per frame
	public override void Update () {
		base.Update();

	}

	//	項目選択
	public void OnClickSelectUnitMenu()
	{
		// menu is assigned by InfiniteScrollUnitMenuList.SetItem when the row is spawned.
		UIManager.instance.OnClickSelectUnitMenu( menu.menuId );
	}
}
