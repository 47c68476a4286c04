/// <summary>
/// インフィニットスクロールリスト.
/// </summary>
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a scrolling list of server regions, building one Menu per RegionAssetData and creating row
/// objects only as needed. Initialize fills menus and builds the first viewCount rows. Each frame,
/// Update calls UpdateList, which acts only when the centre index from GetIdPos changes and then
/// adds any missing rows around it. Initialize must run first, since these steps rely on the menus,
/// max and beforeIdPos it sets.
/// </summary>
public class InfiniteScrollSelectServerList : InfiniteScrollBase {
	[SerializeField]
	public List<InfiniteScrollSelectServerListItem.Menu> menus;
	public GameObject SelectServerListItemPrefabs;	// リストのアイテム

	public void Initialize(List<RegionAssetData> _regionAssetList) {
		max = _regionAssetList.Count;

		// max is stored before this check, so an empty list also stops Update from refreshing,
		// while earlier rows and menus are kept.
		if (max < 1) {
			return;
		}

		ResetListItems(true);
		menus = new List<InfiniteScrollSelectServerListItem.Menu>();

		for (int i = 0; i < max; i++) {
			RegionAssetData data = _regionAssetList[i];
			InfiniteScrollSelectServerListItem.Menu mn = new InfiniteScrollSelectServerListItem.Menu(i, data.regionName, data.regionId, false);
			menus.Add(mn);

			// Only rows that start in view are built here; UpdateList adds the rest as the list
			// scrolls.
			if(i < table.viewCount) {
				SetItem(mn, i);
			}
		}
		SetItemSizeParameter(max);
	}
	
	public override void Update() {
		base.Update();
		
		if(max < 1) {
			return;
		}
		UpdateList();
	}

	public void SetListSelectFrame() {
		var item = table.GetComponentsInChildren<InfiniteScrollSelectServerListItem>();
		foreach(InfiniteScrollSelectServerListItem listItem in item) {
			listItem.item.frame.enabled = false;
		}
	}

	// リストの更新
	public override void UpdateList() 
	{
		// 現在参照しているいリストの中心リストナンバーを取得
		var _id_pos = GetIdPos();
		
		// 前回の参照リストナンバーと一緒ならば更新しない
		if (beforeIdPos == _id_pos) return;
		
		// 前回参照ナンバーを更新
		beforeIdPos = _id_pos;
		
		// リストの要素候補をすべて取得
		InfiniteScrollSelectServerListItem[] _list_items = table.GetComponentsInChildren<InfiniteScrollSelectServerListItem>();
		
		// 個々のリスト要素を更新
		int _view_count = (table.viewCount < _list_items.Length)?
			table.viewCount : _list_items.Length; // 参照範囲リスト数
		// Starts one above the centre index so the row just above it exists too; indexes outside
		// 0..max-1 are skipped.
		for (int i = _id_pos - 1; i < (_id_pos + _view_count); i++) {
			// 登録情報の前後の範囲をチェック.
			if (i < 0) continue;
			if (i > max - 1) continue;
			
			// 登録情報の候補
			InfiniteScrollSelectServerListItem.Menu _data = menus[i];
			
			// 登録済みリストは更新しない
			bool _cashFlg = false;
			// A row is built only if no existing child already carries this listNo, so refreshes
			// never duplicate rows.
			foreach(InfiniteScrollSelectServerListItem listItem in _list_items) {
				if (listItem.listNo == i) _cashFlg = true;
			}
			
			if (_cashFlg == true) continue;
			SetItem(_data, i);
		}
		
		base.UpdateList();
	}

	// リストに追加
	private void SetItem(InfiniteScrollSelectServerListItem.Menu _menu, int _listNo) {
		var childGo = NGUITools.AddChild(table.gameObject, SelectServerListItemPrefabs);
		// Rows stack downward from -30; with cellHeight 100 and cellPadiding 10, row 2 sits at y =
		// -30 + 2 × -110 = -250.
		var po = new Vector3(0, -30f + _listNo * -(cellHeight + cellPadiding), 0);
		childGo.transform.localPosition = po;
		childGo.name = _listNo.ToString();
		
		var _script = childGo.GetComponent<InfiniteScrollSelectServerListItem>();
		
		if (_script == null || _menu == null) {
			// スクリプトが無い場合削除
			DestroyObject(childGo);
			return;
		}

		_script.listNo = _listNo;
		_script.menu = _menu;
		_script.mParentTrans = table.transform;
		_script.manager = this.gameObject;
		_script.scrollList = this;
		_script.SetData(_menu.listNo, _menu.listTitle, _menu.isSetFrame);
	}
}
