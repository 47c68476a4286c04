/*
 * Builds and updates a scrolling list of other-menu rows. Initialize makes one Menu per input
 * entry, using its position as the menu id, and creates rows only for the first table.viewCount
 * entries. Each Update then adds rows for the visible window, skipping indices that already have a
 * row.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollOtherMenuList : InfiniteScrollBase {
	public List<InfiniteScrollOtherMenuListItem.Menu> menus;
	
	public void Initialize(List<string> _list) {
		if (!listItemPrefab)
			return;
		
		ResetListItems(true);
		
		// max gates Update, so an empty list never reaches UpdateList.
		max = _list.Count;
		menus = new List<InfiniteScrollOtherMenuListItem.Menu>();
		for(int i=0; i<max; i++) {
			int id = i;
			InfiniteScrollOtherMenuListItem.Menu menu = new InfiniteScrollOtherMenuListItem.Menu(i, id);
			menus.Add(menu);
			if(i < table.viewCount) {
				SetItem(menu, i);
			}
		}
		SetItemSizeParameter(max);
	}

	public override void Update() {
		base.Update();

		if (max < 1) return;

		UpdateList();
	}

	public override void UpdateList() {
		int min = GetIdPos();
		// The rebuild runs only when the first visible index has changed since the last call, so a
		// still list skips the child search.
		if(beforeIdPos == min) return;
		beforeIdPos = min;

		InfiniteScrollOtherMenuListItem[] components = table.GetComponentsInChildren<InfiniteScrollOtherMenuListItem>();
		int viewHeight = (table.viewCount < components.Length) ? 
			table.viewCount : components.Length;
		// Starts one index above the window: min 5 with 4 visible rows covers 4 to 8, clipped to
		// 0..max-1.
		for (int i=min-1; i<min+viewHeight; i++) {
			if(i < 0) continue;
			if(i > (max-1)) continue;
			
			InfiniteScrollOtherMenuListItem.Menu menu = menus[i];
			
			bool isSetted = false;
			foreach (InfiniteScrollOtherMenuListItem component in components) {
				if(component.listNo == i) {
					isSetted = true;
				}
			}
			if(isSetted) continue;
	
			SetItem(menu, i);
		}
		base.UpdateList();
	}

	private void SetItem(InfiniteScrollOtherMenuListItem.Menu _menu, int _listNo) {
		if (menus.Count <= _listNo) return; //ポジションを戻した時に弾かれる
		
		GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows stack downward from -30, so cellHeight 100 and padding 10 put row 2 at y -250.
		Vector3 localpos = new Vector3(0, -30 + _listNo * -(cellHeight + cellPadiding), 0);
		obj.transform.localPosition = localpos;
		obj.name = _listNo.ToString();
		InfiniteScrollOtherMenuListItem item = obj.GetComponent<InfiniteScrollOtherMenuListItem>();
		
		// A row without the item component, or with no Menu, is destroyed rather than left blank.
		if (item == null || _menu == null) {
			DestroyObject(obj);
			return;
		}
		item.listNo = _listNo;
		item.menu = _menu;
		item.mParentTrans = table.transform;
		item.manager = this.gameObject;
		item.scrollList = this;
		item.SetData(_menu.menuId);
	}
}
