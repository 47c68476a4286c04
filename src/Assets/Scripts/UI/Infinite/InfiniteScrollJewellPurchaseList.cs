/*
 * Builds a scrolling list of purchasable currency packs while keeping only a small window of row
 * objects alive. Each Initialize overload indexes its product list by id, walks the stored id
 * order, wraps each matched product in a Jewel, and instantiates rows only for the first
 * table.viewCount positions. After that, Update calls UpdateList every frame; it adds any rows
 * missing around the current first visible index. SetItem creates and wires every row.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollJewellPurchaseList : InfiniteScrollBase
{
	public List<InfiniteScrollJewellPurchaseListItem.Jewel> jewels;

	// セットアップ
	public void Initialize(List<Prime31.IAPProduct> _IAPProductList)
	{
		if (!listItemPrefab) { return; }		// アセットが見つからない場合は読み込まない

		// アイテムリストをリセット
		ResetListItems(true);


		//商品をローカルで保存しているものから取得
		List<string> ids = ed.nm.GetProductIdList();
		// Indexing by id lets the loop follow the stored id order; a duplicate id makes
		// Dictionary.Add throw, ending setup before any row is made.
		Dictionary<string, Prime31.IAPProduct> products = new Dictionary<string, Prime31.IAPProduct>();

		foreach (Prime31.IAPProduct product in _IAPProductList)
		{
			products.Add(product.productId, product);
		}

		// max follows the count of stored ids, not the number of matched products.
		max = ids.Count;

		jewels = new List<InfiniteScrollJewellPurchaseListItem.Jewel>();

		for (int i = 0; i < max; i++)
		{
			// Ids with no supplied product get no Jewel and no row.
			if (!products.ContainsKey(ids[i]))
			{
				continue;
			}

			// Both listNo and menuId take the stored position i.
			InfiniteScrollJewellPurchaseListItem.Jewel item = new InfiniteScrollJewellPurchaseListItem.Jewel(i, i, products[ids[i]]);
			jewels.Add(item);

			// 最初に見えている分だけでいい
			if (i < table.viewCount)
			{
				SetItem(item, i);
			}
		}

		// 場所が足りない場合は足りないスロットを追加する
		SetItemSizeParameter(max);
	}


	/// <summary>
	/// Same steps as the overload above, keyed by platform_product_id and using the Jewel
	/// constructor that builds a product from ProductData.
	/// </summary>
	public void Initialize(List<Net.ProductData> _productDataList)
	{
		if (!listItemPrefab) { return; }		// アセットが見つからない場合は読み込まない

		// アイテムリストをリセット
		ResetListItems(true);


		//商品をローカルで保存しているものから取得
		List<string> ids = ed.nm.GetProductIdList();
		Dictionary<string, Net.ProductData> products = new Dictionary<string, Net.ProductData>();

		foreach (Net.ProductData product in _productDataList)
		{
			products.Add(product.platform_product_id, product);
		}

		max = ids.Count;

		jewels = new List<InfiniteScrollJewellPurchaseListItem.Jewel>();

		for (int i = 0; i < max; i++)
		{
			if (!products.ContainsKey(ids[i]))
			{
				continue;
			}

			InfiniteScrollJewellPurchaseListItem.Jewel item = new InfiniteScrollJewellPurchaseListItem.Jewel(i, i, products[ids[i]]);
			jewels.Add(item);

			// 最初に見えている分だけでいい
			if (i < table.viewCount)
			{
				SetItem(item, i);
			}
		}

		// 場所が足りない場合は足りないスロットを追加する
		SetItemSizeParameter(max);
	}

	// 更新処理
	public override void Update()
	{
		base.Update();

		// With no ids there is nothing to scroll, so UpdateList is skipped.
		if (max < 1) { return; }

		UpdateList();
	}

	/// <summary>
	/// リストデータの更新
	/// </summary>
	public void UpdateItems()
	{
		InfiniteScrollJewellPurchaseListItem[] items = table.GetComponentsInChildren<InfiniteScrollJewellPurchaseListItem>();
		foreach (InfiniteScrollJewellPurchaseListItem item in items)
		{
			// Re-renders each existing row from the Jewel it already holds, without creating or
			// moving rows.
			SetData(item);
		}
	}


	public override void UpdateList()
	{
		int firstNo = GetIdPos();

		// beforeIdPos remembers the last first-visible index, so rows are only added when
		// scrolling reaches a new position.
		if (beforeIdPos == firstNo) { return; }
		beforeIdPos = firstNo;

		InfiniteScrollJewellPurchaseListItem[] items = table.GetComponentsInChildren<InfiniteScrollJewellPurchaseListItem>();

		// 少ない方に合わせる
		int viewCount = (table.viewCount < items.Length) ? table.viewCount : items.Length;

		// Covers one slot above the first visible index plus viewCount slots, where viewCount is
		// the smaller of table.viewCount and the existing rows; e.g. firstNo 4 and viewCount 3
		// checks 3 to 6, skipping indices below 0 or above max - 1.
		for (int i = firstNo - 1; i < firstNo + viewCount; i++)
		{
			if (i < 0) { continue; }
			if (i > max - 1) { continue; }

			InfiniteScrollJewellPurchaseListItem.Jewel jewel = jewels[i];

			// 重なってるかをチェック
			bool isOverlap = false;
			// A row whose listNo already equals i fills that slot, so no second object is created.
			foreach (InfiniteScrollJewellPurchaseListItem item in items)
			{
				if (item.listNo == i)
				{
 					isOverlap = true;
				}
			}
			if (isOverlap) { continue; }

			SetItem(jewel, i);
		}

		base.UpdateList();
	}

	//ジュエルセット
	private void SetData(InfiniteScrollJewellPurchaseListItem _jewellPurchaseListItem)
	{
		_jewellPurchaseListItem.item.SetData(_jewellPurchaseListItem.jewel);
	}

	// アイテムセット
	private void SetItem(InfiniteScrollJewellPurchaseListItem.Jewel _jewel, int _listNo)
	{
		GameObject item = NGUITools.AddChild(table.gameObject, listItemPrefab);

		// 座標セット
		Vector3 pos = new Vector3(
			0,
			0 + ( _listNo * -(cellHeight + cellPadiding) ),
			0
			);
		// Rows stack downward by index; e.g. listNo 2 with cellHeight 100 and cellPadiding 10
		// gives y = -220.
		item.transform.localPosition = pos;

		// 名前セット
		item.name = _listNo.ToString();

		InfiniteScrollJewellPurchaseListItem itemScript = item.GetComponent<InfiniteScrollJewellPurchaseListItem>();

		//jewellアイテムへ照合できない場合は生成したプレハブを削除
		if (itemScript == null || _jewel == null)
		{
			// A prefab without the row script, or a null Jewel, leaves no stray object behind.
			DestroyObject(item);
			return;
		}

		itemScript.listNo = _listNo;
		itemScript.jewel = _jewel;
		itemScript.mParentTrans = table.transform;
		itemScript.manager = gameObject;
		itemScript.scrollList = this;

		//jewel情報を貼る
		itemScript.SetData(_jewel);
	}
}
