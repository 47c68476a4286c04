/*
 * Fills a unit detail panel from one character record. Initialize looks up the unit's master data,
 * creates the chakura gauge once under unitIconParent, writes level, max level, experience, cost,
 * HP, attack, their plus values, luck and range into the labels, then calls the caller's callback.
 * The unit it finds is kept in baseUnit, so SetParamFromLevel can later redraw level, HP and
 * attack for another level. The two color methods recolor the plus labels and their brackets, and
 * SetStatusTweenAlpha stops the fade tweens and restores full opacity.
 */
using UnityEngine;
using System;


public class UnitDetailStatus : MonoBehaviour
{
	
	public GameObject	unitChakuraGaugePrefab;
	
	public UILabel level;
	public UILabel maxLevel;
	public UILabel hp;
	public UILabel hpPlus;
	public UILabel hpPlusMax;
	public UILabel attack;
	public UILabel attackPlus;
	public UILabel attackPlusMax;
	public UILabel luck;
	public TweenAlpha StaminaTweenAlpha;
	public TweenAlpha AttackTweenAlpha;
	public TweenAlpha LuckTweenAlpha;
	public UILabel cost;
	public UILabel range;
	public UnitExp expGauge;

	public Transform unitIconParent;

    /// <summary>
    /// Created on the first Initialize and reused on later calls, so the panel holds one gauge.
    /// </summary>
    UnitChakuraGauge unitChakura;

	/// <summary>
	/// Master data of the unit last shown; null until Initialize runs, which SetParamFromLevel
	/// checks before doing anything.
	/// </summary>
	Unit baseUnit;

	public UILabel plusHP_LeftParenthesis;
	public UILabel plusHP_Plus;
	public UILabel plusHP_RightParenthesis;
	public UILabel plusAttack_LeftParenthesis;
	public UILabel plusAttack_Plus;
	public UILabel plusAttack_RightParenthesis;
	
	public ExternalData ed{ get { return SingleObject<ExternalData>.instance; } }

	void Awake ()
	{
	}
	
	void Start () {
    
    }

	

	


	/// <summary>
	/// True gives the brackets, the plus sign and hpPlus one shared color, false another.
	/// Initialize resets to false before testing, so a reused panel does not keep the highlight
	/// from a previous unit.
	/// </summary>
	public void ChangePlusHP_LabelCollar( bool Max)
	{
		var tmpPlusHP_LeftParenthesis = plusHP_LeftParenthesis.GetComponent<UILabel>();
		var tmpPlusHP_Plus = plusHP_Plus.GetComponent<UILabel>();
		var tmpPlusHP_RightParenthesis = plusHP_RightParenthesis.GetComponent<UILabel>();

		//Max
		if (Max) {
			tmpPlusHP_LeftParenthesis.color = new Color32 (0xff, 0xef, 0x37, 0xff);
			tmpPlusHP_Plus.color = new Color32 (0xff, 0xef, 0x37, 0xff);
			tmpPlusHP_RightParenthesis.color = new Color32 (0xff, 0xef, 0x37, 0xff);
			hpPlus.color = new Color32 (0xff, 0xef, 0x37, 0xff);
		//non Max
		}else {
			tmpPlusHP_LeftParenthesis.color = new Color32 (0x00, 0xff, 0xff, 0xff);
			tmpPlusHP_Plus.color = new Color32 (0x00, 0xff, 0xff, 0xff);
			hpPlus.color = new Color32 (0x00, 0xff, 0xff, 0xff);
			tmpPlusHP_RightParenthesis.color = new Color32 (0x00, 0xff, 0xff, 0xff);
		}
	}



	/// <summary>
	/// Same scheme as ChangePlusHP_LabelCollar, applied to the attack plus value and its brackets.
	/// </summary>
	public void ChangePlusAttack_LabelCollar( bool Max)
	{
		var tmpPlusAttack_LeftParenthesis = plusAttack_LeftParenthesis.GetComponent<UILabel>();
		var tmpPlusAttack_Plus = plusAttack_Plus.GetComponent<UILabel>();
		var tmpPlusAttack_RightParenthesis = plusAttack_RightParenthesis.GetComponent<UILabel>();

		//Max
		if (Max) {
			tmpPlusAttack_LeftParenthesis.color = new Color32 (0xff, 0xef, 0x37, 0xff);
			tmpPlusAttack_Plus.color = new Color32 (0xff, 0xef, 0x37, 0xff);
			attackPlus.color = new Color32 (0xff, 0xef, 0x37, 0xff);
			tmpPlusAttack_RightParenthesis.color = new Color32 (0xff, 0xef, 0x37, 0xff);
		//non Max
		}else {
			tmpPlusAttack_LeftParenthesis.color = new Color32 (0x00, 0xff, 0xff, 0xff);
			tmpPlusAttack_Plus.color = new Color32 (0x00, 0xff, 0xff, 0xff);
			attackPlus.color = new Color32 (0x00, 0xff, 0xff, 0xff);
			tmpPlusAttack_RightParenthesis.color = new Color32 (0x00, 0xff, 0xff, 0xff);
		}
	}



