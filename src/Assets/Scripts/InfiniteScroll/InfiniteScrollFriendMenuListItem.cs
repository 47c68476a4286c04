/*
 * Wraps a FriendMenuListItem row as an item of the scroll list. Awake creates menuPrefab as a
 * child and keeps its FriendMenuListItem. SetData chooses the badge count source for the menu id,
 * and a click sends the stored menu id to the UI manager. Awake must run before SetData, because
 * item is only assigned there.
 */
using System;
using UnityEngine;

public class InfiniteScrollFriendMenuListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;

	private Transform m_transform;

	public InfiniteScrollFriendMenuList scrollList;

	public GameObject menuPrefab;

	public InfiniteScrollFriendMenuListItem.Menu menu;

	public FriendMenuListItem item;

	public InfiniteScrollFriendMenuListItem()
	{
	}

	public override void Awake()
	{
		base.Awake();
		this.m_transform = base.transform;
		GameObject original = UnityEngine.Object.Instantiate<GameObject>(this.menuPrefab);
		Transform transform = original.transform;
		transform.parent = this.m_transform;
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		this.item = original.GetComponent<FriendMenuListItem>();
	}

	public void SetData(int _menuId)
	{
		// Menu 0 shows the new-friend count with no cap. Menu 2 shows incoming mails minus read
		// mails, capped at 60 with "＋". Menu 3 shows the accept-list count, capped at 50 with no
		// symbol. Any other id hides the badge.
		if (_menuId == 0)
		{
			this.item.SetData(_menuId, (int)this.ed.getFriendNewCount);
		}
		else if (_menuId == 2)
		{
			this.item.SetData(_menuId, this.ed.getIncomingmailCount - this.ed.userInfo.readedMails.Count, 60, "＋");
		}
		else if (_menuId == 3)
		{
			this.item.SetData(_menuId, this.ed.getAcceptListCount, 50, string.Empty);
		}
		else
		{
			this.item.SetData(_menuId);
		}
	}

	public override void Update()
	{
		base.Update();
	}

	public void OnClickSelectFriendMenu()
	{
		// Uses the Menu given by the list, not the argument last passed to SetData.
		SingleObject<UIManager>.instance.OnClickSelectFriendMenu(this.menu.menuId);
	}

	[Serializable]
	public class Menu
	{
		public int listNo;

		public int menuId;

		public Menu(int _listNo, int _menuId)
		{
			this.listNo = _listNo;
			this.menuId = _menuId;
		}
	}
}
