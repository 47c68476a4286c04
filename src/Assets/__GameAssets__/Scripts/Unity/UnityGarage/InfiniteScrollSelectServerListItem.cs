/// <summary>
/// リスト要素.
/// </summary>
using System;
using UnityEngine;

/// <summary>
/// Each row wraps a child built from menuPrefab and forwards its data and frame state to that
/// child's SelectServerListItem. Clicking a row stores its regionId as the region code, clears
/// every row's frame through the owning list, marks the other selection active and then frames
/// itself.
/// </summary>
public class InfiniteScrollSelectServerListItem : InfiniteScrollItemBase {
	public const float LIST_ITEM_MARGIN = 100f; // 余白

	private Transform m_transform;
	public InfiniteScrollSelectServerList scrollList;

	[Serializable]
	public class Menu {
		public int listNo;
		public string listTitle;
		public int regionId;
		public bool isSetFrame;

		public Menu(int _listNo, string _listTitle, int _regionId, bool _isSetFrame) {
			listNo = _listNo;
			listTitle = _listTitle;
			regionId = _regionId;
			isSetFrame = _isSetFrame;
		}
	}

	public GameObject menuPrefab;
	public Menu menu;
	public SelectServerListItem item;

	public override void Awake() {
		
		base.Awake();
		m_transform = this.transform;
		var window = Instantiate(menuPrefab) as GameObject;
		var windowTransform = window.transform;
		windowTransform.parent = m_transform;
		windowTransform.localScale = Vector3.one;
		windowTransform.localPosition = Vector3.zero;
		this.item = window.GetComponent<SelectServerListItem>();
	}

	public void SetData(int _menuId, string _title, bool _isSetFrame) {
		item.SetData(_menuId, _title, _isSetFrame);
	}

	public override void Update() {
		
		base.Update();
		
		// While no other selection is active, every row clears all frames on each frame, so a
		// frame stays on only after a click sets this flag.
		if (!BootManager.DataPageSelectServer.Other_SelectState) {
			scrollList.SetListSelectFrame();
		}
	}

	public void OnClickSelectServerListItem() {
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		ed.userInfo.region_code = menu.regionId;
		// Frames are cleared before the flags change and this row's frame is set last, so only the
		// clicked row ends up framed.
		scrollList.SetListSelectFrame();
		BootManager.DataPageSelectServer.Recommended_SelectState = false;
		BootManager.DataPageSelectServer.Other_SelectState = true;
		item.SetFrame(true);
	}
}
