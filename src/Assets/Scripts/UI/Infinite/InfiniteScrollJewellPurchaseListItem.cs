/*
 * Defines the row component the scrolling list creates, plus the Jewel record each row shows. On
 * Awake the row spawns its display prefab as a child and keeps its JewellPurchaseListItem; SetData
 * forwards a Jewel to that child, so Awake must run before SetData.
 */
using UnityEngine;

public class InfiniteScrollJewellPurchaseListItem : InfiniteScrollItemBase
{
	//リストアイテムの高さ
	public const float LIST_ITEM_MARGIN = 140f;

	// リストに表示するの種類
	[System.Serializable]
	public class Jewel
	{
		public int listNo;
		public int menuId;
		public Prime31.IAPProduct product;

		public Jewel(int _listNo, int _menuId, Prime31.IAPProduct _product)
		{
			listNo = _listNo;
			menuId = _menuId;
			product = _product;
		}

		public Jewel(int _listNo, int _menuId,Net.ProductData _product)
		{
			listNo = _listNo;
			menuId = _menuId;
			// ProductData carries no store product, so one is built from platform_product_id and a
			// label ending in num.
			product = new Prime31.IAPProduct(_product.platform_product_id, "仮想通貨　" + _product.num);
		}
	}

	//トランスフォーム関連
	private Transform m_transform;		
                          
	//上位スクリプト
	public InfiniteScrollJewellPurchaseList scrollList;
	//アイテムのプレハブ
	public GameObject prefab;

	public Jewel jewel;	//それぞれのデータ
	public JewellPurchaseListItem item;			//それぞれ



	// 初期化
	public override void Awake()
	{
		base.Awake();

		//transformと取得
		m_transform = transform;	//とっとく転換をキャッシュ

		GameObject obj = Instantiate(prefab) as GameObject;
		Transform tr = obj.transform;
		tr.parent = m_transform;
		tr.localScale = Vector3.one;
		tr.localPosition = Vector3.zero;

		item = obj.GetComponent<JewellPurchaseListItem>();
	}

	//データのセット
	public void SetData(Jewel _jewel)
	{
		item.SetData(_jewel);
	}

	public override void Update()
	{
		base.Update();
	}
}
