/*
 * A scroll-list row for one other-menu entry. Awake instantiates menuPrefab beneath it and keeps
 * its OtherMenuListItem for display. A click plays the select sound, then forwards this row's menu
 * id to UIManager.
 */
using UnityEngine;
using System;

public class InfiniteScrollOtherMenuListItem : InfiniteScrollItemBase {
	public const float LIST_ITEM_MARGIN = 140;
	
	private Transform m_transform;
	
	public InfiniteScrollOtherMenuList scrollList;
	public GameObject menuPrefab;
	public Menu menu;

	public OtherMenuListItem item;
	
	public override void Awake() {
		base.Awake ();
		m_transform = transform;

		var o = Instantiate(menuPrefab);
		var t = o.transform;
		t.parent = m_transform;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;

		item = o.GetComponent<OtherMenuListItem>();
	}
	
	public void SetData(int _menuId){
		item.SetData (_menuId);
	}
	
	public override void Update() {
		base.Update ();
	}
	
	
	/// <summary>
	/// メニュー画面選択
	/// </summary>
	public void OnClickSelectOtherMenu (){
		AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume, false);
		// Relies on menu having been assigned by InfiniteScrollOtherMenuList.SetItem.
		UIManager.instance.OnClickSelectOtherMenu (menu.menuId);
	}
	
	[Serializable]
	public class Menu {
		public int listNo;
		public int menuId;
		public Menu(int _listNo, int _menuId) {
			listNo = _listNo;
			menuId = _menuId;
		}
	}
}
