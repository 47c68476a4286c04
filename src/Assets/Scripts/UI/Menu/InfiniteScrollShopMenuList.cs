/*
 * Builds and refreshes the shop menu scroll list. Initialize turns an id-to-name dictionary into
 * Menu records and creates items for the first table.viewCount of them, and UpdateList adds items
 * for indices coming into view as the scroll moves. Each item is a listItemPrefab child of table,
 * placed by its index.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollShopMenuList : InfiniteScrollBase
{
	#region Define

	#endregion

	#region Public Variable

	public List<InfiniteScrollShopMenuListItem.Menu> menus = null;

	#endregion

	#region Unity Function

	#endregion

	#region Public Function

	/// <summary>
	/// リストの初期化
	/// 生成位置の座標計算を行う
	/// </summary>
	public void Initialize(Dictionary<int, string> _shopMenuList)
	{
		// An empty dictionary returns before ResetListItems, so any items already in the list
		// stay.
		if( _shopMenuList.Count < 1 ){
			return;
		}
		ResetListItems(true);

		max = _shopMenuList.Count;

		menus = new List<InfiniteScrollShopMenuListItem.Menu>();

		for( int i = 0; i < max; i++ )
		{
			// Keys are read as 0 through Count-1; a dictionary with any other key set throws
			// KeyNotFoundException.
			int menuId = i;
			InfiniteScrollShopMenuListItem.Menu menu = new InfiniteScrollShopMenuListItem.Menu(i, _shopMenuList[i], menuId);
			menus.Add(menu);
		}

		for( int i = 0; i < max; i++ )
		{
			if( i >= menus.Count ){
				break;
			}

			InfiniteScrollShopMenuListItem.Menu menu = menus[i];

			if( i < table.viewCount )
			{
				SetItem(menu, i);
			}
		}

		SetItemSizeParameter(max);
	}

	/// <summary>
	///  毎フレーム行う処理
	/// </summary>
	public override void Update()
	{
		base.Update();

		if( max < 1 ){
			return;
		}

		UpdateList();
	}

	/// <summary>
	/// スクロール量に応じて生成するリストアイテムの調整を行う
	/// </summary>
	public override void UpdateList()
	{
		// When GetIdPos matches the last value, the early return avoids GetComponentsInChildren on
		// that frame.
		int newIdPos = GetIdPos();

		//---最終スクロール量と変わっていない場合は処理を抜ける
		if( beforeIdPos == newIdPos )
		{
			return;
		}
		beforeIdPos = newIdPos;

		//---生成位置の再計算
		InfiniteScrollShopMenuListItem[] childs = table.GetComponentsInChildren<InfiniteScrollShopMenuListItem>();
		int viewCount = table.viewCount < childs.Length ? table.viewCount : childs.Length;
		//---新しく生成しなおすもの
		for( int i = (newIdPos - 1); i < (newIdPos + viewCount); i++ )
		{
			if( i < 0 ){
				continue;
			}

			if( i > (max - 1) ){
				continue;
			}
			InfiniteScrollShopMenuListItem.Menu menu = menus[i];

			//---すでに生成済みならスルー
			bool isCreated = false;
			foreach( InfiniteScrollShopMenuListItem child in childs )
			{
				if( child.listNo == i ){
					isCreated = true;
				}
			}

			if( isCreated ){
				continue;
			}

			SetItem(menu, i);
		}

		base.UpdateList();
	}

	#endregion

	#region Private Function

	/// <summary>
	/// アイテムをフレームに生成する
	/// </summary>
	/// <param name="_menu"></param>
	/// <param name="_listNo"></param>
	private void SetItem(InfiniteScrollShopMenuListItem.Menu _menu, int _listNo)
	{
		if( listItemPrefab == null ){
			return;
		}

		//	Add child object to table.
		GameObject child = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// With cellHeight 100 and cellPadiding 10, item 2 sits at y = -30 + 2 * -110 = -250.
		Vector3 childPosition = new Vector3(0.0f, -30.0f + _listNo * -(cellHeight + cellPadiding), 0.0f);
		child.transform.localPosition = childPosition;
		child.name = _listNo.ToString();

		//---InfiniteScrollItemBase取得
		InfiniteScrollShopMenuListItem item = child.GetComponent<InfiniteScrollShopMenuListItem>();

		if( item == null || _menu == null )
		{
			DestroyObject( child );
			return;
		}
		//---生成数
		item.listNo = _listNo;
		//---データ名設定
		item.name = _menu.name;
		//---リストデータ設定
		item.menu = _menu;
		//---親情報
		item.mParentTrans = table.transform;
		item.manager = this.gameObject;
		//---リストのセット
		item.scrollList = this;
		//---データの設定
		item.SetData(_menu);
	}

	#endregion
}
