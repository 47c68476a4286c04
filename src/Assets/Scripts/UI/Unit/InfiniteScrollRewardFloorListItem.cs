/*
 * Shows one arena floor reward row in an endless scrolling list. Awake builds a child
 * RewardFloorItem from the prefab. The owning list then fills floorReward and calls SetRewardItem.
 * Update hides the row once it scrolls out of the visible band. FloorReward snapshots an
 * ArenaFloorReward together with an arena point value.
 */
using System;
using UnityEngine;

public class InfiniteScrollRewardFloorListItem : InfiniteScrollItemBase
{
	public GameObject rewardFloorItemPrefab;
	
	[NonSerialized]
	public InfiniteScrollRewardFloorList scrollList;
	[NonSerialized]
	public FloorReward floorReward;
	
	private RewardFloorItem rewardFloorItem;

	public override void Awake()
	{
		base.Awake();
		
		// Starts at -1 so the row is not taken for any reward's row until its list assigns it a
		// number.
		listNo = -1;
		rewardFloorItem = rewardFloorItemPrefab.Instantiate<RewardFloorItem>(transform);
	}

	// Update is called once per frame
	public override void Update()
	{
	   if (mParentTrans == null) return;
	   
		if (scroller == null)
			scroller = mParentTrans.GetComponent<EndlessScroller>();
		
		// This is the row's position in the scroller parent's space. For example, with cellHeight
		// 100 and viewCount 5, the row stays active only while y is between -500 and 200.
		var p = mParentTrans.localPosition + mTrans.localPosition;
		if (p.y > scroller.cellHeight * 2 ||
		    p.y < scroller.cellHeight * -scroller.viewCount)
		{
			gameObject.SetActive(false);
		}
	}
	
	public void SetRewardItem()
	{
		// Without an assigned reward the child item keeps whatever it showed before.
		if (floorReward != null)
		{
			rewardFloorItem.SetRewardItem(floorReward);
		}
	}

	[Serializable]
	public class FloorReward
	{
	   public int listNo;
		public int floor;
		public string name;
		public string title;
		public int jewel;
		public int coin;
		public int fp;
		public int gemNormal;
		public int gemRare;
		public int gemSpecial;
        public ArenaFloorReward.Unit[] units;

        public int apt;
        public bool feature;
		
		
		public FloorReward(
			int listNo, ArenaFloorReward arenaFloorReward, int arenaPoint)
		{
			this.listNo = listNo;
			floor = arenaFloorReward.floor;
			name = arenaFloorReward.name;
			title = arenaFloorReward.title;
			jewel = arenaFloorReward.jewel;
			coin = arenaFloorReward.coin;
			fp = arenaFloorReward.fp;
			gemNormal = arenaFloorReward.gemNormal;
			gemRare = arenaFloorReward.gemRare;
			gemSpecial = arenaFloorReward.gemSpecial;
			// Exactly the first four units are copied, each by Clone, so the source array needs at
			// least four entries.
			units = new ArenaFloorReward.Unit[4];
			feature = arenaFloorReward.feature;
			for (var i = 0; i < 4; i++)
			{
				units[i] = arenaFloorReward.units[i].Clone();
			}
			apt = arenaPoint;
		}
	}
}