	/// <summary>ユニット詳細情報の初期化処理....</summary>	
	/// <param name="_charaData">ユニットデータ</param>
	/// <param name="_callback">ユニット詳細情報の初期化処理が終わった時点で呼ばれるイベントリスナー</param>
	public void Initialize( Net.CharaData _charaData, Action _callback)
	{

		if (unitChakura == null)
		{
			unitChakura = ResourceManager.CreateObject<UnitChakuraGauge> (unitChakuraGaugePrefab, unitIconParent);
		}
        unitChakura.Initialize(_charaData, null);

		Unit unit = ed.GetUnit(_charaData.chara_id);
		baseUnit = unit;

        // The gauge's collider is turned off, so the gauge on this panel receives no taps.
        unitChakura.GetComponent<BoxCollider>().enabled = false;
		
		uint level = 1;					
		level = (uint)_charaData.chara_level;

		// Below the unit's max level the number is shown in white. At or above it, the label shows
		// the language text for key system_576 in BaseUnitDetail.levelMaxColor.
		if (level < unit.maxLevel)
		{
			this.level.text = level.ToString();
			this.level.color = Color.white;
		}
		else
		{
			this.level.text = ed.GetLanguageData("system_576");
			this.level.color = BaseUnitDetail.levelMaxColor;
		}
		
		maxLevel.text = System.Convert.ToString(unit.maxLevel);

		// At max level the bar is set to 1 of 1, so it is full and the remaining count reads 0.
		// Otherwise it shows chara_exp against GetExp(level).
		if( level >= unit.maxLevel )
		{
			expGauge.Initialize( 1, 1 );
		}
		else
		{
			expGauge.Initialize( (int)_charaData.chara_exp, unit.GetExp( level ) );
		}
		
        // 素材ユニットなら'-'を表示
        string cost_str = unit.cost.ToString();
        if( unit.IsMaterialUnit() ){
            cost_str = "-";
        }
        cost.text = cost_str;
		
		hp.text = unit.GetHp(level).ToString();
		hpPlus.text = System.Convert.ToString( _charaData.plus_s );
		ChangePlusHP_LabelCollar (false);
		// Both sides are compared as strings, so the highlight applies when plus_s prints the same
		// as the cap entry for the unit's rarity. unit.rare must be a valid index into
		// rarePlusSValues.
		if (_charaData.plus_s.ToString() == GameConfig.rarePlusSValues [unit.rare].ToString()) {
			ChangePlusHP_LabelCollar (true);		
		}


		attack.text = unit.GetAtk(level).ToString();
		attackPlus.text = System.Convert.ToString( _charaData.plus_a );
		ChangePlusAttack_LabelCollar (false);
		if (_charaData.plus_a.ToString() == GameConfig.rarePlusAValues [unit.rare].ToString()) {
			ChangePlusAttack_LabelCollar (true);		
		}



		luck.text = System.Convert.ToString(_charaData.luck);

		CircleData circleData = ed.GetCircleData(unit.circleNormalId);

		// Range text needs both circle data for circleNormalId and a non-material unit; otherwise
		// "-" is shown, as for cost.
		if( circleData != null && !unit.IsMaterialUnit() )
		{
			range.text = ed.GetLanguageData(circleData.langId);
		}
		else
		{
			range.text = "-";
		}



		this.SetStatusTweenAlpha (false);

		// _callback is invoked directly, so it must not be null.
		_callback();
	}

	
	/// <summary>
	/// Resets the luck, stamina and attack fade tweens to their start and enables or disables them
	/// together. It then sets the plus and luck labels back to alpha 1, so a stopped fade does not
	/// leave them faded.
	/// </summary>
	public void SetStatusTweenAlpha ( bool tweenEnable = false )
	{
		LuckTweenAlpha.ResetToBeginning ();
		StaminaTweenAlpha.ResetToBeginning ();
		AttackTweenAlpha.ResetToBeginning ();
		LuckTweenAlpha.enabled = tweenEnable;
		StaminaTweenAlpha.enabled = tweenEnable;
		AttackTweenAlpha.enabled = tweenEnable;

		hpPlus.alpha = 1f;
		attackPlus.alpha = 1f;
		luck.alpha = 1f;
	}
	
	
	/// <summary>レベルによるユニットパラメータ上書き....</summary>	
	/// <param name="_level">上書きするレベル</param>
	public void SetParamFromLevel(uint _level)
	{
		if (baseUnit == null)
		{
			return;
		}

		// Only the level label, HP and attack follow _level. The experience bar, cost, plus values
		// and luck keep what Initialize wrote.
		if (_level < baseUnit.maxLevel)
		{
			this.level.text = _level.ToString();
			this.level.color = Color.white;
		}
		else
		{
			this.level.text = ed.GetLanguageData("system_576");
			this.level.color = BaseUnitDetail.levelMaxColor;
		}

		hp.text = baseUnit.GetHp(_level).ToString();
		attack.text = baseUnit.GetAtk(_level).ToString();
	}
}
