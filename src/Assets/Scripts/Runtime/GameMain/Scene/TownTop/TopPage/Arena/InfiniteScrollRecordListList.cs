/*
 * Fills an endlessly scrolling list of arena records, creating at most viewCount row objects and
 * reusing them while scrolling. Initialize wraps each record, together with the shared callback,
 * into a RecordList numbered in enumeration order. It then creates the pooled rows and binds the
 * visible ones. Update calls UpdateList every frame while max is at least 1. UpdateList rebinds
 * rows only when the first visible index changes, and only for indices that no pooled row already
 * shows.
 */
using System;
using System.Collections.Generic;

using Net;

public class InfiniteScrollRecordListList : InfiniteScrollBase
{
	private List<InfiniteScrollRecordListListItem> items;
	private List<InfiniteScrollRecordListListItem.RecordList> recordLists;
	
	/// <summary>
	/// 初期化処理.
	/// </summary>
	public void Awake()
	{
	}
	
	public override void Update()
	{
		base.Update();
		
		if( max < 1 )
		{
			return ;
		}
		
		UpdateList();
	}
	
	/// <summary>
	/// 取得結果から更新します
	/// </summary>
	/// <param name="arenaRecords"></param>
	/// <param name="callback"></param>
	public void Initialize(Dictionary<string, Net.PvPLogListData> arenaRecords, Action<int> callback)
	{
        // Only null is rejected; an empty dictionary still resets the rows and sets max to 0,
        // after which Update stops calling UpdateList.
        if (arenaRecords == null)
        {
            return;
        }

        max = arenaRecords.Count;

		ResetListItems(true);
		recordLists = new List<InfiniteScrollRecordListListItem.RecordList>();
		
		var idx = 0;
        foreach (var record in arenaRecords.Values)
		{
            // Every entry shares the same callback, which the row invokes with the record's aid
            // when clicked.
            var recordList = new InfiniteScrollRecordListListItem.RecordList(
                SingleObject<ExternalData>.instance,
				idx,
                record,
                callback
            );

            recordLists.Add(recordList);

			idx++;
		}
		
		
		items = new List<InfiniteScrollRecordListListItem>();
		// One row per record, up to viewCount: 3 records with viewCount 6 make 3 rows.
		for (var i = 0 ; i < max ; i++)
		{
			if( i >= arenaRecords.Count ) break;
			if( i >= table.viewCount ) break;
			var item = CreateItem(i);
			if( item != null ) items.Add(item);
		}
		
		this.UpdateList();
		this.SetItemSizeParameter(max);

	}
	
	/// <summary>
	/// アイテム生成
	/// </summary>
	/// <param name="listNo"></param>
	/// <returns></returns>
	private InfiniteScrollRecordListListItem CreateItem(int listNo)
	{
		var item = NGUITools.AddChild(this.table.gameObject, this.listItemPrefab);
		// Unlike the ranking list, there is no -30 offset: with cellHeight 80 and cellPadiding 10,
		// row 3 sits at y = -270.
		var borderPos = new UnityEngine.Vector3(0, (listNo) * -(cellHeight + cellPadiding), 0);
		item.transform.localPosition = borderPos;
		item.name = listNo.ToString();
		
		var childItem = item.GetComponent<InfiniteScrollRecordListListItem>();
		// Rows whose prefab lacks the item component are destroyed and not pooled.
		if (childItem == null)
		{
			UnityEngine.Object.DestroyObject(item);
			return null;
		}
		return childItem;
	}

	/// <summary>
	/// アイテム設定
	/// </summary>
	/// <param name="listNo"></param>
	/// <param name="recordList"></param>
	private void SetItem(int listNo, InfiniteScrollRecordListListItem.RecordList recordList)
	{
		if (recordList == null)
		{
			return;
		}
		
		// idを計算して何番目のItemかを割り出す
		var id = NTMath.RotateClamp(listNo, 0, this.table.viewCount - 1);
		var child = this.items[id];
		
		var pos = new UnityEngine.Vector3(0, (listNo) * -(cellHeight + cellPadiding), 0);
		child.gameObject.transform.localPosition = pos;
		child.gameObject.name = listNo.ToString();
		child.listNo = listNo;
		child.recordList = recordList;
		child.mParentTrans = this.table.transform;
		child.manager = this.gameObject;
		child.scrollList = this;
        // Fields are assigned before SetItem, which reads recordList, and before activation,
        // because the row's Update needs mParentTrans.
        child.SetItem();
		child.gameObject.SetActive(true);
	}

	/// <summary>
	/// リスト更新
	/// </summary>
	public override void UpdateList()
	{
		var idPos = GetIdPos();
		// An unchanged first visible index means no rebinding is needed.
		if (this.beforeIdPos == idPos)
		{
			// 表示位置のIndexが同じなら更新しない
			return;
		}
		this.beforeIdPos = idPos;
		
		// 表示位置から各アイテムの更新
		var itemsCount = (this.table.viewCount < this.items.Count) ? this.table.viewCount : this.items.Count;
		
		// Scans min(viewCount, items.Count) indices starting at idPos, skipping any outside 0 to
		// max - 1.
		for (var i = idPos; i < idPos + itemsCount; i++)
		{
			if( i < 0 ) continue;
			if( i > max - 1 ) continue;
			
			var recordList = this.recordLists[i];

			var isFind = false;
			// Indices that a row already shows are skipped, so only newly exposed records are
			// bound.
			foreach (var item in items)
			{
				if (item.listNo == recordList.listNo)
				{
					isFind = true;
				}
			}

		    if (isFind) continue;

		    SetItem(i, recordList);
		}

        base.UpdateList();
	}
}
