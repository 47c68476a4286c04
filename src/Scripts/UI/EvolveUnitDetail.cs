/*
 * Shows the character as it would be right after evolving. It uses the unit at the base unit's
 * evoId at level 1, with the current luck, plus bonuses and ability count carried over.
 */
using UnityEngine;
using Net;



public class EvolveUnitDetail : BaseUnitDetail {
	
	public override void Initialize(CharaData _charaData)
	{
		
		if (_charaData == null)
		{
			return;
		}
		
		// The gauge is created once and reused on later calls.
		if (unitChakuraGauge == null)
		{
			unitChakuraGauge = ResourceManager.CreateObject<UnitChakuraGauge>(unitChakuraGaugePrefab, unitBattleGaugeParent);
		}
		
		Unit baseUnit = ed.GetUnit(_charaData.chara_id);
		Unit termUnit = ed.GetUnit(baseUnit.evoId);
		
		SetCharactorStatusData(termUnit, _charaData);
		// Color changes are judged against the current unit, not the evolved one.
		CharaPlusHP_ColorChange(_charaData, baseUnit);
		CharaPlusAttack_ColorChange(_charaData, baseUnit);
	}

	private void SetCharactorStatusData(Unit _evolveUnit, CharaData _beforeCharaData)
	{
		unitChakuraGauge.Initialize(_evolveUnit, null);
		
		// Evolution resets to level 1, so HP and attack are read at that level.
		uint baseLevel = 1;
		
		beforeLevelLabel.text = baseLevel.ToString();
		beforeMaxLevelLabel.text = _evolveUnit.maxLevel.ToString();
		LuckLabel.text = _beforeCharaData.luck.ToString();
		CostLabel.text = _evolveUnit.cost.ToString();
		
		StaminaLabel.text = _evolveUnit.GetHp(baseLevel).ToString();
		StaminaNowBonusLabel.text = _beforeCharaData.plus_s.ToString();
		
		AttackLabel.text = _evolveUnit.GetAtk(baseLevel).ToString();
		AttackNowBonusLabel.text = _beforeCharaData.plus_a.ToString();
		
		// Ability
		SetAbility( _evolveUnit, _beforeCharaData.ability_count );
		
		// Range
		CircleData circleData = ed.GetCircleData(_evolveUnit.circleNormalId);
		// Without circle data the range label keeps its previous text.
		if (circleData != null)
		{
			RangeLabel.text = ed.GetLanguageData(circleData.langId);
		}
		
		SetStatusTweenAlphaDisable();
	}
	
}
