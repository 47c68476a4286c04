/*
 * Builds a scrolling list of country plates from a dictionary, keeping only entries flagged isUse,
 * and creates plate objects only as they are needed. Initialize fills selectCountryMenus and
 * creates the first visible rows. Each Update calls UpdateList, which adds any missing plates
 * around the current scroll index. Live plates are found again through the table's children, and
 * CountryListSelectFrame uses that to clear every selection frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//
// 国選択無限スクロールリスト.cs
//
public class InfiniteScrollSelectCountryList : InfiniteScrollBase
{

//public
	public List<InfiniteScrollSelectCountryListItem.Menu> selectCountryMenus;

//
//	CountryListの初期化
//
	public void Initialize(Dictionary<string, CountryListAsset.CountryAssetData> _countryList)
	{
		if(listItemPrefab == null)
		{
			return;
		}


		// Old plates are cleared before the menus are rebuilt, so calling this twice doesn't stack
		// rows.
		ResetListItems(true);

		// max is the full dictionary count, skipped entries included, so the loops below also
		// check selectCountryMenus.Count.
		max = _countryList.Count;
		selectCountryMenus = new List<InfiniteScrollSelectCountryListItem.Menu>();

		int no = 0;
		foreach(KeyValuePair<string,CountryListAsset.CountryAssetData> c in _countryList)
		{
			if(!c.Value.isUse)
			{
				continue;
			}
			// no counts only kept entries, so listNo and menuId equal the menu's index in
			// selectCountryMenus.
			InfiniteScrollSelectCountryListItem.Menu areaMenu = new InfiniteScrollSelectCountryListItem.Menu(no, no, c.Value, false);
			selectCountryMenus.Add(areaMenu);
			++no;
		}

		for(int i = 0; i < max; i++)
		{
			if(i >= selectCountryMenus.Count)
			{
				break;
			}
			InfiniteScrollSelectCountryListItem.Menu menu = selectCountryMenus[i];
			// Only the first viewCount rows get objects now; the rest are created by UpdateList as
			// the view scrolls.
			if(i < table.viewCount)
				SetItem(menu, i);
		}
		SetItemSizeParameter(max);
	}

	public override void Update ()
	{
		base.Update ();
		// An empty list skips UpdateList.
		if(max < 1)
		{
			return;
		}
		UpdateList();
	}

	public void CountryListSelectFrame()
	{
		InfiniteScrollSelectCountryListItem[] items = table.GetComponentsInChildren<InfiniteScrollSelectCountryListItem>();
		foreach(var item in items)
		{
			item.item.frame.enabled = false;
		}
	}

	public override void UpdateList ()
	{
		int tmp_id_pos = GetIdPos();
		//移動していなければ何もしない
		if(this.beforeIdPos == tmp_id_pos)
		{
			// The list only changes when the scroll index moves, so a still view costs nothing per
			// frame.
			return;
		}
		this.beforeIdPos = tmp_id_pos;

		InfiniteScrollSelectCountryListItem[] items = table.GetComponentsInChildren<InfiniteScrollSelectCountryListItem>();

		// countSize is the smaller of the live plate count and viewCount; with index 5 and
		// countSize 8 the loop visits rows 4 through 12, including one row above the view.
		int countSize = items.Length;
		if(table.viewCount < countSize)
			countSize = table.viewCount;
		

		// 最大要素数以内に納める
		for(int i = tmp_id_pos - 1; i < tmp_id_pos + countSize; i++)
		{
			if(i < 0)
			{
				continue;
			}
			else if(i > max - 1 || i >= selectCountryMenus.Count)
			{
				continue;
			}
			
			// 現状のプロパティ読み込み
			InfiniteScrollSelectCountryListItem.Menu menu = selectCountryMenus[i];

			// A row gets a plate only when no live child already has this listNo, so revisiting a
			// position creates no duplicates.
			bool IsCreate = false;
			foreach(var item in items)
			{
				if(item.listNo == i)
				{
					IsCreate = true;
				}
			}

			if(IsCreate)
				continue;

		
			SetItem(menu, i);
		}

		base.UpdateList();

	}

	void SetItem(InfiniteScrollSelectCountryListItem.Menu _menu, int _listNo)
	{
		if(listItemPrefab == null)
		{
			return;
		}

		GameObject childObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows stack downward from y = -30; with cellHeight 100 and padding 10, row 2 sits at
		// -250.
		Vector3 p = new Vector3(0.0f,-30f + _listNo * -(cellHeight + cellPadiding),0.0f);
		childObject.transform.localPosition = p;
		childObject.name = _listNo.ToString();
		var item = childObject.GetComponent<InfiniteScrollSelectCountryListItem>();

		// A prefab without the plate component, or a null menu, leaves no stray child behind.
		if(item == null || _menu == null)
		{
			GameObject.DestroyObject(childObject);
			return;
		}

		item.listNo = _listNo;
		item.menu = _menu;
		item.mParentTrans = table.transform;
		item.manager = this.gameObject;
		item.scrollList = this;
		item.SetData(_menu.menuId, _menu.countryData.code, _menu.countryData.price_code, _menu.countryData.english, _menu.isSetFrame);
	}
}
