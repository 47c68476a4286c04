/*
 * Shows one reward tier of the arena ranking: the placing or range of placings, and up to four
 * reward slots, each with an icon, a name and an amount. Awake makes a fixed pool of four unit
 * icons and four present icons. SetItem's counterpart SetRewardItem first parks every icon with
 * ResetRewardIcon, then fills slots in a fixed order through SetRewardIcon and SetRewardLabel, and
 * finally re-enables the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardRankingItem : LanguageUtil
{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public GameObject unitPresentIconBasePrefab;
	public UIGrid grid;
	public Transform rewardIconAnchor;
	public Transform rewardDisableAnchor;
	public UILabel rankingValue;
	public GameObject[] rewardItemLabels;
	public UILabel[] rewardItemName;
	public UILabel[] rewardItemNum;

	/// <summary>
	/// Index i in each pool belongs to slot i, so slot indexes must stay below four.
	/// </summary>
	private List<UnitIconBase> unitIconBases = new List<UnitIconBase>(); 
	private List<PresentIconBase> presentIconBases = new List<PresentIconBase>(); 
	
	public void Awake ()
	{
		for(int i = 0; i < 4; i++)
		{
			UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(this.unitIconBasePrefab,rewardIconAnchor);
			unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(this.unitIconTexturePrefab,unitIconBase.transform);
			this.unitIconBases.Add(unitIconBase);
		}
		
		for(int i = 0; i < 4; i++)
		{
			PresentIconBase presentIconBase = ResourceManager.CreateObject<PresentIconBase>(this.unitPresentIconBasePrefab,rewardIconAnchor);
			this.presentIconBases.Add(presentIconBase);
		}
	}

	public void SetRewardLabel (int _rewardCount,string _rewardName,int _rewardNum)
	{
		this.rewardItemLabels[_rewardCount].SetActive(true);
		this.rewardItemName[_rewardCount].text = _rewardName;
		this.rewardItemNum[_rewardCount].text = _rewardNum.ToString();
	}

	/// <summary>
	/// Hidden icons move under rewardDisableAnchor, so the grid under rewardIconAnchor lays out
	/// only the slots in use.
	/// </summary>
	public void ResetRewardIcon ()
	{
		foreach(UnitIconBase unitIconBase in this.unitIconBases)
		{
			unitIconBase.gameObject.SetActive(false);
			unitIconBase.transform.parent = this.rewardDisableAnchor;
		}
		foreach(PresentIconBase presentIconBase in this.presentIconBases)
		{
			presentIconBase.gameObject.SetActive(false);
			presentIconBase.transform.parent = this.rewardDisableAnchor;
		}
	}

	/// <summary>
	/// Charactor uses the unit icon for that slot and any other type uses the present icon; since
	/// both start reset, one slot shows one icon.
	/// </summary>
	public void SetRewardIcon (int rewardCount ,uint id,GameConfig.PresentItemType _type)
	{
		if(_type == GameConfig.PresentItemType.Charactor)
		{
			this.unitIconBases[rewardCount].gameObject.SetActive(true);
			this.unitIconBases[rewardCount].EditUnitData(id);
			this.unitIconBases[rewardCount].transform.parent = this.rewardIconAnchor;
		}
		else
		{
			this.presentIconBases[rewardCount].gameObject.SetActive(true);
			// The amount shown on the icon is 0; the amount appears on the slot label instead.
			this.presentIconBases[rewardCount].EditItemData(_type,0);
			this.presentIconBases[rewardCount].transform.parent = this.rewardIconAnchor;
		}
	}

	public void SetRewardItem (InfiniteScrollRewardRankingListItem.RankingReward rankingReward)
	{
		this.ResetRewardIcon();
		
		int rankingStart = rankingReward.rankingStart;	//構造体変更によるめんどくさい対応用
		int rankingEnd = rankingReward.rankingEnd;		//構造体変更によるめんどくさい対応用
		string rankingStr;
		// A single place shows when the end is below 1 or equals the start (start 5, end 0 gives
		// "5"); otherwise a range shows, so start 11 and end 20 give "11 〜 20".
		if(rankingEnd < 1 || rankingStart == rankingEnd){
			rankingStr = rankingStart.ToString();
		}else{
			rankingStr = rankingStart + " 〜 " + rankingEnd;
		}
		this.rankingValue.text = string.Format(ed.GetLanguageData("common_name_423"),rankingStr);
		// Each flag stops its reward kind from being shown twice across the passes below.
		bool dJewel = false;
		bool dCoin = false ;
		bool dFp = false;
		bool dGemNormal = false;
		bool dGemRare = false;
		bool dGemSpecial = false;
		bool dUnit = false;
		
		int rewardCount = 0;
		
		int unitCount = 0;
		
		for(int i=0; i<4 ; i++)
		{
			this.rewardItemLabels[i].SetActive(false);
		}
		
		// Each pass fills at most one currency kind, in this order: jewel, coin, friend points,
		// normal, rare, then special gem, and after these the units. With only jewel and coin set,
		// passes three and four both reach the unit branch, and it runs once.
		for(int j = 0;j < 4;j++)
		{
			if(rewardCount >= 4)	//報酬表示は4つまで
			{
				break;
			}
			if(!dJewel && rankingReward.jewel > 0)
			{
				this.SetRewardIcon(rewardCount,2,GameConfig.PresentItemType.Jewel);
				this.SetRewardLabel(rewardCount,ed.GetItemLanguage(2),rankingReward.jewel);
				dJewel = true;
				rewardCount++;
			}
			else if(!dCoin && rankingReward.coin > 0)
			{
				this.SetRewardIcon(rewardCount,6,GameConfig.PresentItemType.Coin);
				this.SetRewardLabel(rewardCount,ed.GetItemLanguage(6),rankingReward.coin);
				dCoin = true;
				rewardCount++;
			}
			else if(!dFp && rankingReward.fp > 0)
			{
				this.SetRewardIcon(rewardCount,7,GameConfig.PresentItemType.FriendPoint);
				this.SetRewardLabel(rewardCount,ed.GetItemLanguage(7),rankingReward.fp);
				dFp = true;
				rewardCount++;
			}
			else if(!dGemNormal && rankingReward.gemNormal > 0)
			{
				this.SetRewardIcon(rewardCount,3,GameConfig.PresentItemType.Gem);
				this.SetRewardLabel(rewardCount,ed.GetItemLanguage(3),rankingReward.gemNormal);
				dGemNormal = true;
				rewardCount++;
			}
			else if(!dGemRare && rankingReward.gemRare > 0)
			{
				this.SetRewardIcon(rewardCount,4,GameConfig.PresentItemType.Gem_Rare);
				this.SetRewardLabel(rewardCount,ed.GetItemLanguage(4),rankingReward.gemRare);
				dGemRare = true;
				rewardCount++;
			}
			else if(!dGemSpecial && rankingReward.gemSpecial > 0)
			{
				this.SetRewardIcon(rewardCount,5,GameConfig.PresentItemType.Gem_Special);
				this.SetRewardLabel(rewardCount,ed.GetItemLanguage(5),rankingReward.gemSpecial);
				dGemSpecial = true;
				rewardCount++;
			}
			else if(!dUnit && rankingReward.units[unitCount].unitId != 0)
			{
				// Nonzero units fill the slots that are left until four are in use. With jewel and
				// coin in slots 0 and 1, three units fill only slots 2 and 3.
				foreach(ArenaRankingReward.Unit unit in rankingReward.units)
				{
					if(rewardCount >= 4)
					{
						break;
					}
					if(unit.unitId == 0)
					{
						continue;
					}
					Unit unitData = ed.GetUnit(unit.unitId);
					// A unit id with no unit data is skipped and takes no slot.
					if(unitData != null)
					{
						this.SetRewardIcon(rewardCount,unitData.id,GameConfig.PresentItemType.Charactor);
						this.SetRewardLabel(rewardCount,ed.GetLanguageData(unitData.langId),unit.unitNum);
						unitCount++;
						rewardCount++;
					}
				}
				dUnit = true;
			}
		}
		
		// Enabling the grid makes it lay out again the icons just moved under the anchor.
		this.grid.enabled = true;
	}
}
