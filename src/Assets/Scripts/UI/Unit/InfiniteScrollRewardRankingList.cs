/*
 * Drives a pooled, scrolling list of arena ranking rewards. Initialize turns the dictionary into
 * RankingReward entries, creates at most table.viewCount row objects, fills them and sizes the
 * content for every row. Each frame Update calls UpdateList. UpdateList returns early unless the
 * scroll index from GetIdPos has changed; otherwise it reuses pooled rows for the visible indices
 * through SetItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollRewardRankingList : InfiniteScrollBase
{
	List<InfiniteScrollRewardRankingListItem> items;
	List<InfiniteScrollRewardRankingListItem.RankingReward> rankingRewards;
	
	public void Awake()
	{

	}

	// Update is called once per frame
	public override void Update() {
		base.Update();
		// An empty list has no rows or rewards to refresh, and items would not exist before
		// Initialize.
		if (max < 1) return;
		UpdateList();
	}
	
	public void Initialize(
		Dictionary<int, ArenaRankingReward> arenaRankingRewards)
	{
		max = arenaRankingRewards.Count;
		ResetListItems(true);
		
		rankingRewards = new List<InfiniteScrollRewardRankingListItem.RankingReward>();
		// Entries follow the dictionary's enumeration order, and each reward keeps its key as
		// listNo.
		foreach (var arenaRankingReward in arenaRankingRewards) {
		    var rankingReward =
		        new InfiniteScrollRewardRankingListItem.RankingReward(arenaRankingReward.Key, arenaRankingReward.Value);
		    rankingRewards.Add(rankingReward);
		}
		
		items = new List<InfiniteScrollRewardRankingListItem>();
		for (var i = 0; i < max; i++) {
		    if (i >= arenaRankingRewards.Count) break;
		    // Only one screen's worth of rows is created, and these rows are reused as the list
		    // scrolls.
		    if (i >= table.viewCount) break;
		    var item = CreateItem(i);
		    if (item != null) {
		        items.Add(item);
        }
		}
		
		UpdateList();
		
	   // 親のAutoLayoutを外して自分で計算する。
		SetItemSizeParameter(max);
	}
	
	private InfiniteScrollRewardRankingListItem CreateItem(int listNo)
	{
		var obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows stack downward. For example, listNo 3 with cellHeight 80 and padding 10 sits at y
		// -270.
		var p = new Vector3(0, listNo * -(cellHeight+cellPadiding), 0);
		obj.transform.localPosition = p;
		obj.name = listNo.ToString();
		var item = obj.GetComponent<InfiniteScrollRewardRankingListItem>();
		if (item == null) {
		    // A prefab without the item component is destroyed, and the slot is left out of the
		    // pool.
		    UnityEngine.Object.DestroyObject(obj);
		    return null;
		}
		return item;
	}
	
	private void SetItem(int listNo, InfiniteScrollRewardRankingListItem.RankingReward rankingReward)
	{
		if (rankingReward == null) return;
		
		// Picks a pool slot in 0 to viewCount-1 for this row, so an existing item is moved and
		// refilled rather than a new one created.
		var n = NTMath.RotateClamp(listNo, 0, table.viewCount -1);
		var item = items[n];
		var p = new Vector3(0, listNo * -(cellHeight+cellPadiding), 0);
		item.gameObject.transform.localPosition = p;
		item.gameObject.name = listNo.ToString();
		item.listNo = listNo;
		item.rankingReward = rankingReward;
		item.mParentTrans = table.transform;
		item.manager = gameObject;            
		item.scrollList = this;
		item.SetRewardItem();
		item.gameObject.SetActive(true);
	}
	
	public override void UpdateList()
	{
		int currentIdPos= GetIdPos();
		if(beforeIdPos == currentIdPos)
		{
			return;
		}

		beforeIdPos = currentIdPos;
		// Visits as many indices as there are pooled rows, capped at viewCount.
		var fixNum = (table.viewCount < items.Count) ? table.viewCount : items.Count;
		
		for (var i = currentIdPos; i < currentIdPos + fixNum; i++)
		{
			// Indices before the first reward or past the last are skipped near the list ends.
			if (i < 0) continue;
			if (i >= max) continue;

			var rankingReward = rankingRewards[i];
			
			var isAlreadyAdded = false;
			InfiniteScrollRewardRankingListItem targetItem = null;
			foreach (var item in items) {
			    // Matches on the reward's listNo, which is its dictionary key, against the number
			    // each row was given in SetItem.
			    if (item.listNo == rankingReward.listNo) {
					targetItem = item; 
			        isAlreadyAdded = true;
			    }
			}
			// A row already showing this reward is only reactivated if Update had hidden it;
			// otherwise a pooled row is repositioned and refilled.
			if (isAlreadyAdded) {
				if( !targetItem.gameObject.activeSelf )
				targetItem.gameObject.SetActive(true);
			} else {
				SetItem(i, rankingReward);
			}
		}
		base.UpdateList();
	}
}
