/*
 * One pooled row of the arena record list. It keeps the RecordList it shows and passes it to a
 * RecordListItem child created in Awake. It hides itself outside the visible band, and on click
 * invokes the record's callback with its aid. When a RecordList is created, it resolves the
 * record's pvp_id into the fields the row displays.
 */
using System;

using Net;

public class InfiniteScrollRecordListListItem : InfiniteScrollItemBase
{
	public UnityEngine.GameObject recordListItemPrefab;
	[NonSerialized]
	public InfiniteScrollRecordListList scrollList;
	[NonSerialized]
	public RecordList recordList;

	private RecordListItem recordListItem;

    [Serializable]
    public class RecordList
    {
        public int listNo;
        public int aid;
        public string name;
        public int stat;
        public Action<int> callback;

        public RecordList(ExternalData _ed, int listNo, Net.PvPLogListData arenaRecord, Action<int> callback)
        {
            this.listNo = listNo;

            // If GetPvPListData returns null, aid and stat stay 0 and name and callback stay null.
            var arenaList = _ed.GetPvPListData(arenaRecord.pvp_id);
            if (arenaList != null)
            {
                this.aid = arenaList.arenaData.PvPId;
                // The language text serves as a format string, with the PvP id as its {0}
                // argument.
                this.name = string.Format(_ed.GetLanguageData(arenaList.arenaData.langId), arenaList.arenaData.PvPId);
                this.stat = 0;

                this.callback = callback;
            }
        }
    }
	
	/// <summary>
	/// 初期化処理.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		// idで管理する
		this.listNo = -1;

        recordListItem = this.recordListItemPrefab.Instantiate<RecordListItem>(transform);
    }
	
	/// <summary>
	/// 毎フレームの処理.
	/// </summary>
	public override void Update()
	{
		if (this.mParentTrans == null) return;
		// スクロールビューを当たり判定に
		if(scroller == null) scroller = this.mParentTrans.GetComponent<EndlessScroller>();
		
		var calcPos = this.mParentTrans.localPosition + this.mTrans.localPosition;
		// Hidden when the combined y leaves the band from cellHeight*2 down to
		// -cellHeight*viewCount, for example 160 to -480 with cellHeight 80 and viewCount 6.
		if (calcPos.y > scroller.cellHeight * 2 || calcPos.y < scroller.cellHeight * - scroller.viewCount)
		{
			this.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// アイテムセット
	/// </summary>
	public void SetItem()
	{
        if (this.recordList != null)
        {
            recordListItem.SetItem(this.recordList);
        }
	}
	
	public void OnClickRecordButton()
	{
        if (this.recordList != null)
        {
            // Passes aid, the PvP id taken from the resolved list data.
            this.recordList.callback.Invoke(this.recordList.aid);
        }
    }
}
