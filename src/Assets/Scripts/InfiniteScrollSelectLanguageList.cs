/*
 * Builds a scrolling list of language plates, one for each dictionary entry, and creates plate
 * objects as the view moves. Initialize copies ed.userInfo.language into selectLanguage, builds
 * selectLanguageMenus and creates the first visible rows. Each Update then runs UpdateList, which
 * fills in missing plates near the scroll index. A clicked plate writes its language back into
 * selectLanguage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//
// 言語選択無限スクロールリスト.cs
//
public class InfiniteScrollSelectLanguageList : InfiniteScrollBase
{

//public
	public List<InfiniteScrollSelectLanguageListItem.Menu> selectLanguageMenus;
	public	bool	isChanged;
	/// <summary>
	/// Holds the language number picked on a plate; Initialize seeds it from ed.userInfo.language.
	/// </summary>
	public	int		selectLanguage;


//
//	Languageの初期化
//
	public void Initialize(Dictionary<string, LanguageListAsset.LanguageAssetData> _languageList)
	{
		if(listItemPrefab == null)
		{
			return;
		}

		selectLanguage = ed.userInfo.language;
		
		// Old plates are cleared so a second Initialize doesn't stack rows.
		ResetListItems(true);

		// No entries are filtered here, so max equals selectLanguageMenus.Count.
		max = _languageList.Count;
		selectLanguageMenus = new List<InfiniteScrollSelectLanguageListItem.Menu>();

		int no = 0;
		foreach(var c in _languageList.Values)
		{
			InfiniteScrollSelectLanguageListItem.Menu areaMenu = new InfiniteScrollSelectLanguageListItem.Menu(no, no, c, false);
			selectLanguageMenus.Add(areaMenu);
			++no;
		}

		for(int i = 0; i < max; i++)
		{
			if(i >= selectLanguageMenus.Count)
			{
				break;
			}
			InfiniteScrollSelectLanguageListItem.Menu menu = selectLanguageMenus[i];
			// Only rows inside viewCount are created now; later rows appear through UpdateList.
			if(i < table.viewCount)
				SetItem(menu, i);
		}
		SetItemSizeParameter(max);
	}

	public override void Update ()
	{
		base.Update ();
		if(max < 1)
		{
			return;
		}
		UpdateList();
	}

	public void SetListSelectFrame()
	{
		InfiniteScrollSelectLanguageListItem[] items = table.GetComponentsInChildren<InfiniteScrollSelectLanguageListItem>();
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
			// Nothing is rebuilt until the scroll index changes.
			return;
		}
		this.beforeIdPos = tmp_id_pos;

		InfiniteScrollSelectLanguageListItem[] items = table.GetComponentsInChildren<InfiniteScrollSelectLanguageListItem>();

		// countSize is the smaller of the live plate count and viewCount; with index 3 and
		// countSize 6 the loop visits rows 2 through 8.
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
			else if(i > max - 1)
			{
				continue;
			}
			
			// 現状のプロパティ読み込み
			InfiniteScrollSelectLanguageListItem.Menu menu = selectLanguageMenus[i];

			// A row already backed by a live child with this listNo is skipped, so no duplicates
			// are created.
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

	void SetItem(InfiniteScrollSelectLanguageListItem.Menu _menu, int _listNo)
	{
		if(listItemPrefab == null)
		{
			return;
		}

		GameObject childObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows stack downward from y = -30, one cellHeight plus cellPadiding apart.
		Vector3 p = new Vector3(0.0f,-30f + _listNo * -(cellHeight + cellPadiding),0.0f);
		childObject.transform.localPosition = p;
		childObject.name = _listNo.ToString();
		var item = childObject.GetComponent<InfiniteScrollSelectLanguageListItem>();

		// The child is destroyed again when it lacks the plate component or the menu is null.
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
		item.SetData(_menu.menuId, _menu.language, _menu.name, _menu.isSetFrame);
	}
}
