/*
 * Fills an endlessly scrolling arena ranking list from the server's ranking dictionary. It creates
 * at most viewCount row objects and reuses them as the list scrolls. Initialize turns each entry
 * into a GeneralRanking numbered in enumeration order and finds the player's own ranking by
 * matching the dictionary key to the player id. It then creates the pooled rows and binds the
 * visible ones. Once Initialize has set apm, Update calls UpdateList every frame. UpdateList
 * rebinds rows only when the first visible index changes, and only for indices that no pooled row
 * already shows.
 */
using System;
using System.Collections.Generic;

using Net;

public class InfiniteScrollRankingGeneralList : InfiniteScrollBase
{
	/// <summary>
	/// Null until Initialize succeeds; Update treats a non-null value as the sign that the list is
	/// ready.
	/// </summary>
	private ArenaPageManager apm;
	private List<InfiniteScrollRankingGeneralListItem> items;
	private List<InfiniteScrollRankingGeneralListItem.GeneralRanking> generalRankings;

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
		
		if( apm != null ) UpdateList();
	}

    /// <summary>
    /// 取得結果から更新します
    /// </summary>
    /// <param name="_apm"></param>
    /// <param name="arenaRanks"></param>
    /// <returns></returns>
	public ulong Initialize(ArenaPageManager _apm, Dictionary<string, Net.PvPRankingData> arenaRanks)
	{
        // Null or empty input returns 0 and leaves the existing rows and max untouched.
        if (arenaRanks == null || arenaRanks.Count < 1)
        {
            return 0;
        }

		max = arenaRanks.Count;

	    ulong val = 0;
	    // Dictionary keys are strings, so the player id is converted once before the loop.
	    var pid = _apm.ed.getPlayerId.ToString();

		ResetListItems(true);
		generalRankings = new List<InfiniteScrollRankingGeneralListItem.GeneralRanking>();
		
		var idx = 0;
		foreach (var ranks in arenaRanks)
		{
            var generalRanking = new InfiniteScrollRankingGeneralListItem.GeneralRanking(idx, ranks.Value);
			generalRankings.Add(generalRanking);

		    // The result is the ranking of the entry keyed by the player id, or 0 if no such key
		    // exists.
		    if (ranks.Key == pid)
		    {
		        val = generalRanking.ranking;
		    }

		    idx++;
		}
		
		items = new List<InfiniteScrollRankingGeneralListItem>();
		// Creates one row per entry, capped at viewCount: 50 rankings with viewCount 8 make 8
		// rows.
		for (var i = 0 ; i < max ; i++)
		{
			if( i >= arenaRanks.Count ) break;
			if( i >= table.viewCount ) break;
			var item = this.CreateItem(i);
			if( item != null ) items.Add(item);
		}
		
		// apm must be set before UpdateList runs, because SetItem passes it to every bound row.
		this.apm = _apm;
		this.UpdateList();

		this.SetItemSizeParameter(max);

        return val;
	}
	
	/// <summary>
	/// アイテム生成
	/// </summary>
	/// <param name="listNo"></param>
	/// <returns></returns>
	private InfiniteScrollRankingGeneralListItem CreateItem(int listNo)
	{
		var item = NGUITools.AddChild(this.table.gameObject, this.listItemPrefab);
		// Rows stack downward from y = -30: with cellHeight 100 and cellPadiding 10, row 2 sits at
		// -30 - 220 = -250.
		var borderPos = new UnityEngine.Vector3(0, -30 + (listNo) * -(cellHeight + cellPadiding), 0);
		item.transform.localPosition = borderPos;
		item.name = listNo.ToString();
		
		var childItem = item.GetComponent<InfiniteScrollRankingGeneralListItem>();
		// If the prefab lacks the item component, its object is destroyed and null returned, so
		// items can hold fewer than viewCount rows.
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
	/// <param name="generalRanking"></param>
	private void SetItem(ArenaPageManager _apm, int listNo, InfiniteScrollRankingGeneralListItem.GeneralRanking generalRanking)
	{
		if (generalRanking == null)
		{
			return;
		}
		// idを計算して何番目のItemかを割り出す
		var id = NTMath.RotateClamp(listNo, 0, this.table.viewCount - 1);
		var child = this.items[id];
		
		// Uses the same position formula as CreateItem, so a reused row moves to the place of its
		// new index.
		var pos = new UnityEngine.Vector3(0, -30 + (listNo) * -(cellHeight + cellPadiding), 0);
		child.gameObject.transform.localPosition = pos;

		child.gameObject.name = listNo.ToString();
		child.listNo = listNo;
		child.generalRanking = generalRanking;
		child.mParentTrans = this.table.transform;
		child.manager = this.gameObject;
		child.scrollList = this;
		// All references are assigned before child.SetItem and activation, because the row's
		// Update needs mParentTrans and its display reads generalRanking.
		child.SetItem(_apm);
		child.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// リスト更新
	/// </summary>
	public override void UpdateList()
	{
		var idPos = GetIdPos();
		// beforeIdPos comes from the base class; an unchanged first visible index means no row
		// needs rebinding.
		if (this.beforeIdPos == idPos)
		{
			// 表示位置のIndexが同じなら更新しない
			return;
		}
		this.beforeIdPos = idPos;
		
		// 表示位置から各アイテムの更新
		var itemsCount = (this.table.viewCount < this.items.Count) ? this.table.viewCount : this.items.Count;
		for (var i = idPos; i < idPos + itemsCount; i++)
		{
			if( i < 0 ) continue;
			if( i > max - 1 ) continue;
			
			var generalRanking = this.generalRankings[i];
			
			var isFind = false;
			// A row that already shows this list number is left alone, so only indices newly
			// scrolled into view are bound to a pooled row.
			foreach (var item in items)
			{
				if (item.listNo == generalRanking.listNo)
				{
					isFind = true;
				}
			}
			
			if (isFind) continue;
			
			this.SetItem(apm, i, generalRanking);
		}
		
		base.UpdateList();
	}
}
