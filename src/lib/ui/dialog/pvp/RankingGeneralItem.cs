/*
 * Shows one row of the general arena ranking: rank, name, points, wins, losses, a placing badge
 * and the first team member as a leader icon. Awake builds the leader icon once, and SetItem
 * refills every field each time the row gets new data. The row keeps the ArenaPageManager and the
 * team dictionary from SetItem, so that the opponent-team button can open that team and pick the
 * next screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingGeneralItem :LanguageUtil
{
	private ArenaPageManager apm;
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public UITexture[] rankingTexture;
	public UILabel rankingValueLabel;
	public UISprite rankingSprite;
	public UILabel nameValueLabel;
	public UILabel rankValueLabel;
	public UILabel pointValueLabel;
	public UILabel recordWinValueLabel;
	public UILabel recordLoseValueLabel;
	public Transform leaderUnitAnchor;
	public Dictionary<string, Net.PvPMemberCharaData> teamCharas;

	[System.NonSerialized]
	public UnitIconBase leaderUnitIcon;
	
	public void Awake ()
	{
		// The icon is built once per row and reused by every later SetItem call; SetItem depends
		// on it already existing.
		UnitIconBase unitIconBase = GameObjectExtension.Instantiate<UnitIconBase>(this.unitIconBasePrefab,leaderUnitAnchor);
		unitIconBase.iconTexture = GameObjectExtension.Instantiate<UITexture>(this.unitIconTexturePrefab,unitIconBase.transform);
		this.leaderUnitIcon = unitIconBase;
	}
	public void SetItem (ArenaPageManager _apm,InfiniteScrollRankingGeneralListItem.GeneralRanking generalRanking)
	{
		this.apm = _apm;
		this.teamCharas = generalRanking.teamCharas;
		this.rankValueLabel.text = generalRanking.rank.ToString();
		this.nameValueLabel.text = generalRanking.name;
		this.pointValueLabel.text = generalRanking.apt.ToString();		
		this.recordWinValueLabel.text = generalRanking.wnum.ToString();
		this.recordLoseValueLabel.text = generalRanking.lnum.ToString();
		this.leaderUnitIcon.id = generalRanking.uid;
		// All three medal textures and the number label are hidden first, so a reused row keeps no
		// badge from earlier data; rankingTexture needs at least three entries.
		for(int loopCount = 0;loopCount < 3;loopCount++)
		{
			this.rankingTexture[loopCount].enabled = false;
		}
		this.rankingValueLabel.enabled = false;

		// Places 1 to 3 get their own background and medal texture. Any other place shows its
		// number through the common_name_423 format; place 7, for example, is passed as 7 into
		// that string.
		switch(generalRanking.ranking)
		{
			case 1:
			{
				this.rankingSprite.spriteName = "pvp_ranking_number_1st_bg";
				this.rankingTexture[0].enabled = true;
				break;
			}				
			case 2:
			{
				this.rankingSprite.spriteName = "pvp_ranking_number_2nd_bg";
				this.rankingTexture[1].enabled = true;
				break;
			}				
			case 3:
			{
				this.rankingSprite.spriteName = "pvp_ranking_number_3rd_bg";
				this.rankingTexture[2].enabled = true;
				break;
			}				
			default:
			{
				this.rankingSprite.spriteName = "pvp_ranking_number_bg";
				this.rankingValueLabel.text = System.String.Format(ed.GetLanguageData("common_name_423"),generalRanking.ranking);
				this.rankingValueLabel.enabled = true;
				break;
			}
		}
		// Only the first value the dictionary enumerates is applied; an empty dictionary leaves
		// the icon as it was.
		foreach(Net.PvPMemberCharaData data in this.teamCharas.Values)
		{
			this.leaderUnitIcon.EditUnitData(true,true,false,data,false,false,InfiniteScrollItemBase.SortType.Level);
			break;	//先頭1人のみ
		}
	}

	public void OnClickOpponentTeamConfimationButton ()
    {
		apm.OpenOpponentTeamConfimation(this.teamCharas);
		// The screen to go to depends on whether the current transit target is Arena_Record.
		if(ed.transitParam.to == (uint)TransitMode.Arena_Record){
			sm.TransitTo (TransitMode.Arena_RecordOpponentTeamConfirm);
		}else{
			sm.TransitTo (TransitMode.Arena_OpponentTeamConfirm);
		}
	}

}
