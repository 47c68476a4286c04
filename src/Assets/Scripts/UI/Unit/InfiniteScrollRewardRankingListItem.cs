/*
 * Shows one arena ranking reward row in the scrolling ranking list. Awake creates the child
 * RewardRankingItem, and the list assigns rankingReward and calls SetRewardItem. Update
 * deactivates the row when it leaves the visible band. RankingReward copies an
 * ArenaRankingReward's rank range and rewards.
 */
using System;
using UnityEngine;

public class InfiniteScrollRewardRankingListItem : InfiniteScrollItemBase
{
	public GameObject rewardRankingItemPrefab;
	
	[NonSerialized]
	public InfiniteScrollRewardRankingList scrollList;
	[NonSerialized]
	public RankingReward rankingReward;
	
	private RewardRankingItem rewardRankingItem;

	public override void Awake()
	{
		base.Awake();
		// -1 keeps a fresh row from matching any reward's listNo in the list's lookup until
		// SetItem sets it.
		listNo = -1;
		rewardRankingItem = rewardRankingItemPrefab.Instantiate<RewardRankingItem>(transform);
	}

	// Update is called once per frame
	public override void Update()
	{
	    if (mParentTrans == null) return;
	    
		if (scroller == null)
			scroller = mParentTrans.GetComponent<EndlessScroller>();

		var p = mParentTrans.localPosition + mTrans.localPosition;
		// The visible band runs from viewCount cells below the parent origin to two cells above
		// it. Outside that band the row is hidden, and the list later reactivates or refills it.
		if (p.y > scroller.cellHeight * 2 ||
		    p.y < scroller.cellHeight * -scroller.viewCount)
		{
			gameObject.SetActive(false);
		}
	}
	
	public void SetRewardItem()
	{
		if (rankingReward != null)
		{
			rewardRankingItem.SetRewardItem(rankingReward);
		}
	}

	[Serializable]
	public class RankingReward
	{
		public int listNo;
		public int rankingStart;
		public int rankingEnd;
		public string name;
		public int jewel;
		public int coin;
		public int fp;
		public int gemNormal;
		public int gemRare;
		public int gemSpecial;
        public ArenaRankingReward.Unit[] units;

		public RankingReward(
			int listNo, ArenaRankingReward arenaRankingReward)
		{
		    this.listNo = listNo;
		    rankingStart = arenaRankingReward.rankingStart;
			rankingEnd = arenaRankingReward.rankingEnd;
			name = arenaRankingReward.name;
			jewel = arenaRankingReward.jewel;
			coin = arenaRankingReward.coin;
			fp = arenaRankingReward.fp;
			gemNormal = arenaRankingReward.gemNormal;
			gemRare = arenaRankingReward.gemRare;
			gemSpecial = arenaRankingReward.gemSpecial;
			units = new ArenaRankingReward.Unit[4];
			// Reads exactly four units and clones each one, so the source needs at least four
			// entries.
			for (var i = 0; i < 4; i++)
			{
				units[i] = arenaRankingReward.units[i].Clone();
			}
		}
	}
}
