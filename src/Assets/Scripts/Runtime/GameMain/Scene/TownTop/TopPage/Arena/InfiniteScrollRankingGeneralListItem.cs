/*
 * One pooled row of the ranking list. It holds the GeneralRanking it currently shows, hands it to
 * a RankingGeneralItem child built in Awake, and hides itself when scrolled out of the visible
 * band. GeneralRanking copies the fields of one server ranking entry. The owning list sets listNo,
 * generalRanking and the parent references before calling SetItem.
 */
using System;
using System.Collections.Generic;

using Net;

public class InfiniteScrollRankingGeneralListItem : InfiniteScrollItemBase
{
	public UnityEngine.GameObject rankingGeneralItemPrefab;
	
	[NonSerialized]
	public InfiniteScrollRankingGeneralList scrollList;
	[NonSerialized]
	public GeneralRanking generalRanking;

	private RankingGeneralItem rankingGeneralItem;

	[Serializable]
	public class GeneralRanking
	{
		/// <summary>
		/// The position in the list's enumeration order, compared with rows' listNo to find rows
		/// already showing this entry.
		/// </summary>
		public int			listNo;
        public ulong        ranking;    //順位
        public string       name;       //プレイヤー名
        public uint         rank;       //ランク
        public uint         uid;        //プレイヤー数値ID
        public ulong        oid;        //プレイヤー文字列ID
        public uint         apt;        //ポイント
        public uint         wnum;       //win数
        public uint         lnum;       //lose数
        public Dictionary<string, Net.PvPMemberCharaData> teamCharas;        //所属キャラ

        public GeneralRanking(int listNo, PvPRankingData arenaRank)
        {
            this.listNo = listNo;

            ranking = arenaRank.ranking;
            name = arenaRank.player_name;
            // uid and oid are not read from the server entry and are always 0 here.
            uid = 0;
            oid = 0;
            rank = arenaRank.player_rank;
            apt = arenaRank.pvp_point;
            wnum = arenaRank.win_count;
            lnum = arenaRank.lose_count;
            teamCharas = arenaRank.u_chara;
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

        rankingGeneralItem = this.rankingGeneralItemPrefab.Instantiate<RankingGeneralItem>(this.transform);
	}
	
	/// <summary>
	/// 毎フレームの処理.
	/// </summary>
	public override void Update()
	{
		// mParentTrans is set only when the list binds this row, so an unbound row does nothing
		// here.
		if (this.mParentTrans == null) return;
		// スクロールビューを当たり判定に
		if(scroller == null) scroller = this.mParentTrans.GetComponent<EndlessScroller>();
		
		var calcPos = this.mParentTrans.localPosition + this.mTrans.localPosition;
		// With cellHeight 100 and viewCount 8, a combined y above 200 or below -800 hides the row
		// until the list binds it again.
		if (calcPos.y > scroller.cellHeight * 2 || calcPos.y < scroller.cellHeight * - scroller.viewCount)
		{
			this.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// アイテムセット
	/// </summary>
	public void SetItem(ArenaPageManager _apm)
	{
		// Without bound data the child display is left as it was.
		if (this.generalRanking == null)
		{
			return;
		}

        rankingGeneralItem.SetItem(
            _apm: _apm,
            generalRanking: this.generalRanking
        );
	}
}
