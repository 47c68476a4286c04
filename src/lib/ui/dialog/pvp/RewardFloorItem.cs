/*
 * Shows one floor row of a PvP reward list: the floor number, its point value, a completed mark, a
 * limited marker and a single reward with its icon and text. Awake builds both reward icons once
 * under the anchor and keeps the reward label's authored text as a format template. SetRewardItem
 * then shows the matching icon, hides the other and fills the template. Awake must run before
 * SetRewardItem, since the icons and template are created there.
 */
using System;
using UnityEngine;

public class RewardFloorItem : LanguageUtil
{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public GameObject presentIconBasePrefab;
	public UILabel floorValueLabel;
	public UILabel rewardValueLabel;
	public UILabel pointValueLabel;
	public UISprite limitedSprite;
	public Transform rewardUnitAnchor;
	public GameObject completeIcon;

	private PresentIconBase presentIconBase;
	[System.NonSerialized]
	public UnitIconBase rewardUnitIcon;
	/// <summary>
	/// Format template with four slots, filled in order as name, symbol, amount and suffix; every
	/// call formats from this saved copy, so overwriting the label's text never loses the template.
	/// </summary>
	private string rewardItemText;
	private string CalcSymbol;
	
	public void Awake ()
	{
		// 報酬アイコンのロード
		this.rewardUnitIcon = ResourceManager.CreateObject<UnitIconBase>(this.unitIconBasePrefab,rewardUnitAnchor);
		this.rewardUnitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(this.unitIconTexturePrefab,this.rewardUnitIcon.transform);
		rewardUnitIcon.gameObject.SetActive(false);
		this.presentIconBase = ResourceManager.CreateObject<PresentIconBase>(this.presentIconBasePrefab,rewardUnitAnchor);
		this.presentIconBase.gameObject.SetActive(false);
		// Read before any SetRewardItem call replaces the label text.
		this.rewardItemText = this.rewardValueLabel.text;
		this.CalcSymbol = ed.GetLanguageData("common_name_463");
	}

	public void SetRewardItem(InfiniteScrollRewardFloorListItem.FloorReward floorReward)
    {		
		this.floorValueLabel.text = floorReward.floor.ToString();
		this.pointValueLabel.text = floorReward.apt.ToString();
		// A floor counts as complete once the player's PvP floor count has reached it, e.g. a
		// count of 5 marks floors 1 to 5 complete and floor 6 not.
		bool bCompleteFloor = (floorReward.floor <= ed.getPlayerPvPFloorCount);
		this.completeIcon.SetActive(bCompleteFloor);
		this.limitedSprite.enabled = floorReward.feature;
		// Hidden up front so the item icon stays off unless one of the item branches below turns
		// it back on.
		this.presentIconBase.gameObject.SetActive(false);
		
		// Only the first positive field is shown, in the order jewel, coin, fp, gemNormal,
		// gemRare, gemSpecial, then units; e.g. jewel 0 with coin 300 shows only the coin reward.
		if (floorReward.jewel > 0)
		{
			this.presentIconBase.gameObject.SetActive(true);
			this.presentIconBase.EditItemData(GameConfig.PresentItemType.Jewel,0);
			this.rewardUnitIcon.gameObject.SetActive(false);
			this.rewardValueLabel.text = string.Format(this.rewardItemText,ed.GetItemLanguage(2),this.CalcSymbol,floorReward.jewel,string.Empty);
		}
		else if (floorReward.coin > 0)
		{
			this.presentIconBase.gameObject.SetActive(true);
			this.presentIconBase.EditItemData(GameConfig.PresentItemType.Coin,0);
			this.rewardUnitIcon.gameObject.SetActive(false);
			// The coin name fills the suffix slot, so it appears after the amount rather than
			// before it.
			this.rewardValueLabel.text = string.Format(this.rewardItemText,string.Empty,string.Empty,floorReward.coin,ed.GetItemLanguage(6));
		}
		else if (floorReward.fp > 0)
		{
			this.presentIconBase.gameObject.SetActive(true);
			this.presentIconBase.EditItemData(GameConfig.PresentItemType.FriendPoint,0);
			this.rewardUnitIcon.gameObject.SetActive(false);
			this.rewardValueLabel.text = string.Format(this.rewardItemText,ed.GetItemLanguage(7),"　",floorReward.fp,ed.GetLanguageData("common_name_80"));
		}
		else if (floorReward.gemNormal > 0)
		{
			this.presentIconBase.gameObject.SetActive(true);
			this.presentIconBase.EditItemData(GameConfig.PresentItemType.Gem,0);
			this.rewardUnitIcon.gameObject.SetActive(false);
			this.rewardValueLabel.text = string.Format(this.rewardItemText,string.Empty,this.CalcSymbol,floorReward.gemNormal,string.Empty);
		}
		else if (floorReward.gemRare > 0)
		{
			this.presentIconBase.gameObject.SetActive(true);
			this.presentIconBase.EditItemData(GameConfig.PresentItemType.Gem_Rare,0);
			this.rewardUnitIcon.gameObject.SetActive(false);
			this.rewardValueLabel.text = string.Format(this.rewardItemText,string.Empty,this.CalcSymbol,floorReward.gemRare,string.Empty);
		}
		else if (floorReward.gemSpecial > 0)
		{
			this.presentIconBase.gameObject.SetActive(true);
			this.presentIconBase.EditItemData(GameConfig.PresentItemType.Gem_Special,0);
			this.rewardUnitIcon.gameObject.SetActive(false);
			this.rewardValueLabel.text = string.Format(this.rewardItemText,string.Empty,this.CalcSymbol,floorReward.gemSpecial,string.Empty);
		}
		else if(floorReward.units != null && floorReward.units.Length > 0 && floorReward.units[0].unitId > 0)
		{
			// Only units[0] is shown; its fields are copied into a CharaData because EditUnitData
			// draws the icon from that type.
			Net.CharaData presentUnitData = new Net.CharaData();
			presentUnitData.chara_id = floorReward.units[0].unitId;
			presentUnitData.chara_level = floorReward.units[0].unitLv;
			presentUnitData.ability_count = (uint)floorReward.units[0].ability;
			presentUnitData.plus_a = (uint)floorReward.units[0].plus_a;
			presentUnitData.plus_d = (uint)floorReward.units[0].plus_d;
			presentUnitData.plus_s = (uint)floorReward.units[0].plus_s;
			presentUnitData.luck = (uint)floorReward.units[0].luck;
			this.presentIconBase.gameObject.SetActive(false);
			this.rewardUnitIcon.gameObject.SetActive(true);
			this.rewardUnitIcon.EditUnitData(true,true,false,presentUnitData,false,false,InfiniteScrollItemBase.SortType.None);
			Unit unit = ed.GetUnit(presentUnitData.chara_id);
			// The unit's display name comes from its langId, and the amount slot shows unitNum.
			this.rewardValueLabel.text = string.Format(this.rewardItemText,ed.GetLanguageData(unit.langId),ed.GetLanguageData("common_name_463"),floorReward.units[0].unitNum,string.Empty);
		}
	}
}
