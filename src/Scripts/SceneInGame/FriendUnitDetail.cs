/*
 * Fills the inherited unit detail panel with a friend's character. Initialize ignores data whose
 * chara_id is 0, looks up the character's Unit, creates the gauge on first use, writes the labels
 * through SetCharactorStatusData, and then applies the inherited HP and attack color changes.
 */
using Net;


using UnityEngine;

public class FriendUnitDetail : BaseUnitDetail
{
	#region Local Method

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="_friendData"></param>
	public void Initialize(Net.FriendData _friendData)
	{
        // Fキャラだと表示させない処理通す
        if (_friendData.chara_id == 0)
        {
            return;
        }

        Unit nowFriendUnit = ed.GetUnit(_friendData.chara_id);

		// ゲージがいなければ生成
		if (unitChakuraGauge == null)
		{
			// Created only once, so repeated Initialize calls reuse the same gauge.
			unitChakuraGauge = ResourceManager.CreateObject<UnitChakuraGauge>(unitChakuraGaugePrefab, unitBattleGaugeParent);
		}
        
        // キャラデータ設定
        SetCharactorStatusData(_friendData, nowFriendUnit);

        CharaPlusHP_ColorChange(_friendData, nowFriendUnit);
        CharaPlusAttack_ColorChange(_friendData, nowFriendUnit);
	}

    /// <summary>
    /// キャラクターの状態選択変更後データ設定
    /// </summary>
    /// <param name="_friendData"></param>
    /// <param name="_unit"></param>
    private void SetCharactorStatusData(Net.FriendData _friendData, Unit _unit)
    {
        // 覚醒状態設定
        unitChakuraGauge.Initialize(_friendData);

        // 突破情報をセット
        if (_friendData.chara_level < _unit.maxLevel)
        {
            // Below the unit's max level the number is shown in white; at or above it the
            // system_576 text is shown in levelMaxColor. For example, level 40 with a max of 50
            // shows 40.
            beforeLevelLabel.text = (_friendData.chara_level).ToString();
            beforeLevelLabel.color = Color.white;
        }
        else
        {
            beforeLevelLabel.text = ed.GetLanguageData("system_576");  // 突破前レベル値
            beforeLevelLabel.color = levelMaxColor;
        }
        beforeMaxLevelLabel.text = (_unit.maxLevel).ToString();

        // レアリティ最大値
        LuckLabel.text = _friendData.luck.ToString();

        // コスト
        CostLabel.text = _unit.cost.ToString();

        // スタミナをセット
        StaminaLabel.text = _unit.GetHp(_friendData.chara_level).ToString();
        // Base stamina and attack come from the unit at the friend's level; the bonus labels show
        // plus_s and plus_a as stored.
        StaminaNowBonusLabel.text = _friendData.plus_s.ToString();

        // 攻撃力をセット
        AttackLabel.text = _unit.GetAtk(_friendData.chara_level).ToString();
        AttackNowBonusLabel.text = _friendData.plus_a.ToString();

        // アビリティをセット
        SetAbility(_unit, _friendData.ability_count);
        CircleData standard_circle_data_1 = ed.GetCircleData(_unit.circleNormalId);
        // If no circle data is found, the range label keeps its previous text.
        if (standard_circle_data_1 != null)
            RangeLabel.text = ed.GetLanguageData(standard_circle_data_1.langId);
    }
    #endregion
}
