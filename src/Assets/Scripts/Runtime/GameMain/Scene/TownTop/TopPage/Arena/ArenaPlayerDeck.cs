/*
 * Shows the player's selected arena team as up to three unit icons, together with the team name
 * and the team count. Initialize creates the icon bases once, and SetPlayerDeck calls it before
 * filling them, so callers need no particular order. Each slot is filled from the matching member
 * number of the given team, or gets SetEject(false, -1) when that number is 0. The grid is enabled
 * only after all the slots are set.
 */
using System;
using System.Collections.Generic;

using Net;

public class ArenaPlayerDeck : LanguageUtil
{
    public UnityEngine.GameObject unitIconBasePrefab;    // ユニットアイコンベースプレハブ
    public UnityEngine.GameObject unitIconTexturePrefab; // ユニットアイコンテクスチャプレハブ
    public UnityEngine.Transform unitAnchor;  //ユニットアイコンアンカー
    public UIGrid grid;  //ユニットアイコングリッド

    public UILabel deckNumberLabel;  //選択デッキ番号ラベル
    public UILabel deckMaxLabel; //デッキ数最大値表記用ラベル

    public UILabel rankingLabel;  //プレイヤーランキング
    public UILabel pointLabel;  //プレイヤーアリーナポイント
    public UILabel winLabel;  //勝利数
    public UILabel loseLabel;  //敗北数

    //ユニットアイコンベース
    private List<UnitIconBase> unitIconBases = new List<UnitIconBase>();

    // 初期化.
    public void Initialize()
    {
        // Runs only while the list is empty, so repeated calls add no more icons; if every
        // creation failed, the next call tries again.
        if (this.unitIconBases.Count < 1)
        {
            for (int i = 0; i < 3; i++)
            {
                UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(this.unitIconBasePrefab, this.unitAnchor);
                // A failed creation is skipped rather than added, so later icons move down one
                // index and fill the earlier slots.
                if (unitIconBase == null) continue;
                unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(this.unitIconTexturePrefab,
                    unitIconBase.transform);
                this.unitIconBases.Add(unitIconBase);
            }
        }
    }

    public void Start()
	{
	}

    /// <summary>
    /// プレイヤー側デッキを表示
    /// </summary>
    /// <param name="_teamData"></param>
    /// <param name="_team_no"></param>
    public void SetPlayerDeck(Net.CharaTeamPvPData _teamData, int _team_no)
    {
        this.Initialize();

        deckNumberLabel.text = ed.GetPvPTeamName((uint)_team_no);
        deckMaxLabel.text = ed.getPvPTeamCount.ToString();

        if (this.unitIconBases.Count > 0)
        {
            // A member number of 0 means no unit in that position; only positive numbers are
            // looked up.
            if (_teamData.member1_chara_no > 0)
            {
                this.unitIconBases[0].EditUnitData(
                    isSortButtonEnabled: true,
                    isDispLevel: true,
                    isDispFriendBg: false,
                    charaData: ed.GetPlayerCharaData(_teamData.member1_chara_no),
                    isFriend: false,
                    isDispDropIcon: false,
                    sortType: global::InfiniteScrollItemBase.SortType.Level);
            }
            else
            {
                // An empty member slot keeps its icon but calls SetEject(false, -1) instead of
                // loading unit data.
                this.unitIconBases[0].SetEject(false, -1);
            }
        }
        // Same handling as slot 0 for member2, used only if at least two icons were created.
        if (this.unitIconBases.Count > 1)
        {
            if (_teamData.member2_chara_no > 0)
            {
                this.unitIconBases[1].EditUnitData(
                    isSortButtonEnabled: true,
                    isDispLevel: true,
                    isDispFriendBg: false,
                    charaData: ed.GetPlayerCharaData(_teamData.member2_chara_no),
                    isFriend: false,
                    isDispDropIcon: false,
                    sortType: global::InfiniteScrollItemBase.SortType.Level);
            }
            else
            {
                this.unitIconBases[1].SetEject(false, -1);
            }
        }
        // Same handling for member3, used only if all three icons were created.
        if (this.unitIconBases.Count > 2)
        {
            if (_teamData.member3_chara_no > 0)
            {
                this.unitIconBases[2].EditUnitData(
                    isSortButtonEnabled: true,
                    isDispLevel: true,
                    isDispFriendBg: false,
                    charaData: ed.GetPlayerCharaData(_teamData.member3_chara_no),
                    isFriend: false,
                    isDispDropIcon: false,
                    sortType: global::InfiniteScrollItemBase.SortType.Level);
            }
            else
            {
                this.unitIconBases[2].SetEject(false, -1);
            }
        }

        //ロールリストを有効化
        this.grid.enabled = true;
    }
}
