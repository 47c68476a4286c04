/*
 * Builds a pooled scroll list of arena floor rewards. Initialize pairs each reward with its points
 * entry, drops rewards without one, and creates at most viewCount item objects. While max is
 * positive, Update calls UpdateList every frame, which rebinds pooled items to the rows now in
 * view.
 */
using System;
using System.Collections.Generic;

using Net;

public class InfiniteScrollRewardFloorList : InfiniteScrollBase
{
    private List<InfiniteScrollRewardFloorListItem> items;
    private List<InfiniteScrollRewardFloorListItem.FloorReward> floorRewards;

    /// <summary>
    /// 初期化処理.
    /// </summary>
    public void Awake()
    {
    }

    public override void Update()
    {
        base.Update();

        // max is zero before Initialize or when no reward had points; items stays null then, so
        // UpdateList must not run.
        if (max < 1)
        {
            return;
        }

        UpdateList();
    }

    /// <summary>
    /// 取得結果から更新します
    /// </summary>
    /// <param name="arenaFloorRewards"></param>
    /// <param name="arenaPoints"></param>
    public void Initialize(Dictionary<int, global::ArenaFloorReward> arenaFloorRewards, Dictionary<int, int> arenaPoints)
    {
        max = arenaFloorRewards.Count;

        // An empty dictionary leaves any earlier lists untouched and stops Update from refreshing.
        if (max < 1)
        {
            return;
        }

        ResetListItems(true);

        floorRewards = new List<InfiniteScrollRewardFloorListItem.FloorReward>();

        var idx = 0;
        var key = 0;
        foreach (var reward in arenaFloorRewards)
        {
            // Points are looked up one key below the reward's key, so reward key 3 takes the
            // points stored under 2.
            key = reward.Key - 1;
            if (arenaPoints.ContainsKey(key))
            {
                var floorReward = new InfiniteScrollRewardFloorListItem.FloorReward(idx, reward.Value, arenaPoints[key]);
                floorRewards.Add(floorReward);
            }
            else
            {
                continue;
            }

            // idx counts only kept rewards, so their listNo values stay contiguous from 0 even
            // when some rewards are skipped.
            idx++;
        }

        // max shrinks to the kept count, which bounds every later row index.
        max = floorRewards.Count;

        items = new List<InfiniteScrollRewardFloorListItem>();
        // Only up to viewCount objects are created, and later rows reuse them through SetItem.
        for (var i = 0; i < max; i++)
        {
            if (i >= arenaFloorRewards.Count) break;
            if (i >= table.viewCount) break;
            var item = this.CreateItem(i);
            if (item != null) items.Add(item);
        }

        this.UpdateList();
        this.SetItemSizeParameter(max);
    }

    /// <summary>
    /// アイテム生成
    /// </summary>
    /// <param name="listNo"></param>
    /// <returns></returns>
    private InfiniteScrollRewardFloorListItem CreateItem(int listNo)
    {
        var item = NGUITools.AddChild(this.table.gameObject, this.listItemPrefab);
        // Rows stack downward: with cellHeight 100 and cellPadiding 10, row 3 sits at y = -330.
        var borderPos = new UnityEngine.Vector3(0, (listNo) * -(cellHeight + cellPadiding), 0);
        item.transform.localPosition = borderPos;
        item.name = listNo.ToString();

        var childItem = item.GetComponent<InfiniteScrollRewardFloorListItem>();
        // A prefab lacking the item component is destroyed and skipped, so items can hold fewer
        // than viewCount entries.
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
    /// <param name="floorReward"></param>
    private void SetItem(int listNo, InfiniteScrollRewardFloorListItem.FloorReward floorReward)
    {
        if (floorReward == null)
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
        child.floorReward = floorReward;
        child.mParentTrans = this.table.transform;
        child.manager = this.gameObject;
        child.scrollList = this;
        child.SetRewardItem();
        child.gameObject.SetActive(true);
    }

    /// <summary>
    /// リスト更新
    /// </summary>
    public override void UpdateList()
    {
        var idPos = GetIdPos();

        // 表示位置から各アイテムの更新
        var itemsCount = (this.table.viewCount < this.items.Count) ? this.table.viewCount : this.items.Count;

        for (var i = idPos; i < idPos + itemsCount; i++)
        {
            // Window indices before the first row or past max are skipped.
            if (i < 0) continue;
            if( i >= max ) continue;

            var floorReward = this.floorRewards[i];

            var isFind = false;
            InfiniteScrollRewardFloorListItem fitem = null;
            // A row already bound to a pooled object is only reactivated. Because listNo equals
            // the row index, any other row rebinds a slot through SetItem.
            foreach (var item in items)
            {
                if (item.listNo == floorReward.listNo)
                {
                    fitem = item;
                    isFind = true;
                }
            }
            if (isFind)
            {
                if (!fitem.gameObject.activeSelf)
                {
                    fitem.gameObject.SetActive(true);
                }
                continue;
            }

            SetItem(i, floorReward);
        }
        base.UpdateList();
    }
}
