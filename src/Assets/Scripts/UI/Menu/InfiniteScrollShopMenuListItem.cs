/*
 * One row of the shop menu list. Awake instantiates menuPrefab under this row and keeps its
 * ShopMenuListItem, the SetData overloads pass data on to that item, and a click plays the select
 * sound and sends menu.menuId to UIManager.OnClickSelectShopMenu.
 */
using UnityEngine;

public class InfiniteScrollShopMenuListItem : InfiniteScrollItemBase
{
	#region Define

	public const float LIST_ITEM_MARGIN		= 140.0f;

	#endregion

	#region Private Variable

	private Transform m_transform = null;

	#endregion

	#region Public Variable

	public InfiniteScrollShopMenuList scrollList = null;

	public GameObject menuPrefab = null;

	public Menu menu = null;

	public ShopMenuListItem item = null;

	#endregion

	#region Public Class

	/// <summary>
	/// Menu
	/// </summary>
	[System.Serializable]
	public class Menu
	{
		public int listNo;
		public string name;
		public int menuId;

		public Menu(int _listNo, string _name, int _menuId)
		{
			listNo = _listNo;
			name = _name;
			menuId = _menuId;
		}
	}

	#endregion

	#region Unity Function

	/// <summary>
	/// オブジェクト生成時の初期化
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		m_transform = transform;

		// menuPrefab must be assigned before Awake; the copy is set to unit scale and zero local
		// position so it sits on the row.
		GameObject go = GameObject.Instantiate(menuPrefab) as GameObject;
		Transform trans = go.transform;
		trans.parent = m_transform;
		trans.localScale = Vector3.one;
		trans.localPosition = Vector3.zero;

		item = go.GetComponent<ShopMenuListItem>();
	}

	/// <summary>
	/// データのセット
	/// </summary>
	public void SetData(int _menuId)
	{
		item.SetData(_menuId);
	}

	/// <summary>
	/// データのセット
	/// </summary>
	public void SetData(InfiniteScrollShopMenuListItem.Menu _menu)
	{
		item.SetData(_menu);
	}

	/// <summary>
	/// 毎フレーム行う処理
	/// </summary>
	public override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// リストのタッチ
	/// </summary>
	public void OnClickSelectShopMenu()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// menu must be set, as SetItem does, before a click; Initialize makes menuId equal to the
		// list index.
		SingleObject<UIManager>.instance.OnClickSelectShopMenu( menu.menuId );
	}

	#endregion
}
