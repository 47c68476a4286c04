/*
 * Runs a vertical scrolling list of friend menu rows, each built from its own prefab. Initialize
 * makes one Menu per prefab, with list number and menu id both equal to the index, and creates
 * rows for the first viewCount entries. Each frame, UpdateList finds the top visible index and
 * creates any row in that window that is not yet a child of the table. Row i always uses prefab i,
 * so the prefab list sets both the row count and the row order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollFriendMenuList : InfiniteScrollBase
{
	public List<InfiniteScrollFriendMenuListItem.Menu> friendmenus;

	public List<GameObject> friendmenuListItemPrefabs;

	public InfiniteScrollFriendMenuList()
	{
	}

	public void Initialize()
	{
		// With no prefabs this returns before resetting items, so any earlier rows, max and
		// friendmenus stay as they were.
		if (this.friendmenuListItemPrefabs.Count < 1)
		{
			return;
		}
		base.ResetListItems(true);
		this.max = this.friendmenuListItemPrefabs.Count;
		this.friendmenus = new List<InfiniteScrollFriendMenuListItem.Menu>();
		for (int i = 0; i < this.max; i++)
		{
			InfiniteScrollFriendMenuListItem.Menu item = new InfiniteScrollFriendMenuListItem.Menu(i, i);
			this.friendmenus.Add(item);
		}
		for (int j = 0; j < this.max; j++)
		{
			if (j >= this.friendmenus.Count)
			{
				break;
			}
			InfiniteScrollFriendMenuListItem.Menu menu = this.friendmenus[j];
			if (j < this.table.viewCount)
			{
				this.SetItem(menu, j);
			}
		}
		base.SetItemSizeParameter(this.max);
	}

	public override void Update()
	{
		base.Update();
		if (this.max < 1)
		{
			return;
		}
		this.UpdateList();
	}

	public override void UpdateList()
	{
		int idPos = this.GetIdPos();
		// Does nothing until scrolling moves the top index to a new value.
		if (this.beforeIdPos == idPos)
		{
			return;
		}
		this.beforeIdPos = idPos;
		InfiniteScrollFriendMenuListItem[] componentsInChildren = this.table.GetComponentsInChildren<InfiniteScrollFriendMenuListItem>();
		// The window size is viewCount, limited to the number of item components now under the
		// table.
		int num = (this.table.viewCount >= componentsInChildren.Length) ? componentsInChildren.Length : this.table.viewCount;
		// The window runs from one row above the top index to num rows below it, clamped to
		// 0..max-1. Example: idPos 3 with num 5 checks rows 2 to 7.
		for (int i = idPos - 1; i < idPos + num; i++)
		{
			if (i >= 0)
			{
				if (i <= this.max - 1)
				{
					InfiniteScrollFriendMenuListItem.Menu menu = this.friendmenus[i];
					bool flag = false;
					// A row counts as present when any existing child already carries its listNo,
					// which stops duplicate rows.
					foreach (InfiniteScrollFriendMenuListItem infiniteScrollFriendMenuListItem in componentsInChildren)
					{
						if (infiniteScrollFriendMenuListItem.listNo == i)
						{
							flag = true;
						}
					}
					if (!flag)
					{
						this.SetItem(menu, i);
					}
				}
			}
		}
		base.UpdateList();
	}

	private void SetItem(InfiniteScrollFriendMenuListItem.Menu _menu, int _listNo)
	{
		// Indexes with no matching prefab get no row.
		if (this.friendmenuListItemPrefabs.Count <= _listNo)
		{
			return;
		}
		GameObject gameObject = NGUITools.AddChild(this.table.gameObject, this.friendmenuListItemPrefabs[_listNo]);
		// Rows stack downward from y = -30. Example: cellHeight 100 and padding 10 put row 2 at
		// -30 - 2*110 = -250.
		Vector3 localPosition = new Vector3(0f, -30f + (float)_listNo * -(this.cellHeight + this.cellPadiding), 0f);
		gameObject.transform.localPosition = localPosition;
		gameObject.name = _listNo.ToString();
		InfiniteScrollFriendMenuListItem component = gameObject.GetComponent<InfiniteScrollFriendMenuListItem>();
		// An instance whose prefab lacks the item component, or that has a null menu, is destroyed
		// at once.
		if (component == null || _menu == null)
		{
			UnityEngine.Object.DestroyObject(gameObject);
			return;
		}
		component.listNo = _listNo;
		component.menu = _menu;
		component.mParentTrans = this.table.transform;
		component.manager = base.gameObject;
		component.scrollList = this;
		// Runs last, after menu and the links back to this list are set.
		component.SetData(_menu.menuId);
	}
}
