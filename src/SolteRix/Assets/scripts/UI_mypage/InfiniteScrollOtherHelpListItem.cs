/*
 * A scroll-list row for help entries. On Awake it instantiates menuPrefab under itself and keeps
 * that copy's OtherHelpListItem, so SetData passes the id and title straight through. Selecting a
 * Menu records its main or sub directory on the owning scrollList before asking UIManager to
 * switch menus, and the main directory is checked first.
 */
using UnityEngine;
using System;

public class InfiniteScrollOtherHelpListItem : InfiniteScrollItemBase {
	public const float LIST_ITEM_MARGIN = 140;

	private Transform m_transform;

	public InfiniteScrollOtherHelpList scrollList;
	public GameObject menuPrefab;
	public Menu menu;

	public OtherHelpListItem item;

	public override void Awake() {
		base.Awake ();

		m_transform = transform;

		var o = Instantiate(menuPrefab);
		var t = o.transform;
		// Parenting before setting scale and position makes both values local to this row.
		t.parent = m_transform;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;

		// SetData relies on menuPrefab carrying an OtherHelpListItem.
		item = o.GetComponent<OtherHelpListItem>();
	}

	public void SetData(int _menuId, string _title){
		item.SetData (_menuId, _title);
	}

	public override void Update() {
		base.Update ();
	}

	/// <summary>
	/// 選択状態
	/// </summary>
	public void OnClickSelectHelpMenu (Menu menu){
		// Each Menu constructor sets only one directory, so one branch applies; with neither set,
		// nothing is recorded or opened.
		if(menu.helpMainDirectory != null){
			scrollList.selectHelpMainDirectory = menu.helpMainDirectory;
			UIManager.instance.OnClickSelectOtherMenu (12);
		}else if(menu.helpSubDirectory != null){
			scrollList.selectHelpSubDirectory = menu.helpSubDirectory;
			UIManager.instance.OnClickSelectOtherMenu (13);
		}
	}

	[Serializable]
	public class Menu {
		public int listNo;
		public string listTitle;
		public HelpMainDirectory helpMainDirectory;
		public HelpSubDirectory helpSubDirectory;
		public Menu(int _listNo, string _listTitle, HelpMainDirectory _helpMainDirectory) {
			listNo = _listNo;
			listTitle = _listTitle;
			helpMainDirectory = _helpMainDirectory;
		}
		public Menu(int _listNo, string _listTitle, HelpSubDirectory _helpSubDirectory) {
			listNo = _listNo;
			listTitle = _listTitle;
			helpSubDirectory = _helpSubDirectory;
		}
	}
}
