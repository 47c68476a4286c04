/*
 * Fills a character's unit detail panel: level, ability icons, range, luck, cost, HP, attack and
 * their bonus values. Initialize creates the chakra gauge if needed. SetCharactorStatus then looks
 * up the unit and calls SetCharactorStatusData, which always runs the shared display step. After
 * that it either shows the character's own values or, when the shared ExternalData holds selected
 * characters, previews the values with theirs added. Changed values turn yellow and restart their
 * alpha tweens; bonus values at the rarity cap get the max color on the value and its parentheses.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 編成等で使われるユニット詳細画面の制御クラス
/// </summary>
public class BaseUnitDetail : MonoBehaviour {
	// チャクラゲージのPrefab
	public GameObject				unitChakuraGaugePrefab;
	// チャクラゲージ
	public UnitChakuraGauge			unitChakuraGauge;
	// チャクラゲージの親
	public Transform				unitBattleGaugeParent;
	// 現在の人数(レベル)
	public UILabel					beforeLevelLabel;
	// MAXの人数
	public UILabel					beforeMaxLevelLabel;

	// 幸運値
	public UILabel					LuckLabel;
	// 幸運値(tweenAlpha)
	public TweenAlpha				LuckTweenAlpha;
	// コスト
	public UILabel					CostLabel;
	// HP
	public UILabel					StaminaLabel;
	// HP(tweenAlpha)
	public TweenAlpha				StaminaTweenAlpha;
	// HPの補正値
	public UILabel					StaminaNowBonusLabel;
	// HPの補正値(TweenAlpha)
	public TweenAlpha				StaminaNowBonusTweenAlpha;
	// 攻撃力
	public UILabel					AttackLabel;
	// 攻撃力(TweenAlpha)
	public TweenAlpha				AttackTweenAlpha;
	// 攻撃力の補正値
	public UILabel					AttackNowBonusLabel;
	// 攻撃力の補正値(TweenAlpha)
	public TweenAlpha				AttackNowBonusTweenAlpha;
	// 射程
	public UILabel					RangeLabel;
	// HPパーセンテージ表示 左括弧
	public UILabel					plusHP_LeftParenthesis;
	// HPパーセンテージ表示 右括弧
	public UILabel					plusHP_RightParenthesis;
	// 攻撃力パーセンテージ表示 左括弧
	public UILabel					plusAttack_LeftParenthesis;
	// 攻撃力パーセンテージ表示 右括弧
	public UILabel					plusAttack_RightParenthesis;

	// ステータスアップした時の色
	public static readonly Color	updateColor					= new Color32(255, 200, 000, 255);
	//MAXのステータスの色
	public static readonly Color	levelMaxColor				= new Color32(255,239,55,255);

	//アビリティアイコン表示クラス
	[SerializeField]
	private HomeAbilityIconManager abilityIconMgr;

	// ExternalData.
	protected ExternalData			_ed;
	/// <summary>
	/// Lazily fetches the shared ExternalData instance on first read; a value assigned through the
	/// setter is used instead.
	/// </summary>
	public	 ExternalData				ed
	{
		get
		{
			// 初期化されていなければ
			if( _ed == null )
			{
				_ed			= SingleObject<ExternalData>.instance;
			}
			// 初期化されていなければここでする
			return _ed;
		}
		set
		{
			_ed = value;
		}
	}

	//*-----------------------------------------------------*/
	#region MonoBehavior関数
	/// <summary>
	/// Awake.
	/// </summary>
	void Awake()
	{
	}
	#endregion

	/// <summary>
	/// Initialize.
	/// </summary>
	/// <param name="_charaData">_chara data.</param>
	public virtual void Initialize(Net.CharaData _charaData)
	{
		if (unitChakuraGauge == null)
		{
			// Created only once; SetCharactorStatusDataCommon initializes this gauge, so it must
			// exist before SetCharactorStatus runs.
			unitChakuraGauge = ResourceManager.CreateObject<UnitChakuraGauge>(unitChakuraGaugePrefab, unitBattleGaugeParent);
		}
		SetCharactorStatus(_charaData);
	}

	/// <summary>
	/// Sets the charactor status.
	/// </summary>
	/// <param name="_charaData">_chara data.</param>
	protected virtual void SetCharactorStatus(Net.CharaData _charaData)
	{
		Unit       unit      = ed.GetUnit(_charaData.chara_id);
		// Passes the current level as the after level, so HP and attack use the current level and
		// are not marked as changed.
		SetCharactorStatusData(_charaData, _charaData.chara_level, unit);
	}

	/// <summary>
	/// Sets the status tween alpha disable.
	/// </summary>
	public void SetStatusTweenAlphaDisable() {
		// Rewinds each tween before disabling it and then forces full alpha, so no label stays
		// half-faded from an earlier preview; bonus label colors are left to the color-change
		// methods.
		LuckTweenAlpha.ResetToBeginning ();
		StaminaTweenAlpha.ResetToBeginning ();
		StaminaNowBonusTweenAlpha.ResetToBeginning ();
		AttackTweenAlpha.ResetToBeginning ();
		AttackNowBonusTweenAlpha.ResetToBeginning ();
		LuckTweenAlpha.enabled = false;
		StaminaTweenAlpha.enabled = false;
		StaminaNowBonusTweenAlpha.enabled = false;
		AttackTweenAlpha.enabled = false;
		AttackNowBonusTweenAlpha.enabled = false;
		LuckLabel.alpha = 1f;
		LuckLabel.color = Color.white;
		StaminaLabel.alpha = 1f;
		StaminaLabel.color = Color.white;
		AttackLabel.alpha = 1f;
		AttackLabel.color = Color.white;
		StaminaNowBonusLabel.alpha = 1f;
		AttackNowBonusLabel.alpha = 1f;
	}

	/// <summary>
	/// ステータス計算
	/// </summary>
	/// <param name="_charaData">キャラデータ</param>
	/// <param name="_afterLevel">次のレベル</param>
	/// <param name="_unit">ユニットデータ</param>
	protected virtual void SetCharactorStatusData(Net.CharaData _charaData, uint _afterLevel, Unit _unit)
	{
		// An empty selection means no preview: the character's own values are shown and all
		// highlight tweens are stopped.
		List<ulong> 		charaNoList  = SingleObject<ExternalData>.instance.selectCharaNoList;
		if(charaNoList.Count < 1)
		{
			// 共通のステータス表示を行う
			SetCharactorStatusDataCommon(_charaData, _unit);
			LuckLabel.text    = _charaData.luck.ToString();
			CostLabel.text    = _unit.cost.ToString();
			StaminaLabel.text = _unit.GetHp(_charaData.chara_level).ToString();
			StaminaNowBonusLabel.text = _charaData.plus_s.ToString();
			AttackLabel.text  = _unit.GetAtk(_charaData.chara_level).ToString();
			AttackNowBonusLabel.text = _charaData.plus_a.ToString();
			SetStatusTweenAlphaDisable();
		}
		else
		{
			// 共通のステータス表示を行う
			SetCharactorStatusDataCommon(_charaData, _unit);

			// Preview totals start from the character's own values; every selected character adds
			// its bonus values, but adds luck only when its unit matches both sameId and langId2.
			uint luck		= _charaData.luck;
			uint plus_s		= _charaData.plus_s;
			uint plus_a		= _charaData.plus_a;
			uint plus_d		= _charaData.plus_d;
			for (int i = 0; i < charaNoList.Count; i++)
			{
				Net.CharaData selectChara = SingleObject<ExternalData>.instance.GetPlayerCharaData(charaNoList[i]);
				Unit selectUnit = ed.GetUnit(selectChara.chara_id);

				plus_s += selectChara.plus_s;
				plus_a += selectChara.plus_a;
				plus_d += selectChara.plus_d;
				// isSameUnitById()と同じ条件
				if( (_unit.sameId == selectUnit.sameId) && (_unit.langId2 == selectUnit.langId2))
				{
					luck += selectChara.luck;
				}
			}
			// Totals are capped per rarity: luck 10 plus a matching selection's 5, with a cap of
			// 12, shows 12.
			luck	= (uint)Mathf.Min(luck, GameConfig.rareLuckValues[_unit.rare]);
			plus_s	= (uint)Mathf.Min(plus_s, GameConfig.rarePlusSValues[_unit.rare]);
			plus_a	= (uint)Mathf.Min(plus_a, GameConfig.rarePlusAValues[_unit.rare]);
			plus_d	= (uint)Mathf.Min(plus_d, GameConfig.rarePlusDValues[_unit.rare]);

			LuckLabel.text    = luck.ToString ();
			CostLabel.text    = _unit.cost.ToString ();
			StaminaLabel.text = _unit.GetHp(_afterLevel).ToString ();
			StaminaNowBonusLabel.text = plus_s.ToString();
			AttackLabel.text  = _unit.GetAtk(_afterLevel).ToString ();
			AttackNowBonusLabel.text = plus_a.ToString();

			//（HPの）該当キャラの強化補正値選択
			LuckLabel.color     = luck != _charaData.luck ? Color.yellow : Color.white;
			// HP and attack turn yellow only when the preview level differs from the current
			// level.
			StaminaLabel.color  = _charaData  .chara_level != _afterLevel ? Color.yellow : Color.white;
			AttackLabel.color   = _charaData  .chara_level != _afterLevel ? Color.yellow : Color.white;
			// These override the bonus colors set in the common step, judging the capped totals
			// instead of the character's own bonuses.
			CharaPlusHP_ColorChange(plus_s.ToString(), _unit);
			CharaPlusAttack_ColorChange(plus_a.ToString(), _unit);

			// A tween runs only for a value that differs from the character's own, and it is
			// rewound below so its fade starts over on each refresh.
			LuckTweenAlpha.enabled = ( luck != _charaData.luck );
			StaminaTweenAlpha.enabled = ( _charaData.chara_level != _afterLevel );
			StaminaNowBonusTweenAlpha.enabled = ( plus_s != _charaData.plus_s );
			AttackTweenAlpha.enabled = ( _charaData.chara_level != _afterLevel );
			AttackNowBonusTweenAlpha.enabled = ( plus_a != _charaData.plus_a );

			if( LuckTweenAlpha.enabled )
			{
				LuckTweenAlpha.ResetToBeginning();
			}
			if( StaminaTweenAlpha.enabled )
			{
				StaminaTweenAlpha.ResetToBeginning();
			}
			if( StaminaNowBonusTweenAlpha.enabled)
			{
				StaminaNowBonusTweenAlpha.ResetToBeginning();
			}
			if( AttackTweenAlpha.enabled )
			{
				AttackTweenAlpha.ResetToBeginning();
			}
			if( AttackNowBonusTweenAlpha.enabled)
			{
				AttackNowBonusTweenAlpha.ResetToBeginning();
			}
		}
	}

	/// <summary>
	/// ステータス表示の共通ステータス表示
	/// </summary>
	/// <param name="_charaData">キャラデータ</param>
	/// <param name="_unit">ユニットデータ</param>
	protected virtual void SetCharactorStatusDataCommon(Net.CharaData _charaData, Unit _unit)
	{
		unitChakuraGauge.Initialize(_charaData, null);

		// Below max level the number is shown in white; at or above it, a language text is shown
		// in levelMaxColor instead.
		if (_charaData.chara_level < _unit.maxLevel) {
			beforeLevelLabel.text = _charaData.chara_level.ToString();
			beforeLevelLabel.color = Color.white;
		}
		else
		{
			beforeLevelLabel.text = ed.GetLanguageData("system_576");
			beforeLevelLabel.color = levelMaxColor;
		}
		beforeMaxLevelLabel.text = _unit.maxLevel.ToString();

		SetAbility(_unit, _charaData.ability_count);
		// 射程
		CircleData circle = ed.GetCircleData(_unit.circleNormalId);
		// With no circle data for the unit, the range label keeps whatever text it already had.
		if(circle != null)
		{
			RangeLabel.text = ed.GetLanguageData(circle.langId);
		}

		//　左右括弧等の強化補正値の色調整
		CharaPlusHP_ColorChange(_charaData, _unit);
		CharaPlusAttack_ColorChange(_charaData, _unit);
	}

	/// <summary>
	/// Label Color.
	/// </summary>
	/// <param name="_uilabel">ラベル.</param>
	/// <param name="_isStatusUp">Status up?</param>
	public void SetLabelColor(UILabel _uilabel, bool _isStatusUp)
	{
		// True selects updateColor; false resets the label to white.
		if(_isStatusUp)
		{
			_uilabel.color = updateColor;
		}
		else
		{
			_uilabel.color = Color.white;
		}
	}
	/// <summary>
	/// Sets the ability.
	/// </summary>
	/// <param name="unit">Unit.</param>
	/// <param name="abilityCount">Ability count.</param>
	protected void SetAbility(Unit unit, uint abilityCount){
		// Without an assigned icon manager no abilities are shown and the call does nothing.
		if(abilityIconMgr == null){
			return;
		}

		abilityIconMgr.SetMember(unit, abilityCount);

		//タップ不可に設定
		abilityIconMgr.SetCollider(true);
	}
		
	/// <summary>
	/// ChangePlusHP_LabelCollar
	/// </summary>
	/// <param name="Max">If set to <c>true</c> max.</param>
	public void ChangePlusHP_LabelCollar(bool Max)
	{
		// True paints the HP bonus value and its parentheses in the same color as levelMaxColor;
		// false paints them cyan (0,255,255).
		UILabel l_HP_LeftParenthesis	= plusHP_LeftParenthesis.GetComponent<UILabel>();
		UILabel l_HP_RightParenthesis = plusHP_RightParenthesis.GetComponent<UILabel>();

		if(Max)
		{
			l_HP_LeftParenthesis.color = new Color32(255,239,55,255);
			l_HP_RightParenthesis.color = new Color32(255,239,55,255);
			StaminaNowBonusLabel.color = new Color32(255,239,55,255);
		}
		else
		{
			l_HP_LeftParenthesis.color = new Color32(0,255,255,255);
			StaminaNowBonusLabel.color = new Color32(0,255,255,255);
			l_HP_RightParenthesis.color = new Color32(0,255,255,255);
		}
	}

	/// <summary>
	/// ChangePlusAttack_LabelCollar
	/// </summary>
	/// <param name="Max">If set to <c>true</c> max.</param>
	public void ChangePlusAttack_LabelCollar(bool Max)
	{
		// Attack counterpart of ChangePlusHP_LabelCollar, with the same two colors.
		UILabel l_Attack_LeftParenthesis	= plusAttack_LeftParenthesis.GetComponent<UILabel>();
		UILabel l_Attack_RightParenthesis = plusAttack_RightParenthesis.GetComponent<UILabel>();

		if(Max)
		{
			l_Attack_LeftParenthesis.color = new Color32(255,239,55,255);
			AttackNowBonusLabel.color = new Color32(255,239,55,255);
			l_Attack_RightParenthesis.color = new Color32(255,239,55,255);
		}
		else
		{
			l_Attack_LeftParenthesis.color = new Color32(0,255,255,255);
			AttackNowBonusLabel.color = new Color32(0,255,255,255);
			l_Attack_RightParenthesis.color = new Color32(0,255,255,255);
		}
	}

	public void CharaPlusHP_ColorChange(Net.FriendData _charaData, Unit _unit){
		// Sets the non-max color first, then switches to the max color when plus_s equals the
		// rarity cap; the two are compared as decimal strings.
		ChangePlusHP_LabelCollar(false);
		if (_charaData.plus_s.ToString () == GameConfig.rarePlusSValues [_unit.rare].ToString ()) {
			ChangePlusHP_LabelCollar(true);
		}
	}

	public void CharaPlusAttack_ColorChange(Net.FriendData _charaData, Unit _unit){
		// Same reset-then-check as the HP overload, comparing plus_a with the attack cap.
		ChangePlusAttack_LabelCollar(false);
		if (_charaData.plus_a.ToString () == GameConfig.rarePlusAValues [_unit.rare].ToString ()) {
			ChangePlusAttack_LabelCollar(true);
		}
	}

	public void CharaPlusHP_ColorChange(Net.CharaData _charaData, Unit _unit){
		// Same check as the FriendData overload, applied to a player character's data.
		ChangePlusHP_LabelCollar(false);
		if (_charaData.plus_s.ToString () == GameConfig.rarePlusSValues [_unit.rare].ToString ()) {
			ChangePlusHP_LabelCollar(true);
		}
	}

	public void CharaPlusAttack_ColorChange(Net.CharaData _charaData, Unit _unit){
		ChangePlusAttack_LabelCollar(false);
		if (_charaData.plus_a.ToString () == GameConfig.rarePlusAValues [_unit.rare].ToString ()) {
			ChangePlusAttack_LabelCollar(true);
		}
	}
		
	public void CharaPlusHP_ColorChange(string plus_s, Unit _unit){
		// Compares the already formatted total with the cap as text: "50" against a cap of 50
		// gives the max color. The non-max tint here is (0,239,255), not the (0,255,255) used by
		// ChangePlusHP_LabelCollar.
		if (plus_s.ToString () == GameConfig.rarePlusSValues [_unit.rare].ToString ()) {
			StaminaNowBonusLabel.color = new Color32(255,239,55,255);
			plusHP_LeftParenthesis.color = new Color32(255,239,55,255);
			plusHP_RightParenthesis.color = new Color32(255,239,55,255);
		}else{
			StaminaNowBonusLabel.color = new Color32(0,239,255,255);
			plusHP_LeftParenthesis.color = new Color32(0,239,255,255);
			plusHP_RightParenthesis.color = new Color32(0,239,255,255);
		}
	}

	public void CharaPlusAttack_ColorChange(string plus_a, Unit _unit){
		// Attack counterpart of the string HP overload, with the same colors.
		if (plus_a.ToString () == GameConfig.rarePlusAValues [_unit.rare].ToString ()) {
			AttackNowBonusLabel.color = new Color32(255,239,55,255);
			plusAttack_LeftParenthesis.color = new Color32(255,239,55,255);
			plusAttack_RightParenthesis.color = new Color32(255,239,55,255);
		}else{
			AttackNowBonusLabel.color = new Color32(0,239,255,255);
			plusAttack_LeftParenthesis.color = new Color32(0,239,255,255);
			plusAttack_RightParenthesis.color = new Color32(0,239,255,255);
		}
	}

}
